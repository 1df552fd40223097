/*
 * Defines a code dictionary. uDictionaryData holds a code, a name and a short name, and
 * uDictionary is a keyed list of those entries that uses Code as each entry's key. uDictionaryData
 * takes part in the DataPacket framework through Clear, XML attribute encoding and decoding, and
 * AssignFrom, each calling the base first.
 */
using System.Data.SqlTypes;
using System.Xml;
using System.Xml.Serialization;

using PengeSoft.Data;


#region ====配置字典类
namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 字典类
    /// </summary>
    public class uDictionary : NorDataListEx<uDictionaryData, string>
    {
        /// <summary>
        /// The keyed base list gets each entry's key from this method, so entries are identified by
        /// Code.
        /// </summary>
        protected override string GetKey(uDictionaryData value)
        {
            return value.Code;
        }
    }

    /// <summary>
    /// 文档配置数据
    /// </summary>
    public class uDictionaryData : DataPacket
    {
        #region 系统结构属性
        /// <summary>
        /// 代码
        /// </summary>
        private string _Code;
        [XmlAttrib()]
        public string Code
        {
            get { return _Code; }
            set { _Code = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        private string _Name;
        [XmlAttrib()]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// 名称简称
        /// </summary>
        private string _AliasName;
        [XmlAttrib()]
        public string AliasName
        {
            get { return _AliasName; }
            set { _AliasName = value; }
        }
        #endregion

        /// <summary>
        /// Resets the three fields to null after the base reset.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            _Code = null;
            _Name = null;
            _AliasName = null;
        }

        /// <summary>
        /// Attribute names match the property names and must match what XMLDecode reads.
        /// </summary>
        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "Code", _Code);
            WriteXmlAttrValue(node, "Name", _Name);
            WriteXmlAttrValue(node, "AliasName", _AliasName);
        }

        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            ReadXmlAttrValue(node, "Code", ref _Code);
            ReadXmlAttrValue(node, "Name", ref _Name);
            ReadXmlAttrValue(node, "AliasName", ref _AliasName);
        }

        /// <summary>
        /// Copies the three fields only when sou is a uDictionaryData; other packet types get only
        /// the base part.
        /// </summary>
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            uDictionaryData d = sou as uDictionaryData;
            if (d != null)
            {
                _Code = d._Code;
                _Name = d._Name;
                _AliasName = d._AliasName;
            }
        }
    }
}
#endregion
