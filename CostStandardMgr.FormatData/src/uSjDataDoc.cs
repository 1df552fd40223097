/*
 * Holds a costing project's descriptive fields together with an ordered list of uDataDoc
 * sub-documents, and moves the whole set between memory, XML, a binary stream and a zip storage
 * file. The scalar fields travel as XML attributes or as a fixed-order binary sequence, while Exts
 * is written as a nested value. After XML decode, binary load or a matching AssignFrom,
 * ReformParent points each child back at this list. In the zip format the list is encoded once
 * under the name Project while every child is flagged OnlyStruct, then each child is encoded again
 * on its own under its DocID. Loading must decode Project before the children because the loop
 * that reads the per-child elements walks the list produced by that decode. Children form a flat
 * outline where an item's parent is the nearest earlier item with a smaller Deep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PengeSoft.Data;
using PengeSoft.Storage;
using System.IO;
using System.Xml;
namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// 手机数据，这里按照设计院样式，不集中存储表格数据，而存储手机端自己存储的表格数据
    /// </summary>
    public class uSjDataDoc : NorDataList
    {
        /// <summary>
        /// The parameterless constructor sets this to a fresh GUID string, so each new document
        /// starts with a distinct ID; Clear sets it to null rather than generating another.
        /// </summary>
        private string _PrjID;//工程ID
        private string _XmName;//项目名称
        private string _Xmbm;//项目编码
        private string _Xmdd;//项目地点
        private string _Bdmc;//标段名称
        /// <summary>
        /// Binary streams whose LoadVersion is below 1003 do not carry this value, so loading one
        /// leaves the field unchanged.
        /// </summary>
        private string _Bdbm;//标段编码
        private string _Jsdw;//建设单位
        private string _Gcdd;//工程地点
        private string _Gcgm;//工程规模
        /// <summary>
        /// The only numeric project field; Clear resets it to 0, and binary streams below version
        /// 1002 do not carry it.
        /// </summary>
        private double _Gcgmsj;//工程规模数量
        private string _Gmdw;//工程规模单位
        private string _Bzmc;//预算定额名称
        private string _BzVer;//预算定额版本
        private string _Jjbz;//计价类别
        private string _Sjlx;//审计类型
        private string _Qdjjgz;//清单计价规则
        private string _Dejjgz;//定额计价规则
        private string _Zjlx;//造价类型
        private string _Jsfs;//计税方式
        private string _Gclx;//工程类型
        private string _Gcyt;//工程用途
        /// <summary>
        /// These three dates go back to DateTime.MinValue in Clear, the same value an unset
        /// DateTime field already holds.
        /// </summary>
        private DateTime _Kgsj;//开工时间
        private DateTime _Jgsj;//竣工时间
        private DateTime _Bzsj;//编制时间
        private string _Bzsm;//编制说明
        private string _AreaCode;//建设项目所属地区的代码
        /// <summary>
        /// Created once in the parameterless constructor; Clear, XMLDecode, AssignFrom and
        /// LoadFromStream all empty or fill this same instance instead of replacing it, so outside
        /// references stay valid unless the Exts setter swaps it.
        /// </summary>
        private uDynCellDataTbl _Exts;//自定义列表数据
        /// <summary>
        /// These four unit names are written and read as XML attributes and copied by AssignFrom,
        /// but SaveToStream and LoadFromStream do not include them in the binary layout.
        /// </summary>
        private string _Zbdldw;//招标代理单位
        private string _Tbdw;//设计单位
        private string _Sgdw;//施工单位
        private string _Zxdw;//咨询单位

        /// <summary>
        /// 构造函数，主要是用来设置版本号以及存储向前兼容性参数
        /// </summary>
        public uSjDataDoc()
        {
            // A new GUID string is the default project ID; an XML, binary or AssignFrom load
            // replaces it with the stored one.
            _PrjID = Guid.NewGuid().ToString();
            // The foreach casts in ReformParent, SaveToStorageFile and LoadFromStorageFile rely on
            // every item in the list being a uDataDoc.
            ItemType = typeof(uDataDoc);//定死是uDataDoc,这样可以确保文档的统一
            _Exts = new uDynCellDataTbl();
            // Only the last assignment counts, leaving Version at 1003, the newest value that
            // LoadFromStream branches on.
            Version = 1002;
            Version = 1003;//要求必须是1003版本
        }
        /// <summary>
        /// Wraps an existing collection through the base constructor and sets the item type to
        /// uDataDoc; it does not set a project ID or Version.
        /// </summary>
        public uSjDataDoc(System.Collections.ICollection c)
            : base(c)
        {
            ItemType = typeof(uDataDoc);
        }
        #region 项目属性
        /// <summary>
        /// 工程ID
        /// </summary>
        [XmlAttrib]
        public string PrjID
        {
            get
            {
                return _PrjID;
            }
            set
            {
                _PrjID = value;
            }
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        [XmlAttrib]
        public string XmName
        {
            get
            {
                return _XmName;
            }
            set
            {
                _XmName = value;
            }
        }
        /// <summary>
        /// 项目编码
        /// </summary>
        [XmlAttrib]
        public string Xmbm
        {
            get
            {
                return _Xmbm;
            }
            set
            {
                _Xmbm = value;
            }
        }
        /// <summary>
        /// 项目地点
        /// </summary>
        [XmlAttrib]
        public string Xmdd
        {
            get
            {
                return _Xmdd;
            }
            set
            {
                _Xmdd = value;
            }
        }
        /// <summary>
        /// 标段名称
        /// </summary>
        [XmlAttrib]
        public string Bdmc
        {
            get
            {
                return _Bdmc;
            }
            set
            {
                _Bdmc = value;
            }
        }
        /// <summary>
        /// 标段编码
        /// </summary>
        [XmlAttrib]
        public string Bdbm
        {
            get
            {
                return _Bdbm;
            }
            set
            {
                _Bdbm = value;
            }
        }
        /// <summary>
        /// 建设单位
        /// </summary>
        [XmlAttrib]
        public string Jsdw
        {
            get
            {
                return _Jsdw;
            }
            set
            {
                _Jsdw = value;
            }
        }
        /// <summary>
        /// 工程地点
        /// </summary>
        [XmlAttrib]
        public string Gcdd
        {
            get
            {
                return _Gcdd;
            }
            set
            {
                _Gcdd = value;
            }
        }
        /// <summary>
        /// 工程规模
        /// </summary>
        [XmlAttrib]
        public string Gcgm
        {
            get
            {
                return _Gcgm;
            }
            set
            {
                _Gcgm = value;
            }
        }
        /// <summary>
        /// 工程规模数量
        /// </summary>
        public double Gcgmsj
        {
            // Carries no XmlAttrib marker, yet XMLEncode and XMLDecode still write and read it
            // explicitly under the name Gcgmsj.
            get
            {
                return _Gcgmsj;
            }
            set
            {
                _Gcgmsj = value;
            }
        }
        /// <summary>
        /// 工程规模单位
        /// </summary>
        [XmlAttrib]
        public string Gmdw
        {
            get
            {
                return _Gmdw;
            }
            set
            {
                _Gmdw = value;
            }
        }
        /// <summary>
        /// 预算定额名称
        /// </summary>
        [XmlAttrib]
        public string Bzmc
        {
            get
            {
                return _Bzmc;
            }
            set
            {
                _Bzmc = value;
            }
        }
        /// <summary>
        /// 预算定额版本
        /// </summary>
        [XmlAttrib]
        public string BzVer
        {
            get
            {
                return _BzVer;
            }
            set
            {
                _BzVer = value;
            }
        }
        /// <summary>
        /// 计价类别
        /// </summary>
        [XmlAttrib]
        public string Jjbz
        {
            get
            {
                return _Jjbz;
            }
            set
            {
                _Jjbz = value;
            }
        }
        /// <summary>
        /// 审计类型
        /// </summary>
        [XmlAttrib]
        public string Sjlx
        {
            get
            {
                return _Sjlx;
            }
            set
            {
                _Sjlx = value;
            }
        }
        /// <summary>
        /// 清单计价规则
        /// </summary>
        [XmlAttrib]
        public string Qdjjgz
        {
            get
            {
                return _Qdjjgz;
            }
            set
            {
                _Qdjjgz = value;
            }
        }
        /// <summary>
        /// 定额计价规则
        /// </summary>
        [XmlAttrib]
        public string Dejjgz
        {
            get
            {
                return _Dejjgz;
            }
            set
            {
                _Dejjgz = value;
            }
        }
        /// <summary>
        /// 造价类型
        /// </summary>
        [XmlAttrib]
        public string Zjlx
        {
            get
            {
                return _Zjlx;
            }
            set
            {
                _Zjlx = value;
            }
        }
        /// <summary>
        /// 计税方式
        /// </summary>
        [XmlAttrib]
        public string Jsfs
        {
            get
            {
                return _Jsfs;
            }
            set
            {
                _Jsfs = value;
            }
        }
        /// <summary>
        /// 工程类型
        /// </summary>
        [XmlAttrib]
        public string Gclx
        {
            get
            {
                return _Gclx;
            }
            set
            {
                _Gclx = value;
            }
        }
        /// <summary>
        /// 工程用途
        /// </summary>
        [XmlAttrib]
        public string Gcyt
        {
            get
            {
                return _Gcyt;
            }
            set
            {
                _Gcyt = value;
            }
        }
        /// <summary>
        /// 开工时间
        /// </summary>
        [XmlAttrib]
        public DateTime Kgsj
        {
            get
            {
                return _Kgsj;
            }
            set
            {
                _Kgsj = value;
            }
        }
        /// <summary>
        /// 竣工时间
        /// </summary>
        [XmlAttrib]
        public DateTime Jgsj
        {
            get
            {
                return _Jgsj;
            }
            set
            {
                _Jgsj = value;
            }
        }
        /// <summary>
        /// 编制时间
        /// </summary>
        [XmlAttrib]
        public DateTime Bzsj
        {
            get
            {
                return _Bzsj;
            }
            set
            {
                _Bzsj = value;
            }
        }
        /// <summary>
        /// 编制说明
        /// </summary>
        public string Bzsm
        {
            // Like Gcgmsj, it has no XmlAttrib marker but is still written and read by name in
            // XMLEncode and XMLDecode.
            get
            {
                return _Bzsm;
            }
            set
            {
                _Bzsm = value;
            }
        }
        /// <summary>
        /// 建设项目所属地区的代码
        /// </summary>
        [XmlAttrib]
        public string AreaCode
        {
            get
            {
                return _AreaCode;
            }
            set
            {
                _AreaCode = value;
            }
        }
        /// <summary>
        /// 自定义列表数据
        /// </summary>
        public uDynCellDataTbl Exts
        {
            // Setting this replaces the instance that Clear, XMLEncode, XMLDecode, AssignFrom and
            // the binary methods operate on; every one of them dereferences it, so it must not be
            // null.
            get
            {
                return _Exts;
            }
            set
            {
                _Exts = value;
            }
        }
        /// <summary>
        /// 招标代理单位
        /// </summary>
        [XmlAttrib]
        public string Zbdldw
        {
            get
            {
                return _Zbdldw;
            }
            set
            {
                _Zbdldw = value;
            }
        }
        /// <summary>
        /// 设计单位
        /// </summary>
        [XmlAttrib]
        public string Tbdw
        {
            get
            {
                return _Tbdw;
            }
            set
            {
                _Tbdw = value;
            }
        }
        /// <summary>
        /// 施工单位
        /// </summary>
        [XmlAttrib]
        public string Sgdw
        {
            get
            {
                return _Sgdw;
            }
            set
            {
                _Sgdw = value;
            }
        }
        /// <summary>
        /// 咨询单位
        /// </summary>
        [XmlAttrib]
        public string Zxdw
        {
            get
            {
                return _Zxdw;
            }
            set
            {
                _Zxdw = value;
            }
        }
        #endregion
        /// <summary>
        /// Empties the child list through the base class and resets every project field: strings to
        /// null, Gcgmsj to 0 and the dates to DateTime.MinValue. PrjID becomes null rather than a
        /// new GUID, and Exts is emptied in place so the object itself survives.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _PrjID = null;
            _XmName = null;
            _Xmbm = null;
            _Xmdd = null;
            _Bdmc = null;
            _Bdbm = null;
            _Jsdw = null;
            _Gcdd = null;
            _Gcgm = null;
            _Gcgmsj = 0;
            _Gmdw = null;
            _Bzmc = null;
            _BzVer = null;
            _Jjbz = null;
            _Sjlx = null;
            _Qdjjgz = null;
            _Dejjgz = null;
            _Zjlx = null;
            _Jsfs = null;
            _Gclx = null;
            _Gcyt = null;
            _Kgsj = DateTime.MinValue;
            _Jgsj = DateTime.MinValue;
            _Bzsj = DateTime.MinValue;
            _Bzsm = null;
            _AreaCode = null;
            _Exts.Clear();
            _Zbdldw = null;
            _Tbdw = null;
            _Sgdw = null;
            _Zxdw = null;
        }
        /// <summary>
        /// Writes the base content first, then each project field as an attribute of node. The
        /// attribute names must match the ones XMLDecode reads, so renaming a name on one side
        /// alone stops that field from round-tripping.
        /// </summary>
        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "PrjID", _PrjID);
            WriteXmlAttrValue(node, "XmName", _XmName);
            WriteXmlAttrValue(node, "Xmbm", _Xmbm);
            WriteXmlAttrValue(node, "Xmdd", _Xmdd);
            WriteXmlAttrValue(node, "Bdmc", _Bdmc);
            WriteXmlAttrValue(node, "Bdbm", _Bdbm);
            WriteXmlAttrValue(node, "Jsdw", _Jsdw);
            WriteXmlAttrValue(node, "Gcdd", _Gcdd);
            WriteXmlAttrValue(node, "Gcgm", _Gcgm);
            WriteXmlAttrValue(node, "Gcgmsj", _Gcgmsj);
            WriteXmlAttrValue(node, "Gmdw", _Gmdw);
            WriteXmlAttrValue(node, "Bzmc", _Bzmc);
            WriteXmlAttrValue(node, "BzVer", _BzVer);
            WriteXmlAttrValue(node, "Jjbz", _Jjbz);
            WriteXmlAttrValue(node, "Sjlx", _Sjlx);
            WriteXmlAttrValue(node, "Qdjjgz", _Qdjjgz);
            WriteXmlAttrValue(node, "Dejjgz", _Dejjgz);
            WriteXmlAttrValue(node, "Zjlx", _Zjlx);
            WriteXmlAttrValue(node, "Jsfs", _Jsfs);
            WriteXmlAttrValue(node, "Gclx", _Gclx);
            WriteXmlAttrValue(node, "Gcyt", _Gcyt);
            WriteXmlAttrValue(node, "Kgsj", _Kgsj);
            WriteXmlAttrValue(node, "Jgsj", _Jgsj);
            WriteXmlAttrValue(node, "Bzsj", _Bzsj);
            WriteXmlAttrValue(node, "Bzsm", _Bzsm);
            WriteXmlAttrValue(node, "AreaCode", _AreaCode);
            // Exts is written as a nested value only when it has entries, so an empty Exts leaves
            // no Exts element in the output.
            if(_Exts.Count>0)WriteXMLValue(node, "Exts", _Exts);
            WriteXmlAttrValue(node,"Zbdldw",_Zbdldw);
            WriteXmlAttrValue(node, "Tbdw", _Tbdw);
            WriteXmlAttrValue(node, "Sgdw", _Sgdw);
            WriteXmlAttrValue(node, "Zxdw", _Zxdw);
        }
        /// <summary>
        /// Reads the base content, then fills each field by reference from the attribute of the
        /// same name that XMLEncode writes.
        /// </summary>
        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            ReadXmlAttrValue(node, "PrjID", ref _PrjID);
            ReadXmlAttrValue(node, "XmName", ref _XmName);
            ReadXmlAttrValue(node, "Xmbm", ref _Xmbm);
            ReadXmlAttrValue(node, "Xmdd", ref _Xmdd);
            ReadXmlAttrValue(node, "Bdmc", ref _Bdmc);
            ReadXmlAttrValue(node, "Bdbm", ref _Bdbm);
            ReadXmlAttrValue(node, "Jsdw", ref _Jsdw);
            ReadXmlAttrValue(node, "Gcdd", ref _Gcdd);
            ReadXmlAttrValue(node, "Gcgm", ref _Gcgm);
            ReadXmlAttrValue(node, "Gcgmsj", ref _Gcgmsj);
            ReadXmlAttrValue(node, "Gmdw", ref _Gmdw);
            ReadXmlAttrValue(node, "Bzmc", ref _Bzmc);
            ReadXmlAttrValue(node, "BzVer", ref _BzVer);
            ReadXmlAttrValue(node, "Jjbz", ref _Jjbz);
            ReadXmlAttrValue(node, "Sjlx", ref _Sjlx);
            ReadXmlAttrValue(node, "Qdjjgz", ref _Qdjjgz);
            ReadXmlAttrValue(node, "Dejjgz", ref _Dejjgz);
            ReadXmlAttrValue(node, "Zjlx", ref _Zjlx);
            ReadXmlAttrValue(node, "Jsfs", ref _Jsfs);
            ReadXmlAttrValue(node, "Gclx", ref _Gclx);
            ReadXmlAttrValue(node, "Gcyt", ref _Gcyt);
            ReadXmlAttrValue(node, "Kgsj", ref _Kgsj);
            ReadXmlAttrValue(node, "Jgsj", ref _Jgsj);
            ReadXmlAttrValue(node, "Bzsj", ref _Bzsj);
            ReadXmlAttrValue(node, "Bzsm", ref _Bzsm);
            ReadXmlAttrValue(node, "AreaCode", ref _AreaCode);
            // Exts is read into the existing instance rather than replaced.
            ReadXMLValue(node, "Exts", _Exts);
            ReadXmlAttrValue(node, "Zbdldw", ref _Zbdldw);
            ReadXmlAttrValue(node, "Tbdw", ref _Tbdw);
            ReadXmlAttrValue(node, "Sgdw", ref _Sgdw);
            ReadXmlAttrValue(node, "Zxdw", ref _Zxdw);
            // Children produced by the decode are re-linked so that each child's Parent is this
            // list.
            ReformParent();
        }
        /// <summary>
        /// Copies the base part from any DataPacket, but copies the project fields only when sou is
        /// also a uSjDataDoc; for any other type they keep their current values. Exts stays this
        /// object's own instance and is filled through its AssignFrom rather than taking the
        /// source's reference.
        /// </summary>
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            uSjDataDoc s = sou as uSjDataDoc;
            if (s != null)
            {
                _PrjID = s._PrjID;
                _XmName = s._XmName;
                _Xmbm = s._Xmbm;
                _Xmdd = s._Xmdd;
                _Bdmc = s._Bdmc;
                _Bdbm = s._Bdbm;
                _Jsdw = s._Jsdw;
                _Gcdd = s._Gcdd;
                _Gcgm = s._Gcgm;
                _Gcgmsj = s._Gcgmsj;
                _Gmdw = s._Gmdw;
                _Bzmc = s._Bzmc;
                _BzVer = s._BzVer;
                _Jjbz = s._Jjbz;
                _Sjlx = s._Sjlx;
                _Qdjjgz = s._Qdjjgz;
                _Dejjgz = s._Dejjgz;
                _Zjlx = s._Zjlx;
                _Jsfs = s._Jsfs;
                _Gclx = s._Gclx;
                _Gcyt = s._Gcyt;
                _Kgsj = s._Kgsj;
                _Jgsj = s._Jgsj;
                _Bzsj = s._Bzsj;
                _Bzsm = s._Bzsm;
                _AreaCode = s._AreaCode;
                _Exts.AssignFrom(s._Exts);
                _Zbdldw = s._Zbdldw;
                // Tbdw, Sgdw and Zxdw are read through the source's properties, which return the
                // same backing fields as the direct reads above.
                _Tbdw = s.Tbdw;
                _Sgdw = s.Sgdw;
                _Zxdw = s.Zxdw;
                // Whatever children this list now holds are pointed back at this list as their
                // Parent.
                ReformParent();
            }
        }
        /// <summary>
        /// Writes the base content, then the project fields in a fixed order ending with Exts.
        /// LoadFromStream reads by position only, so a value added here needs a read at the same
        /// position there, gated on a version number if older streams lack it.
        /// </summary>
        public override void SaveToStream(Stream stream)
        {
            base.SaveToStream(stream);
            BinSerial.WriteToStream(stream, _PrjID);
            BinSerial.WriteToStream(stream, _XmName);
            BinSerial.WriteToStream(stream, _Xmbm);
            BinSerial.WriteToStream(stream, _Xmdd);
            BinSerial.WriteToStream(stream, _Bdmc);
            BinSerial.WriteToStream(stream, _Bdbm);
            BinSerial.WriteToStream(stream, _Jsdw);
            BinSerial.WriteToStream(stream, _Gcdd);
            BinSerial.WriteToStream(stream, _Gcgm);
            BinSerial.WriteToStream(stream, _Gcgmsj);
            BinSerial.WriteToStream(stream, _Gmdw);
            BinSerial.WriteToStream(stream, _Bzmc);
            BinSerial.WriteToStream(stream, _BzVer);
            BinSerial.WriteToStream(stream, _Jjbz);
            BinSerial.WriteToStream(stream, _Sjlx);
            BinSerial.WriteToStream(stream, _Qdjjgz);
            BinSerial.WriteToStream(stream, _Dejjgz);
            BinSerial.WriteToStream(stream, _Zjlx);
            BinSerial.WriteToStream(stream, _Jsfs);
            BinSerial.WriteToStream(stream, _Gclx);
            BinSerial.WriteToStream(stream, _Gcyt);
            BinSerial.WriteToStream(stream, _Kgsj);
            BinSerial.WriteToStream(stream, _Jgsj);
            BinSerial.WriteToStream(stream, _Bzsj);
            BinSerial.WriteToStream(stream, _Bzsm);
            BinSerial.WriteToStream(stream, _AreaCode);
            BinSerial.WriteToStream(stream,_Exts);
        }
        /// <summary>
        /// 从二进制流对象中获取数据
        /// </summary>
        /// <param name="stream"></param>
        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
            BinSerial.ReadFromStream(stream, ref _PrjID);
            BinSerial.ReadFromStream(stream, ref _XmName);
            BinSerial.ReadFromStream(stream, ref _Xmbm);
            BinSerial.ReadFromStream(stream, ref _Xmdd);
            BinSerial.ReadFromStream(stream, ref _Bdmc);
            // Bdbm is read only when LoadVersion is 1003 or higher; for a 1002 stream the value
            // read after Bdmc goes to Jsdw instead, and Bdbm keeps its previous value.
            if (LoadVersion >= 1003)
            {
                BinSerial.ReadFromStream(stream, ref _Bdbm);
            }
            BinSerial.ReadFromStream(stream, ref _Jsdw);
            BinSerial.ReadFromStream(stream, ref _Gcdd);
            BinSerial.ReadFromStream(stream, ref _Gcgm);
            // Gcgmsj is read from version 1002 onward. Example: with LoadVersion 1001 both this
            // read and the Bdbm read are skipped, so after Bdmc the reads go to Jsdw, Gcdd, Gcgm
            // and then straight to Gmdw.
            if (LoadVersion >= 1002)
            {
                BinSerial.ReadFromStream(stream, ref _Gcgmsj);
            }
            BinSerial.ReadFromStream(stream, ref _Gmdw);
            BinSerial.ReadFromStream(stream, ref _Bzmc);
            BinSerial.ReadFromStream(stream, ref _BzVer);
            BinSerial.ReadFromStream(stream, ref _Jjbz);
            BinSerial.ReadFromStream(stream, ref _Sjlx);
            BinSerial.ReadFromStream(stream, ref _Qdjjgz);
            BinSerial.ReadFromStream(stream, ref _Dejjgz);
            BinSerial.ReadFromStream(stream, ref _Zjlx);
            BinSerial.ReadFromStream(stream, ref _Jsfs);
            BinSerial.ReadFromStream(stream, ref _Gclx);
            BinSerial.ReadFromStream(stream, ref _Gcyt);
            BinSerial.ReadFromStream(stream, ref _Kgsj);
            BinSerial.ReadFromStream(stream, ref _Jgsj);
            BinSerial.ReadFromStream(stream, ref _Bzsj);
            BinSerial.ReadFromStream(stream, ref _Bzsm);
            BinSerial.ReadFromStream(stream, ref _AreaCode);
            BinSerial.ReadFromStream(stream,_Exts);
            // Re-links the loaded children to this list, matching the final step of XMLDecode.
            ReformParent();
        }
        /// <summary>
        /// 重新调整所有子集合对象的父对象为当前集合
        /// </summary>
        public void ReformParent()
        {
            // Each child first rebuilds its own internal parent links and is then given this list
            // as its Parent. Because the foreach variable is typed uDataDoc, any item of another
            // type throws InvalidCastException.
            foreach (uDataDoc x in this)
            {
                x.ReformParentDoc();
                x.Parent = this;
            }
        }
        /// <summary>
        /// 查找指定文档表格的父表格,这个有特殊含义，似乎是干工序和子工序的
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public uDataDoc ParentDoc(uDataDoc doc)
        {
            uDataDoc pdoc = null;
            // IndexOf gives -1 when doc is not in the list, so the loop below never runs and the
            // result is null; the item at index 0 also gets null.
            int p = this.IndexOf(doc);
            // Walks backwards to the nearest earlier item whose Deep is smaller. Example: Deeps
            // 0,1,2,1 with doc at index 3 (Deep 1) skips index 2 (Deep 2) and index 1 (Deep 1, not
            // smaller) and returns the item at index 0.
            for (int i = p - 1; i >= 0; i--)
            {
                uDataDoc d = this.GetItems(i) as uDataDoc;
                if (d.Deep < doc.Deep)//找到父结点
                {
                    pdoc = d;
                    break;
                }
            }
            return pdoc;
        }
        /// <summary>
        /// 查找指定的表格
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public uTblBase FindTable(string tablename)
        {
            uTblBase tbl = null;
            // Scans children in list order and returns the table from the first child that has it,
            // or null when none does; later children holding a table with the same name are never
            // reached.
            for (int i = 0; i < Count; i++)
            {
                uDataDoc doc = this.GetItems(i) as uDataDoc;
                if (doc.TableExists(tablename))
                {
                    tbl = doc.TableByName(tablename);
                    break;
                }
            }
            return tbl;
        }
        /// <summary>
        /// 通过GUID寻找子文档
        /// </summary>
        /// <param name="docId"></param>
        /// <returns></returns>
        public uDataDoc FindDocByGuid(string docId)
        {
            // Returns the first child whose DocID equals docId under ordinal string comparison, or
            // null when none matches; Cast throws if an item is not a uDataDoc.
            return this.Cast<uDataDoc>().FirstOrDefault(x => x.DocID == docId);
        }
        /// <summary>
        /// 寻找指定的记录
        /// </summary>
        /// <param name="docId"></param>
        /// <param name="tblId"></param>
        /// <param name="recId"></param>
        /// <returns></returns>
        public uRecBase FindRec(string docId, string tblId, string recId)
        {
            // Resolves the document, then the table, then the record, returning null as soon as a
            // step finds nothing; tblId is passed to TableByName, so it is looked up as a table
            // name.
            uRecBase r = null;
            uDataDoc d = FindDocByGuid(docId);
            if (d != null)
            {
                uTblBase t = d.TableByName(tblId);
                if (t != null)
                {
                    r = t.FindRecByGuid(recId);
                }
            }
            return r;
        }
        /// <summary>
        /// 保存存储格式文件，该文件采用特殊存储格式
        /// </summary>
        /// <param name="fn"></param>
        /// <returns></returns>
        public bool SaveToStorageFile(String fn)
        {
            // Stays false when the file cannot be opened for writing or when a later step throws;
            // it becomes true only after Project and every child element have been saved.
            bool bret = false;
            using (ZipStorageFile stg = new ZipStorageFile())
            {
                try
                {
                    if (stg.Open(fn, StorageFileMode.write))
                    {
                        //清除
                        List<String> elist = new List<string>();
                        // Every existing element is deleted before writing, so elements left by an
                        // earlier save, such as one for a child that has since been removed, are
                        // not kept in the file.
                        stg.EnumElements(elist);
                        foreach (String sn in elist) stg.DeleteElement(sn);

                        //创建项目文件
                        foreach (uDataDoc doc in this)
                        {
                            // All children are flagged OnlyStruct before the whole list is encoded
                            // into the Project element, and each flag is cleared in the loop below
                            // just before that child is encoded on its own.
                            doc.OnlyStruct = true;
                        }//创建只存结构的Xml
                        XmlDocument xdoc = new XmlDocument();
                        // The root element is named PsDataPacket for Project and for every child
                        // element alike.
                        xdoc.AppendChild(xdoc.CreateElement("PsDataPacket"));
                        XMLEncode(xdoc.DocumentElement);
                        MemoryStream mstm = new MemoryStream();
                        xdoc.Save(mstm);
                        // The element name Project is what LoadFromStorageFile checks for before
                        // it reads anything else.
                        stg.SaveStream("Project", mstm);
                        //创建子工序文档
                        foreach (uDataDoc doc in this)
                        {
                            // The flag is turned off before this child is encoded by itself, and
                            // it stays off after the save returns.
                            doc.OnlyStruct = false;
                            XmlDocument xdoc1 = new XmlDocument();
                            xdoc1.AppendChild(xdoc1.CreateElement("PsDataPacket"));
                            doc.XMLEncode(xdoc1.DocumentElement);
                            MemoryStream mstm1 = new MemoryStream();
                            xdoc1.Save(mstm1);
                            // The child's DocID names its element, which is how
                            // LoadFromStorageFile matches the element back to the child.
                            stg.SaveStream(doc.DocID, mstm1);
                        }
                        bret = true;
                    }
                }
                finally
                {
                    // Commit is in the finally block, so it runs when Open returns false and when
                    // an encode or save throws, as well as after a full save.
                    stg.Commit();
                }
            }
            return bret;
        }
        /// <summary>
        /// 从存储格式文件读取
        /// </summary>
        /// <param name="fn"></param>
        /// <returns></returns>
        public bool LoadFromStorageFile(String fn)
        {
            // Returns false when the file does not exist, cannot be opened for reading, or has no
            // Project element; a child with no element of its own does not turn the result false.
            bool bret = false;
            if (File.Exists(fn))
            {
                using (ZipStorageFile stg = new ZipStorageFile())
                {
                    try
                    {
                        if (stg.Open(fn, StorageFileMode.read))
                        {
                            //创建项目文件
                            if (stg.ElementExists("Project"))
                            {
                                Stream strm =stg.OpenStream("Project",StorageFileMode.read);
                                XmlDocument xdoc = new XmlDocument();
                                // With XmlResolver set to null, XmlDocument does not resolve
                                // external entities or DTDs referenced in the stored XML.
                                xdoc.XmlResolver = null;
                                xdoc.Load(strm);
                                strm.Close();
                                // Decoding Project first sets the project fields and the child
                                // list; the loop below then looks up each of those children by its
                                // DocID.
                                XMLDecode(xdoc.DocumentElement);
                                //创建子工序文档
                                foreach (uDataDoc doc in this)
                                {
                                    // A child whose DocID has no element keeps only what the
                                    // Project decode gave it.
                                    if (stg.ElementExists(doc.DocID))
                                    {
                                        Stream strm2 = stg.OpenStream(doc.DocID, StorageFileMode.read);
                                        XmlDocument xdoc1 = new XmlDocument();
                                        xdoc1.XmlResolver = null;
                                        xdoc1.Load(strm2);
                                        strm2.Close();
                                        // The child's own element is decoded into the child that
                                        // Project produced, so the list order and count come from
                                        // Project alone.
                                        doc.XMLDecode(xdoc1.DocumentElement);
                                    }
                                }
                                bret = true;
                            }
                        }
                    }
                    finally
                    {
                    }
                }
            }
            return bret;
        }
    }
}
