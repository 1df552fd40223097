/*
 * Models a cost document: descriptive attributes, a list of child tables and an extension table,
 * with clear, XML, copy and binary support. Children are uTblBase tables. On XML and binary load,
 * each child is rebuilt as a concrete class, chosen from its stored type name or its numeric
 * TableType, then decoded and appended to Childs. After children are loaded or copied,
 * ReformParentDoc points each table's ParentDoc back at this document, so any code that reaches
 * the document from a table depends on that call. The binary writer and reader must keep exactly
 * the same field order and types.
 */
using System;
using System.Linq;
using PengeSoft.Data;
using System.IO;
using System.Xml;

namespace CostStandardMgr.FormatData
{
    public class uDataDoc : DataPacket
    {
        /// <summary>
        /// 文档ID
        /// </summary>
        private string _DocID = null;
        /// <summary>
        /// 文档名
        /// </summary>
        private string _DocName = null;
        /// <summary>
        /// 工程名称
        /// </summary>
        private string _Gcmc = null;
        /// <summary>
        /// 所在深度
        /// </summary>
        private int _Deep = 0;
        /// <summary>
        /// 专业
        /// </summary>
        private string _Gczy = null;
        /// <summary>
        /// 工程规模
        /// </summary>
        private string _Gcgm = null;
        /// <summary>
        /// 工程规模数据
        /// </summary>
        private double _Gcgmsj = 0.0;
        /// <summary>
        /// 规模单位
        /// </summary>
        private string _Gmdw = null;
        /// <summary>
        /// 工程类别
        /// </summary>
        private string _Gclb = null;

        /// <summary>
        /// 工程标记
        /// </summary>
        private string _GcTag = null;
        /// <summary>
        /// 子数据项列表
        /// </summary>
        private ObjList _Childs = null;


        /// <summary>
        /// 扩展信息表
        /// </summary>
        private uDynCellDataTbl _Exts = null;

        /// <summary>
        /// 文档ID
        /// </summary>
        [XmlAttrib]
        public string DocID
        {
            // A new GUID string on construction; XMLDecode, LoadFromStream and AssignFrom
            // overwrite it with the stored or source value, and Clear sets it to null.
            get { return _DocID; }
            set { _DocID = value; }
        }
        /// <summary>
        /// 文档名称
        /// </summary>
        [XmlAttrib]
        public string DocName
        {
            get { return _DocName; }
            set { _DocName = value; }
        }
        /// <summary>
        /// 工程名称
        /// </summary>
        [XmlAttrib]
        public string Gcmc
        {
            get { return _Gcmc; }
            set { _Gcmc = value; }
        }
        /// <summary>
        /// 所在深度
        /// </summary>
        [XmlAttrib]
        public int Deep
        {
            // Starts at 1 after construction but becomes 0 after Clear, so a cleared document and
            // a new one differ here.
            get { return _Deep; }
            set { _Deep = value; }
        }
        /// <summary>
        /// 专业
        /// </summary>
        [XmlAttrib]
        public string Gczy
        {
            get { return _Gczy; }
            set { _Gczy = value; }
        }
        /// <summary>
        /// 工程规模
        /// </summary>
        [XmlAttrib]
        public string Gcgm
        {
            get { return _Gcgm; }
            set { _Gcgm = value; }
        }
        /// <summary>
        /// 规模数据
        /// </summary>
        [XmlAttrib]
        public double Gcgmsj
        {
            get { return _Gcgmsj; }
            set { _Gcgmsj = value; }
        }
        /// <summary>
        /// 工程规模的单位
        /// </summary>
        [XmlAttrib]
        public string Gmdw
        {
            get { return _Gmdw; }
            set { _Gmdw = value; }
        }
        /// <summary>
        /// 工程类别
        /// </summary>
        [XmlAttrib]
        public string Gclb
        {
            get { return _Gclb; }
            set { _Gclb = value; }
        }
        /// <summary>
        /// 工程标志
        /// </summary>
        [XmlAttrib]
        public string GcTag
        {
            get { return _GcTag; }
            set { _GcTag = value; }
        }
        /// <summary>
        /// 子数据项列表
        /// </summary>
        public ObjList Childs
        {
            // The setter does not call ReformParentDoc, so tables in a newly assigned list keep
            // whatever ParentDoc they had until that method is called.
            get { return _Childs; }
            set { _Childs = value; }
        }

        /// <summary>
        /// 扩展信息表
        /// </summary>
        public uDynCellDataTbl Exts
        {
            // Replacing the table changes the instance that Clear, the serializers and AssignFrom
            // work on, since they all use the field directly.
            get { return _Exts; }
            set { _Exts = value; }
        }
        
        
        /// <summary>
        /// 父块，仅在运行时使用
        /// </summary>
        private uSjDataDoc _Parent = null;
        /// <summary>
        /// 父块
        /// </summary>
        [NoJsonSerial]
        public uSjDataDoc Parent
        {
            // Runtime only: neither XMLEncode nor SaveToStream writes it, and Clear leaves it
            // unchanged.
            get { return _Parent; }
            set { _Parent = value; }
        }

        /// <summary>
        /// 仅仅获取工程结构信息
        /// </summary>
        private bool _OnlyStruct = false;
        /// <summary>
        /// 仅仅获取工程结构信息
        /// </summary>
        [NoJsonSerial]
        public bool OnlyStruct
        {
            // Only XMLEncode reads this flag; the binary writer ignores it, no serializer stores
            // it, and Clear does not reset it.
            get { return _OnlyStruct; }
            set { _OnlyStruct = value; }
        }

        /// <summary>
        /// 类的构造函数
        /// </summary>
        public uDataDoc()
        {
            // A fresh GUID gives each new document its own ID before anything is loaded into it.
            _DocID = Guid.NewGuid().ToString();
            _Deep = 1;
            _Childs = new ObjList();
            _Exts = new uDynCellDataTbl();
        } // constructor

        /// <summary>
        /// 判断指定表名的表对象是否存在
        /// </summary>
        /// <param name="tblName">表名</param>
        /// <returns>是否存在</returns>
        public bool TableExists(string tblName)
        {
            return TableByName(tblName) != null;
        }

        /// <summary>
        /// 根据表名获取表对象
        /// </summary>
        /// <param name="tblName"></param>
        /// <returns></returns>
        public uTblBase TableByName(string tblName)
        {
            // Children are cast as they are scanned, so a non-uTblBase child met before a match
            // throws InvalidCastException. With duplicate names, the earliest table in Childs
            // wins; with no match or an empty list, the result is null.
            return _Childs.Cast<uTblBase>().FirstOrDefault(x => x.TableName == tblName);
        }
        /** @brief 将对象数据清空
        @param 无参数
        @return 无返回值
        用于初始化对象或释放相关资源
        */
        public override void Clear()
        {
            // Childs and Exts are emptied in place rather than replaced, so other holders of these
            // list references see the change; Parent and OnlyStruct keep their values.
            base.Clear();
            _DocID = null;
            _DocName = null;
            _Gcmc = null;
            _Deep = 0;
            _Gczy = null;
            _Gcgm = null;
            _Gcgmsj = 0d;
            _Gmdw = null;
            _Gclb = null;
            _GcTag = null;
            _Childs.Clear();
            _Exts.Clear();
        } // Clear

        /** @brief 通过xml协议传出数据
        @param node xml节点
        @return 无返回值
        在使用XML协议传递数据包时调用
        */
        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "DocID", _DocID);
            WriteXmlAttrValue(node, "DocName", _DocName);
            WriteXmlAttrValue(node, "Gcmc", _Gcmc);
            WriteXmlAttrValue(node, "Deep", _Deep);
            WriteXmlAttrValue(node, "Gczy", _Gczy);
            WriteXmlAttrValue(node, "Gcgm", _Gcgm);
            WriteXmlAttrValue(node, "Gcgmsj", _Gcgmsj);
            WriteXmlAttrValue(node, "Gmdw", _Gmdw);
            WriteXmlAttrValue(node, "Gclb", _Gclb);
            WriteXmlAttrValue(node, "GcTag", _GcTag);
            // With OnlyStruct set, only the attributes are written; neither the child tables nor
            // Exts appear in the XML.
            if (_OnlyStruct == false)
            {
                // Tables go under Childs/FDataList, one FTable element each, which is the path
                // XMLDecode searches.
                XmlNode childs = node.OwnerDocument.CreateElement("Childs");
                node.AppendChild(childs);
                XmlNode subNode = node.OwnerDocument.CreateElement("FDataList");
                childs.AppendChild(subNode);
                for (int i = 0; i < Childs.Count; i++)
                {
                    DataPacket tbl = Childs[i];
                    XmlNode xn = node.OwnerDocument.CreateElement("FTable");
                    subNode.AppendChild(xn);
                    // The full class name is stored so XMLDecode can recreate the same class by
                    // reflection before it falls back on TableType.
                    WriteXmlAttrValue(xn, "TableTypeName", tbl.GetType().FullName);
                    tbl.XMLEncode(xn);
                }
                // Exts is written only when it has items.
                if (_Exts.Count > 0) WriteXMLValue(node, "Exts", _Exts);
            }
        } // End of XMLEncode

        /** @brief 通过xml协议解析数据
        @param node xml节点
        @return 无返回值
        在使用XML协议传递数据包时调用
        */
        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);

            ReadXmlAttrValue(node, "DocID", ref _DocID);
            ReadXmlAttrValue(node, "DocName", ref _DocName);
            ReadXmlAttrValue(node, "Gcmc", ref _Gcmc);
            ReadXmlAttrValue(node, "Deep", ref _Deep);
            ReadXmlAttrValue(node, "Gczy", ref _Gczy);
            ReadXmlAttrValue(node, "Gcgm", ref _Gcgm);
            ReadXmlAttrValue(node, "Gcgmsj", ref _Gcgmsj);
            ReadXmlAttrValue(node, "Gmdw", ref _Gmdw);
            ReadXmlAttrValue(node, "Gclb", ref _Gclb);
            ReadXmlAttrValue(node, "GcTag", ref _GcTag);
            // Decoded tables are appended without clearing Childs, so decoding into a non-empty
            // document keeps its existing tables alongside the new ones.
            XmlNode nodechilds = node.SelectSingleNode("Childs");
            if (nodechilds != null)
            {
                XmlNode subNode = nodechilds.SelectSingleNode("FDataList");
                if (subNode != null)
                {
                    foreach (XmlNode xn in subNode.ChildNodes)
                    {
                        string tbltypename = "";
                        ReadXmlAttrValue(xn, "TableTypeName", ref tbltypename);
                        // An FTable without a TableTypeName is skipped entirely, even if it
                        // carries a TableType.
                        if (string.IsNullOrEmpty(tbltypename) == false)
                        {
                            // Assembly.CreateInstance searches only the executing assembly and
                            // returns null for a name it cannot find there, which sends control to
                            // the TableType switch.
                            System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
                            uTblBase tbl = ass.CreateInstance(tbltypename) as uTblBase;
                            if (tbl == null)
                            {
                                int tbltype = -1;
                                ReadXmlAttrValue(xn, "TableType", ref tbltype);
                                // Types 7010, 7012, 7014 and any unlisted number leave tbl null,
                                // so that FTable is dropped.
                                switch (tbltype)
                                {
                                    case 7003:
                                        tbl = new uPrjInfoTbl();
                                        break;
                                    case 7005:
                                        tbl = new uDynCellDataTbl();
                                        break;
                                    case 7009:
                                        tbl = new uZhdjjsbDataTbl();
                                        break;
                                    case 7011:
                                        tbl = new uFyDataTbl();
                                        break;
                                    case 7013:
                                        tbl = new uClDataTbl();
                                        break;
                                    case 7015:
                                        tbl = new uQDDeDataTbl();
                                        break;
                                    case 7010:
                                        break;
                                    case 7012:
                                        break;
                                    case 7014:
                                        break;
                                }                               
                            }
                            if (tbl != null)
                            {
                                tbl.XMLDecode(xn);
                                _Childs.Add(tbl);
                            }
                        }                      
                    }
                }
            }
            // Runs after all children are added, so every table in Childs, including any kept from
            // before this decode, gets this document as ParentDoc.
            ReformParentDoc();

            ReadXMLValue(node, "Exts", _Exts);
        } // End of XMLDecode

        /** @brief 从另一对象复制数据
        @param sou 源对象
        @return 无返回值
        */
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            uDataDoc sou1 = sou as uDataDoc;
            // When sou is not a uDataDoc, only the base data is copied and these fields stay as
            // they were.
            if (sou1 != null)
            {
                _DocID = sou1._DocID;
                _DocName = sou1._DocName;
                _Gcmc = sou1._Gcmc;
                _Deep = sou1._Deep;
                _Gczy = sou1._Gczy;
                _Gcgm = sou1._Gcgm;
                _Gcgmsj = sou1._Gcgmsj;
                _Gmdw = sou1._Gmdw;
                _Gclb = sou1._Gclb;
                _GcTag = sou1._GcTag;
                _Childs.AssignFrom(sou1._Childs);
                // Must follow the Childs copy so each table now in Childs has this document, not
                // the source, as ParentDoc.
                ReformParentDoc();
                _Exts.AssignFrom(sou1._Exts);
            }
        } // End of AssignFrom

        /** @brief 将数据写入流中
        @return 无返回值
        用于将对象保存到数据流中
        */
        public override void SaveToStream(Stream stream)
        {
            // Binary layout: base data, the ten attribute values in this order, the table count,
            // one entry per table, then Exts. LoadFromStream reads them back in the same order and
            // types, so any change here must be mirrored there.
            base.SaveToStream(stream);
            BinSerial.WriteToStream(stream, _DocID);
            BinSerial.WriteToStream(stream, _DocName);
            BinSerial.WriteToStream(stream, _Gcmc);
            BinSerial.WriteToStream(stream, _Deep);
            BinSerial.WriteToStream(stream, _Gczy);
            BinSerial.WriteToStream(stream, _Gcgm);
            BinSerial.WriteToStream(stream, _Gcgmsj);
            BinSerial.WriteToStream(stream, _Gmdw);
            BinSerial.WriteToStream(stream, _Gclb);
            BinSerial.WriteToStream(stream, _GcTag);
            // Unlike XMLEncode, OnlyStruct is not checked here, so tables are always written.
            int cnt = _Childs.Count;
            BinSerial.WriteToStream(stream, cnt);
            for (int i = 0; i < cnt; i++)
            {
                uTblBase tbl = _Childs[i] as uTblBase;
                int tbltype = tbl.TableType;
                string tbltypename = tbl.GetType().ToString();
                // Each entry begins with TableType. A zero type writes nothing more, so the reader
                // consumes only that number and adds no table for it.
                BinSerial.WriteToStream(stream, tbltype);
                if (tbltype != 0)
                {
                    // A nonzero type is followed by the class name and then the table's own data.
                    BinSerial.WriteToStream(stream, tbltypename);
                    tbl.SaveToStream(stream);
                }
            }
            BinSerial.WriteToStream(stream, _Exts);
        } // End of SaveToStream

        /** @brief 从流中读取数据
        @return 无返回值
        用于从数据流中恢复对象
        */
        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
            BinSerial.ReadFromStream(stream, ref _DocID);
            BinSerial.ReadFromStream(stream, ref _DocName);
            BinSerial.ReadFromStream(stream, ref _Gcmc);
            BinSerial.ReadFromStream(stream, ref _Deep);
            BinSerial.ReadFromStream(stream, ref _Gczy);
            BinSerial.ReadFromStream(stream, ref _Gcgm);
            BinSerial.ReadFromStream(stream, ref _Gcgmsj);
            BinSerial.ReadFromStream(stream, ref _Gmdw);
            BinSerial.ReadFromStream(stream, ref _Gclb);
            BinSerial.ReadFromStream(stream, ref _GcTag);
            // Example: a count of 2 with entries 7013 and 0 reads a name and a uClDataTbl body for
            // the first entry and only the number for the second, leaving one new table in Childs.
            // Loaded tables are appended to any already present.
            int cnt = 0;
            BinSerial.ReadFromStream(stream, ref cnt);
            int tbltype = 0;
            for (int i = 0; i < cnt; i++)
            {
                // Unlike XML decoding, the binary path picks the class by number first; the stored
                // type name is used only for numbers not mapped to a class.
                BinSerial.ReadFromStream(stream, ref tbltype);
                uTblBase tbl = null;
                switch (tbltype)
                {
                    case 7003:
                        tbl = new uPrjInfoTbl();
                        break;
                    case 7005:
                        tbl = new uDynCellDataTbl();
                        break;
                    case 7009:
                        tbl = new uZhdjjsbDataTbl();
                        break;
                    case 7011:
                        tbl = new uFyDataTbl();
                        break;
                    case 7013:
                        tbl = new uClDataTbl();
                        break;
                    case 7015:
                        tbl = new uQDDeDataTbl();
                        break;
                    case 7010:
                        break;
                    case 7012:
                        break;
                    case 7014:
                        break;
                }
                // For nonzero types not mapped to a class, the stored type name is used to create the
                // table by reflection so its body is consumed from the stream.
                if (tbltype != 0)
                {
                    string tbltypename = "";
                    BinSerial.ReadFromStream(stream, ref tbltypename);
                    if (tbl == null)
                        tbl = System.Reflection.Assembly.GetExecutingAssembly().CreateInstance(tbltypename) as uTblBase;
                    if (tbl != null)
                    {
                        tbl.LoadFromStream(stream);
                        _Childs.Add(tbl);
                    }
                }
            }
            // Points every table now in Childs, old and newly loaded, at this document.
            ReformParentDoc();
            BinSerial.ReadFromStream(stream, _Exts);
        } // End of LoadFromStream

        /// <summary>
        /// Sets ParentDoc to this document on every child. The foreach cast throws
        /// InvalidCastException if a child is not a uTblBase. XMLDecode, AssignFrom and
        /// LoadFromStream call it, and it is needed again after Childs is replaced through its
        /// setter.
        /// </summary>
        public void ReformParentDoc()
        {
            foreach (uTblBase tbl in Childs)
            {
                tbl.ParentDoc = this;
            }
        }
    } // End of class
}
