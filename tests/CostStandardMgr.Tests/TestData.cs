using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>Paths of the test inputs under Data/, and zip archives built from their text.</summary>
    internal static class TestData
    {
        public static string PathOf(string relative)
        {
            return Path.Combine(AppContext.BaseDirectory, "Data", relative);
        }

        /// <summary>A fresh temporary path with the given extension.</summary>
        public static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>Zips the files of Data/folder (entry names are the file names, UTF-8) into a temporary file.</summary>
        public static string Zip(string folder, string extension = ".zip")
        {
            string target = TempFile(extension);
            ZipFile.CreateFromDirectory(PathOf(folder), target);
            return target;
        }

        /// <summary>
        /// FormatStandardFile through the COM class, as a DOM; under the invariant culture, since the
        /// readers parse numbers in the current one.
        /// </summary>
        public static XmlDocument Format(string file, int type, int option = 0)
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                string xml = new CostStdDataMgrClass().FormatStandardFile(file, type, option);
                Assert.NotNull(xml);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                return doc;
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        /// <summary>The number at xpath (an attribute, e.g. "@Gcl") below node.</summary>
        public static double Num(XmlNode node, string xpath)
        {
            return double.Parse(node.SelectSingleNode(xpath).Value, CultureInfo.InvariantCulture);
        }
    }
}
