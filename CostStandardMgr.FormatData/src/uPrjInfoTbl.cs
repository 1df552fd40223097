/*
 * Holds a tree of records, each with a code, name, type, description, value and tag plus a list of
 * child records of the same type, and a table that looks up a record's value by its name. Each
 * record override calls the base class first, handles its own fields next and its children last,
 * for clearing, copying, XML encoding and decoding, and binary streaming. The binary stream stores
 * no field names, so SaveToStream and LoadFromStream must write and read the fields in the same
 * order. The table fixes its table type and item type in its constructor.
 */
using System;

using System.Linq;
using System.IO;

using System.Xml;

using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// 项目信息数据
    /// </summary>
    public class uPrjInfoData : uRecBase  
    {
        #region 构造函数
        /// <summary>
        /// 初始化实例
        /// </summary>
        public uPrjInfoData()
        {
            // The child list is created here because Clear, AssignFrom, the XML methods and the
            // stream methods all call into _Childs without checking it for null.
            _Childs = new NorDataList();
            _Childs.ItemType = typeof(uPrjInfoData);
        }
        #endregion

        #region Attribute
        private int    _Xh        ;
        private string _Bm        ; // 编码
        private string _Mc        ; // 名称
        private int    _Lx        ; // 类型
        private string _Sm        ; // 说明
        /// <summary>
        /// This is the value that uPrjInfoTbl.GetValueByName returns when a record's Mc matches the
        /// requested name.
        /// </summary>
        private string _DValue    ; // 可拉长的值
        private string _TAG       ; // 标记  

        [PengeSoft.Data.XmlAttrib]
        public int Xh
        {
            get{ return _Xh;  }
            set{ _Xh = value; }
        }

        [PengeSoft.Data.XmlAttrib]
        public string Bm
        {
            get{ return _Bm;  }
            set{ _Bm = value; }
        }

        [PengeSoft.Data.XmlAttrib]
        public string Mc
        {
            get{ return _Mc;  }
            set{ _Mc = value; }
        }

        [PengeSoft.Data.XmlAttrib]
        public int Lx
        {
            get{ return _Lx;  }
            set{ _Lx = value; }
        }

        [PengeSoft.Data.XmlAttrib]
        public string Sm
        {
            get{ return _Sm;  }
            set{ _Sm = value; }
        }
        [PengeSoft.Data.XmlAttrib]
        public string DValue
        {
            get { return _DValue; }
            set { _DValue = value; }
        }

        /// <summary>
        /// 标记				
        /// </summary>		
        [PengeSoft.Data.XmlAttrib]
        public string  TAG          
        {                
            get{ return _TAG;  }  
            set{ _TAG = value; }  
        }    
        #endregion

        #region Child DataList

        private NorDataList _Childs; // uPrjInfoData

        public NorDataList Childs             
        {                
            get{ return _Childs;  }  
            set{ _Childs = value; }  
        }

        #endregion

        #region IPacket 成员

        /// <summary>
        /// 清除
        /// </summary>
        public override void Clear() 
        {
            base.Clear();

            _Xh        = 0;
            _Bm        = null; // 编码     
            _Mc        = null; // 名称    
            _Lx        = 0;    // 类型    
            _Sm        = null; // 说明             
            _DValue    = null; // 可拉长的值       
            _TAG       = null; // 标记       

            // Clear empties the existing child list rather than replacing it, so the same list
            // instance stays attached to the record.
            _Childs.Clear();
        }

        

        /// <summary>
        /// XML编码
        /// </summary>
        /// <param name="node">节点函数</param>
        public override void XMLEncode(System.Xml.XmlNode node) 
        {
            base.XMLEncode( node);

            DataPacket.WriteXmlAttrValue( node, "Xh"               , _Xh        );
            DataPacket.WriteXmlAttrValue( node, "Bm"               , _Bm        );
            DataPacket.WriteXmlAttrValue( node, "Mc"               , _Mc        );
            DataPacket.WriteXmlAttrValue( node, "Lx"               , _Lx        );
            DataPacket.WriteXmlAttrValue( node, "Sm"               , _Sm        );

            DataPacket.WriteXmlAttrValue(node, "DValue", _DValue);

            DataPacket.WriteXmlAttrValue( node, "TAG"              , _TAG       ); 

            // A record with no children gets no Childs element, so leaf records are encoded with
            // attributes only.
            if ( _Childs.Count > 0 )
                DataPacket.WriteXMLValue(node, "Childs", _Childs);
        }

        /// <summary>
        /// XML解码
        /// </summary>
        /// <param name="node">节点函数</param>
        public override void XMLDecode(System.Xml.XmlNode node) 
        {
            base.XMLDecode(node);

            DataPacket.ReadXmlAttrValue(node, "Xh"       , ref _Xh        );
            DataPacket.ReadXmlAttrValue(node, "Bm"       , ref _Bm        );
            DataPacket.ReadXmlAttrValue(node, "Mc"       , ref _Mc        );
            DataPacket.ReadXmlAttrValue(node, "Lx"       , ref _Lx        );
            DataPacket.ReadXmlAttrValue(node, "Sm"       , ref _Sm        );
            DataPacket.ReadXmlAttrValue(node, "DValue",    ref _DValue    );
            DataPacket.ReadXmlAttrValue(node, "TAG"      , ref _TAG       );

            // Children are read whether or not a Childs element was written, unlike XMLEncode,
            // which skips an empty list.
            DataPacket.ReadXMLValue(node, "Childs", _Childs);
        }


        /// <summary>
        /// 从sou复制对应的值
        /// </summary>
        /// <param name="sou">源数据包</param>
        public override void AssignFrom( DataPacket sou) 
        {
            base.AssignFrom( sou);

            // If the source is not a uPrjInfoData, only the base class fields are copied and this
            // record's own fields and children keep their current values.
            uPrjInfoData _From = sou as uPrjInfoData;
            if ( _From != null )
            {		
                _Xh        = _From._Xh        ;
                _Bm        = _From._Bm        ; 
                _Mc        = _From._Mc        ; 
                _Lx        = _From._Lx        ; 
                _Sm        = _From._Sm        ; 
                _DValue    = _From._DValue    ; 
                _TAG       = _From._TAG       ; 

                // The source's children are copied into this record's own list, so the two records
                // do not share one list instance.
                _Childs.AssignFrom( _From._Childs);
            }
        }

        /// <summary>
        /// 将对象存储到流
        /// </summary>
        /// <param name="stream">流对象</param>		
        public override void SaveToStream( System.IO.Stream stream) 
        {
            base.SaveToStream( stream);

            // The write order is Xh, Bm, Mc, Lx, Sm, DValue, TAG, then the children; any field
            // added here must be added at the same position in LoadFromStream.
            BinSerial.WriteToStream( stream, _Xh        );
            BinSerial.WriteToStream( stream, _Bm        );
            BinSerial.WriteToStream( stream, _Mc        );
            BinSerial.WriteToStream( stream, _Lx        );
            BinSerial.WriteToStream( stream, _Sm        );
            BinSerial.WriteToStream( stream, _DValue    );
            BinSerial.WriteToStream( stream, _TAG       );
            _Childs.SaveToStream( stream);

        }


        /// <summary>
        ///  从流加载对象
        /// </summary>
        /// <param name="stream">流对象</param>		
        public override void LoadFromStream( System.IO.Stream stream) 
        {
            base.LoadFromStream( stream);

            // These reads mirror SaveToStream field by field, so changing the order in only one
            // method shifts every later value.
            BinSerial.ReadFromStream( stream, ref _Xh        );
            BinSerial.ReadFromStream( stream, ref _Bm        );
            BinSerial.ReadFromStream( stream, ref _Mc        );
            BinSerial.ReadFromStream( stream, ref _Lx        );
            BinSerial.ReadFromStream( stream, ref _Sm        );
            BinSerial.ReadFromStream( stream, ref _DValue    );
            BinSerial.ReadFromStream( stream, ref _TAG       );

            _Childs.LoadFromStream(stream);


        }
        #endregion
    }
    /// <summary>
    /// A flat list of top-level uPrjInfoData records; each record's children sit in its own Childs
    /// list.
    /// </summary>
    public class uPrjInfoTbl : uBaseDataList
    {
        #region 构造函数
        /// <summary>
        /// 初始化实例
        /// </summary>
        public uPrjInfoTbl()
        {
            // The table type is a fixed number, and ItemType marks the list's items as
            // uPrjInfoData.
            TableType        = 7003;                    ; 
            this.ItemType    = typeof(uPrjInfoData);    ;
        }
        #endregion

        public string GetValueByName(string Name)
        {
            string sRes = "";
            // string.Equals is ordinal and case-sensitive, only top-level items are searched, and
            // the first match wins: with items (Mc "A", DValue "1") and (Mc "A", DValue "2"),
            // GetValueByName("A") returns "1".
            uPrjInfoData arrD = this.Cast<uPrjInfoData>().FirstOrDefault(x => string.Equals(x.Mc, Name));
            if (arrD != null)
                sRes = arrD.DValue;
            // The result is "" when no record matches, but null when a record matches and its
            // DValue is null.
            return sRes;
        }
    }
}
