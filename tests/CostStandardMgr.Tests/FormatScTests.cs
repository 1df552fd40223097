/*
 * Tests the Sichuan formatting entries of CostStdDataMgrClass on the Data/SC package: a .zip as
 * type 0 and a .CJZ as type 4. Most tests format a package and check single values by XPath in the
 * resulting XML. The binary and file outputs are loaded back through uSjDataDoc.LoadFromStream and
 * checked against the XML output or a known project code. The Ex output is read first, and the
 * unit's DocID from it is then passed to GetFormatDocData on the same manager.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using CostStandardMgr.FormatData;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>Sichuan files (type 0, and type 4 as .CJZ) and the output forms, on Data/SC.</summary>
    public class FormatScTests
    {
        static XmlDocument Load(string xml)
        {
            var dom = new XmlDocument();
            dom.LoadXml(xml);
            return dom;
        }

        /// <summary>The XML without the attributes that get a new GUID on every run.</summary>
        static string WithoutIds(string xml)
        {
            var dom = Load(xml);
            // The matches are copied into a list before any is removed, so no removal happens
            // while the query result is being walked.
            foreach (XmlAttribute a in dom.SelectNodes("//@RecID | //@DocID").Cast<XmlAttribute>().ToList())
                a.OwnerElement.RemoveAttributeNode(a);
            return dom.OuterXml;
        }

        [Theory]
        [InlineData(0, ".zip")]
        [InlineData(4, ".CJZ")]
        public void FormatStandardFile_CarriesInputValues(int type, string ext)
        {
            var dom = TestData.Format(TestData.Zip("SC", ext), type);

            Assert.Equal("测试住宅楼", dom.SelectSingleNode("/PsDataPacket/@XmName").Value);
            // [2] picks the second Item with Qdtype 2, not the second Item in the table.
            Assert.Equal("010101002001", dom.SelectSingleNode("//FTable[@TableName='JJB']/Item[@Qdtype='2'][2]/@Deh").Value);
            Assert.Equal(50, TestData.Num(dom, "//FTable[@TableName='JJB']/Item[@Qdtype='2'][2]/@Gcl"));
            Assert.Equal("AA0001", dom.SelectSingleNode("//FTable[@TableName='JJB']/Item[@Qdtype='3']/@Deh").Value);
            Assert.Equal(0.5, TestData.Num(dom, "//FTable[@TableName='JJB']/Item[@Qdtype='3']/Clmx/Item[@Dm='CL001']/@Xhl"));
            Assert.Equal(12.5, TestData.Num(dom, "//FTable[@TableName='CLB']/Item[@Dm='CL001']/@Ysj"));
            Assert.Equal(1250.75, TestData.Num(dom, "//FTable[@TableName='FYB']/Item[@FyVar='A']/@Je"));
        }

        [Fact]
        public void FormatStandardFile_Option2_SkipsQuotasUnderBillItems()
        {
            // With option 2, the only check is that no Qdtype 3 row is left anywhere in JJB.
            var dom = TestData.Format(TestData.Zip("SC"), 0, 2);

            Assert.Empty(dom.SelectNodes("//FTable[@TableName='JJB']/Item[@Qdtype='3']").Cast<XmlNode>());
        }

        [Fact]
        public void FormatStandardFileS_LoadsBackToTheSameProject()
        {
            var mgr = new CostStdDataMgrClass();
            string zip = TestData.Zip("SC");
            byte[] bin = mgr.FormatStandardFileS(zip, 0, 0);

            var doc = new uSjDataDoc();
            doc.LoadFromStream(new MemoryStream(bin));

            // Both sides lose RecID and DocID, so the strings match only if everything else
            // survives the binary round trip.
            Assert.Equal(WithoutIds(mgr.FormatStandardFile(zip, 0, 0)), WithoutIds(doc.XMLText));
        }

        [Fact]
        public void FormatStandardFileF_WritesALoadableFile()
        {
            var mgr = new CostStdDataMgrClass();
            string target = TestData.TempFile(".bin");

            // A return of 0 means the target was written; a fresh temp name with no zip content
            // behind it gives -1.
            Assert.Equal(0, mgr.FormatStandardFileF(TestData.Zip("SC"), 0, target, 0));
            var doc = new uSjDataDoc();
            using (var stm = File.OpenRead(target)) doc.LoadFromStream(stm);
            Assert.Equal("SC-2020-001", doc.Xmbm);
            Assert.Equal(-1, mgr.FormatStandardFileF(TestData.TempFile(".zip"), 0, target, 0));
        }

        [Fact]
        public void FormatStandardFileEx_ThenGetFormatDocData()
        {
            var mgr = new CostStdDataMgrClass();
            var ex = Load(mgr.FormatStandardFileEx(TestData.Zip("SC"), 0, 0));

            // Two items are expected and no FTable, because the Ex output carries the document
            // tree without its tables.
            Assert.Equal(2, ex.SelectNodes("/PsDataPacket/Item").Count);
            Assert.Empty(ex.SelectNodes("//FTable").Cast<XmlNode>());
            string docId = ex.SelectSingleNode("/PsDataPacket/Item[@GcTag='DWGC']/@DocID").Value;

            var unit = Load(mgr.GetFormatDocData(docId));
            Assert.Equal("土建工程", unit.DocumentElement.GetAttribute("DocName"));
            Assert.Equal(2, unit.SelectNodes("//FTable[@TableName='JJB']/Item[@Qdtype='2']").Count);
            // An unknown id gives null rather than an exception.
            Assert.Null(mgr.GetFormatDocData("no-such-doc"));
        }

        [Theory]
        [InlineData(0, ".zip", false)]
        [InlineData(4, ".CJZ", false)]
        [InlineData(4, ".zip", true)]
        public void FormatStandardFile_ReturnsNull(int type, string ext, bool exists)
        {
            // When exists is false the temp name has nothing written to it; when true, an existing
            // Sichuan .zip passed as type 4 must also give null.
            string fn = exists ? TestData.Zip("SC", ext) : TestData.TempFile(ext);

            Assert.Null(new CostStdDataMgrClass().FormatStandardFile(fn, type, 0));
        }
    }
}
