/*
 * Holds one record of text, numeric and flag values plus two child collections, and moves that
 * record between memory, XML and a binary stream. Every scalar field appears in the same order in
 * Clear, XMLEncode, XMLDecode, AssignFrom, SaveToStream and LoadFromStream, and each override runs
 * the base class step before its own fields. The scalars go to XML attributes, while the child
 * collections go through the base class's value writers and readers. The binary layout is a plain
 * sequence with no field names, so the reader must match the writer's order exactly. The one
 * exception is the five ExtB flags, which are read only when LoadVersion is at least 2002.
 */
using System;
using System.IO;
using System.Xml;

using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// Extends uRecBase, so the base class's own fields are written, read, copied and cleared
    /// before this record's fields in every override below.
    /// </summary>
    public class uClData : uRecBase
    {
        /// <summary>
        /// Each backing field below is touched directly by the five serialization and copy methods,
        /// not through its property. A new field must be added to all six methods, including Clear,
        /// at the same position in the save and load pair.
        /// </summary>
        private string _Xh;
        /// <summary>
        /// The XmlAttrib marker goes with the fact that XMLEncode writes this value as an attribute
        /// named after the property. The attribute names are string literals there and must stay in
        /// step with the property names by hand.
        /// </summary>
        [XmlAttrib]
        public string Xh { get { return _Xh; } set { _Xh = value; } }
        private string _ClId;
        [XmlAttrib]
        public string ClId { get { return _ClId; } set { _ClId = value; } }
        private string _Zbbm;
        [XmlAttrib]
        public string Zbbm { get { return _Zbbm; } set { _Zbbm = value; } }
        private string _Dm;
        [XmlAttrib]
        public string Dm { get { return _Dm; } set { _Dm = value; } }
        private string _Mc;
        [XmlAttrib]
        public string Mc { get { return _Mc; } set { _Mc = value; } }
        private string _Gg;
        [XmlAttrib]
        public string Gg { get { return _Gg; } set { _Gg = value; } }
        private string _Dw;
        [XmlAttrib]
        public string Dw { get { return _Dw; } set { _Dw = value; } }
        /// <summary>
        /// Cllx is an int, so Clear resets it to 0 and not null. The XML and binary helpers are
        /// picked by overload on this int type.
        /// </summary>
        private int _Cllx;
        [XmlAttrib]
        public int Cllx { get { return _Cllx; } set { _Cllx = value; } }
        /// <summary>
        /// The double fields from Dej through Fxxs, plus Dz and Zz, are all reset to 0 by Clear.
        /// That means an explicit zero and a cleared record look the same.
        /// </summary>
        private double _Dej;
        [XmlAttrib]
        public double Dej { get { return _Dej; } set { _Dej = value; } }
        private double _ShuiLv;
        [XmlAttrib]
        public double ShuiLv { get { return _ShuiLv; } set { _ShuiLv = value; } }
        private double _Csxs;
        [XmlAttrib]
        public double Csxs { get { return _Csxs; } set { _Csxs = value; } }
        private double _Ysj;
        [XmlAttrib]
        public double Ysj { get { return _Ysj; } set { _Ysj = value; } }
        private double _Hj;
        [XmlAttrib]
        public double Hj { get { return _Hj; } set { _Hj = value; } }
        private double _Dehj;
        [XmlAttrib]
        public double Dehj { get { return _Dehj; } set { _Dehj = value; } }
        private double _Zzsl;
        [XmlAttrib]
        public double Zzsl { get { return _Zzsl; } set { _Zzsl = value; } }
        private double _Qrdj;
        [XmlAttrib]
        public double Qrdj { get { return _Qrdj; } set { _Qrdj = value; } }
        private double _Qrhj;
        [XmlAttrib]
        public double Qrhj { get { return _Qrhj; } set { _Qrhj = value; } }
        private double _Cedj;
        [XmlAttrib]
        public double Cedj { get { return _Cedj; } set { _Cedj = value; } }
        private double _Cehj;
        [XmlAttrib]
        public double Cehj { get { return _Cehj; } set { _Cehj = value; } }
        private double _Sl;
        [XmlAttrib]
        public double Sl { get { return _Sl; } set { _Sl = value; } }
        private double _Qrsl;
        [XmlAttrib]
        public double Qrsl { get { return _Qrsl; } set { _Qrsl = value; } }
        private double _Scxs;
        [XmlAttrib]
        public double Scxs { get { return _Scxs; } set { _Scxs = value; } }
        private double _Fxxs;
        [XmlAttrib]
        public double Fxxs { get { return _Fxxs; } set { _Fxxs = value; } }
        private string _Cd;
        [XmlAttrib]
        public string Cd { get { return _Cd; } set { _Cd = value; } }
        private string _Cj;
        [XmlAttrib]
        public string Cj { get { return _Cj; } set { _Cj = value; } }
        private string _Pp;
        [XmlAttrib]
        public string Pp { get { return _Pp; } set { _Pp = value; } }
        private double _Dz;
        [XmlAttrib]
        public double Dz { get { return _Dz; } set { _Dz = value; } }
        private double _Zz;
        [XmlAttrib]
        public double Zz { get { return _Zz; } set { _Zz = value; } }
        private string _Zldj;
        [XmlAttrib]
        public string Zldj { get { return _Zldj; } set { _Zldj = value; } }
        private string _FlName;
        [XmlAttrib]
        public string FlName { get { return _FlName; } set { _FlName = value; } }
        private string _Jgly;
        [XmlAttrib]
        public string Jgly { get { return _Jgly; } set { _Jgly = value; } }
        private string _Gyfs;
        [XmlAttrib]
        public string Gyfs { get { return _Gyfs; } set { _Gyfs = value; } }
        private string _Bz;
        [XmlAttrib]
        public string Bz { get { return _Bz; } set { _Bz = value; } }
        /// <summary>
        /// ClStatus is an int like Cllx and is reset to 0 by Clear.
        /// </summary>
        private int _ClStatus;
        [XmlAttrib]
        public int ClStatus { get { return _ClStatus; } set { _ClStatus = value; } }
        /// <summary>
        /// These four bool flags are written and read in every format with no version check, unlike
        /// the ExtB flags further down.
        /// </summary>
        private bool _IsZy;
        [XmlAttrib]
        public bool IsZy { get { return _IsZy; } set { _IsZy = value; } }
        private bool _IsZg;
        [XmlAttrib]
        public bool IsZg { get { return _IsZg; } set { _IsZg = value; } }
        private bool _IsNojssb;
        [XmlAttrib]
        public bool IsNojssb { get { return _IsNojssb; } set { _IsNojssb = value; } }
        private bool _IsCalcbymx;
        [XmlAttrib]
        public bool IsCalcbymx { get { return _IsCalcbymx; } set { _IsCalcbymx = value; } }
        /// <summary>
        /// The ten Ext string fields come before the ExtB flags in the binary layout. Because of
        /// this, the version check in LoadFromStream can skip only the flags.
        /// </summary>
        private string _Ext1;
        [XmlAttrib]
        public string Ext1 { get { return _Ext1; } set { _Ext1 = value; } }
        private string _Ext2;
        [XmlAttrib]
        public string Ext2 { get { return _Ext2; } set { _Ext2 = value; } }
        private string _Ext3;
        [XmlAttrib]
        public string Ext3 { get { return _Ext3; } set { _Ext3 = value; } }
        private string _Ext4;
        [XmlAttrib]
        public string Ext4 { get { return _Ext4; } set { _Ext4 = value; } }
        private string _Ext5;
        [XmlAttrib]
        public string Ext5 { get { return _Ext5; } set { _Ext5 = value; } }
        private string _Ext6;
        [XmlAttrib]
        public string Ext6 { get { return _Ext6; } set { _Ext6 = value; } }
        private string _Ext7;
        [XmlAttrib]
        public string Ext7 { get { return _Ext7; } set { _Ext7 = value; } }
        private string _Ext8;
        [XmlAttrib]
        public string Ext8 { get { return _Ext8; } set { _Ext8 = value; } }
        private string _Ext9;
        [XmlAttrib]
        public string Ext9 { get { return _Ext9; } set { _Ext9 = value; } }
        private string _Ext10;
        [XmlAttrib]
        public string Ext10 { get { return _Ext10; } set { _Ext10 = value; } }
        /// <summary>
        /// ExtB1 to ExtB5 are the only fields that LoadFromStream guards with LoadVersion &gt;=
        /// 2002. The constructor sets Version to that same 2002, which makes these five the newest
        /// fields in the binary layout.
        /// </summary>
        private bool _ExtB1;
        [XmlAttrib]
        public bool ExtB1 { get { return _ExtB1; } set { _ExtB1 = value; } }
        private bool _ExtB2;
        [XmlAttrib]
        public bool ExtB2 { get { return _ExtB2; } set { _ExtB2 = value; } }
        private bool _ExtB3;
        [XmlAttrib]
        public bool ExtB3 { get { return _ExtB3; } set { _ExtB3 = value; } }
        private bool _ExtB4;
        [XmlAttrib]
        public bool ExtB4 { get { return _ExtB4; } set { _ExtB4 = value; } }
        private bool _ExtB5;
        [XmlAttrib]
        public bool ExtB5 { get { return _ExtB5; } set { _ExtB5 = value; } }
        /// <summary>
        /// Clmx is created in the constructor and has no XmlAttrib marker, so XML stores it as a
        /// nested value and not as an attribute. Clear, XMLEncode, XMLDecode, AssignFrom and both
        /// stream methods all call into whatever instance this holds, so it must not be set to
        /// null.
        /// </summary>
        private uDeClDataList _Clmx;
        public uDeClDataList Clmx { get { return _Clmx; } set { _Clmx = value; } }
        /// <summary>
        /// Exts follows the same rules as Clmx. It is created in the constructor, serialized as a
        /// nested value, and must stay non-null because every method below calls into it.
        /// </summary>
        private uDynCellDataTbl _Exts;
        public uDynCellDataTbl Exts { get { return _Exts; } set { _Exts = value; } }
        /// <summary>
        /// Creates both child collections up front so that no later method needs a null check on
        /// them.
        /// </summary>
        public uClData() 
        {
            _Clmx=new uDeClDataList();
            _Exts=new uDynCellDataTbl();
            // Sets Version to 2002, the same number LoadFromStream compares LoadVersion against
            // before reading the five ExtB flags.
            Version=2002;
        }
        /// <summary>
        /// Resets the record in place. Strings become null, numbers become 0 and bools become
        /// false, and the two child collections are emptied rather than replaced.
        /// </summary>
        public override void Clear()
        {
            // Clears the base class's state first, matching the base-first order that the other
            // overrides use.
            base.Clear();
            _Xh = null;
            _ClId = null;
            _Zbbm = null;
            _Dm = null;
            _Mc = null;
            _Gg = null;
            _Dw = null;
            _Cllx = 0;
            _Dej = 0;
            _ShuiLv = 0;
            _Csxs = 0;
            _Ysj = 0;
            _Hj = 0;
            _Dehj = 0;
            _Zzsl = 0;
            _Qrdj = 0;
            _Qrhj = 0;
            _Cedj = 0;
            _Cehj = 0;
            _Sl = 0;
            _Qrsl = 0;
            _Scxs = 0;
            _Fxxs = 0;
            _Cd = null;
            _Cj = null;
            _Pp = null;
            _Dz = 0;
            _Zz = 0;
            _Zldj = null;
            _FlName = null;
            _Jgly = null;
            _Gyfs = null;
            _Bz = null;
            _ClStatus = 0;
            _IsZy = false;
            _IsZg = false;
            _IsNojssb = false;
            _IsCalcbymx = false;
            _Ext1 = null;
            _Ext2 = null;
            _Ext3 = null;
            _Ext4 = null;
            _Ext5 = null;
            _Ext6 = null;
            _Ext7 = null;
            _Ext8 = null;
            _Ext9 = null;
            _Ext10 = null;
            _ExtB1 = false;
            _ExtB2 = false;
            _ExtB3 = false;
            _ExtB4 = false;
            _ExtB5 = false;
            // Empties the existing collection objects. Any outside reference obtained through Clmx
            // or Exts therefore sees the same now-empty instance.
            _Clmx.Clear();
            _Exts.Clear();
        }
        /// <summary>
        /// Writes every scalar as an attribute on the given node, then adds the child collections
        /// only when they have items.
        /// </summary>
        public override void XMLEncode(XmlNode node)
        {
            // Writes the base class's part of the node before this record's attributes.
            base.XMLEncode(node);
            // Each call passes the attribute name as a literal. Renaming a property does not
            // change its XML name unless the matching literal here and in XMLDecode change
            // together.
            WriteXmlAttrValue(node, "Xh", _Xh); 
            WriteXmlAttrValue(node, "ClId", _ClId); 
            WriteXmlAttrValue(node, "Zbbm", _Zbbm); 
            WriteXmlAttrValue(node, "Dm", _Dm); 
            WriteXmlAttrValue(node, "Mc", _Mc); 
            WriteXmlAttrValue(node, "Gg", _Gg); 
            WriteXmlAttrValue(node, "Dw", _Dw); 
            WriteXmlAttrValue(node, "Cllx", _Cllx); 
            WriteXmlAttrValue(node, "Dej", _Dej); 
            WriteXmlAttrValue(node, "ShuiLv", _ShuiLv); 
            WriteXmlAttrValue(node, "Csxs", _Csxs); 
            WriteXmlAttrValue(node, "Ysj", _Ysj); 
            WriteXmlAttrValue(node, "Hj", _Hj); 
            WriteXmlAttrValue(node, "Dehj", _Dehj); 
            WriteXmlAttrValue(node, "Zzsl", _Zzsl); 
            WriteXmlAttrValue(node, "Qrdj", _Qrdj); 
            WriteXmlAttrValue(node, "Qrhj", _Qrhj); 
            WriteXmlAttrValue(node, "Cedj", _Cedj); 
            WriteXmlAttrValue(node, "Cehj", _Cehj); 
            WriteXmlAttrValue(node, "Sl", _Sl); 
            WriteXmlAttrValue(node, "Qrsl", _Qrsl); 
            WriteXmlAttrValue(node, "Scxs", _Scxs); 
            WriteXmlAttrValue(node, "Fxxs", _Fxxs); 
            WriteXmlAttrValue(node, "Cd", _Cd); 
            WriteXmlAttrValue(node, "Cj", _Cj); 
            WriteXmlAttrValue(node, "Pp", _Pp); 
            WriteXmlAttrValue(node, "Dz", _Dz); 
            WriteXmlAttrValue(node, "Zz", _Zz); 
            WriteXmlAttrValue(node, "Zldj", _Zldj); 
            WriteXmlAttrValue(node, "FlName", _FlName); 
            WriteXmlAttrValue(node, "Jgly", _Jgly); 
            WriteXmlAttrValue(node, "Gyfs", _Gyfs); 
            WriteXmlAttrValue(node, "Bz", _Bz); 
            WriteXmlAttrValue(node, "ClStatus", _ClStatus); 
            WriteXmlAttrValue(node, "IsZy", _IsZy); 
            WriteXmlAttrValue(node, "IsZg", _IsZg); 
            WriteXmlAttrValue(node, "IsNojssb", _IsNojssb); 
            WriteXmlAttrValue(node, "IsCalcbymx", _IsCalcbymx); 
            WriteXmlAttrValue(node, "Ext1", _Ext1); 
            WriteXmlAttrValue(node, "Ext2", _Ext2); 
            WriteXmlAttrValue(node, "Ext3", _Ext3); 
            WriteXmlAttrValue(node, "Ext4", _Ext4); 
            WriteXmlAttrValue(node, "Ext5", _Ext5); 
            WriteXmlAttrValue(node, "Ext6", _Ext6); 
            WriteXmlAttrValue(node, "Ext7", _Ext7); 
            WriteXmlAttrValue(node, "Ext8", _Ext8); 
            WriteXmlAttrValue(node, "Ext9", _Ext9); 
            WriteXmlAttrValue(node, "Ext10", _Ext10); 
            WriteXmlAttrValue(node, "ExtB1", _ExtB1); 
            WriteXmlAttrValue(node, "ExtB2", _ExtB2); 
            WriteXmlAttrValue(node, "ExtB3", _ExtB3); 
            WriteXmlAttrValue(node, "ExtB4", _ExtB4); 
            WriteXmlAttrValue(node, "ExtB5", _ExtB5); 
            // An empty Clmx or Exts produces no element at all. For example, a record with zero
            // Clmx items and three Exts items emits only the Exts value.
            if (_Clmx.Count>0) WriteXMLValue(node, "Clmx", _Clmx);
            if (_Exts.Count>0) WriteXMLValue(node, "Exts", _Exts);
        }
        /// <summary>
        /// Reads the same attribute names that XMLEncode writes, filling the backing fields through
        /// ref parameters, and then fills the two child collections in place.
        /// </summary>
        public override void XMLDecode(XmlNode node)
        {
            // Decodes the base class's part of the node first, mirroring XMLEncode.
            base.XMLDecode(node);
            // Each read writes through a ref parameter into the backing field. What happens to a
            // field whose attribute is absent depends on ReadXmlAttrValue, not on this method.
            ReadXmlAttrValue(node, "Xh", ref _Xh);
            ReadXmlAttrValue(node, "ClId", ref _ClId);
            ReadXmlAttrValue(node, "Zbbm", ref _Zbbm);
            ReadXmlAttrValue(node, "Dm", ref _Dm);
            ReadXmlAttrValue(node, "Mc", ref _Mc);
            ReadXmlAttrValue(node, "Gg", ref _Gg);
            ReadXmlAttrValue(node, "Dw", ref _Dw);
            ReadXmlAttrValue(node, "Cllx", ref _Cllx);
            ReadXmlAttrValue(node, "Dej", ref _Dej);
            ReadXmlAttrValue(node, "ShuiLv", ref _ShuiLv);
            ReadXmlAttrValue(node, "Csxs", ref _Csxs);
            ReadXmlAttrValue(node, "Ysj", ref _Ysj);
            ReadXmlAttrValue(node, "Hj", ref _Hj);
            ReadXmlAttrValue(node, "Dehj", ref _Dehj);
            ReadXmlAttrValue(node, "Zzsl", ref _Zzsl);
            ReadXmlAttrValue(node, "Qrdj", ref _Qrdj);
            ReadXmlAttrValue(node, "Qrhj", ref _Qrhj);
            ReadXmlAttrValue(node, "Cedj", ref _Cedj);
            ReadXmlAttrValue(node, "Cehj", ref _Cehj);
            ReadXmlAttrValue(node, "Sl", ref _Sl);
            ReadXmlAttrValue(node, "Qrsl", ref _Qrsl);
            ReadXmlAttrValue(node, "Scxs", ref _Scxs);
            ReadXmlAttrValue(node, "Fxxs", ref _Fxxs);
            ReadXmlAttrValue(node, "Cd", ref _Cd);
            ReadXmlAttrValue(node, "Cj", ref _Cj);
            ReadXmlAttrValue(node, "Pp", ref _Pp);
            ReadXmlAttrValue(node, "Dz", ref _Dz);
            ReadXmlAttrValue(node, "Zz", ref _Zz);
            ReadXmlAttrValue(node, "Zldj", ref _Zldj);
            ReadXmlAttrValue(node, "FlName", ref _FlName);
            ReadXmlAttrValue(node, "Jgly", ref _Jgly);
            ReadXmlAttrValue(node, "Gyfs", ref _Gyfs);
            ReadXmlAttrValue(node, "Bz", ref _Bz);
            ReadXmlAttrValue(node, "ClStatus", ref _ClStatus);
            ReadXmlAttrValue(node, "IsZy", ref _IsZy);
            ReadXmlAttrValue(node, "IsZg", ref _IsZg);
            ReadXmlAttrValue(node, "IsNojssb", ref _IsNojssb);
            ReadXmlAttrValue(node, "IsCalcbymx", ref _IsCalcbymx);
            ReadXmlAttrValue(node, "Ext1", ref _Ext1);
            ReadXmlAttrValue(node, "Ext2", ref _Ext2);
            ReadXmlAttrValue(node, "Ext3", ref _Ext3);
            ReadXmlAttrValue(node, "Ext4", ref _Ext4);
            ReadXmlAttrValue(node, "Ext5", ref _Ext5);
            ReadXmlAttrValue(node, "Ext6", ref _Ext6);
            ReadXmlAttrValue(node, "Ext7", ref _Ext7);
            ReadXmlAttrValue(node, "Ext8", ref _Ext8);
            ReadXmlAttrValue(node, "Ext9", ref _Ext9);
            ReadXmlAttrValue(node, "Ext10", ref _Ext10);
            ReadXmlAttrValue(node, "ExtB1", ref _ExtB1);
            ReadXmlAttrValue(node, "ExtB2", ref _ExtB2);
            ReadXmlAttrValue(node, "ExtB3", ref _ExtB3);
            ReadXmlAttrValue(node, "ExtB4", ref _ExtB4);
            ReadXmlAttrValue(node, "ExtB5", ref _ExtB5);
            // Reads into the existing collection objects instead of assigning new ones. This call
            // runs even when XMLEncode skipped the element because the collection was empty.
            ReadXMLValue(node, "Clmx", _Clmx);
            ReadXMLValue(node, "Exts", _Exts);
        }
        /// <summary>
        /// Copies another record's values into this one. Scalars are assigned field by field, and
        /// the child collections are copied through their own AssignFrom.
        /// </summary>
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            // The as cast yields null for a source of any other type. In that case only
            // base.AssignFrom has run and this record's own fields are left unchanged.
            uClData t=sou as uClData;
            if (t!=null)
            {
                // Strings are copied by reference, which for immutable strings gives the same
                // result as a value copy.
                _Xh = t._Xh;
                _ClId = t._ClId;
                _Zbbm = t._Zbbm;
                _Dm = t._Dm;
                _Mc = t._Mc;
                _Gg = t._Gg;
                _Dw = t._Dw;
                _Cllx = t._Cllx;
                _Dej = t._Dej;
                _ShuiLv = t._ShuiLv;
                _Csxs = t._Csxs;
                _Ysj = t._Ysj;
                _Hj = t._Hj;
                _Dehj = t._Dehj;
                _Zzsl = t._Zzsl;
                _Qrdj = t._Qrdj;
                _Qrhj = t._Qrhj;
                _Cedj = t._Cedj;
                _Cehj = t._Cehj;
                _Sl = t._Sl;
                _Qrsl = t._Qrsl;
                _Scxs = t._Scxs;
                _Fxxs = t._Fxxs;
                _Cd = t._Cd;
                _Cj = t._Cj;
                _Pp = t._Pp;
                _Dz = t._Dz;
                _Zz = t._Zz;
                _Zldj = t._Zldj;
                _FlName = t._FlName;
                _Jgly = t._Jgly;
                _Gyfs = t._Gyfs;
                _Bz = t._Bz;
                _ClStatus = t._ClStatus;
                _IsZy = t._IsZy;
                _IsZg = t._IsZg;
                _IsNojssb = t._IsNojssb;
                _IsCalcbymx = t._IsCalcbymx;
                _Ext1 = t._Ext1;
                _Ext2 = t._Ext2;
                _Ext3 = t._Ext3;
                _Ext4 = t._Ext4;
                _Ext5 = t._Ext5;
                _Ext6 = t._Ext6;
                _Ext7 = t._Ext7;
                _Ext8 = t._Ext8;
                _Ext9 = t._Ext9;
                _Ext10 = t._Ext10;
                _ExtB1 = t._ExtB1;
                _ExtB2 = t._ExtB2;
                _ExtB3 = t._ExtB3;
                _ExtB4 = t._ExtB4;
                _ExtB5 = t._ExtB5;
                // Copies into this record's own Clmx and Exts instead of sharing the source's
                // instances, so the two records keep separate collection objects.
                _Clmx.AssignFrom(t._Clmx);
                _Exts.AssignFrom(t._Exts);
            }
        }
        /// <summary>
        /// Appends this record to the stream as a fixed sequence with no names or markers. The
        /// field order here is the binary format and must match LoadFromStream exactly.
        /// </summary>
        public override void SaveToStream(Stream stream)
        {
            // Writes the base class's part first, so the base class's data sits ahead of these
            // fields in the stream.
            base.SaveToStream(stream);
            // The BinSerial overload is chosen by the field's type. Changing a field's type
            // changes what is written and breaks reading of streams saved before the change.
            BinSerial.WriteToStream(stream, _Xh);
            BinSerial.WriteToStream(stream, _ClId);
            BinSerial.WriteToStream(stream, _Zbbm);
            BinSerial.WriteToStream(stream, _Dm);
            BinSerial.WriteToStream(stream, _Mc);
            BinSerial.WriteToStream(stream, _Gg);
            BinSerial.WriteToStream(stream, _Dw);
            BinSerial.WriteToStream(stream, _Cllx);
            BinSerial.WriteToStream(stream, _Dej);
            BinSerial.WriteToStream(stream, _ShuiLv);
            BinSerial.WriteToStream(stream, _Csxs);
            BinSerial.WriteToStream(stream, _Ysj);
            BinSerial.WriteToStream(stream, _Hj);
            BinSerial.WriteToStream(stream, _Dehj);
            BinSerial.WriteToStream(stream, _Zzsl);
            BinSerial.WriteToStream(stream, _Qrdj);
            BinSerial.WriteToStream(stream, _Qrhj);
            BinSerial.WriteToStream(stream, _Cedj);
            BinSerial.WriteToStream(stream, _Cehj);
            BinSerial.WriteToStream(stream, _Sl);
            BinSerial.WriteToStream(stream, _Qrsl);
            BinSerial.WriteToStream(stream, _Scxs);
            BinSerial.WriteToStream(stream, _Fxxs);
            BinSerial.WriteToStream(stream, _Cd);
            BinSerial.WriteToStream(stream, _Cj);
            BinSerial.WriteToStream(stream, _Pp);
            BinSerial.WriteToStream(stream, _Dz);
            BinSerial.WriteToStream(stream, _Zz);
            BinSerial.WriteToStream(stream, _Zldj);
            BinSerial.WriteToStream(stream, _FlName);
            BinSerial.WriteToStream(stream, _Jgly);
            BinSerial.WriteToStream(stream, _Gyfs);
            BinSerial.WriteToStream(stream, _Bz);
            BinSerial.WriteToStream(stream, _ClStatus);
            BinSerial.WriteToStream(stream, _IsZy);
            BinSerial.WriteToStream(stream, _IsZg);
            BinSerial.WriteToStream(stream, _IsNojssb);
            BinSerial.WriteToStream(stream, _IsCalcbymx);
            BinSerial.WriteToStream(stream, _Ext1);
            BinSerial.WriteToStream(stream, _Ext2);
            BinSerial.WriteToStream(stream, _Ext3);
            BinSerial.WriteToStream(stream, _Ext4);
            BinSerial.WriteToStream(stream, _Ext5);
            BinSerial.WriteToStream(stream, _Ext6);
            BinSerial.WriteToStream(stream, _Ext7);
            BinSerial.WriteToStream(stream, _Ext8);
            BinSerial.WriteToStream(stream, _Ext9);
            BinSerial.WriteToStream(stream, _Ext10);
            BinSerial.WriteToStream(stream, _ExtB1);
            BinSerial.WriteToStream(stream, _ExtB2);
            BinSerial.WriteToStream(stream, _ExtB3);
            BinSerial.WriteToStream(stream, _ExtB4);
            // The ExtB flags are always written, so a stream written by this code carries all
            // five. The reader skips them only for an older LoadVersion.
            BinSerial.WriteToStream(stream, _ExtB5);
            // The two collections go last. This lets the reader still find them after the
            // version-dependent ExtB block.
            BinSerial.WriteToStream(stream, _Clmx);
            BinSerial.WriteToStream(stream, _Exts);
        }
        /// <summary>
        /// Reads fields back in the same order SaveToStream writes them. The ExtB block is the only
        /// part that depends on the stream's version.
        /// </summary>
        public override void LoadFromStream(Stream stream)
        {
            // Reads the base class's part first. The check further down relies on LoadVersion
            // holding the value it has after this call.
            base.LoadFromStream(stream);
            BinSerial.ReadFromStream(stream, ref _Xh);
            BinSerial.ReadFromStream(stream, ref _ClId);
            BinSerial.ReadFromStream(stream, ref _Zbbm);
            BinSerial.ReadFromStream(stream, ref _Dm);
            BinSerial.ReadFromStream(stream, ref _Mc);
            BinSerial.ReadFromStream(stream, ref _Gg);
            BinSerial.ReadFromStream(stream, ref _Dw);
            BinSerial.ReadFromStream(stream, ref _Cllx);
            BinSerial.ReadFromStream(stream, ref _Dej);
            BinSerial.ReadFromStream(stream, ref _ShuiLv);
            BinSerial.ReadFromStream(stream, ref _Csxs);
            BinSerial.ReadFromStream(stream, ref _Ysj);
            BinSerial.ReadFromStream(stream, ref _Hj);
            BinSerial.ReadFromStream(stream, ref _Dehj);
            BinSerial.ReadFromStream(stream, ref _Zzsl);
            BinSerial.ReadFromStream(stream, ref _Qrdj);
            BinSerial.ReadFromStream(stream, ref _Qrhj);
            BinSerial.ReadFromStream(stream, ref _Cedj);
            BinSerial.ReadFromStream(stream, ref _Cehj);
            BinSerial.ReadFromStream(stream, ref _Sl);
            BinSerial.ReadFromStream(stream, ref _Qrsl);
            BinSerial.ReadFromStream(stream, ref _Scxs);
            BinSerial.ReadFromStream(stream, ref _Fxxs);
            BinSerial.ReadFromStream(stream, ref _Cd);
            BinSerial.ReadFromStream(stream, ref _Cj);
            BinSerial.ReadFromStream(stream, ref _Pp);
            BinSerial.ReadFromStream(stream, ref _Dz);
            BinSerial.ReadFromStream(stream, ref _Zz);
            BinSerial.ReadFromStream(stream, ref _Zldj);
            BinSerial.ReadFromStream(stream, ref _FlName);
            BinSerial.ReadFromStream(stream, ref _Jgly);
            BinSerial.ReadFromStream(stream, ref _Gyfs);
            BinSerial.ReadFromStream(stream, ref _Bz);
            BinSerial.ReadFromStream(stream, ref _ClStatus);
            BinSerial.ReadFromStream(stream, ref _IsZy);
            BinSerial.ReadFromStream(stream, ref _IsZg);
            BinSerial.ReadFromStream(stream, ref _IsNojssb);
            BinSerial.ReadFromStream(stream, ref _IsCalcbymx);
            BinSerial.ReadFromStream(stream, ref _Ext1);
            BinSerial.ReadFromStream(stream, ref _Ext2);
            BinSerial.ReadFromStream(stream, ref _Ext3);
            BinSerial.ReadFromStream(stream, ref _Ext4);
            BinSerial.ReadFromStream(stream, ref _Ext5);
            BinSerial.ReadFromStream(stream, ref _Ext6);
            BinSerial.ReadFromStream(stream, ref _Ext7);
            BinSerial.ReadFromStream(stream, ref _Ext8);
            BinSerial.ReadFromStream(stream, ref _Ext9);
            BinSerial.ReadFromStream(stream, ref _Ext10);
            // For a stream with LoadVersion 2001, the five ExtB reads are skipped and the next
            // bytes go straight to Clmx. The flags keep whatever values they held before the call.
            // With LoadVersion 2002 or higher, all five flags are read.
            if (LoadVersion>=2002)
            {
                BinSerial.ReadFromStream(stream, ref _ExtB1);
                BinSerial.ReadFromStream(stream, ref _ExtB2);
                BinSerial.ReadFromStream(stream, ref _ExtB3);
                BinSerial.ReadFromStream(stream, ref _ExtB4);
                BinSerial.ReadFromStream(stream, ref _ExtB5);
            }
            // Fills the existing collections in place, in the same order SaveToStream writes them,
            // after the optional ExtB block.
            BinSerial.ReadFromStream(stream, _Clmx);
            BinSerial.ReadFromStream(stream, _Exts);
        }
    }

}
