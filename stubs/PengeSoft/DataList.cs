// Stand-in for the maker's framework (PengeSoft.Data), which can't be had: rebuilt from what the
// project's files call. Lists of packets: items are created from ItemType when decoded or loaded,
// copied (not shared) by AssignFrom, and found by reference.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PengeSoft.Data
{
    public abstract class DataList : DataPacket, IEnumerable
    {
        /// <summary>The element name of one item in the list's XML.</summary>
        private const string ItemName = "Item";

        private readonly List<DataPacket> _Items = new List<DataPacket>();
        private Type _ItemType;

        /// <summary>The class created for each item when the list is decoded or loaded.</summary>
        public Type ItemType
        {
            get { return _ItemType; }
            set { _ItemType = value; }
        }

        public int Count
        {
            get { return _Items.Count; }
        }

        public object this[int index]
        {
            get { return _Items[index]; }
        }

        protected DataPacket GetItems(int index)
        {
            return _Items[index];
        }

        public void Add(DataPacket item)
        {
            _Items.Add(item);
        }

        public int IndexOf(DataPacket item)
        {
            for (int i = 0; i < _Items.Count; i++)
            {
                if (ReferenceEquals(_Items[i], item)) return i;
            }
            return -1;
        }

        public void Remove(DataPacket item)
        {
            int i = IndexOf(item);
            if (i >= 0) _Items.RemoveAt(i);
        }

        public IEnumerator GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        private DataPacket NewItem()
        {
            return (DataPacket)Activator.CreateInstance(_ItemType);
        }

        public override void Clear()
        {
            base.Clear();
            _Items.Clear();
        }

        public override void XMLEncode(XmlNode node)
        {
            base.XMLEncode(node);
            foreach (DataPacket item in _Items)
            {
                XmlNode child = node.OwnerDocument.CreateElement(ItemName);
                node.AppendChild(child);
                item.XMLEncode(child);
            }
        }

        /// <summary>Appends one item per child element named Item.</summary>
        public override void XMLDecode(XmlNode node)
        {
            base.XMLDecode(node);
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType != XmlNodeType.Element || child.Name != ItemName) continue;
                DataPacket item = NewItem();
                item.XMLDecode(child);
                _Items.Add(item);
            }
        }

        /// <summary>Replaces the items by copies of the source's items.</summary>
        public override void AssignFrom(DataPacket sou)
        {
            base.AssignFrom(sou);
            DataList src = sou as DataList;
            if (src != null && !ReferenceEquals(src, this))
            {
                _Items.Clear();
                foreach (DataPacket item in src._Items) _Items.Add(item.Clone());
            }
        }

        public override void SaveToStream(Stream stream)
        {
            base.SaveToStream(stream);
            BinSerial.WriteToStream(stream, _Items.Count);
            foreach (DataPacket item in _Items) item.SaveToStream(stream);
        }

        /// <summary>Appends the loaded items.</summary>
        public override void LoadFromStream(Stream stream)
        {
            base.LoadFromStream(stream);
            int cnt = 0;
            BinSerial.ReadFromStream(stream, ref cnt);
            for (int i = 0; i < cnt; i++)
            {
                DataPacket item = NewItem();
                item.LoadFromStream(stream);
                _Items.Add(item);
            }
        }
    }

    public class NorDataList : DataList
    {
        public NorDataList()
        {
        }

        public NorDataList(ICollection c)
        {
            foreach (DataPacket item in c) Add(item);
        }
    }

    /// <summary>A list whose items are also found by a key taken from each item.</summary>
    public abstract class NorDataListEx<TValue, TKey> : NorDataList where TValue : DataPacket
    {
        protected NorDataListEx()
        {
            ItemType = typeof(TValue);
        }

        protected abstract TKey GetKey(TValue value);

        /// <summary>The first item whose key equals the given one, or null.</summary>
        public TValue FindKey(TKey key)
        {
            foreach (DataPacket item in this)
            {
                TValue v = item as TValue;
                if (v != null && EqualityComparer<TKey>.Default.Equals(GetKey(v), key)) return v;
            }
            return null;
        }

        public bool Contains(TKey key)
        {
            return FindKey(key) != null;
        }
    }

    /// <summary>A list of packets of mixed types (a document's tables).</summary>
    public class ObjList : IEnumerable
    {
        private readonly List<DataPacket> _Items = new List<DataPacket>();

        public int Count
        {
            get { return _Items.Count; }
        }

        public DataPacket this[int index]
        {
            get { return _Items[index]; }
        }

        public void Add(DataPacket item)
        {
            _Items.Add(item);
        }

        public void Clear()
        {
            _Items.Clear();
        }

        /// <summary>Replaces the items by copies of the source's items.</summary>
        public void AssignFrom(ObjList src)
        {
            if (ReferenceEquals(src, this)) return;
            _Items.Clear();
            foreach (DataPacket item in src._Items) _Items.Add(item.Clone());
        }

        public IEnumerator GetEnumerator()
        {
            return _Items.GetEnumerator();
        }
    }
}
