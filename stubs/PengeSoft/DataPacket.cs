// Stand-in for the maker's framework (PengeSoft.Data), which can't be had: rebuilt from what the
// project's files call. A data packet encodes itself to XML (attributes of a node, child lists as
// named elements) and to a positional binary stream headed by its format version.
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace PengeSoft.Data
{
    public abstract class DataPacket
    {
        /// <summary>The root element of a packet's XML document.</summary>
        private const string RootName = "PsDataPacket";

        private int _Version = 2001;
        private int _LoadVersion;

        /// <summary>The format version that SaveToStream writes.</summary>
        protected int Version
        {
            get { return _Version; }
            set { _Version = value; }
        }

        /// <summary>The format version of the stream being read by LoadFromStream.</summary>
        protected int LoadVersion
        {
            get { return _LoadVersion; }
        }

        public virtual void Clear()
        {
        }

        public virtual void XMLEncode(XmlNode node)
        {
        }

        public virtual void XMLDecode(XmlNode node)
        {
        }

        public virtual void AssignFrom(DataPacket sou)
        {
        }

        public virtual void SaveToStream(Stream stream)
        {
            BinSerial.WriteToStream(stream, _Version);
        }

        public virtual void LoadFromStream(Stream stream)
        {
            BinSerial.ReadFromStream(stream, ref _LoadVersion);
        }

        /// <summary>A new packet of the same type with the same content.</summary>
        public DataPacket Clone()
        {
            DataPacket res = (DataPacket)Activator.CreateInstance(GetType());
            res.AssignFrom(this);
            return res;
        }

        /// <summary>The packet as one XML document, and set: decodes such a document into this packet.</summary>
        public string XMLText
        {
            get
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.AppendChild(xdoc.CreateElement(RootName));
                XMLEncode(xdoc.DocumentElement);
                return xdoc.OuterXml;
            }
            set
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.LoadXml(value);
                XMLDecode(xdoc.DocumentElement);
            }
        }

        public void LoadFromXmlFile(string fileName)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.Load(fileName);
            XMLDecode(xdoc.DocumentElement);
        }

        #region XML helpers
        private static void SetAttr(XmlNode node, string name, string text)
        {
            XmlAttribute attr = node.OwnerDocument.CreateAttribute(name);
            attr.Value = text;
            node.Attributes.SetNamedItem(attr);
        }

        private static string GetAttr(XmlNode node, string name)
        {
            XmlAttribute attr = node.Attributes == null ? null : node.Attributes[name];
            return attr == null ? null : attr.Value;
        }

        /// <summary>A null string writes no attribute.</summary>
        protected static void WriteXmlAttrValue(XmlNode node, string name, string value)
        {
            if (value != null) SetAttr(node, name, value);
        }

        protected static void WriteXmlAttrValue(XmlNode node, string name, int value)
        {
            SetAttr(node, name, value.ToString(CultureInfo.InvariantCulture));
        }

        protected static void WriteXmlAttrValue(XmlNode node, string name, double value)
        {
            SetAttr(node, name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        protected static void WriteXmlAttrValue(XmlNode node, string name, bool value)
        {
            SetAttr(node, name, value ? "True" : "False");
        }

        protected static void WriteXmlAttrValue(XmlNode node, string name, DateTime value)
        {
            SetAttr(node, name, value.ToString("o", CultureInfo.InvariantCulture));
        }

        // The readers leave the variable as it was when the attribute is missing or unreadable.
        protected static void ReadXmlAttrValue(XmlNode node, string name, ref string value)
        {
            string s = GetAttr(node, name);
            if (s != null) value = s;
        }

        protected static void ReadXmlAttrValue(XmlNode node, string name, ref int value)
        {
            int v;
            if (int.TryParse(GetAttr(node, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) value = v;
        }

        protected static void ReadXmlAttrValue(XmlNode node, string name, ref double value)
        {
            double v;
            if (double.TryParse(GetAttr(node, name), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) value = v;
        }

        protected static void ReadXmlAttrValue(XmlNode node, string name, ref bool value)
        {
            bool v;
            if (bool.TryParse(GetAttr(node, name), out v)) value = v;
        }

        protected static void ReadXmlAttrValue(XmlNode node, string name, ref DateTime value)
        {
            DateTime v;
            if (DateTime.TryParse(GetAttr(node, name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out v)) value = v;
        }

        /// <summary>Writes the packet as the child element <c>name</c>.</summary>
        protected static void WriteXMLValue(XmlNode node, string name, DataPacket value)
        {
            XmlNode child = node.OwnerDocument.CreateElement(name);
            node.AppendChild(child);
            value.XMLEncode(child);
        }

        /// <summary>Decodes the child element <c>name</c>, if there is one, into the packet.</summary>
        protected static void ReadXMLValue(XmlNode node, string name, DataPacket value)
        {
            XmlNode child = node.SelectSingleNode(name);
            if (child != null) value.XMLDecode(child);
        }
        #endregion
    }
}
