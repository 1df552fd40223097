/*
 * Represents a group of check settings that is both a list of uCheckSetData and a record with its
 * own code, Tag, severity and message texts. Each override calls the base list behaviour first and
 * then handles the five own fields, so the group's items and attributes are managed together.
 * GetDataByTag finds a setting inside this group, and uCheckSetList holds these groups as its
 * items.
 */
using System.Collections.Generic;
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
    public class uCheckTypeData : NorDataList
    {
        /// <summary>
        /// The item type is uCheckSetData, the type GetDataByTag and
        /// uCheckSetList.GetChildDataByTag expect.
        /// </summary>
        public uCheckTypeData()
        {
            this.ItemType = typeof(uCheckSetData);
        }

        /// <summary>
        /// Passes the collection to the base list and then sets the same item type as the default
        /// constructor.
        /// </summary>
        public uCheckTypeData(System.Collections.ICollection c)
            : base(c)
        {
            this.ItemType = typeof(uCheckSetData);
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
        /// 修正对应Tag，用来界定修正内容
        /// </summary>
        private int _Tag;
        /// <summary>
        /// uCheckSetList.GetDataByTag selects groups by this value.
        /// </summary>
        [XmlAttrib()]
        public int Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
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
        #endregion

        /// <summary>
        /// Calls the base Clear before resetting the five own fields to null or 0.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _XmName = null;
            _Tag = 0;
            _Severity = null;
            _RightSm = null;
            _ErrorSm = null;
        }

        /// <summary>
        /// The five own fields become attributes named after their properties; XMLDecode reads
        /// those names back.
        /// </summary>
        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "XmName", _XmName);
            WriteXmlAttrValue(node, "Tag", _Tag);
            WriteXmlAttrValue(node, "Severity", _Severity);
            WriteXmlAttrValue(node, "RightSm", _RightSm);
            WriteXmlAttrValue(node, "ErrorSm", _ErrorSm);
        }

        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            ReadXmlAttrValue(node, "XmName", ref _XmName);
            ReadXmlAttrValue(node, "Tag", ref _Tag);
            ReadXmlAttrValue(node, "Severity", ref _Severity);
            ReadXmlAttrValue(node, "RightSm", ref _RightSm);
            ReadXmlAttrValue(node, "ErrorSm", ref _ErrorSm);
        }

        /// <summary>
        /// Own fields are copied only when sou is a uCheckTypeData.
        /// </summary>
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            uCheckTypeData d = sou as uCheckTypeData;
            if (d != null)
            {
                _XmName = d._XmName;
                _Tag = d._Tag;
                _Severity = d._Severity;
                _RightSm = d._RightSm;
                _ErrorSm = d._ErrorSm;
            }
        }

        /// <summary>
        /// Returns the first setting in this group whose Tag matches, or null.
        /// </summary>
        public uCheckSetData GetDataByTag(int Tag)
        {
            uCheckSetData rs = null;
            for (int i = 0; i < this.Count; i++)
            {
                uCheckSetData d = this.GetItems(i) as uCheckSetData;
                if (d.Tag == Tag)
                {
                    rs = d;
                    break;
                }
            }
            return rs;
        }
    }
}
#endregion
