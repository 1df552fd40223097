/*
 * Formats a zipped Beijing trading-centre package as type 2 and checks the result's XML. Each test
 * formats the package again. Values are found by XPath on table name and item attributes and
 * compared with the package's figures. Numbers are compared to six decimal places.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>A Beijing trading-centre package (type 2) through FormatStandardFile.</summary>
    public class FormatBjjyzxTests
    {
        private static XmlDocument Format()
        {
            // TestData.Format returns the formatted project as an XmlDocument for the given type.
            return TestData.Format(TestData.Zip("BJJYZX"), 2);
        }

        [Fact]
        public void FormatStandardFile_Type2_CarriesValuesOfThePackage()
        {
            XmlDocument doc = Format();
            XmlElement root = doc.DocumentElement;
            Assert.Equal("PsDataPacket", root.Name);
            // 招标项目.xml
            Assert.Equal("京建设单位", root.GetAttribute("Jsdw"));
            Assert.Equal("BD01", root.GetAttribute("Bdbm"));
            // Bzsj comes from the zip entry's timestamp (SharpZipLib finds the UTF-8 name).
            Assert.NotEqual(DateTime.MinValue.Year,
                DateTime.Parse(root.GetAttribute("Bzsj"), CultureInfo.InvariantCulture).Year);

            // This selects the bill row (Qdtype 2) of one code in JJB; a null result means the
            // bill was not carried over.
            XmlNode item = doc.SelectSingleNode("//FTable[@TableName='JJB']/Item[@Qdtype='2'][@Deh='010101001001']");
            Assert.NotNull(item);
            Assert.Equal(120.5, TestData.Num(item, "@Gcl"), 6);

            XmlNode material = doc.SelectSingleNode("//FTable[@TableName='CLB']/Item[@Dm='040001']");
            Assert.NotNull(material);
            Assert.Equal(450.5, TestData.Num(material, "@Ysj"), 6);

            XmlNode fee = doc.SelectSingleNode("//FTable[@TableName='FYB']/Item[@FyVar='FBFXF']");
            Assert.NotNull(fee);
            Assert.Equal(2346, TestData.Num(fee, "@Je"), 6);

            // A nested 总承包服务费子目 sits one level below its parent
            XmlNodeList services = doc.SelectNodes("//FTable[@TableName='ZCBFWF']/Item");
            // The first service row is at Deep 1 and its child at Deep 2.
            Assert.Equal(new[] { "1", "2" }, new[] { services[0].Attributes["Deep"].Value, services[1].Attributes["Deep"].Value });

            // The 总工程 fee table's rows by category, in the system summary
            Assert.Equal(120, TestData.Num(doc, "//FTable[@TableName='SYSGCHZB']/Item[@Name='总价措施项目合计']/@Je"), 6);
        }

        [Fact]
        public void FormatStandardFile_Type2_PoolsMaterialRowsOnCode()
        {
            // Both quotas consume 040001: 含量 2.5 × 用量 120.5 + 1.5 × 30, 合价 1126.25 + 675.75.
            XmlNodeList rows = Format().SelectNodes("//FTable[@TableName='CLB']/Item[@Dm='040001']");
            // Rows for the same material code are merged into one row, so its quantity and total
            // are the sums of both quotas.
            Assert.Equal(1, rows.Count);
            Assert.Equal(346.25, TestData.Num(rows[0], "@Sl"), 6);
            Assert.Equal(1802, TestData.Num(rows[0], "@Hj"), 6);
        }
    }
}
