/*
 * Holds one fee record: text, numeric and flag fields, a nested list of further fee records and a
 * table of extra cells. The class keeps all of these in step across clearing, copying, XML
 * attribute encoding and a binary stream format. Clear, XMLEncode, XMLDecode, AssignFrom,
 * SaveToStream and LoadFromStream each call the base version first and then handle this class's
 * fields in one fixed order, so base data always comes before these fields. The binary reader must
 * take fields in exactly the order the writer emits them. The five flag fields are read only for
 * streams of version 2002 or later.
 */
using System;
using System.Xml;
using System.IO;

using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
	//费用数据
	public class uFyData:uRecBase
	{
		private string _Xh;//1.序号
		private string _Bh;//2.编号
		private string _Name;//3.名称
		private string _Gssm;//4.公式说明
		private string _Jss;//5.计算式
		private double _Gcl;//6.工程量
		private double _Dj;//7.单价
		private double _Fl;//8.费率
		private string _Dw;//9.单位
		private double _Je;//10.金额
		private string _Bz;//11.备注
		private string _FyVar;//12.费用变量
		private string _Fylb;//13.费用类别
		private string _Zbbm;//14.招标编码
		private string _Ext1;//15.扩展字符串1
		private string _Ext2;//16.扩展字符串2
		private string _Ext3;//17.扩展字符串3
		private string _Ext4;//18.扩展字符串4
		private string _Ext5;//19.扩展字符串5
		private string _Ext6;//20.扩展字符串6
		private string _Ext7;//21.扩展字符串7
		private string _Ext8;//22.扩展字符串8
		private string _Ext9;//23.扩展字符串9
		private string _Ext10;//24.扩展字符串10
		private bool _ExtB1;//25.扩展布尔1
		private bool _ExtB2;//26.扩展布尔2
		private bool _ExtB3;//27.扩展布尔3
		private bool _ExtB4;//28.扩展布尔4
		private bool _ExtB5;//29.扩展布尔5
		/// <summary>
		/// Declared with uFyData as its item type in the constructor, so fee records can nest into
		/// a tree. Clear, AssignFrom and both decoders work on this same instance rather than
		/// replacing it.
		/// </summary>
		private NorDataList _Childs; //子列表
		/// <summary>
		/// Extra cells for this record. Like _Childs, this instance is reused by Clear, the copy
		/// and the decoders.
		/// </summary>
		private uDynCellDataTbl _ExtCols; //扩展列
		
		/// <summary>
		/// Creates both owned lists up front, because Clear, AssignFrom and the decoders call into
		/// them directly.
		/// </summary>
		public uFyData()
		  :base()
		{
			_Childs = new NorDataList();
			_Childs.ItemType = typeof(uFyData);
			_ExtCols = new uDynCellDataTbl();
			// Sets the format version that LoadFromStream compares against. Data loaded with a
			// LoadVersion below 2002 has no ExtB1 to ExtB5 in the stream.
			Version = 2002;
		}
			
		[XmlAttribAttribute]
		public string  Xh
		{
		   get { return _Xh;}
		   set { _Xh= value;}
		} //1.序号
		[XmlAttribAttribute]
		public string  Bh
		{
		   get { return _Bh;}
		   set { _Bh= value;}
		} //2.编号
		[XmlAttribAttribute]
		public string  Name
		{
		   get { return _Name;}
		   set { _Name= value;}
		} //3.名称
		[XmlAttribAttribute]
		public string  Gssm
		{
		   get { return _Gssm;}
		   set { _Gssm= value;}
		} //4.公式说明
		[XmlAttribAttribute]
		public string  Jss
		{
		   get { return _Jss;}
		   set { _Jss= value;}
		} //5.计算式
		[XmlAttribAttribute]
		public double  Gcl
		{
		   get { return _Gcl;}
		   set { _Gcl= value;}
		} //6.工程量
		[XmlAttribAttribute]
		public double  Dj
		{
		   get { return _Dj;}
		   set { _Dj= value;}
		} //7.单价
		[XmlAttribAttribute]
		public double  Fl
		{
		   get { return _Fl;}
		   set { _Fl= value;}
		} //8.费率
		[XmlAttribAttribute]
		public string  Dw
		{
		   get { return _Dw;}
		   set { _Dw= value;}
		} //9.单位
		[XmlAttribAttribute]
		public double  Je
		{
		   get { return _Je;}
		   set { _Je= value;}
		} //10.金额
		[XmlAttribAttribute]
		public string  Bz
		{
		   get { return _Bz;}
		   set { _Bz= value;}
		} //11.备注
		[XmlAttribAttribute]
		public string  FyVar
		{
		   get { return _FyVar;}
		   set { _FyVar= value;}
		} //12.费用变量
		[XmlAttribAttribute]
		public string  Fylb
		{
		   get { return _Fylb;}
		   set { _Fylb= value;}
		} //13.费用类别
		[XmlAttribAttribute]
		public string  Zbbm
		{
		   get { return _Zbbm;}
		   set { _Zbbm= value;}
		} //14.招标编码
		[XmlAttribAttribute]
		public string  Ext1
		{
		   get { return _Ext1;}
		   set { _Ext1= value;}
		} //15.扩展字符串1
		[XmlAttribAttribute]
		public string  Ext2
		{
		   get { return _Ext2;}
		   set { _Ext2= value;}
		} //16.扩展字符串2
		[XmlAttribAttribute]
		public string  Ext3
		{
		   get { return _Ext3;}
		   set { _Ext3= value;}
		} //17.扩展字符串3
		[XmlAttribAttribute]
		public string  Ext4
		{
		   get { return _Ext4;}
		   set { _Ext4= value;}
		} //18.扩展字符串4
		[XmlAttribAttribute]
		public string  Ext5
		{
		   get { return _Ext5;}
		   set { _Ext5= value;}
		} //19.扩展字符串5
		[XmlAttribAttribute]
		public string  Ext6
		{
		   get { return _Ext6;}
		   set { _Ext6= value;}
		} //20.扩展字符串6
		[XmlAttribAttribute]
		public string  Ext7
		{
		   get { return _Ext7;}
		   set { _Ext7= value;}
		} //21.扩展字符串7
		[XmlAttribAttribute]
		public string  Ext8
		{
		   get { return _Ext8;}
		   set { _Ext8= value;}
		} //22.扩展字符串8
		[XmlAttribAttribute]
		public string  Ext9
		{
		   get { return _Ext9;}
		   set { _Ext9= value;}
		} //23.扩展字符串9
		[XmlAttribAttribute]
		public string  Ext10
		{
		   get { return _Ext10;}
		   set { _Ext10= value;}
		} //24.扩展字符串10
		[XmlAttribAttribute]
		public bool  ExtB1
		{
		   get { return _ExtB1;}
		   set { _ExtB1= value;}
		} //25.扩展布尔1
		[XmlAttribAttribute]
		public bool  ExtB2
		{
		   get { return _ExtB2;}
		   set { _ExtB2= value;}
		} //26.扩展布尔2
		[XmlAttribAttribute]
		public bool  ExtB3
		{
		   get { return _ExtB3;}
		   set { _ExtB3= value;}
		} //27.扩展布尔3
		[XmlAttribAttribute]
		public bool  ExtB4
		{
		   get { return _ExtB4;}
		   set { _ExtB4= value;}
		} //28.扩展布尔4
		[XmlAttribAttribute]
		public bool  ExtB5
		{
		   get { return _ExtB5;}
		   set { _ExtB5= value;}
		} //29.扩展布尔5
		/// <summary>
		/// Childs and ExtCols carry no XmlAttrib marker. XMLEncode writes them through
		/// WriteXMLValue instead of as attributes. Assigning either property replaces the owned
		/// instance, and the replacement is what clearing, copying and streaming then use.
		/// </summary>
		public NorDataList  Childs
		{
		   get { return _Childs;}
		   set { _Childs= value;}
		} //子列表
		public uDynCellDataTbl  ExtCols
		{
		   get { return _ExtCols;}
		   set { _ExtCols= value;}
		} //扩展列

		/// <summary>
		/// Resets strings to null, numbers to 0 and flags to false. It empties the two lists in
		/// place, so code holding Childs or ExtCols keeps the same, now empty, instance.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			_Xh=null;
			_Bh=null;
			_Name=null;
			_Gssm=null;
			_Jss=null;
			_Gcl=0;
			_Dj=0;
			_Fl=0;
			_Dw=null;
			_Je=0;
			_Bz=null;
			_FyVar=null;
			_Fylb=null;
			_Zbbm=null;
			_Ext1=null;
			_Ext2=null;
			_Ext3=null;
			_Ext4=null;
			_Ext5=null;
			_Ext6=null;
			_Ext7=null;
			_Ext8=null;
			_Ext9=null;
			_Ext10=null;
			_ExtB1=false;
			_ExtB2=false;
			_ExtB3=false;
			_ExtB4=false;
			_ExtB5=false;
			_Childs.Clear();
			_ExtCols.Clear();
		}
		
		/// <summary>
		/// Writes each scalar field as an attribute named after its property, after the base data.
		/// XMLDecode reads the same names back.
		/// </summary>
		public override void XMLEncode(XmlNode node)
		{
			base.XMLEncode(node);
			WriteXmlAttrValue(node,"Xh",_Xh);
			WriteXmlAttrValue(node,"Bh",_Bh);
			WriteXmlAttrValue(node,"Name",_Name);
			WriteXmlAttrValue(node,"Gssm",_Gssm);
			WriteXmlAttrValue(node,"Jss",_Jss);
			WriteXmlAttrValue(node,"Gcl",_Gcl);
			WriteXmlAttrValue(node,"Dj",_Dj);
			WriteXmlAttrValue(node,"Fl",_Fl);
			WriteXmlAttrValue(node,"Dw",_Dw);
			WriteXmlAttrValue(node,"Je",_Je);
			WriteXmlAttrValue(node,"Bz",_Bz);
			WriteXmlAttrValue(node,"FyVar",_FyVar);
			WriteXmlAttrValue(node,"Fylb",_Fylb);
			WriteXmlAttrValue(node,"Zbbm",_Zbbm);
			WriteXmlAttrValue(node,"Ext1",_Ext1);
			WriteXmlAttrValue(node,"Ext2",_Ext2);
			WriteXmlAttrValue(node,"Ext3",_Ext3);
			WriteXmlAttrValue(node,"Ext4",_Ext4);
			WriteXmlAttrValue(node,"Ext5",_Ext5);
			WriteXmlAttrValue(node,"Ext6",_Ext6);
			WriteXmlAttrValue(node,"Ext7",_Ext7);
			WriteXmlAttrValue(node,"Ext8",_Ext8);
			WriteXmlAttrValue(node,"Ext9",_Ext9);
			WriteXmlAttrValue(node,"Ext10",_Ext10);
			WriteXmlAttrValue(node,"ExtB1",_ExtB1);
			WriteXmlAttrValue(node,"ExtB2",_ExtB2);
			WriteXmlAttrValue(node,"ExtB3",_ExtB3);
			WriteXmlAttrValue(node,"ExtB4",_ExtB4);
			WriteXmlAttrValue(node,"ExtB5",_ExtB5);
			// The two lists are emitted only when they are non-empty. A record with no children
			// and no extra cells therefore produces no Childs or ExtCols entries.
			if(_Childs.Count>0) WriteXMLValue(node,"Childs",_Childs);
			if(_ExtCols.Count>0) WriteXMLValue(node,"ExtCols",_ExtCols);
		}

		/// <summary>
		/// Fills the backing fields directly through ref, bypassing the property setters, using the
		/// same attribute names XMLEncode writes.
		/// </summary>
		public override void XMLDecode(XmlNode node)
		{
			base.XMLDecode(node);
			ReadXmlAttrValue(node,"Xh",ref _Xh);
			ReadXmlAttrValue(node,"Bh",ref _Bh);
			ReadXmlAttrValue(node,"Name",ref _Name);
			ReadXmlAttrValue(node,"Gssm",ref _Gssm);
			ReadXmlAttrValue(node,"Jss",ref _Jss);
			ReadXmlAttrValue(node,"Gcl",ref _Gcl);
			ReadXmlAttrValue(node,"Dj",ref _Dj);
			ReadXmlAttrValue(node,"Fl",ref _Fl);
			ReadXmlAttrValue(node,"Dw",ref _Dw);
			ReadXmlAttrValue(node,"Je",ref _Je);
			ReadXmlAttrValue(node,"Bz",ref _Bz);
			ReadXmlAttrValue(node,"FyVar",ref _FyVar);
			ReadXmlAttrValue(node,"Fylb",ref _Fylb);
			ReadXmlAttrValue(node,"Zbbm",ref _Zbbm);
			ReadXmlAttrValue(node,"Ext1",ref _Ext1);
			ReadXmlAttrValue(node,"Ext2",ref _Ext2);
			ReadXmlAttrValue(node,"Ext3",ref _Ext3);
			ReadXmlAttrValue(node,"Ext4",ref _Ext4);
			ReadXmlAttrValue(node,"Ext5",ref _Ext5);
			ReadXmlAttrValue(node,"Ext6",ref _Ext6);
			ReadXmlAttrValue(node,"Ext7",ref _Ext7);
			ReadXmlAttrValue(node,"Ext8",ref _Ext8);
			ReadXmlAttrValue(node,"Ext9",ref _Ext9);
			ReadXmlAttrValue(node,"Ext10",ref _Ext10);
			ReadXmlAttrValue(node,"ExtB1",ref _ExtB1);
			ReadXmlAttrValue(node,"ExtB2",ref _ExtB2);
			ReadXmlAttrValue(node,"ExtB3",ref _ExtB3);
			ReadXmlAttrValue(node,"ExtB4",ref _ExtB4);
			ReadXmlAttrValue(node,"ExtB5",ref _ExtB5);
			// The lists are passed by value, not by ref, so ReadXMLValue fills the existing
			// instances and cannot replace them.
			ReadXMLValue(node,"Childs",_Childs);
			ReadXMLValue(node,"ExtCols",_ExtCols);
		}
	
		/// <summary>
		/// Copies the base part from any DataPacket. This class's fields are copied only when sou
		/// is a uFyData; for any other type they keep their current values.
		/// </summary>
		public override void AssignFrom(DataPacket sou)
		{
			base.AssignFrom(sou);
			uFyData rsou = sou as uFyData;
			if(rsou!=null) {
				_Xh = rsou._Xh;
				_Bh = rsou._Bh;
				_Name = rsou._Name;
				_Gssm = rsou._Gssm;
				_Jss = rsou._Jss;
				_Gcl = rsou._Gcl;
				_Dj = rsou._Dj;
				_Fl = rsou._Fl;
				_Dw = rsou._Dw;
				_Je = rsou._Je;
				_Bz = rsou._Bz;
				_FyVar = rsou._FyVar;
				_Fylb = rsou._Fylb;
				_Zbbm = rsou._Zbbm;
				_Ext1 = rsou._Ext1;
				_Ext2 = rsou._Ext2;
				_Ext3 = rsou._Ext3;
				_Ext4 = rsou._Ext4;
				_Ext5 = rsou._Ext5;
				_Ext6 = rsou._Ext6;
				_Ext7 = rsou._Ext7;
				_Ext8 = rsou._Ext8;
				_Ext9 = rsou._Ext9;
				_Ext10 = rsou._Ext10;
				_ExtB1 = rsou._ExtB1;
				_ExtB2 = rsou._ExtB2;
				_ExtB3 = rsou._ExtB3;
				_ExtB4 = rsou._ExtB4;
				_ExtB5 = rsou._ExtB5;
				// Lists are copied through their own AssignFrom into this object's instances, so
				// the two records keep separate list objects.
				_Childs.AssignFrom(rsou._Childs);
				_ExtCols.AssignFrom(rsou._ExtCols);
			}
		}

		/// <summary>
		/// Writes fields by position, with no names or markers between them. Any change to this
		/// order needs the same change in LoadFromStream, or every later field is read from the
		/// wrong place.
		/// </summary>
		public override void SaveToStream(Stream stream)
		{
			base.SaveToStream(stream);
			BinSerial.WriteToStream(stream,_Xh);
			BinSerial.WriteToStream(stream,_Bh);
			BinSerial.WriteToStream(stream,_Name);
			BinSerial.WriteToStream(stream,_Gssm);
			BinSerial.WriteToStream(stream,_Jss);
			BinSerial.WriteToStream(stream,_Gcl);
			BinSerial.WriteToStream(stream,_Dj);
			BinSerial.WriteToStream(stream,_Fl);
			BinSerial.WriteToStream(stream,_Dw);
			BinSerial.WriteToStream(stream,_Je);
			BinSerial.WriteToStream(stream,_Bz);
			BinSerial.WriteToStream(stream,_FyVar);
			BinSerial.WriteToStream(stream,_Fylb);
			BinSerial.WriteToStream(stream,_Zbbm);
			BinSerial.WriteToStream(stream,_Ext1);
			BinSerial.WriteToStream(stream,_Ext2);
			BinSerial.WriteToStream(stream,_Ext3);
			BinSerial.WriteToStream(stream,_Ext4);
			BinSerial.WriteToStream(stream,_Ext5);
			BinSerial.WriteToStream(stream,_Ext6);
			BinSerial.WriteToStream(stream,_Ext7);
			BinSerial.WriteToStream(stream,_Ext8);
			BinSerial.WriteToStream(stream,_Ext9);
			BinSerial.WriteToStream(stream,_Ext10);
			// The flag block sits between Ext10 and Childs. This is exactly the block that
			// LoadFromStream skips for older streams.
			BinSerial.WriteToStream(stream,_ExtB1);
			BinSerial.WriteToStream(stream,_ExtB2);
			BinSerial.WriteToStream(stream,_ExtB3);
			BinSerial.WriteToStream(stream,_ExtB4);
			BinSerial.WriteToStream(stream,_ExtB5);
			BinSerial.WriteToStream(stream,_Childs);
			BinSerial.WriteToStream(stream,_ExtCols);
		}

		/// <summary>
		/// Reads back in the order SaveToStream writes. Scalars use out, so each of them is
		/// overwritten, while the lists are filled into the existing instances.
		/// </summary>
		public override void LoadFromStream(Stream stream)
		{
			base.LoadFromStream(stream);
			BinSerial.ReadFromStream(stream,out _Xh);
			BinSerial.ReadFromStream(stream,out _Bh);
			BinSerial.ReadFromStream(stream,out _Name);
			BinSerial.ReadFromStream(stream,out _Gssm);
			BinSerial.ReadFromStream(stream,out _Jss);
			BinSerial.ReadFromStream(stream,out _Gcl);
			BinSerial.ReadFromStream(stream,out _Dj);
			BinSerial.ReadFromStream(stream,out _Fl);
			BinSerial.ReadFromStream(stream,out _Dw);
			BinSerial.ReadFromStream(stream,out _Je);
			BinSerial.ReadFromStream(stream,out _Bz);
			BinSerial.ReadFromStream(stream,out _FyVar);
			BinSerial.ReadFromStream(stream,out _Fylb);
			BinSerial.ReadFromStream(stream,out _Zbbm);
			BinSerial.ReadFromStream(stream,out _Ext1);
			BinSerial.ReadFromStream(stream,out _Ext2);
			BinSerial.ReadFromStream(stream,out _Ext3);
			BinSerial.ReadFromStream(stream,out _Ext4);
			BinSerial.ReadFromStream(stream,out _Ext5);
			BinSerial.ReadFromStream(stream,out _Ext6);
			BinSerial.ReadFromStream(stream,out _Ext7);
			BinSerial.ReadFromStream(stream,out _Ext8);
			BinSerial.ReadFromStream(stream,out _Ext9);
			BinSerial.ReadFromStream(stream,out _Ext10);
			// For a stream with LoadVersion 2001, the bytes after Ext10 belong to Childs. The five
			// flags are not read and keep whatever values the object already had.
			if(LoadVersion>=2002) {
				BinSerial.ReadFromStream(stream,out _ExtB1);
				BinSerial.ReadFromStream(stream,out _ExtB2);
				BinSerial.ReadFromStream(stream,out _ExtB3);
				BinSerial.ReadFromStream(stream,out _ExtB4);
				BinSerial.ReadFromStream(stream,out _ExtB5);
			}
			BinSerial.ReadFromStream(stream,_Childs);
			BinSerial.ReadFromStream(stream,_ExtCols);
		}
	}
}
