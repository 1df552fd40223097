/*
 * Holds data-packet classes for tabular records, plus a base class whose helpers turn XML nodes
 * into such records. uTblBase keeps its rows in a flat list where each row's Deep value encodes
 * nesting, so its parent, child and subtree lookups scan forward or backward from a row's index.
 * Each packet class mirrors its fields across Clear, XMLEncode/XMLDecode, AssignFrom and
 * SaveToStream/LoadFromStream, and each binary pair must read fields in the order they were
 * written. StandardDataFormatBase holds option flags set by InitOption and offers static attribute
 * parsers, a file hash, a renumbering pass, and append helpers that add records one level below an
 * optional parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PengeSoft.Data;
using System.Xml;
using System.IO;
using System.Security.Cryptography;

namespace CostStandardMgr.FormatData
{
	/// <summary>
	/// A list of uRecBase rows with four table-level attributes; nesting is not stored as links but
	/// read from the Deep of rows in list order.
	/// </summary>
	public class uTblBase : NorDataList
	{
	    public uTblBase()
	    {
	        // Both constructors set the same ItemType, so the item type does not depend on which
	        // constructor built the list.
	        ItemType = typeof (uRecBase);
	    }

	    public uTblBase(ICollection c) : base(c)
	    {
	        ItemType = typeof (uRecBase);
	    }

	    private string _TblID;
		private string _TableName;
		private string _HeadName;
		private int _TableType;
		/// <summary>
		/// ParentDoc is not reset by Clear, not copied by AssignFrom, and not written or read by
		/// the XML and stream methods below.
		/// </summary>
		private uDataDoc _ParentDoc;
		[XmlAttrib]
		public string TblID
		{
			get { return _TblID; }
			set { _TblID = value; }
		}

		[XmlAttrib]
		public virtual string TableName
		{
			get { return _TableName; }
			set { _TableName = value; }
		}

		[XmlAttrib]
		public virtual string HeadName
		{
			get { return _HeadName; }
			set { _HeadName = value; }
		}

		[XmlAttrib]
		public virtual int TableType
		{
			get { return _TableType; }
			set { _TableType = value; }
		}

		/// <summary>
		/// Besides the JSON exclusion from its attribute, this reference is left out of every
		/// serialization path in this class.
		/// </summary>
		[NoJsonSerial]
		public uDataDoc ParentDoc
		{
			get { return _ParentDoc; }
			set { _ParentDoc = value; }
		}

		/// <summary>
		/// Clears the base content first, then resets the four table attributes; ParentDoc keeps
		/// its value.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			_TblID = null;
			_TableName = null;
			_HeadName = null;
			_TableType = 0;
		}

		public override void XMLEncode(XmlNode node)
		{
			// The base encoder runs first, and the four table attributes are then added to the
			// same node.
			base.XMLEncode(node);
			WriteXmlAttrValue(node, "TblID", _TblID);
			WriteXmlAttrValue(node, "TableName", _TableName);
			WriteXmlAttrValue(node, "HeadName", _HeadName);
			WriteXmlAttrValue(node, "TableType", _TableType);
		}

		public override void XMLDecode(XmlNode node)
		{
			base.XMLDecode(node);
			ReadXmlAttrValue(node, "TblID", ref _TblID);
			ReadXmlAttrValue(node, "TableName", ref _TableName);
			ReadXmlAttrValue(node, "HeadName", ref _HeadName);
			ReadXmlAttrValue(node, "TableType", ref _TableType);
		}

		public override void AssignFrom(DataPacket sou)
		{
			base.AssignFrom(sou);
			var src = sou as uTblBase;
			if (src != null)
			{
				_TblID = src._TblID;
				_TableName = src._TableName;
				_HeadName = src._HeadName;
				_TableType = src._TableType;
			}
		}

		/// <summary>
		/// Writes the base data first, then TblID, TableName, HeadName and TableType;
		/// LoadFromStream must read them back in exactly this order.
		/// </summary>
		public override void SaveToStream(Stream stream)
		{
			base.SaveToStream(stream);
			BinSerial.WriteToStream(stream, _TblID);
			BinSerial.WriteToStream(stream, _TableName);
			BinSerial.WriteToStream(stream, _HeadName);
			BinSerial.WriteToStream(stream, _TableType);
		}

		public override void LoadFromStream(Stream stream)
		{
			base.LoadFromStream(stream);
			BinSerial.ReadFromStream(stream, ref _TblID);
			BinSerial.ReadFromStream(stream, ref _TableName);
			BinSerial.ReadFromStream(stream, ref _HeadName);
			BinSerial.ReadFromStream(stream, ref _TableType);
		}

	    /// <summary>
	    /// Walks backward from the row's index and returns the nearest earlier row with a smaller
	    /// Deep. With Deep values [1,2,3,2], the row at index 3 skips index 2 (Deep 3) and index 1
	    /// (Deep 2), then stops at index 0. If no shallower row exists, or IndexOf gives -1, the
	    /// result is null.
	    /// </summary>
	    public uRecBase ParentRec(uRecBase rec)
	    {
			uRecBase parentRec = null;
			int pos = this.IndexOf(rec);
			for (int i = pos - 1; i >= 0; i--)
			{
				// Items are read as uRecBase, and the Deep comparison relies on each item being
				// one.
				var r = this.GetItems(i) as uRecBase;
				if (r.Deep < rec.Deep)
				{
					parentRec = r;
					break;
				}
			}
			return parentRec;
	    }

	    /// <summary>
	    /// Counts direct children only: it scans rows after rec, stops at the first row no deeper
	    /// than rec, and counts rows exactly one level deeper. With Deep [1,2,3,2,1], the row at
	    /// index 0 counts index 1, skips index 2, counts index 3 and stops at index 4, giving 2.
	    /// </summary>
	    public int ChildRecCount(uRecBase rec)
	    {
			int nRet = 0;
			int pos = this.IndexOf(rec);
			for (int i = pos + 1; i < this.Count; i++)
			{
				var r = this.GetItems(i) as uRecBase;
				if (r.Deep <= rec.Deep) break;
				if (r.Deep == rec.Deep + 1) nRet++;
			}
			return nRet;
	    }

        /// <summary>
        /// Looks only at the very next row: the result is true only if that row is exactly one
        /// level deeper. It is false when rec is last, when rec is not found, or when the next row
        /// jumps two levels.
        /// </summary>
        public bool HasChild(uRecBase rec)
        {
            int iPos = this.IndexOf(rec);
            if (iPos >= 0 && iPos + 1 < this.Count)
            {
                var r = this.GetItems(iPos+1) as uRecBase;
                return r.Deep == rec.Deep + 1;
            }
            return false;
        }

	    /// <summary>
	    /// Returns the index of the last row in rec's subtree, that is, the last of the consecutive
	    /// following rows deeper than rec. With Deep [1,2,3,2,1], index 0 gives 3. A row with no
	    /// deeper successor gives its own index.
	    /// </summary>
	    public int GetEndPos(uRecBase rec)
	    {
			int pos = this.IndexOf(rec);
			int endPos = pos;
			for (int i = pos + 1; i < this.Count; i++)
			{
				var r = this.GetItems(i) as uRecBase;
				if (r.Deep <= rec.Deep) break;
				endPos = i;
			}
			return endPos;
	    }

	    /// <summary>
	    /// Returns the first row whose RecID equals recId by string equality, or null if none
	    /// matches; Cast throws if any item is not a uRecBase.
	    /// </summary>
	    public uRecBase FindRecByGuid(string recId)
	    {
	        return this.Cast<uRecBase>().FirstOrDefault(x => x.RecID == recId);
	    }
	}


	/// <summary>
	/// A record with eight string attributes and a nested list of uZhdjjsbFyData rows held in Fymx.
	/// </summary>
	public class uZhdjjsbData : uRecBase
	{
		public uZhdjjsbData()
		{
			// Fymx is created here, and Clear, AssignFrom, XMLDecode and the stream methods all
			// work on this instance, so it must stay non-null.
			_Fymx = new uZhdjjsbFyDataList();
		}

		private string _DjJsbId;
		private string _Mc;
		private string _Bz;
		private string _Ext1;
		private string _Ext2;
		private string _Ext3;
		private string _Ext4;
		private string _Ext5;
		private uZhdjjsbFyDataList _Fymx;
		[XmlAttrib]
		public System.String DjJsbId
		{
			get { return _DjJsbId; }
			set { _DjJsbId = value; }
		}
		[XmlAttrib]
		public System.String Mc
		{
			get { return _Mc; }
			set { _Mc = value; }
		}
		[XmlAttrib]
		public System.String Bz
		{
			get { return _Bz; }
			set { _Bz = value; }
		}
		[XmlAttrib]
		public System.String Ext1
		{
			get { return _Ext1; }
			set { _Ext1 = value; }
		}
		[XmlAttrib]
		public System.String Ext2
		{
			get { return _Ext2; }
			set { _Ext2 = value; }
		}
		[XmlAttrib]
		public System.String Ext3
		{
			get { return _Ext3; }
			set { _Ext3 = value; }
		}
		[XmlAttrib]
		public System.String Ext4
		{
			get { return _Ext4; }
			set { _Ext4 = value; }
		}
		[XmlAttrib]
		public System.String Ext5
		{
			get { return _Ext5; }
			set { _Ext5 = value; }
		}
		/// <summary>
		/// Fymx has no XmlAttrib: it is written as a child value rather than an attribute.
		/// </summary>
		public uZhdjjsbFyDataList Fymx
		{
			get { return _Fymx; }
			set { _Fymx = value; }
		}
		public override void Clear()
		{
			base.Clear();
			_DjJsbId = null;
			_Mc = null;
			_Bz = null;
			_Ext1 = null;
			_Ext2 = null;
			_Ext3 = null;
			_Ext4 = null;
			_Ext5 = null;
			// Empties the existing list instead of replacing it, so references to Fymx held
			// elsewhere stay valid.
			_Fymx.Clear();
		}

		public override void XMLEncode(XmlNode node)
		{
			base.XMLEncode(node);
			WriteXmlAttrValue(node, "DjJsbId", _DjJsbId);
			WriteXmlAttrValue(node, "Mc", _Mc);
			WriteXmlAttrValue(node, "Bz", _Bz);
			WriteXmlAttrValue(node, "Ext1", _Ext1);
			WriteXmlAttrValue(node, "Ext2", _Ext2);
			WriteXmlAttrValue(node, "Ext3", _Ext3);
			WriteXmlAttrValue(node, "Ext4", _Ext4);
			WriteXmlAttrValue(node, "Ext5", _Ext5);
			// An empty Fymx is left out of the XML, while XMLDecode asks for the Fymx node every
			// time.
			if (_Fymx.Count > 0)WriteXMLValue(node,"Fymx", _Fymx);
		}
		
		public override void XMLDecode(XmlNode node)
		{
			base.XMLDecode(node);
			ReadXmlAttrValue(node, "DjJsbId", ref _DjJsbId);
			ReadXmlAttrValue(node, "Mc", ref _Mc);
			ReadXmlAttrValue(node, "Bz", ref _Bz);
			ReadXmlAttrValue(node, "Ext1", ref _Ext1);
			ReadXmlAttrValue(node, "Ext2", ref _Ext2);
			ReadXmlAttrValue(node, "Ext3", ref _Ext3);
			ReadXmlAttrValue(node, "Ext4", ref _Ext4);
			ReadXmlAttrValue(node, "Ext5", ref _Ext5);
			ReadXMLValue(node, "Fymx", _Fymx);
		}

		public override void AssignFrom(DataPacket sou)
		{
			base.AssignFrom(sou);
			var src = sou as uZhdjjsbData;
			if (src != null)
			{
				_DjJsbId = src._DjJsbId;
				_Mc = src._Mc;
				_Bz = src._Bz;
				_Ext1 = src._Ext1;
				_Ext2 = src._Ext2;
				_Ext3 = src._Ext3;
				_Ext4 = src._Ext4;
				_Ext5 = src._Ext5;
				// Goes through the list's own AssignFrom instead of taking src's list reference,
				// so this record keeps its own list instance.
				_Fymx.AssignFrom(src._Fymx);
			}
		}
		
		public override void SaveToStream(Stream stream)
		{
			base.SaveToStream(stream);
			BinSerial.WriteToStream(stream, _DjJsbId);
			BinSerial.WriteToStream(stream, _Mc);
			BinSerial.WriteToStream(stream, _Bz);
			BinSerial.WriteToStream(stream, _Ext1);
			BinSerial.WriteToStream(stream, _Ext2);
			BinSerial.WriteToStream(stream, _Ext3);
			BinSerial.WriteToStream(stream, _Ext4);
			BinSerial.WriteToStream(stream, _Ext5);
			// The fee list is written last; LoadFromStream reads it back last, into the existing
			// instance.
			BinSerial.WriteToStream(stream, _Fymx);
		}
		
		public override void LoadFromStream(Stream stream)
		{
			base.LoadFromStream(stream);
			BinSerial.ReadFromStream(stream, ref _DjJsbId);
			BinSerial.ReadFromStream(stream, ref _Mc);
			BinSerial.ReadFromStream(stream, ref _Bz);
			BinSerial.ReadFromStream(stream, ref _Ext1);
			BinSerial.ReadFromStream(stream, ref _Ext2);
			BinSerial.ReadFromStream(stream, ref _Ext3);
			BinSerial.ReadFromStream(stream, ref _Ext4);
			BinSerial.ReadFromStream(stream, ref _Ext5);
			BinSerial.ReadFromStream(stream, _Fymx);
		}
	}

	/// <summary>
	/// A table of uZhdjjsbData records; the constructor fixes TableType at 7009 and the item type.
	/// </summary>
	public class uZhdjjsbDataTbl : uBaseDataList
	{
		public uZhdjjsbDataTbl()
		{
			TableType = 7009;
			ItemType = typeof(uZhdjjsbData);
		}


		/// <summary>
		/// Linear scan that returns the first record whose DjJsbId matches id, or null. The static
		/// String.Equals is ordinal and treats two nulls as equal, so a null id matches the first
		/// record whose DjJsbId is null.
		/// </summary>
		public uZhdjjsbData GetZhdjjsbDataById(string id)
		{
			uZhdjjsbData rec = null;
			for (int i = 0; i < this.Count; i++)
			{
				// Every item is read as uZhdjjsbData, and the comparison relies on that.
				var dt = this.GetItems(i) as uZhdjjsbData;
				if (String.Equals(dt.DjJsbId, id))
				{
					rec = dt;
					break;
				}
			}
			return rec;
		}
	}

	/// <summary>
	/// A fee row with text fields, three double values (Fl, Dj, Hj), and an owned uDynCellDataTbl
	/// in Exts. Hj is stored as given; nothing in this class derives it from Fl or Dj.
	/// </summary>
	public class uZhdjjsbFyData : uRecBase
	{
		public uZhdjjsbFyData()
		{
			// Exts is created here, and Clear, AssignFrom, XMLDecode and LoadFromStream all work
			// on this instance, so it must stay non-null.
			_Exts = new uDynCellDataTbl();
		}

		private string _Xh;
		private string _Mc;
		private string _Gs;
		private string _Gssm;
		private double _Fl;
		private double _Dj;
		private double _Hj;
		private string _Bz;
		private string _FyVar;
		private string _Fylb;
		private string _Ext1;
		private string _Ext2;
		private string _Ext3;
		private string _Ext4;
		private string _Ext5;
		private uDynCellDataTbl _Exts;
		[XmlAttrib]
		public System.String Xh
		{
			get { return _Xh; }
			set { _Xh = value; }
		}
		[XmlAttrib]
		public System.String Mc
		{
			get { return _Mc; }
			set { _Mc = value; }
		}
		[XmlAttrib]
		public System.String Gs
		{
			get { return _Gs; }
			set { _Gs = value; }
		}
		[XmlAttrib]
		public System.String Gssm
		{
			get { return _Gssm; }
			set { _Gssm = value; }
		}
		[XmlAttrib]
		public System.Double Fl
		{
			get { return _Fl; }
			set { _Fl = value; }
		}
		[XmlAttrib]
		public System.Double Dj
		{
			get { return _Dj; }
			set { _Dj = value; }
		}
		[XmlAttrib]
		public System.Double Hj
		{
			get { return _Hj; }
			set { _Hj = value; }
		}
		[XmlAttrib]
		public System.String Bz
		{
			get { return _Bz; }
			set { _Bz = value; }
		}
		[XmlAttrib]
		public System.String FyVar
		{
			get { return _FyVar; }
			set { _FyVar = value; }
		}
		[XmlAttrib]
		public System.String Fylb
		{
			get { return _Fylb; }
			set { _Fylb = value; }
		}
		[XmlAttrib]
		public System.String Ext1
		{
			get { return _Ext1; }
			set { _Ext1 = value; }
		}
		[XmlAttrib]
		public System.String Ext2
		{
			get { return _Ext2; }
			set { _Ext2 = value; }
		}
		[XmlAttrib]
		public System.String Ext3
		{
			get { return _Ext3; }
			set { _Ext3 = value; }
		}
		[XmlAttrib]
		public System.String Ext4
		{
			get { return _Ext4; }
			set { _Ext4 = value; }
		}
		[XmlAttrib]
		public System.String Ext5
		{
			get { return _Ext5; }
			set { _Ext5 = value; }
		}
		public uDynCellDataTbl Exts
		{
			get { return _Exts; }
			set { _Exts = value; }
		}
		public override void Clear()
		{
			base.Clear();
			_Xh = null;
			_Mc = null;
			_Gs = null;
			_Gssm = null;
			// The three numeric fields reset to 0 rather than to null.
			_Fl = 0;
			_Dj = 0;
			_Hj = 0;
			_Bz = null;
			_FyVar = null;
			_Fylb = null;
			_Ext1 = null;
			_Ext2 = null;
			_Ext3 = null;
			_Ext4 = null;
			_Ext5 = null;
			_Exts.Clear();
		}

		public override void XMLEncode(XmlNode node)
		{
			base.XMLEncode(node);
			WriteXmlAttrValue(node, "Xh", _Xh);
			WriteXmlAttrValue(node, "Mc", _Mc);
			WriteXmlAttrValue(node, "Gs", _Gs);
			WriteXmlAttrValue(node, "Gssm", _Gssm);
			WriteXmlAttrValue(node, "Fl", _Fl);
			WriteXmlAttrValue(node, "Dj", _Dj);
			WriteXmlAttrValue(node, "Hj", _Hj);
			WriteXmlAttrValue(node, "Bz", _Bz);
			WriteXmlAttrValue(node, "FyVar", _FyVar);
			WriteXmlAttrValue(node, "Fylb", _Fylb);
			WriteXmlAttrValue(node, "Ext1", _Ext1);
			WriteXmlAttrValue(node, "Ext2", _Ext2);
			WriteXmlAttrValue(node, "Ext3", _Ext3);
			WriteXmlAttrValue(node, "Ext4", _Ext4);
			WriteXmlAttrValue(node, "Ext5", _Ext5);
			// An empty Exts is omitted from the XML, mirroring how Fymx is handled in the parent
			// record.
			if (_Exts.Count > 0)WriteXMLValue(node,"Exts", _Exts);
		}
		
		public override void XMLDecode(XmlNode node)
		{
			base.XMLDecode(node);
			ReadXmlAttrValue(node, "Xh", ref _Xh);
			ReadXmlAttrValue(node, "Mc", ref _Mc);
			ReadXmlAttrValue(node, "Gs", ref _Gs);
			ReadXmlAttrValue(node, "Gssm", ref _Gssm);
			ReadXmlAttrValue(node, "Fl", ref _Fl);
			ReadXmlAttrValue(node, "Dj", ref _Dj);
			ReadXmlAttrValue(node, "Hj", ref _Hj);
			ReadXmlAttrValue(node, "Bz", ref _Bz);
			ReadXmlAttrValue(node, "FyVar", ref _FyVar);
			ReadXmlAttrValue(node, "Fylb", ref _Fylb);
			ReadXmlAttrValue(node, "Ext1", ref _Ext1);
			ReadXmlAttrValue(node, "Ext2", ref _Ext2);
			ReadXmlAttrValue(node, "Ext3", ref _Ext3);
			ReadXmlAttrValue(node, "Ext4", ref _Ext4);
			ReadXmlAttrValue(node, "Ext5", ref _Ext5);
			ReadXMLValue(node, "Exts", _Exts);
		}

		public override void AssignFrom(DataPacket sou)
		{
			base.AssignFrom(sou);
			var src = sou as uZhdjjsbFyData;
			if (src != null)
			{
				_Xh = src._Xh;
				_Mc = src._Mc;
				_Gs = src._Gs;
				_Gssm = src._Gssm;
				_Fl = src._Fl;
				_Dj = src._Dj;
				_Hj = src._Hj;
				_Bz = src._Bz;
				_FyVar = src._FyVar;
				_Fylb = src._Fylb;
				_Ext1 = src._Ext1;
				_Ext2 = src._Ext2;
				_Ext3 = src._Ext3;
				_Ext4 = src._Ext4;
				_Ext5 = src._Ext5;
				// Copies through the cell table's own AssignFrom, keeping this row's Exts
				// instance.
				_Exts.AssignFrom(src._Exts);
			}
		}
		
		public override void SaveToStream(Stream stream)
		{
			// Writes sixteen values after the base data, in the order that LoadFromStream reads
			// them; adding a field means adding it at the same position in both methods.
			base.SaveToStream(stream);
			BinSerial.WriteToStream(stream, _Xh);
			BinSerial.WriteToStream(stream, _Mc);
			BinSerial.WriteToStream(stream, _Gs);
			BinSerial.WriteToStream(stream, _Gssm);
			BinSerial.WriteToStream(stream, _Fl);
			BinSerial.WriteToStream(stream, _Dj);
			BinSerial.WriteToStream(stream, _Hj);
			BinSerial.WriteToStream(stream, _Bz);
			BinSerial.WriteToStream(stream, _FyVar);
			BinSerial.WriteToStream(stream, _Fylb);
			BinSerial.WriteToStream(stream, _Ext1);
			BinSerial.WriteToStream(stream, _Ext2);
			BinSerial.WriteToStream(stream, _Ext3);
			BinSerial.WriteToStream(stream, _Ext4);
			BinSerial.WriteToStream(stream, _Ext5);
			BinSerial.WriteToStream(stream, _Exts);
		}
		
		public override void LoadFromStream(Stream stream)
		{
			base.LoadFromStream(stream);
			BinSerial.ReadFromStream(stream, ref _Xh);
			BinSerial.ReadFromStream(stream, ref _Mc);
			BinSerial.ReadFromStream(stream, ref _Gs);
			BinSerial.ReadFromStream(stream, ref _Gssm);
			BinSerial.ReadFromStream(stream, ref _Fl);
			BinSerial.ReadFromStream(stream, ref _Dj);
			BinSerial.ReadFromStream(stream, ref _Hj);
			BinSerial.ReadFromStream(stream, ref _Bz);
			BinSerial.ReadFromStream(stream, ref _FyVar);
			BinSerial.ReadFromStream(stream, ref _Fylb);
			BinSerial.ReadFromStream(stream, ref _Ext1);
			BinSerial.ReadFromStream(stream, ref _Ext2);
			BinSerial.ReadFromStream(stream, ref _Ext3);
			BinSerial.ReadFromStream(stream, ref _Ext4);
			BinSerial.ReadFromStream(stream, ref _Ext5);
			BinSerial.ReadFromStream(stream, _Exts);
		}
	}

	/// <summary>
	/// The list type used for Fymx; both constructors set uZhdjjsbFyData as the item type.
	/// </summary>
	public class uZhdjjsbFyDataList : NorDataList
	{
		public uZhdjjsbFyDataList()
		{
			ItemType = typeof(uZhdjjsbFyData);
		}

		public uZhdjjsbFyDataList(ICollection c) : base(c)
		{
			ItemType = typeof(uZhdjjsbFyData);
		}
	}

    /// <summary>
    /// Base for format readers: it holds parsing flags and XML-to-record helpers, and its
    /// FormatStandardFile only applies the options.
    /// </summary>
    public class StandardDataFormatBase : StandardDataFormatInf
    {
        /// <summary>
        /// Public fields; _sjDoc is not assigned anywhere in this class.
        /// </summary>
        public uSjDataDoc _sjDoc;
        public bool _DeDataInQdChild;
        public bool _NoDeData;

        public StandardDataFormatBase()
        {
            // _NoDeData is not set here, so it keeps the default false until InitOption runs.
            _DeDataInQdChild = false;
        }

        /// <summary>
        /// Bit 0x1 sets _DeDataInQdChild and bit 0x2 sets _NoDeData. Masking yields either 0 or the
        /// bit itself, so comparing with 1 and 2 works: option 3 sets both flags, and option 2 sets
        /// only _NoDeData.
        /// </summary>
        public virtual void InitOption(int option)
        {
            _DeDataInQdChild = (option & 0x00001) == 1;
            _NoDeData = (option & 0x00002) == 2;
        }

        /// <summary>
        /// The base version applies the option bits, never reads fn, and returns null.
        /// </summary>
        public virtual uSjDataDoc FormatStandardFile(string fn, int option)
        {
            InitOption(option);
            return null;
        }

        /// <summary>
        /// Reads the whole file into memory and returns its MD5 digest as 32 lowercase hex
        /// characters. The "x2" format pads each byte to two digits, so a byte of 10 becomes "0a".
        /// Reading a missing file throws.
        /// </summary>
        public static string GetMD5HashFromFile(string fileName)
        {
            byte[] data = File.ReadAllBytes(fileName);
            byte[] hash = MD5.Create().ComputeHash(data);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Renumbers Xh in list order: rows with Qdtype 2 get 1, 2, 3, and so on, and rows with
        /// Qdtype 3 get "(1)", "(2)", with the sub-counter restarting after each type-2 row. Types
        /// [2,3,3,2,3] give "1","(1)","(2)","2","(1)". Other types keep their Xh and do not touch
        /// either counter.
        /// </summary>
        public static void ReformQdxh(uQDDeDataTbl tbl)
        {
            int nItem = 0;
            int nSub = 0;
            foreach(uQdDeData qd in tbl)
            {
                switch(qd.Qdtype)
                {
                    case 2:
                        nItem++;
                        qd.Xh = nItem.ToString();
                        nSub = 0;
                        break;
                    case 3:
                        nSub++;
                        qd.Xh = "(" + nSub + ")";
                        break;
                }
            }
        }

        /// <summary>
        /// A missing attribute gives an empty string, so TryParse fails and 0 is returned; parsing
        /// uses the current culture's number format.
        /// </summary>
        public static double GetAttributeDouble(XmlElement node, string attrName)
        {
            double dValue = 0;
            double.TryParse(node.GetAttribute(attrName), out dValue);
            return dValue;
        }

        /// <summary>
        /// Accepts "true" or "false" in any letter case; anything else, including "1" or a missing
        /// attribute, gives false.
        /// </summary>
        public static bool GetAttributeBoolean(XmlElement node, string attrName)
        {
            bool bValue = false;
            bool.TryParse(node.GetAttribute(attrName), out bValue);
            return bValue;
        }

        /// <summary>
        /// Returns 0 for a missing attribute, non-numeric text, or a value outside the int range.
        /// </summary>
        public static int GetAttributeInteger(XmlElement node, string attrName)
        {
            int nValue = 0;
            int.TryParse(node.GetAttribute(attrName), out nValue);
            return nValue;
        }

        /// <summary>
        /// Sets Deep one below pRec, or 1 without a parent, appends to the end of list, and returns
        /// the record so later calls can pass it as pRec.
        /// </summary>
        public uPrjInfoData AppendGcxxRec(string code, string name, string value, DataList list, uPrjInfoData pRec = null)
        {
            uPrjInfoData d = new uPrjInfoData();
            if (pRec != null)
                d.Deep = pRec.Deep + 1;
            else d.Deep = 1;
            d.Bm = code;
            d.Mc = name;
            d.DValue = value;
            list.Add(d);
            return d;
        }

        /// <summary>
        /// Returns null and adds nothing when the XPath, evaluated relative to node, matches
        /// nothing. Mc takes the matched node's name, and DValue is set only when the match is an
        /// attribute, so a matched element yields a record with a name and no value.
        /// </summary>
        public uPrjInfoData AppendGcxxRecByXpath(XmlElement node, string xpath, DataList list, uPrjInfoData pRec = null)
        {
            uPrjInfoData d = null;
            XmlNode sNode = node.SelectSingleNode(xpath);
            if (sNode != null)
            {
                d = new uPrjInfoData();
                if (pRec != null)
                    d.Deep = pRec.Deep + 1;
                else d.Deep = 1;
                d.Mc = sNode.Name;
                if (sNode is XmlAttribute)
                    d.DValue = sNode.Value;
                list.Add(d);
            }
            return d;
        }

        /// <summary>
        /// Same as the overload above, except that Mc is the given name rather than the matched
        /// node's name.
        /// </summary>
        public uPrjInfoData AppendGcxxRecByXpath(XmlElement node, string xpath, string name, DataList list, uPrjInfoData pRec = null)
        {
            uPrjInfoData d = null;
            XmlNode sNode = node.SelectSingleNode(xpath);
            if (sNode != null)
            {
                d = new uPrjInfoData();
                if (pRec != null)
                    d.Deep = pRec.Deep + 1;
                else d.Deep = 1;
                d.Mc = name;
                if (sNode is XmlAttribute)
                    d.DValue = sNode.Value;
                list.Add(d);
            }
            return d;
        }


        /// <summary>
        /// Adds a header record named after the matched node, then one record per attribute one
        /// level deeper. With pRec at Deep 1 and &lt;A x="1" y="2"&gt;, this adds A at Deep 2 and x
        /// and y at Deep 3.
        /// </summary>
        public void AppendNodeAttrsToGcxx(XmlElement node, string xpath, DataList list, uPrjInfoData pRec = null)
        {
            XmlNode tNode = node.SelectSingleNode(xpath);
            if (tNode != null)
            {
                uPrjInfoData d = new uPrjInfoData();
                if (pRec != null)
                    d.Deep = pRec.Deep + 1;
                else d.Deep = 1;
                d.Mc = tNode.Name;
                list.Add(d);
                foreach (XmlNode sNode in tNode.Attributes)
                {
                    uPrjInfoData c = new uPrjInfoData();
                    c.Deep = d.Deep + 1;
                    c.Mc = sNode.Name;
                    c.DValue = sNode.Value;
                    list.Add(c);
                }
            }
        }

        public void AppendNodeAttrsToGcxx(XmlElement node, DataList list, uPrjInfoData pRec, bool incSubNode = false)
        {
            // Delegates with an empty exclusion list, so no child element is skipped.
            AppendNodeAttrsToGcxx(node, list, pRec, incSubNode, new string[0]);
        }

        /// <summary>
        /// Adds all of node's attributes first, at pRec.Deep+1 (or 1). When incSubNode is true, it
        /// then adds a header record for each child element at that same depth and recurses with
        /// the header as parent. For &lt;R a="1"&gt;&lt;S b="2"/&gt;&lt;/R&gt; with no pRec, this
        /// adds a at Deep 1, S at Deep 1 and b at Deep 2.
        /// </summary>
        public void AppendNodeAttrsToGcxx(XmlElement node, DataList list, uPrjInfoData pRec, bool incSubNode, params string[] exclude)
        {
            foreach (XmlNode c in node.Attributes)
            {
                uPrjInfoData d = new uPrjInfoData();
                if (pRec != null)
                    d.Deep = pRec.Deep + 1;
                else d.Deep = 1;
                d.Mc = c.Name;
                d.DValue = c.Value;
                list.Add(d);
            }

            if (incSubNode)
            {
                foreach (XmlNode sNode in node.ChildNodes)
                {
                    if (sNode is XmlElement)
                    {
                        // Exclusion matches child element names at every level, since the same
                        // array is passed down the recursion; attributes are never excluded, and
                        // non-element children are skipped.
                        if (exclude.Contains(sNode.Name)) continue;
                        uPrjInfoData d1 = new uPrjInfoData();
                        if (pRec != null)
                            d1.Deep = pRec.Deep + 1;
                        else d1.Deep = 1;
                        d1.Mc = sNode.Name;
                        list.Add(d1);
                        AppendNodeAttrsToGcxx(sNode as XmlElement, list, d1, incSubNode, exclude);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a uFyData named after the matched node. Je is parsed from the value only when an
        /// attribute matched, becoming 0 if the text does not parse; for an element, Je keeps its
        /// default. Returns null and adds nothing when there is no match.
        /// </summary>
        public uFyData AppendGchzRecByXpath(XmlElement node, string xpath, DataList list, uFyData pRec = null)
        {
            uFyData fd = null;
            XmlNode sNode = node.SelectSingleNode(xpath);
            if (sNode != null)
            {
                fd = new uFyData();
                if (pRec != null)
                    fd.Deep = pRec.Deep + 1;
                else fd.Deep = 1;
                fd.Name = sNode.Name;
                if (sNode is XmlAttribute)
                {
                    double sum;
                    double.TryParse(sNode.Value, out sum);
                    fd.Je = sum;
                }
                list.Add(fd);
            }
            return fd;
        }

        /// <summary>
        /// Adds one cell named after the matched node, with Value set only for an attribute match.
        /// No depth is set, and nothing is added when the XPath matches nothing.
        /// </summary>
        public void AppendDynRecByXpath(XmlElement node, string xpath, uDynCellDataTbl list)
        {
            XmlNode sNode = node.SelectSingleNode(xpath);
            if (sNode != null)
            {
                uDynCellData dt = new uDynCellData();
                dt.Mc = sNode.Name;
                if (sNode is XmlAttribute)
                    dt.Value = sNode.Value;
                list.Add(dt);
            }
        }
    }


}
