/*
 * Defines a record, uGcljsData, with text, quantity and type fields plus an extension cell table,
 * and a list class typed to hold such records. The record follows one pattern: each override calls
 * its base first, then handles its own fields in one fixed order. This applies to clearing,
 * copying, XML attributes and a positional binary stream.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
	//工料机表数据列表
	public class uGcljsDataList :NorDataList
	{
		
		public uGcljsDataList()
		  :base()
		{
			ItemType = typeof(uGcljsData);
		}

		/// <summary>
		/// Both constructors set ItemType after the base constructor runs. A list built from an
		/// existing collection therefore still declares uGcljsData as its item type.
		/// </summary>
		public uGcljsDataList(System.Collections.ICollection c)
		  :base(c)
		{
			ItemType = typeof(uGcljsData);
		}
	}
	
	//工料机数据类
	public class uGcljsData : uRecBase
	{
		string _Xh; //序号
		string _Bm; //编码
		string _Gcljss; //工程量计算式
		double _Gcl; //工程量
		string _Bz; //备注
		/// <summary>
		/// A plain int. Nothing here restricts it to the values listed in its comment, and Clear
		/// resets it to 0.
		/// </summary>
		int _Lx; //类型:0-工料;1-材料;2-机械
		string _Ext1;//扩展字符串1
		string _Ext2;//扩展字符串2
		string _Ext3;//扩展字符串3
		string _Ext4;//扩展字符串4
		string _Ext5;//扩展字符串5
		uDynCellDataTbl _Exts; //扩展列
		
		/// <summary>
		/// Creates _Exts here so Clear, AssignFrom and the decoders can use it directly. The other
		/// fields start at their type defaults.
		/// </summary>
		public uGcljsData()
			:base()
		{
			_Exts = new uDynCellDataTbl();
		}
			
		[XmlAttribAttribute]
		public string  Xh
		{
		   get { return _Xh;}
		   set { _Xh= value;}
		} //序号
		[XmlAttribAttribute]
		public string  Bm
		{
		   get { return _Bm;}
		   set { _Bm= value;}
		} //编码
		[XmlAttribAttribute]
		public string  Gcljss
		{
		   get { return _Gcljss;}
		   set { _Gcljss= value;}
		} //工程量计算式
		[XmlAttribAttribute]
		public double  Gcl
		{
		   get { return _Gcl;}
		   set { _Gcl= value;}
		} //工程量
		[XmlAttribAttribute]
		public string  Bz
		{
		   get { return _Bz;}
		   set { _Bz= value;}
		} //备注
		[XmlAttribAttribute]
		public int  Lx
		{
		   get { return _Lx;}
		   set { _Lx= value;}
		} //类型:0-工料;1-材料;2-机械
		[XmlAttribAttribute]
		public string  Ext1
		{
		   get { return _Ext1;}
		   set { _Ext1= value;}
		} //扩展字符串1
		[XmlAttribAttribute]
		public string  Ext2
		{
		   get { return _Ext2;}
		   set { _Ext2= value;}
		} //扩展字符串2
		[XmlAttribAttribute]
		public string  Ext3
		{
		   get { return _Ext3;}
		   set { _Ext3= value;}
		} //扩展字符串3
		[XmlAttribAttribute]
		public string  Ext4
		{
		   get { return _Ext4;}
		   set { _Ext4= value;}
		} //扩展字符串4
		[XmlAttribAttribute]
		public string  Ext5
		{
		   get { return _Ext5;}
		   set { _Ext5= value;}
		} //扩展字符串5
		public uDynCellDataTbl  Exts
		{
		   get { return _Exts;}
		   set { _Exts= value;}
		} //扩展列

		public override void Clear()
		{
			base.Clear();
			_Xh=null;
			_Bm=null;
			_Gcljss=null;
			_Gcl=0;
			_Bz=null;
			_Lx=0;
			_Ext1=null;
			_Ext2=null;
			_Ext3=null;
			_Ext4=null;
			_Ext5=null;
			_Exts.Clear();
		}
		
		public override void XMLEncode(XmlNode node)
		{
			base.XMLEncode(node);
			WriteXmlAttrValue(node,"Xh",_Xh);
			WriteXmlAttrValue(node,"Bm",_Bm);
			WriteXmlAttrValue(node,"Gcljss",_Gcljss);
			WriteXmlAttrValue(node,"Gcl",_Gcl);
			WriteXmlAttrValue(node,"Bz",_Bz);
			WriteXmlAttrValue(node,"Lx",_Lx);
			WriteXmlAttrValue(node,"Ext1",_Ext1);
			WriteXmlAttrValue(node,"Ext2",_Ext2);
			WriteXmlAttrValue(node,"Ext3",_Ext3);
			WriteXmlAttrValue(node,"Ext4",_Ext4);
			WriteXmlAttrValue(node,"Ext5",_Ext5);
			// Unlike the lists in uFyData, Exts is written even when it is empty.
			WriteXMLValue(node,"Exts",_Exts);
		}

		public override void XMLDecode(XmlNode node)
		{
			base.XMLDecode(node);
			ReadXmlAttrValue(node,"Xh",ref _Xh);
			ReadXmlAttrValue(node,"Bm",ref _Bm);
			ReadXmlAttrValue(node,"Gcljss",ref _Gcljss);
			ReadXmlAttrValue(node,"Gcl",ref _Gcl);
			ReadXmlAttrValue(node,"Bz",ref _Bz);
			ReadXmlAttrValue(node,"Lx",ref _Lx);
			ReadXmlAttrValue(node,"Ext1",ref _Ext1);
			ReadXmlAttrValue(node,"Ext2",ref _Ext2);
			ReadXmlAttrValue(node,"Ext3",ref _Ext3);
			ReadXmlAttrValue(node,"Ext4",ref _Ext4);
			ReadXmlAttrValue(node,"Ext5",ref _Ext5);
			// _Exts is passed by value, so the existing instance is filled rather than replaced.
			ReadXMLValue(node,"Exts",_Exts);
		}
	
		/// <summary>
		/// Copies this class's fields only when sou is a uGcljsData; otherwise only the base part
		/// changes. Exts is copied into this object's own instance.
		/// </summary>
		public override void AssignFrom(DataPacket sou)
		{
			base.AssignFrom(sou);
			uGcljsData rsou = sou as uGcljsData;
			if(rsou!=null) {
				_Xh = rsou._Xh;
				_Bm = rsou._Bm;
				_Gcljss = rsou._Gcljss;
				_Gcl = rsou._Gcl;
				_Bz = rsou._Bz;
				_Lx = rsou._Lx;
				_Ext1 = rsou._Ext1;
				_Ext2 = rsou._Ext2;
				_Ext3 = rsou._Ext3;
				_Ext4 = rsou._Ext4;
				_Ext5 = rsou._Ext5;
				_Exts.AssignFrom(rsou._Exts);
			}
		}

		/// <summary>
		/// The layout is defined purely by position, and unlike uFyData this class sets no Version
		/// of its own.
		/// </summary>
		public override void SaveToStream(Stream stream)
		{
			base.SaveToStream(stream);
			BinSerial.WriteToStream(stream,_Xh);
			BinSerial.WriteToStream(stream,_Bm);
			BinSerial.WriteToStream(stream,_Gcljss);
			BinSerial.WriteToStream(stream,_Gcl);
			BinSerial.WriteToStream(stream,_Bz);
			BinSerial.WriteToStream(stream,_Lx);
			BinSerial.WriteToStream(stream,_Ext1);
			BinSerial.WriteToStream(stream,_Ext2);
			BinSerial.WriteToStream(stream,_Ext3);
			BinSerial.WriteToStream(stream,_Ext4);
			BinSerial.WriteToStream(stream,_Ext5);
			BinSerial.WriteToStream(stream,_Exts);
		}

		/// <summary>
		/// Every field is read with no version check. The stream must therefore follow exactly the
		/// layout SaveToStream writes, or later fields are misread.
		/// </summary>
		public override void LoadFromStream(Stream stream)
		{
			base.LoadFromStream(stream);
			BinSerial.ReadFromStream(stream,out _Xh);
			BinSerial.ReadFromStream(stream,out _Bm);
			BinSerial.ReadFromStream(stream,out _Gcljss);
			BinSerial.ReadFromStream(stream,out _Gcl);
			BinSerial.ReadFromStream(stream,out _Bz);
			BinSerial.ReadFromStream(stream,out _Lx);
			BinSerial.ReadFromStream(stream,out _Ext1);
			BinSerial.ReadFromStream(stream,out _Ext2);
			BinSerial.ReadFromStream(stream,out _Ext3);
			BinSerial.ReadFromStream(stream,out _Ext4);
			BinSerial.ReadFromStream(stream,out _Ext5);
			BinSerial.ReadFromStream(stream,_Exts);
		}
	}
}
