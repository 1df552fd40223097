/*
 * Holds one check result: where it was found (document, table and record names, IDs and indexes),
 * its message and severity texts, a nested list of child results and a list of error details. It
 * plugs into the DataPacket framework. Each override of Clear, XMLEncode, XMLDecode, AssignFrom,
 * SaveToStream and LoadFromStream calls the base first and then handles its own fields in a fixed
 * order. The constructor creates the two lists, and the overrides work on those same instances in
 * place. AddChildData and AddMxData each create an entry, append it and return it for further
 * filling.
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using PengeSoft.Data;


#region ====检查信息
namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 检查结果明细项
    /// </summary>
    public class uCheckResultData : DataPacket
    {
        /// <summary>
        /// The second assignment wins, so a new object reports Version 2002. LoadFromStream
        /// compares LoadVersion with 2002 to decide whether the stream holds a NoGetPos value, so a
        /// binary format change needs a higher assignment here and a matching version check around
        /// the new read.
        /// </summary>
        public uCheckResultData()
        {
            /**
             * 2001.8.5 空版本，这行必须有，用于做某些系统兼容紊乱
             **/
            Version = 2001;
            /**
             * 每次修改数据格式之后添加一行新的，这些数据用来支持将早期版本读到新的版本
             **/
            Version = 2002;
            // Both lists exist from construction, so Clear, XMLDecode, AssignFrom, the stream
            // methods and the Add helpers call them directly; setting Childs or MxList to null
            // through the setters would make those calls throw a NullReferenceException.
            _Childs = new uCheckResultList();
            _MxList = new NorDataList();
            // Sets the detail list's item type to uErrorMxData, the type AddMxData appends.
            _MxList.ItemType = typeof(uErrorMxData);
        }


        #region 系统结构属性
        /// <summary>
        /// 修正编码
        /// </summary>
        private string _XmName;
        [XmlAttrib()]
        public string XmName
        {
            get { return _XmName; }
            set { _XmName = value; }
        }
        /// <summary>
        /// 错误结果说明
        /// </summary>
        private string _Sm;
        [XmlAttrib()]
        public string Sm
        {
            get { return _Sm; }
            set { _Sm = value; }
        }
        /// <summary>
        /// 错误计数
        /// </summary>
        private int _ErrorSl;
        [XmlAttrib()]
        public int ErrorSl
        {
            get { return _ErrorSl; }
            set { _ErrorSl = value; }
        }
        /// <summary>
        /// 修正对应Tag，用来界定修正内容
        /// </summary>
        private int _Tag;
        /// <summary>
        /// uCheckResultList.GetDataByTag finds an entry by this value; it is 0 until set and again
        /// after Clear.
        /// </summary>
        [XmlAttrib()]
        public int Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
        /// <summary>
        /// 修正深度节点，指示修正的节点幅度大小（仅用作限定）
        /// </summary>
        private int _Deep;
        [XmlAttrib()]
        public int Deep
        {
            get { return _Deep; }
            set { _Deep = value; }
        }
        /// <summary>
        /// 不获取定位
        /// </summary>
        private bool _NoGetPos;
        [XmlAttrib()]
        public bool NoGetPos
        {
            get { return _NoGetPos; }
            set { _NoGetPos = value; }
        }
        /// <summary>
        /// 文档ID
        /// </summary>
        private string _DocID;
        [XmlAttrib()]
        public string DocID
        {
            get { return _DocID; }
            set { _DocID = value; }
        }
        /// <summary>
        /// 表格ID
        /// </summary>
        private string _TblID;
        [XmlAttrib()]
        public string TblID
        {
            get { return _TblID; }
            set { _TblID = value; }
        }
        /// <summary>
        /// 记录ID
        /// </summary>
        private string _RecID;
        [XmlAttrib()]
        public string RecID
        {
            get { return _RecID; }
            set { _RecID = value; }
        }
        /// <summary>
        /// 父级ID，用来作嵌入表的父级关联
        /// </summary>
        private string _PRecID;
        [XmlAttrib()]
        public string PRecID
        {
            get { return _PRecID; }
            set { _PRecID = value; }
        }
        /// <summary>
        /// 文档名称
        /// </summary>
        private string _DocName;
        [XmlAttrib()]
        public string DocName
        {
            get { return _DocName; }
            set { _DocName = value; }
        }
        /// <summary>
        /// 表格名称
        /// </summary>
        private string _TblName;
        [XmlAttrib()]
        public string TblName
        {
            get { return _TblName; }
            set { _TblName = value; }
        }
        /// <summary>
        /// 记录说明
        /// </summary>
        private string _RecName;
        [XmlAttrib()]
        public string RecName
        {
            get { return _RecName; }
            set { _RecName = value; }
        }
        /// <summary>
        /// 记录号
        /// </summary>
        private int _Idx;
        /// <summary>
        /// Idx and PIdx stay 0 unless set; uCheckSetList.SetCheckResultData leaves them unchanged
        /// when its input text is "-1", and AddChildData defaults both to 0.
        /// </summary>
        [XmlAttrib()]
        public int Idx
        {
            get { return _Idx; }
            set { _Idx = value; }
        }
        /// <summary>
        /// 父级记录号
        /// </summary>
        private int _PIdx;
        [XmlAttrib()]
        public int PIdx
        {
            get { return _PIdx; }
            set { _PIdx = value; }
        }
        /// <summary>
        /// 修正记录严重程度
        /// </summary>
        private string _Severity;
        [XmlAttrib()]
        public string Severity
        {
            get { return _Severity; }
            set { _Severity = value; }
        }
        /// <summary>
        /// 正确结果说明
        /// </summary>
        private string _RightSm;
        [XmlAttrib()]
        public string RightSm
        {
            get { return _RightSm; }
            set { _RightSm = value; }
        }
        /// <summary>
        /// 错误结果说明
        /// </summary>
        private string _ErrorSm;
        [XmlAttrib()]
        public string ErrorSm
        {
            get { return _ErrorSm; }
            set { _ErrorSm = value; }
        }
        /// <summary>
        /// 来源类型
        /// </summary>
        private int _SourceType;
        [XmlAttrib()]
        public int SourceType
        {
            get { return _SourceType; }
            set { _SourceType = value; }
        }
        /// <summary>
        /// 检查设置条件
        /// </summary>
        private string _Condition;
        [XmlAttrib()]
        public string Condition
        {
            get { return _Condition; }
            set { _Condition = value; }
        }
        /// <summary>
        /// 嵌入检查列表
        /// </summary>
        private uCheckResultList _Childs;
        /// <summary>
        /// Child results use this same type, so entries can nest to any depth and each child
        /// carries its own Childs and MxList.
        /// </summary>
        public uCheckResultList Childs
        {
            get { return _Childs; }
            set { _Childs = value; }
        }
        /// <summary>
        /// 错误说明明细
        /// </summary>
        private NorDataList _MxList;
        /// <summary>
        /// Detail rows for this result, filled through AddMxData or
        /// uCheckSetList.SetCheckResultMxData.
        /// </summary>
        public NorDataList MxList
        {
            get { return _MxList; }
            set { _MxList = value; }
        }
        #endregion

        /// <summary>
        /// Scalar fields go back to null, 0 or false, while the two lists are emptied rather than
        /// replaced, so any outside reference to Childs or MxList still points at the same list,
        /// now empty.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _XmName = null;
            _Sm = null;
            _ErrorSl = 0;
            _Tag = 0;
            _Deep = 0;
            _NoGetPos = false;
            _DocID = null;
            _TblID = null;
            _RecID = null;
            _PRecID = null;
            _DocName = null;
            _TblName = null;
            _RecName = null;
            _Idx = 0;
            _PIdx = 0;
            _Severity = null;
            _RightSm = null;
            _ErrorSm = null;
            _SourceType = 0;
            _Condition = null;
            _Childs.Clear();
            _MxList.Clear();
        }

        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "XmName", _XmName);
            WriteXmlAttrValue(node, "Sm", _Sm);
            WriteXmlAttrValue(node, "ErrorSl", _ErrorSl);
            WriteXmlAttrValue(node, "Tag", _Tag);
            WriteXmlAttrValue(node, "Deep", _Deep);
            WriteXmlAttrValue(node, "NoGetPos", _NoGetPos);
            WriteXmlAttrValue(node, "DocID", _DocID);
            WriteXmlAttrValue(node, "TblID", _TblID);
            WriteXmlAttrValue(node, "RecID", _RecID);
            WriteXmlAttrValue(node, "PRecID", _PRecID);
            WriteXmlAttrValue(node, "DocName", _DocName);
            WriteXmlAttrValue(node, "TblName", _TblName);
            WriteXmlAttrValue(node, "RecName", _RecName);
            WriteXmlAttrValue(node, "Idx", _Idx);
            WriteXmlAttrValue(node, "PIdx", _PIdx);
            WriteXmlAttrValue(node, "Severity", _Severity);
            WriteXmlAttrValue(node, "RightSm", _RightSm);
            WriteXmlAttrValue(node, "ErrorSm", _ErrorSm);
            WriteXmlAttrValue(node, "SourceType", _SourceType);
            WriteXmlAttrValue(node, "Condition", _Condition);
            // The lists are written as child elements only when they have items, so a result
            // without children or details produces attributes alone.
            if (_Childs.Count > 0)
                WriteXMLValue(node, "Childs", _Childs);
            if (_MxList.Count > 0)
                WriteXMLValue(node, "MxList", _MxList);
        }

        /// <summary>
        /// Reads back the same attribute names XMLEncode writes, so renaming one side breaks the
        /// round trip of that field. Childs and MxList are read into the existing lists even though
        /// XMLEncode leaves out their elements when they are empty.
        /// </summary>
        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            ReadXmlAttrValue(node, "XmName", ref _XmName);
            ReadXmlAttrValue(node, "Sm", ref _Sm);
            ReadXmlAttrValue(node, "ErrorSl", ref _ErrorSl);
            ReadXmlAttrValue(node, "Tag", ref _Tag);
            ReadXmlAttrValue(node, "Deep", ref _Deep);
            ReadXmlAttrValue(node, "NoGetPos", ref _NoGetPos);
            ReadXmlAttrValue(node, "DocID", ref _DocID);
            ReadXmlAttrValue(node, "TblID", ref _TblID);
            ReadXmlAttrValue(node, "RecID", ref _RecID);
            ReadXmlAttrValue(node, "PRecID", ref _PRecID);
            ReadXmlAttrValue(node, "DocName", ref _DocName);
            ReadXmlAttrValue(node, "TblName", ref _TblName);
            ReadXmlAttrValue(node, "RecName", ref _RecName);
            ReadXmlAttrValue(node, "Idx", ref _Idx);
            ReadXmlAttrValue(node, "PIdx", ref _PIdx);
            ReadXmlAttrValue(node, "Severity", ref _Severity);
            ReadXmlAttrValue(node, "RightSm", ref _RightSm);
            ReadXmlAttrValue(node, "ErrorSm", ref _ErrorSm);
            ReadXmlAttrValue(node, "SourceType", ref _SourceType);
            ReadXmlAttrValue(node, "Condition", ref _Condition);
            /**
             * Childs值域
             * 
             * MxList值域
             **/
            ReadXMLValue(node, "Childs", _Childs);
            ReadXMLValue(node, "MxList", _MxList);
        }

        /// <summary>
        /// Copies own fields only when sou is a uCheckResultData; any other packet gets just the
        /// base part and leaves these fields as they were. Strings and numbers are assigned
        /// directly, while Childs and MxList are refilled through their own AssignFrom, so this
        /// object keeps its own list instances instead of sharing the source's.
        /// </summary>
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            uCheckResultData d = sou as uCheckResultData;
            if (d != null)
            {
                _XmName = d._XmName;
                _Sm = d._Sm;
                _ErrorSl = d._ErrorSl;
                _Tag = d._Tag;
                _Deep = d._Deep;
                _NoGetPos = d._NoGetPos;
                _DocID = d._DocID;
                _TblID = d._TblID;
                _RecID = d._RecID;
                _PRecID = d._PRecID;
                _DocName = d._DocName;
                _TblName = d._TblName;
                _RecName = d._RecName;
                _Idx = d._Idx;
                _PIdx = d._PIdx;
                _Severity = d._Severity;
                _RightSm = d._RightSm;
                _ErrorSm = d._ErrorSm;
                _SourceType = d._SourceType;
                _Condition = d._Condition;
                /**
                 * Childs值域
                 * 
                 * MxList值域
                 **/
                _Childs.AssignFrom(d._Childs);
                _MxList.AssignFrom(d._MxList);
            }
        }

        /// <summary>
        /// Values are written by position with no names, so LoadFromStream must read the same
        /// fields in the same order and with the same types; inserting a field in the middle shifts
        /// every later value.
        /// </summary>
        public override void SaveToStream(Stream stream)
        {
            base.SaveToStream(stream);
            BinSerial.WriteToStream(stream, _XmName);
            BinSerial.WriteToStream(stream, _Sm);
            BinSerial.WriteToStream(stream, _ErrorSl);
            BinSerial.WriteToStream(stream, _Tag);
            BinSerial.WriteToStream(stream, _Deep);
            BinSerial.WriteToStream(stream, _NoGetPos);
            BinSerial.WriteToStream(stream, _DocID);
            BinSerial.WriteToStream(stream, _TblID);
            BinSerial.WriteToStream(stream, _RecID);
            BinSerial.WriteToStream(stream, _PRecID);
            BinSerial.WriteToStream(stream, _DocName);
            BinSerial.WriteToStream(stream, _TblName);
            BinSerial.WriteToStream(stream, _RecName);
            BinSerial.WriteToStream(stream, _Idx);
            BinSerial.WriteToStream(stream, _PIdx);
            BinSerial.WriteToStream(stream, _Severity);
            BinSerial.WriteToStream(stream, _RightSm);
            BinSerial.WriteToStream(stream, _ErrorSm);
            BinSerial.WriteToStream(stream, _SourceType);
            _Childs.SaveToStream(stream);
            _MxList.SaveToStream(stream);
        }

        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
            BinSerial.ReadFromStream(stream, ref _XmName);
            BinSerial.ReadFromStream(stream, ref _Sm);
            BinSerial.ReadFromStream(stream, ref _ErrorSl);
            BinSerial.ReadFromStream(stream, ref _Tag);
            BinSerial.ReadFromStream(stream, ref _Deep);
            // Streams older than version 2002 have no NoGetPos value between Deep and DocID, so
            // the read is skipped to keep DocID and every later field aligned, and NoGetPos keeps
            // its current value. Example: with LoadVersion 2001 the bytes after Deep are read as
            // DocID; with 2002 they are read as NoGetPos first.
            if (LoadVersion >= 2002)
                BinSerial.ReadFromStream(stream, ref _NoGetPos);
            BinSerial.ReadFromStream(stream, ref _DocID);
            BinSerial.ReadFromStream(stream, ref _TblID);
            BinSerial.ReadFromStream(stream, ref _RecID);
            BinSerial.ReadFromStream(stream, ref _PRecID);
            BinSerial.ReadFromStream(stream, ref _DocName);
            BinSerial.ReadFromStream(stream, ref _TblName);
            BinSerial.ReadFromStream(stream, ref _RecName);
            BinSerial.ReadFromStream(stream, ref _Idx);
            BinSerial.ReadFromStream(stream, ref _PIdx);
            BinSerial.ReadFromStream(stream, ref _Severity);
            BinSerial.ReadFromStream(stream, ref _RightSm);
            BinSerial.ReadFromStream(stream, ref _ErrorSm);
            BinSerial.ReadFromStream(stream, ref _SourceType);
            _Childs.LoadFromStream(stream);
            _MxList.LoadFromStream(stream);
        }

        /// <summary>
        /// Builds a child from the location and message arguments, appends it to Childs and returns
        /// it so the caller can set Tag, Severity and other fields. Fields without an argument keep
        /// their defaults, and AIdx and APIdx default to 0.
        /// </summary>
        public uCheckResultData AddChildData(string ADocName, string ADocId, string ATblName, string ATblId, string ARecName, string ARecId, string APRecId, string AXmName, string ASm, int AIdx = 0, int APIdx = 0)
        {
            uCheckResultData rs = new uCheckResultData();
            rs.DocName = ADocName;
            rs.DocID = ADocId;
            rs.TblName = ATblName;
            rs.TblID = ATblId;
            rs.RecName = ARecName;
            rs.RecID = ARecId;
            rs.PRecID = APRecId;
            rs.XmName = AXmName;
            rs.Sm = ASm;
            rs.Idx = AIdx;
            rs.PIdx = APIdx;
            this.Childs.Add(rs);
            return rs;
        }

        /// <summary>
        /// Adds one detail row to MxList and returns it. EType is not set here, unlike in
        /// uCheckSetList.SetCheckResultMxData, which can fill it.
        /// </summary>
        public uErrorMxData AddMxData(string AName, string ARemark, int ACol)
        {
            uErrorMxData rs = new uErrorMxData();
            rs.Name = AName;
            rs.Remark = ARemark;
            rs.Col = ACol;
            this.MxList.Add(rs);
            return rs;
        }
    }
}
#endregion
