/*
 * Holds one material record: seven quantity and status values, helper descriptive fields, five
 * spare strings and a nested extension table, with clear, XML, copy and binary support. Each
 * scalar field maps to an XML attribute of the same name and to one slot in the binary layout, so
 * Clear and the four serialization methods must list the same fields. The constructor creates
 * Exts, and these methods then fill, clear or copy it in place. XML leaves it out when empty,
 * while the binary form always includes it.
 */
using PengeSoft.Data;
using System.Xml;
using System.IO;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// 定额材料表项,未计价材料的记录
    /// </summary>
    public class uDeClData:uRecBase
    {
        /// <summary>
        /// 序号
        /// </summary>
        private string _Xh = null;
        /// <summary>
        /// 代码
        /// </summary>
        private string _Dm = null;
        /// <summary>
        /// 定额含量
        /// </summary>
        private double _Dehl = 0d;
        /// <summary>
        /// 换算含量
        /// </summary>
        private double _HlShl = 0d;
        /// <summary>
        /// 损耗数量
        /// </summary>
        private double _Shsl = 0d;
        /// <summary>
        /// 消耗量(计算差)
        /// </summary>
        private double _Xhl = 0d;
        /// <summary>
        /// 数量
        /// </summary>
        private double _Sl = 0d;
        /// <summary>
        /// 备注
        /// </summary>
        private string _Bz = null;
        /// <summary>
        /// 材料状态
        /// </summary>
        private int _ClStatus=0;

        /// <summary>
        /// 辅助，材料编码
        /// </summary>
        private string _Zbbm = null;
        /// <summary>
        /// 辅助，材料名称
        /// </summary>
        private string _Clmc = null;
        /// <summary>
        /// 辅助，规格
        /// </summary>
        private string _Ggxh = null;
        /// <summary>
        /// 辅助，单位
        /// </summary>
        private string _Dw = null;
        /// <summary>
        /// 辅助，调整单价
        /// </summary>
        private double _Dj = 0d;
        /// <summary>
        /// 备用字段
        /// </summary>
        private string _Ext1 = null;
        /// <summary>
        /// 备用字段
        /// </summary>
        private string _Ext2 = null;
        /// <summary>
        /// 备用字段
        /// </summary>
        private string _Ext3 = null;
        /// <summary>
        /// 备用字段
        /// </summary>
        private string _Ext4 = null;
        /// <summary>
        /// 备用字段
        /// </summary>
        private string _Ext5 = null;
        /// <summary>
        /// 扩展信息表
        /// </summary>
        private uDynCellDataTbl _Exts = null;


        /// <summary>
        /// 序号
        /// </summary>
        [XmlAttrib]
        public string Xh
        {
            // Kept as a string, so it is stored and copied as text, not as a number; it is the
            // first value after the base data in the binary layout.
            get { return _Xh; }
            set { _Xh = value; }
        }
        /// <summary>
        /// 代码
        /// </summary>
        [XmlAttrib]
        public string Dm
        {
            // Second binary slot and the XML attribute Dm; null after construction and after
            // Clear.
            get { return _Dm; }
            set { _Dm = value; }
        }
        /// <summary>
        /// 定额含量
        /// </summary>
        [XmlAttrib]
        public double Dehl
        {
            // A double, 0 by default and after Clear; it sits in the third binary slot, so both
            // SaveToStream and LoadFromStream must treat that slot as a double.
            get { return _Dehl; }
            set { _Dehl = value; }
        }
        /// <summary>
        /// 换算含量
        /// </summary>
        [XmlAttrib]
        public double HlShl
        {
            // Fourth binary slot. No code in this class derives it from Dehl or any other field;
            // it is only stored, cleared and copied.
            get { return _HlShl; }
            set { _HlShl = value; }
        }
        /// <summary>
        /// 损耗数量
        /// </summary>
        [XmlAttrib]
        public double Shsl
        {
            // Fifth binary slot, a double that Clear resets to 0.
            get { return _Shsl; }
            set { _Shsl = value; }
        }
        /// <summary>
        /// 消耗量(计算差)
        /// </summary>
        [XmlAttrib]
        public double Xhl
        {
            // Sixth binary slot; like the other quantities, it is stored as given, with no
            // calculation in this class.
            get { return _Xhl; }
            set { _Xhl = value; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        [XmlAttrib]
        public double Sl
        {
            // Seventh binary slot and the last of the five doubles written in a row after Dm.
            get { return _Sl; }
            set { _Sl = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [XmlAttrib]
        public string Bz
        {
            // Eighth binary slot, a free text string.
            get { return _Bz; }
            set { _Bz = value; }
        }
        /// <summary>
        /// 材料状态
        /// </summary>
        [XmlAttrib]
        public int ClStatus
        {
            // The only int among the fields; ninth binary slot, 0 after construction and after
            // Clear.
            get { return _ClStatus; }
            set { _ClStatus = value; }
        }
        /// <summary>
        /// 辅助，材料编码
        /// </summary>
        [XmlAttrib]
        public string Zbbm
        {
            // Tenth binary slot. It starts the helper group Zbbm, Clmc, Ggxh, Dw and Dj, which
            // this class stores alongside Dm without checking them against it.
            get { return _Zbbm; }
            set { _Zbbm = value; }
        }
        /// <summary>
        /// 辅助,材料名称
        /// </summary>
        [XmlAttrib]
        public string Clmc
        {
            // Eleventh binary slot.
            get { return _Clmc; }
            set { _Clmc = value; }
        }
        /// <summary>
        /// 辅助,规格型号
        /// </summary>
        [XmlAttrib]
        public string Ggxh
        {
            // Twelfth binary slot.
            get { return _Ggxh; }
            set { _Ggxh = value; }
        }
        /// <summary>
        /// 辅助,单位
        /// </summary>
        [XmlAttrib]
        public string Dw
        {
            // Thirteenth binary slot.
            get { return _Dw; }
            set { _Dw = value; }
        }
        /// <summary>
        /// 辅助,调整价格
        /// </summary>
        [XmlAttrib]
        public double Dj
        {
            // A double in the fourteenth binary slot, between the strings Dw and Ext1; reading it
            // with another type would shift every later field.
            get { return _Dj; }
            set { _Dj = value; }
        }        
        /// <summary>
        /// 备用字段1
        /// </summary>
        [XmlAttrib]
        public string Ext1
        {
            // Ext1 to Ext5 are plain strings in binary slots fifteen to nineteen, handled the same
            // way by every method; no code here gives them a meaning.
            get { return _Ext1; }
            set { _Ext1 = value; }
        }
        /// <summary>
        /// 备用字段2
        /// </summary>
        [XmlAttrib]
        public string Ext2
        {
            get { return _Ext2; }
            set { _Ext2 = value; }
        }
        /// <summary>
        /// 备用字段3
        /// </summary>
        [XmlAttrib]
        public string Ext3
        {
            get { return _Ext3; }
            set { _Ext3 = value; }
        }
        /// <summary>
        /// 备用字段4
        /// </summary>
        [XmlAttrib]
        public string Ext4
        {
            get { return _Ext4; }
            set { _Ext4 = value; }
        }
        /// <summary>
        /// 备用字段5
        /// </summary>
        [XmlAttrib]
        public string Ext5
        {
            get { return _Ext5; }
            set { _Ext5 = value; }
        }
        
        /// <summary>
        /// 扩展信息表
        /// </summary>
        public uDynCellDataTbl Exts
        {
            // Replacing this table changes the instance that Clear, the serializers and AssignFrom
            // work on; those methods use the field directly and never reassign it.
            get { return _Exts; }
            set { _Exts = value; }
        }

        /** @brief 类的构造函数
        @param 无参数
        @return 无返回值
        */
        public uDeClData() 
        {
            // Exts is created here so Clear, the serializers and AssignFrom can use it straight
            // away.
            _Exts = new uDynCellDataTbl(); 
        }
        /** @brief 将对象数据清空
        @param 无参数
        @return 无返回值
        用于初始化对象或释放相关资源
        */
        public override void Clear()
        {
            // Resets every scalar to null or 0 and empties Exts in place, keeping the same table
            // instance.
            base.Clear();
            _Xh = null;
            _Dm = null;
            _Dehl = 0d;
            _HlShl = 0d;
            _Shsl = 0d;
            _Xhl = 0d;
            _Sl = 0d;
            _Bz = null;
            _ClStatus = 0;
            _Zbbm = null;
            _Clmc = null;
            _Ggxh = null;
            _Dw = null;
            _Dj = 0d;
            _Ext1 = null;
            _Ext2 = null;
            _Ext3 = null;
            _Ext4 = null;
            _Ext5 = null;
            _Exts.Clear();
        } // Clear

        /** @brief 通过xml协议传出数据
        @param node xml节点
        @return 无返回值
        在使用XML协议传递数据包时调用
        */
        public override void XMLEncode(XmlNode node)
        {
            // Writes each scalar as an attribute on node itself. Only Exts becomes a child value,
            // and only when it has items.
            base.XMLEncode(node);
            WriteXmlAttrValue(node, "Xh", _Xh);
            WriteXmlAttrValue(node, "Dm", _Dm);
            WriteXmlAttrValue(node, "Dehl", _Dehl);
            WriteXmlAttrValue(node, "HlShl", _HlShl);
            WriteXmlAttrValue(node, "Shsl", _Shsl);
            WriteXmlAttrValue(node, "Xhl", _Xhl);
            WriteXmlAttrValue(node, "Sl", _Sl);
            WriteXmlAttrValue(node, "Bz", _Bz);
            WriteXmlAttrValue(node, "ClStatus", _ClStatus);
            WriteXmlAttrValue(node, "Zbbm", _Zbbm);
            WriteXmlAttrValue(node, "Clmc", _Clmc);
            WriteXmlAttrValue(node, "Ggxh", _Ggxh);
            WriteXmlAttrValue(node, "Dw", _Dw);
            WriteXmlAttrValue(node, "Dj", _Dj);
            WriteXmlAttrValue(node, "Ext1", _Ext1);
            WriteXmlAttrValue(node, "Ext2", _Ext2);
            WriteXmlAttrValue(node, "Ext3", _Ext3);
            WriteXmlAttrValue(node, "Ext4", _Ext4);
            WriteXmlAttrValue(node, "Ext5", _Ext5);
            if (_Exts.Count > 0) WriteXMLValue(node, "Exts", _Exts);
        } // End of XMLEncode

        /** @brief 通过xml协议解析数据
        @param node xml节点
        @return 无返回值
        在使用XML协议传递数据包时调用
        */
        public override void XMLDecode(XmlNode node)
        {
            // Reads each attribute into its field, then fills the existing Exts table rather than
            // creating a new one.
            base.XMLDecode(node);
            ReadXmlAttrValue(node, "Xh", ref _Xh);
            ReadXmlAttrValue(node, "Dm", ref _Dm);
            ReadXmlAttrValue(node, "Dehl", ref _Dehl);
            ReadXmlAttrValue(node, "HlShl", ref _HlShl);
            ReadXmlAttrValue(node, "Shsl", ref _Shsl);
            ReadXmlAttrValue(node, "Xhl", ref _Xhl);
            ReadXmlAttrValue(node, "Sl", ref _Sl);
            ReadXmlAttrValue(node, "Bz", ref _Bz);
            ReadXmlAttrValue(node, "ClStatus", ref _ClStatus);
            ReadXmlAttrValue(node, "Zbbm", ref _Zbbm);
            ReadXmlAttrValue(node, "Clmc", ref _Clmc);
            ReadXmlAttrValue(node, "Ggxh", ref _Ggxh);
            ReadXmlAttrValue(node, "Dw", ref _Dw);
            ReadXmlAttrValue(node, "Dj", ref _Dj);
            ReadXmlAttrValue(node, "Ext1", ref _Ext1);
            ReadXmlAttrValue(node, "Ext2", ref _Ext2);
            ReadXmlAttrValue(node, "Ext3", ref _Ext3);
            ReadXmlAttrValue(node, "Ext4", ref _Ext4);
            ReadXmlAttrValue(node, "Ext5", ref _Ext5);
            ReadXMLValue(node, "Exts", _Exts);
        } // End of XMLDecode

        /** @brief 从另一对象复制数据
        @param sou 源对象
        @return 无返回值
        */
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            uDeClData sou1 = sou as uDeClData;
            // When sou is not a uDeClData, only the base data is copied and these fields stay as
            // they were.
            if (sou1 != null)
            {
                _Xh = sou1._Xh;
                _Dm = sou1._Dm;
                _Dehl = sou1._Dehl;
                _HlShl = sou1._HlShl;
                _Shsl = sou1._Shsl;
                _Xhl = sou1._Xhl;
                _Sl = sou1._Sl;
                _Bz = sou1._Bz;
                _ClStatus = sou1._ClStatus;
                _Zbbm = sou1._Zbbm;
                _Clmc = sou1._Clmc;
                _Ggxh = sou1._Ggxh;
                _Dw = sou1._Dw;
                _Dj = sou1._Dj;
                _Ext1 = sou1._Ext1;
                _Ext2 = sou1._Ext2;
                _Ext3 = sou1._Ext3;
                _Ext4 = sou1._Ext4;
                _Ext5 = sou1._Ext5;
                // Exts is filled through AssignFrom instead of taking the source's table
                // reference, so this record keeps its own instance.
                _Exts.AssignFrom(sou1._Exts);
            }
        } // End of AssignFrom

        /** @brief 将数据写入流中
        @return 无返回值
        用于将对象保存到数据流中
        */
        public override void SaveToStream(Stream stream)
        {
            // Writes twenty values after the base data in a fixed order: nineteen scalars, then
            // Exts. LoadFromStream must read them in the same order and with the same types, or
            // every later field is read wrongly.
            base.SaveToStream(stream);
            BinSerial.WriteToStream(stream, _Xh);
            BinSerial.WriteToStream(stream, _Dm);
            BinSerial.WriteToStream(stream, _Dehl);
            BinSerial.WriteToStream(stream, _HlShl);
            BinSerial.WriteToStream(stream, _Shsl);
            BinSerial.WriteToStream(stream, _Xhl);
            BinSerial.WriteToStream(stream, _Sl);
            BinSerial.WriteToStream(stream, _Bz);
            BinSerial.WriteToStream(stream, _ClStatus);
            BinSerial.WriteToStream(stream, _Zbbm);
            BinSerial.WriteToStream(stream, _Clmc);
            BinSerial.WriteToStream(stream, _Ggxh);
            BinSerial.WriteToStream(stream, _Dw);
            BinSerial.WriteToStream(stream, _Dj);
            BinSerial.WriteToStream(stream, _Ext1);
            BinSerial.WriteToStream(stream, _Ext2);
            BinSerial.WriteToStream(stream, _Ext3);
            BinSerial.WriteToStream(stream, _Ext4);
            BinSerial.WriteToStream(stream, _Ext5);
            BinSerial.WriteToStream(stream, _Exts);
        } // End of SaveToStream

        /** @brief 从流中读取数据
        @return 无返回值
        用于从数据流中恢复对象
        */
        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
            BinSerial.ReadFromStream(stream, ref _Xh);
            BinSerial.ReadFromStream(stream, ref _Dm);
            BinSerial.ReadFromStream(stream, ref _Dehl);
            BinSerial.ReadFromStream(stream, ref _HlShl);
            BinSerial.ReadFromStream(stream, ref _Shsl);
            BinSerial.ReadFromStream(stream, ref _Xhl);
            BinSerial.ReadFromStream(stream, ref _Sl);
            BinSerial.ReadFromStream(stream, ref _Bz);
            BinSerial.ReadFromStream(stream, ref _ClStatus);
            BinSerial.ReadFromStream(stream, ref _Zbbm);
            BinSerial.ReadFromStream(stream, ref _Clmc);
            BinSerial.ReadFromStream(stream, ref _Ggxh);
            BinSerial.ReadFromStream(stream, ref _Dw);
            BinSerial.ReadFromStream(stream, ref _Dj);
            BinSerial.ReadFromStream(stream, ref _Ext1);
            BinSerial.ReadFromStream(stream, ref _Ext2);
            BinSerial.ReadFromStream(stream, ref _Ext3);
            BinSerial.ReadFromStream(stream, ref _Ext4);
            BinSerial.ReadFromStream(stream, ref _Ext5);
            // The table is read into the existing Exts instance rather than into a new one.
            BinSerial.ReadFromStream(stream, _Exts);
        } // End of LoadFromStream
    }
}
