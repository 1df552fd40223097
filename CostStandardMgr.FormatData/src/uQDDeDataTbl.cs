/*
 * Keeps a flat, ordered list of records whose tree shape comes only from each row's Deep level and
 * its position, so parents and children are found by scanning backwards or forwards from a
 * record's index. The list type adds two double totals, and the record base adds an id and a
 * depth. Both persist their fields beside the base class data as XML attributes and in a binary
 * stream. Each persistence override calls the base first and then handles its own fields in a
 * fixed order, which the matching read must follow. ReformQdChilds and ReformQdClmxs copy data
 * from the run of Qdtype_de rows after a Qdtype_qd row into that row.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml;
using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
    public class uQDDeDataTbl : uBaseDataList
    {
        public uQDDeDataTbl()
        {
            this.TableType = 7015;
            // The lookup methods below cast each item back to uQdDeData.
            this.ItemType = typeof(uQdDeData);
        }
        private double _Hj;
        [XmlAttrib]
        public double Hj
        {
            get { return _Hj; }
            set { _Hj = value; }
        }
        private double _Zgjhj;
        [XmlAttrib]
        public double Zgjhj
        {
            get { return _Zgjhj; }
            set { _Zgjhj = value; }
        }
        public override void Clear()
        {
            base.Clear();
            _Hj = 0.0;
            _Zgjhj = 0.0;
        }
        public override void XMLEncode(XmlNode node)
        {
            // Base content is written first, and Hj and Zgjhj are then added as attributes on the
            // same node.
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "Hj", _Hj);
            WriteXmlAttrValue(node, "Zgjhj", _Zgjhj);
        }
        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            // The attribute names must match those written in XMLEncode.
            ReadXmlAttrValue(node, "Hj", ref _Hj);
            ReadXmlAttrValue(node, "Zgjhj", ref _Zgjhj);
        }
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            // Totals are copied only from another uQDDeDataTbl; any other DataPacket source gets
            // only the base assignment.
            uQDDeDataTbl sou2 = sou as uQDDeDataTbl;
            if (sou2 != null)
            {
                this._Hj = sou2._Hj;
                this._Zgjhj = sou2._Zgjhj;
            }
        }
        public override void SaveToStream(Stream stream)
        {
            base.SaveToStream(stream);
            // The binary layout is base content, then Hj, then Zgjhj, and LoadFromStream reads in
            // that order, so reordering one side breaks streams saved by the other.
            BinSerial.WriteToStream(stream, _Hj);
            BinSerial.WriteToStream(stream, _Zgjhj);
        }
        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
            BinSerial.ReadFromStream(stream, ref _Hj);
            BinSerial.ReadFromStream(stream, ref _Zgjhj);
        }
        /// <summary>
        /// Walks backwards from the row before rec and returns the nearest earlier row with a
        /// smaller Deep, or null if there is none. For depths [1,2,3,2], the last row skips indexes
        /// 2 and 1 and returns index 0.
        /// </summary>
        public uQdDeData GetParentRec(uQdDeData rec)
        {
            uQdDeData parecRec = null;
            for (int i = this.IndexOf(rec) - 1; i >= 0; i--)
            {
                uQdDeData crec = GetItems(i) as uQdDeData;
                if (crec.Deep < rec.Deep)
                {
                    parecRec = crec;
                    break;
                }
            }
            return parecRec;
        }
        /// <summary>
        /// Does not stop at the first shallower row: rows of another Qdtype are skipped, and the
        /// result is the nearest earlier shallower row whose Qdtype equals atype.
        /// </summary>
        public uQdDeData GetParentRec(uQdDeData rec, int atype)
        {
            uQdDeData parecRec = null;
            for (int i = this.IndexOf(rec) - 1; i >= 0; i--)
            {
                uQdDeData crec = GetItems(i) as uQdDeData;
                if (crec.Deep < rec.Deep && crec.Qdtype ==atype)
                {
                    parecRec = crec;
                    break;
                }
            }
            return parecRec;
        }
        /// <summary>
        /// Only Deep 1 rows are summed, so nested amounts are not added twice. Deep 1 rows with Hj
        /// 100 and 50 and a Deep 2 child with Hj 30 give 150, and an empty list gives 0. The
        /// table's own Hj field is not used.
        /// </summary>
        public double GetTotal()
        {
            double total = 0;
            foreach (uQdDeData rec in this)
            {
                if (rec.Deep == 1) { total += rec.Hj; }
            }
            return total;
        }

        /// <summary>
        /// Scans rec's subtree, which ends at the first later row whose Deep is not greater than
        /// rec.Deep. It returns true for a matching descendant at any depth below rec.
        /// </summary>
        public bool HasQdChild(uQdDeData rec,_Qdtype qdtype)
        {
            bool flag = false;
            for (int i = this.IndexOf(rec) + 1; i < this.Count; i++)
            {
                uQdDeData crec = GetItems(i) as uQdDeData;
                if (crec.Deep <= rec.Deep) { break; }
                if (crec.Qdtype == (int)qdtype)
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Only Qdtype_qd rows are rebuilt. Childs is cleared first and refilled with clones of the run
        /// of Qdtype_de rows directly after rec. The first non-Qdtype_de row ends the run. The return value is
        /// always false.
        /// </summary>
        public bool ReformQdChilds(uQdDeData rec)
        {
            bool flag = false;
            // Rows of any other type leave Childs unchanged.
            if (rec.Qdtype == (int)_Qdtype.Qdtype_qd)
            {
                rec.Childs.Clear();
                for (int i = this.IndexOf(rec) + 1; i < this.Count; i++)
                {
                    uQdDeData crec = this.GetItems(i) as uQdDeData;
                    // The run is decided by Qdtype alone; Deep is not checked.
                    if (crec.Qdtype == (int)_Qdtype.Qdtype_de)
                    {
                        rec.Childs.Add(crec.Clone());
                    }
                    else { break; }
                }
            }
            return flag;
        }

        /// <summary>
        /// Rebuilds rec.Clmx by merging the material entries of the Qdtype_de rows after rec, keyed by Dm.
        /// For example, Dm "A" with Xhl 1.5 in one row and 2 in another becomes one entry with Xhl
        /// 3.5. The return value is always false.
        /// </summary>
        public bool ReformQdClmxs(uQdDeData rec)
        {
            bool flag = false;
            if (rec.Qdtype == (int)_Qdtype.Qdtype_qd)
            {
                // Clearing first makes the Xhl sums start fresh, so repeated calls do not add onto
                // earlier totals.
                rec.Clmx.Clear();
                for (int i = this.IndexOf(rec) + 1; i < this.Count; i++)
                {
                    uQdDeData qdrec = this.GetItems(i) as uQdDeData;
                    if (qdrec.Qdtype == (int)_Qdtype.Qdtype_de)
                    {
                        foreach (uDeClData mxRec in qdrec.Clmx)
                        {
                            // Entries are matched by a linear search over those gathered so far.
                            uDeClData mxRec2 = rec.Clmx.Cast<uDeClData>().FirstOrDefault(x => x.Dm == mxRec.Dm);
                            if (mxRec2 == null)
                            {
                                // Only Dm is taken from the source entry; the quantity is added on
                                // the next step.
                                mxRec2 = new uDeClData { Dm = mxRec.Dm };
                                rec.Clmx.Add(mxRec2);
                            }
                            mxRec2.Xhl = mxRec2.Xhl + mxRec.Xhl;
                        }
                    }
                    else { break; }
                }
            }
            return flag;
        }
    }
    public class uRecBase : DataPacket
    {
        public uRecBase()
        {
            // Each new record gets a distinct GUID string id and depth 1, the top level that
            // GetTotal counts.
            _RecID = Guid.NewGuid().ToString();
            _Deep = 1;
        }
        private string _RecID;
        [XmlAttrib]
        public string RecID
        {
            get { return _RecID; }
            set { _RecID = value; }
        }
        private int _Deep;
        [XmlAttrib]
        public int Deep
        {
            get { return _Deep; }
            set { _Deep = value; }
        }
        public override void Clear()
        {
            base.Clear();
            // Unlike the constructor, Clear leaves no id and depth 0.
            _RecID = null;
            _Deep = 0;
        }
        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "RecID", _RecID);
            WriteXmlAttrValue(node, "Deep", _Deep);
        }
        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            ReadXmlAttrValue(node, "RecID", ref _RecID);
            ReadXmlAttrValue(node, "Deep", ref _Deep);
        }
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            uRecBase sou2 = sou as uRecBase;
            if (sou2 != null)
            {
                // The id is copied too, so the target ends up with the same RecID as the source.
                this._RecID = sou2._RecID;
                this._Deep = sou2._Deep;
            }
        }
        public override void SaveToStream(Stream stream)
        {
            base.SaveToStream(stream);
            // The order after base content is RecID, then Deep, and LoadFromStream must read in
            // that same order.
            BinSerial.WriteToStream(stream, _RecID);
            BinSerial.WriteToStream(stream, _Deep);
        }
        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
            BinSerial.ReadFromStream(stream, ref _RecID);
            BinSerial.ReadFromStream(stream, ref _Deep);
        }
    }
}
