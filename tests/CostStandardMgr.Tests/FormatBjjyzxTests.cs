using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>Job 4: a Beijing trading-centre package (type 2) through FormatStandardFile.</summary>
    public class FormatBjjyzxTests
    {
        /// <summary>Zips Data/BJJYZX, formats it as type 2, option 0, under the invariant culture.</summary>
        private static XmlDocument Format()
        {
            string zip = TestData.Zip("BJJYZX");
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                string xml = new CostStandardMgr.CostStdDataMgrClass().FormatStandardFile(zip, 2, 0);
                Assert.NotNull(xml);
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);
                return doc;
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                File.Delete(zip);
            }
        }

        private static double Num(XmlNode item, string attr)
        {
            return double.Parse(item.Attributes[attr].Value, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void FormatStandardFile_Type2_CarriesValuesOfThePackage()
        {
            XmlDocument doc = Format();
            XmlElement root = doc.DocumentElement;
            Assert.Equal("PsDataPacket", root.Name);
            // 招标项目.xml
            Assert.Equal("京建设单位", root.GetAttribute("Jsdw"));
            // Bzsj comes from the zip entry's timestamp (SharpZipLib finds the UTF-8 name).
            Assert.NotEqual(DateTime.MinValue.Year,
                DateTime.Parse(root.GetAttribute("Bzsj"), CultureInfo.InvariantCulture).Year);

            XmlNode item = doc.SelectSingleNode("//FTable[@TableName='JJB']/Item[@Qdtype='2'][@Deh='010101001001']");
            Assert.NotNull(item);
            Assert.Equal(120.5, Num(item, "Gcl"), 6);

            XmlNode material = doc.SelectSingleNode("//FTable[@TableName='CLB']/Item[@Dm='040001']");
            Assert.NotNull(material);
            Assert.Equal(450.5, Num(material, "Ysj"), 6);

            XmlNode fee = doc.SelectSingleNode("//FTable[@TableName='FYB']/Item[@FyVar='FBFXF']");
            Assert.NotNull(fee);
            Assert.Equal(2346, Num(fee, "Je"), 6);
        }

        [Fact]
        public void FormatStandardFile_Type2_PoolsMaterialRowsOnCode()
        {
            // Both quotas consume 040001: 含量 2.5 + 1.5, 合价 1126.25 + 675.75.
            XmlNodeList rows = Format().SelectNodes("//FTable[@TableName='CLB']/Item[@Dm='040001']");
            Assert.Equal(1, rows.Count);
            Assert.Equal(4, Num(rows[0], "Sl"), 6);
            Assert.Equal(1802, Num(rows[0], "Hj"), 6);
        }
    }
}
