/*
 * Holds a list of uFyData records plus one double total, Hj. Each override calls the base list
 * first and then clears, copies, XML-encodes or streams Hj. Hj is only stored and transferred
 * here; nothing in this class sums the items into it.
 */
using System.IO;
using System.Xml;

using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
	//费用数据汇总表
	public class uFyDataTbl:uBaseDataList
	{
		double _Hj;//汇总
		
		public uFyDataTbl()
			:base()
		{
			TableType = 7011; //1.费用数据汇总表类
			ItemType = typeof(uFyData); //2.项目类型:费用数据
		}
			
		[XmlAttribAttribute]
		public double  Hj
		{
		   get { return _Hj;}
		   set { _Hj= value;}
		} //汇总

		public override void Clear()
		{
			base.Clear();
			_Hj=0;
		}
		
		public override void XMLEncode(XmlNode node)
		{
			base.XMLEncode(node);
			WriteXmlAttrValue(node,"Hj",_Hj);
		}

		public override void XMLDecode(XmlNode node)
		{
			base.XMLDecode(node);
			ReadXmlAttrValue(node,"Hj",ref _Hj);
		}
	
		public override void AssignFrom(DataPacket sou)
		{
			base.AssignFrom(sou);
			uFyDataTbl rsou = sou as uFyDataTbl;
			if(rsou!=null) {
				_Hj = rsou._Hj;
			}
		}

		public override void SaveToStream(Stream stream)
		{
			base.SaveToStream(stream);
			// Hj follows the base list data in the stream, so LoadFromStream reads it at that same
			// position.
			BinSerial.WriteToStream(stream,_Hj);
		}

		public override void LoadFromStream(Stream stream)
		{
			base.LoadFromStream(stream);
			BinSerial.ReadFromStream(stream,out _Hj);
		}
	}
}
