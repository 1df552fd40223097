using System.IO;
using System.Xml;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>The plain-XML standards: Chongqing (type 3), .QTF (type 4) and national standard (type 6).</summary>
    public class FormatXmlTests
    {
        /// <summary>CQ.xml as is for type 3, copied to a .QTF name for type 4.</summary>
        private static string CqFile(string extension)
        {
            if (extension == ".xml") return TestData.PathOf("CQ/CQ.xml");
            string file = TestData.TempFile(extension);
            File.Copy(TestData.PathOf("CQ/CQ.xml"), file);
            return file;
        }

        /// <summary>The unit project 土建工程 of CQ.xml and GB.xml (same values): bills, quota, material, fee.</summary>
        private static XmlNodeList AssertUnit(XmlNode unit)
        {
            Assert.NotNull(unit);
            XmlNodeList bills = unit.SelectNodes(".//FTable[@TableName='JJB']/Item[@Qdtype='2']");
            Assert.Equal(2, bills.Count);
            Assert.Equal("010101001001", ((XmlElement)bills[0]).GetAttribute("Deh"));
            Assert.Equal(100, TestData.Num(bills[0], "@Gcl"));
            Assert.Equal(20.5, TestData.Num(bills[1], "@Gcl"));
            Assert.Equal("AA0001", unit.SelectSingleNode(".//FTable[@TableName='JJB']/Item[@Qdtype='3']/@Deh").Value);
            Assert.Equal(125.5, TestData.Num(unit, ".//FTable[@TableName='CLB']/Item[@Dm='00010001']/@Ysj"));
            Assert.Equal(1865, TestData.Num(unit, ".//FTable[@TableName='FYB']/Item[@FyVar='A']/@Je"));
            return bills;
        }

        [Theory]
        [InlineData(3, ".xml", "XMXX")]
        [InlineData(4, ".QTF", "GCZXX")]
        public void FormatStandardFile_Chongqing_CarriesUnitValues(int type, string extension, string infoTable)
        {
            string file = CqFile(extension);
            XmlDocument doc = TestData.Format(file, type, 0);
            if (extension != ".xml") File.Delete(file);

            Assert.NotNull(doc.SelectSingleNode("//Item[@GcTag='ZGC']//FTable[@TableName='" + infoTable + "']"));
            if (type == 4) // CQN's GCHZB rows come from the 招标信息 attributes
                Assert.Equal(1865, TestData.Num(doc, "//FTable[@TableName='GCHZB']/Item[@Name='控制总价']/@Je"));
            XmlNode unit = doc.SelectSingleNode("//Item[@GcTag='DWGC' and @DocName='土建工程']");
            XmlNodeList bills = AssertUnit(unit);
            Assert.Equal(12.5, TestData.Num(bills[0], "@Zgxj")); // a 控制价 file without 最高限价 takes the unit price
            Assert.Null(bills[0].SelectSingleNode("Childs"));
            XmlNode quota = unit.SelectSingleNode(".//FTable[@TableName='JJB']/Item[@Qdtype='3']");
            Assert.Equal("(1)", ((XmlElement)quota).GetAttribute("Xh"));
        }

        /// <summary>A 编制说明 without 内容 leaves the description empty and the rest is read.</summary>
        [Theory]
        [InlineData(3, ".xml")]
        [InlineData(4, ".QTF")]
        public void FormatStandardFile_Chongqing_DescriptionWithoutContent(int type, string extension)
        {
            string file = TestData.TempFile(extension);
            File.WriteAllText(file, File.ReadAllText(TestData.PathOf("CQ/CQ.xml")).Replace(" 内容=\"测试用编制说明\"", ""));
            XmlDocument doc = TestData.Format(file, type, 0);
            File.Delete(file);

            Assert.Equal("", doc.DocumentElement.GetAttribute("Bzsm"));
            AssertUnit(doc.SelectSingleNode("//Item[@GcTag='DWGC' and @DocName='土建工程']"));
        }

        /// <summary>Option bit 1: each quota is also copied into its bill row's Childs (CQ and CQN share this code).</summary>
        [Fact]
        public void FormatStandardFile_Chongqing_Option1_CopiesQuotaUnderBill()
        {
            XmlDocument doc = TestData.Format(CqFile(".xml"), 3, 1);

            XmlNodeList bills = doc.SelectNodes("//FTable[@TableName='JJB']/Item[@Qdtype='2']");
            XmlNodeList copies = bills[0].SelectNodes("Childs/Item");
            Assert.Single(copies);
            Assert.Equal("AA0001", ((XmlElement)copies[0]).GetAttribute("Deh"));
            Assert.Equal(2.5, TestData.Num(copies[0].SelectSingleNode("Clmx/Item[@Dm='00010001']"), "@Xhl"));
            Assert.Null(bills[1].SelectSingleNode("Childs"));
            Assert.Single(doc.SelectNodes("//FTable[@TableName='JJB']/Item[@Qdtype='3']"));
        }

        [Fact]
        public void FormatStandardFile_NationalStandard_CarriesUnitValues()
        {
            XmlDocument doc = TestData.Format(TestData.PathOf("GB/GB.xml"), 6, 0);

            Assert.NotNull(doc.SelectSingleNode("//Item[@GcTag='DXGC' and @DocName='单项工程一']"));
            Assert.NotNull(doc.SelectSingleNode("//Item[@GcTag='DXGC' and @DocName='单项工程二']"));
            AssertUnit(doc.SelectSingleNode("//Item[@GcTag='DWGC' and @DocName='土建工程']"));
            // SystemInfo @ID1 is base64 of UTF-8 text; XTXX holds it decoded.
            XmlNode id1 = doc.SelectSingleNode("//Item[@GcTag='ZGC']//FTable[@TableName='XTXX']/Item[@Mc='ID1']");
            Assert.Equal("造价软件 V1.0", ((XmlElement)id1).GetAttribute("DValue"));
        }
    }
}
