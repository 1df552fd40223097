/*
 * Holds one error detail (item name, remark, column and entry category) as a DataPacket that can
 * be reset, copied from another packet, and written to or read from either XML attributes or a
 * binary stream. Each of these overrides first lets the base class handle its own part, then
 * handles these four fields.
 */
using System;
using PengeSoft.Data;
using System.Xml;
using System.IO;

namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 错误明细
    /// </summary> 
    public class uErrorMxData : DataPacket
    {
        private string _Name;
        /// <summary>
        /// 错误项目名
        /// </summary> 
        [XmlAttrib]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Remark;
        /// <summary>
        /// 描述
        /// </summary>
        [XmlAttrib]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        private Int32 _Col;
        /// <summary>
        /// 错误列
        /// </summary> 
        [XmlAttrib]
        public Int32 Col
        {
            get { return _Col; }
            set { _Col = value; }
        }

        /// <summary>
        /// Starts at 0, the same value Clear restores, so a new packet and a cleared one match.
        /// </summary>
        private int _EType = 0;
        /// <summary>
        /// 产生错误的单元分录类别：0-业务类型，1-会计科目
        /// </summary>
        [XmlAttrib]
        public int EType
        {
            get { return _EType; }
            set { _EType = value; }
        }


        /// <summary>
        /// Resets all four fields to their starting values after the base reset, so a reused packet
        /// carries nothing over.
        /// </summary>
        public override void Clear()
        {
            base.Clear();

            this._Name = null;
            this._Remark = null;
            this._Col = 0;
            this._EType = 0;
        }


        /// <summary>
        /// Each field is written as an attribute named after its property, and XMLDecode reads it
        /// back by that same name.
        /// </summary>
        public override void XMLEncode(System.Xml.XmlNode node)
        {
            base.XMLEncode(node);

            WriteXmlAttrValue(node, "Name", this._Name);
            WriteXmlAttrValue(node, "Remark", this._Remark);
            WriteXmlAttrValue(node, "Col", this._Col);
            WriteXmlAttrValue(node, "EType", this._EType);
        }

        public override void XMLDecode(System.Xml.XmlNode node)
        {
            base.XMLDecode(node);

            ReadXmlAttrValue(node, "Name", ref this._Name);
            ReadXmlAttrValue(node, "Remark", ref this._Remark);
            ReadXmlAttrValue(node, "Col", ref this._Col);
            ReadXmlAttrValue(node, "EType", ref this._EType);
        }

        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);

            // If the source is not a uErrorMxData, the cast gives null and only the base part is
            // copied, leaving these four fields unchanged.
            uErrorMxData Lsou = sou as uErrorMxData;
            if (Lsou != null)
            {
                this._Name = Lsou._Name;
                this._Remark = Lsou._Remark;
                this._Col = Lsou._Col;
                this._EType = Lsou._EType;
            }
        }


        /// <summary>
        /// The binary form stores values without names, so the write order Name, Remark, Col, EType
        /// must stay the same as the read order in LoadFromStream.
        /// </summary>
        public override void SaveToStream(Stream stream)
        {
            base.SaveToStream(stream);

            BinSerial.WriteToStream(stream, this._Name);
            BinSerial.WriteToStream(stream, this._Remark);
            BinSerial.WriteToStream(stream, this._Col);
            BinSerial.WriteToStream(stream, this._EType);
        }

        /// <summary>
        /// Reads in the exact order SaveToStream wrote; adding, removing or reordering a field on
        /// only one side misaligns every value after it.
        /// </summary>
        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);

            BinSerial.ReadFromStream(stream, ref this._Name);
            BinSerial.ReadFromStream(stream, ref this._Remark);
            BinSerial.ReadFromStream(stream, ref this._Col);
            BinSerial.ReadFromStream(stream, ref this._EType);
        }
    }
}
