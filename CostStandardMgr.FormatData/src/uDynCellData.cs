using PengeSoft.Data;
using System.IO;
using System.Xml;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// 动态数据项.粗略的说是一个键值对，数据项.
    /// </summary>
    public class uDynCellData : uRecBase
    {
        /// <summary>
        /// 编码
        /// </summary>
        private string _Bm = null;
        /// <summary>
        /// 名称
        /// </summary>
        private string _Mc = null;
        /// <summary>
        /// 数值
        /// </summary>
        private string _Value = null;
        /// <summary>
        /// 数据类型
        /// </summary>
        private string _DataType = null;

        /// <summary>
        /// 编码
        /// </summary>
        [XmlAttrib]
        public string Bm
        {
            get { return _Bm; }
            set { _Bm = value; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        [XmlAttrib]
        public string Mc
        {
            get { return _Mc; }
            set { _Mc = value; }
        }
        /// <summary>
        /// 数值
        /// </summary>
        [XmlAttrib]
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        /// <summary>
        /// 数据类型
        /// </summary>
        [XmlAttrib]
        public string DataType
        {
            get { return _DataType; }
            set { _DataType = value; }
        }


        /** @brief 将对象数据清空
        @param 无参数
        @return 无返回值
        用于初始化对象或释放相关资源
        */
        public override void Clear()
        {
            // Clears the base record fields first, then the four key-value strings.
            base.Clear();
            _Bm = null;
            _Mc = null;
            _Value = null;
            _DataType = null;
        } // Clear

        /** @brief 通过xml协议传出数据
        @param node xml节点
        @return 无返回值
        在使用XML协议传递数据包时调用
        */
        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "Bm", _Bm);
            WriteXmlAttrValue(node, "Mc", _Mc);
            WriteXmlAttrValue(node, "Value", _Value);
            WriteXmlAttrValue(node, "DataType", _DataType);
        } // End of XMLEncode

        /** @brief 通过xml协议解析数据
        @param node xml节点
        @return 无返回值
        在使用XML协议传递数据包时调用
        */
        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            ReadXmlAttrValue(node, "Bm", ref _Bm);
            ReadXmlAttrValue(node, "Mc", ref _Mc);
            ReadXmlAttrValue(node, "Value", ref _Value);
            ReadXmlAttrValue(node, "DataType", ref _DataType);
        } // End of XMLDecode

        /** @brief 从另一对象复制数据
        @param sou 源对象
        @return 无返回值
        */
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            uDynCellData sou1 = sou as uDynCellData;
            if (sou1 != null)
            {
                _Bm = sou1._Bm;
                _Mc = sou1._Mc;
                _Value = sou1._Value;
                _DataType = sou1._DataType;
            }
        } // End of AssignFrom

        /** @brief 将数据写入流中
        @return 无返回值
        用于将对象保存到数据流中
        */
        public override void SaveToStream(Stream stream)
        {
            // Order is Bm, Mc, Value, DataType; LoadFromStream reads in this same order and any
            // change must be made in both.
            base.SaveToStream(stream);
            BinSerial.WriteToStream(stream, _Bm);
            BinSerial.WriteToStream(stream, _Mc);
            BinSerial.WriteToStream(stream, _Value);
            BinSerial.WriteToStream(stream, _DataType);
        } // End of SaveToStream

        /** @brief 从流中读取数据
        @return 无返回值
        用于从数据流中恢复对象
        */
        public override void LoadFromStream(Stream stream)
        {
            // All four values are stored as strings; DataType names how Value should be read, but
            // nothing here converts or checks it.
            base.LoadFromStream(stream);
            BinSerial.ReadFromStream(stream, ref _Bm);
            BinSerial.ReadFromStream(stream, ref _Mc);
            BinSerial.ReadFromStream(stream, ref _Value);
            BinSerial.ReadFromStream(stream, ref _DataType);
        } // End of LoadFromStream

    }
}
