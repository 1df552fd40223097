using System.Globalization;
using System.IO;
using System.Xml;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>Henan (type 1) and Beijing (type 5) zips: Projects.xml plus the unit entry it names.</summary>
    public class FormatHnBjTests
    {
        private static XmlDocument Format(string folder, int type)
        {
            return TestData.Format(TestData.Zip(folder), type);
        }

        [Theory]
        [InlineData("HN", 1)]
        [InlineData("BJ", 5)]
        public void FormatStandardFile_CarriesInputValues(string folder, int type)
        {
            XmlDocument doc = Format(folder, type);

            XmlNodeList bills = doc.SelectNodes("//FTable[@TableName='JJB']/Item[@Qdtype='2']");
            Assert.Equal(2, bills.Count);
            Assert.Equal("010101001001", bills[0].Attributes["Deh"].Value);
            Assert.Equal(98.76, TestData.Num(bills[0], "@Gcl"));
            Assert.Equal(45.5, TestData.Num(bills[1], "@Gcl"));
            Assert.Equal(4.2, TestData.Num(doc, "//FTable[@TableName='JJB']/Item[@Qdtype='3']/Clmx/Item[@Dm='R001']/@Xhl"));
            Assert.Equal(135.75, TestData.Num(doc, "//FTable[@TableName='CLB']/Item[@Dm='00010101']/@Ysj"));
            Assert.Equal(1234.56, TestData.Num(doc, "//FTable[@TableName='FYB']/Item[@Name='分部分项工程费']/@Je"));
        }

        /// <summary>HN material tables: a CostDataItem's ReferencePrice is the base price (Dej) and BidPrice the
        /// price (Ysj), as BJ and CQ read them; a SpecifyMaterialItem's ProviderRate is the risk rate (Fxxs).</summary>
        [Fact]
        public void Henan_MaterialPricesAndRatesGoToTheirFields()
        {
            XmlDocument doc = Format("HN", 1);

            XmlNode item = doc.SelectSingleNode("//FTable[@TableName='CBRCLSB_ZJXXCEF']/Item[@Dm='C001']");
            Assert.Equal(400, TestData.Num(item, "@Dej"));
            Assert.Equal(450, TestData.Num(item, "@Ysj"));
            Assert.Equal(5, TestData.Num(doc, "//FTable[@TableName='PSCLSBHZB']/Item[@Dm='Z001']/@Fxxs"));
        }

        /// <summary>BillTable/Costs adds a first row (Qdtype 5) whose Hj is the FYB row of category 100201;
        /// the bill rows go one level deeper and are renumbered 1, (1), 2.</summary>
        [Theory]
        [InlineData("HN", 1)]
        [InlineData("BJ", 5)]
        public void BillTableCosts_AddsTotalRowFromSummary(string folder, int type)
        {
            XmlNodeList rows = Format(folder, type).SelectNodes("//FTable[@TableName='JJB']/Item");

            Assert.Equal(4, rows.Count);
            Assert.Equal("5", rows[0].Attributes["Qdtype"].Value);
            Assert.Equal("分部分项合计行", rows[0].Attributes["Xmmc"].Value);
            Assert.Equal(1234.56, TestData.Num(rows[0], "@Hj"));
            Assert.Equal(300.5, TestData.Num(rows[0], "@Rghj"));
            Assert.Equal(new[] { "2", "3", "2" }, new[] { rows[1].Attributes["Deep"].Value, rows[2].Attributes["Deep"].Value, rows[3].Attributes["Deep"].Value });
            Assert.Equal(new[] { "1", "(1)", "2" }, new[] { rows[1].Attributes["Xh"].Value, rows[2].Attributes["Xh"].Value, rows[3].Attributes["Xh"].Value });
        }
    }
}
