/*
 * Holds one check setting: its code, Tag, Deep, right, error and detailed messages, error count,
 * severity and condition. Instances are the items of a uCheckTypeData group, and uCheckSetList
 * reaches them through GetChildDataByTag. Clear, XMLEncode, XMLDecode and AssignFrom each call the
 * base first and then handle the same nine fields, so a new field needs adding in all four.
 */
using System.Data.SqlTypes;
using System.Xml;
using System.Xml.Serialization;

using PengeSoft.Data;


#region ====检查信息
namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 检查结果明细项
    /// </summary>
    public class uCheckSetData : DataPacket
    {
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
        /// 修正对应Tag，用来界定修正内容
        /// </summary>
        private int _Tag;
        /// <summary>
        /// uCheckTypeData.GetDataByTag and uCheckSetList.GetChildDataByTag match settings on this
        /// value; it is 0 after Clear.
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
        /// 错误结果详细说明
        /// </summary>
        private string _DetailSm;
        [XmlAttrib()]
        public string DetailSm
        {
            get { return _DetailSm; }
            set { _DetailSm = value; }
        }
        /// <summary>
        /// 错误计数
        /// </summary>
        private int _ErrorCnt;
        /// <summary>
        /// An integer counter, 0 on a new object and after Clear, carried through XML as the
        /// ErrorCnt attribute.
        /// </summary>
        [XmlAttrib()]
        public int ErrorCnt
        {
            get { return _ErrorCnt; }
            set { _ErrorCnt = value; }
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
        /// 检查设置条件
        /// </summary>
        private string _Condition;
        [XmlAttrib()]
        public string Condition
        {
            get { return _Condition; }
            set { _Condition = value; }
        }
        #endregion

        /// <summary>
        /// Resets every own field to null or 0 after the base reset.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _XmName = null;
            _Tag = 0;
            _Deep = 0;
            _RightSm = null;
            _ErrorSm = null;
            _DetailSm = null;
            _ErrorCnt = 0;
            _Severity = null;
            _Condition = null;
        }

        /// <summary>
        /// Writes each field as an attribute named after its property; XMLDecode reads the same
        /// names, so both must change together.
        /// </summary>
        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "XmName", _XmName);
            WriteXmlAttrValue(node, "Tag", _Tag);
            WriteXmlAttrValue(node, "Deep", _Deep);
            WriteXmlAttrValue(node, "RightSm", _RightSm);
            WriteXmlAttrValue(node, "ErrorSm", _ErrorSm);
            WriteXmlAttrValue(node, "DetailSm", _DetailSm);
            WriteXmlAttrValue(node, "ErrorCnt", _ErrorCnt);
            WriteXmlAttrValue(node, "Severity", _Severity);
            WriteXmlAttrValue(node, "Condition", _Condition);
        }

        /// <summary>
        /// Reads the nine attributes back into the fields; the attribute names must match the ones
        /// XMLEncode writes.
        /// </summary>
        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            ReadXmlAttrValue(node, "XmName", ref _XmName);
            ReadXmlAttrValue(node, "Tag", ref _Tag);
            ReadXmlAttrValue(node, "Deep", ref _Deep);
            ReadXmlAttrValue(node, "RightSm", ref _RightSm);
            ReadXmlAttrValue(node, "ErrorSm", ref _ErrorSm);
            ReadXmlAttrValue(node, "DetailSm", ref _DetailSm);
            ReadXmlAttrValue(node, "ErrorCnt", ref _ErrorCnt);
            ReadXmlAttrValue(node, "Severity", ref _Severity);
            ReadXmlAttrValue(node, "Condition", ref _Condition);
        }

        /// <summary>
        /// Copies the nine fields only when sou is a uCheckSetData; other packet types get only the
        /// base part.
        /// </summary>
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            uCheckSetData d = sou as uCheckSetData;
            if (d != null)
            {
                _XmName = d._XmName;
                _Tag = d._Tag;
                _Deep = d._Deep;
                _RightSm = d._RightSm;
                _ErrorSm = d._ErrorSm;
                _DetailSm = d._DetailSm;
                _ErrorCnt = d._ErrorCnt;
                _Severity = d._Severity;
                _Condition = d._Condition;
            }
        }
    }
}
#endregion
