/*
 * Tests CostStdDataMgrClass as COM clients reach it, mostly through CostStandardMgr_Interface. It
 * covers Add, formatting and checking a standard file in one call, and reading a budget storage
 * file three ways. The combined format-and-check result is one byte array holding the formatted
 * project and then the findings, so it is read back in that order from one stream. Budget files
 * come back as XML, as bytes and as a written file, and all three must describe the same project.
 * A file that is not a storage file gives null from the first two readers and -1 from the file
 * writer.
 */
using System.IO;
using System.Linq;
using CostStandardMgr;
using CostStandardMgr.CheckData;
using CostStandardMgr.FormatData;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>The COM class's own jobs: Add, format-and-check, budget files.</summary>
    public class ComClassTests
    {
        [Fact]
        public void Add_returns_the_sum()
        {
            // The instance is held as the interface, so each call goes through the members that
            // interface exposes.
            CostStandardMgr_Interface mgr = new CostStdDataMgrClass();
            Assert.Equal(5, mgr.Add(2, 3));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FormatAndCheck_returns_the_project_then_the_findings(bool withCheckFile)
        {
            CostStandardMgr_Interface mgr = new CostStdDataMgrClass();
            string fn = TestData.PathOf("GB/GB.xml");
            // Both overloads run the GB checker (type 6); the second also passes the default check
            // set file, and the assertions below must hold either way.
            byte[] bytes = withCheckFile
                ? mgr.FormatAndCheckStandardFile(fn, CheckProjects.SetFile, TestData.PathOf("Check/DefaultCheckSet.xml"), 6, 0)
                : mgr.FormatAndCheckStandardFile(fn, CheckProjects.SetFile, 6, 0);

            MemoryStream stream = new MemoryStream(bytes);
            uSjDataDoc sj = new uSjDataDoc();
            // The project is read first, which leaves the stream positioned at the start of the
            // findings.
            sj.LoadFromStream(stream);
            uCheckResultList result = new uCheckResultList();
            result.LoadFromStream(stream);

            // The findings must end exactly at the end of the array, so nothing follows them.
            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal("国标测试项目", sj.XmName);
            Assert.Contains(sj.Cast<uDataDoc>(), d => d.GcTag == "DWGC" && d.TableExists("JJB"));
            // The fee row of the input has no category, so 701 reports it.
            Assert.Equal(1, CheckProjects.Check(result, 7, 701).ErrorSl);
        }

        /// <summary>Type 4 (a .QTF file, checked as SY) with a check file: the findings follow the project.</summary>
        [Fact]
        public void FormatAndCheck_with_a_check_file_checks_type_4()
        {
            // The copy gets a .QTF extension so that type 4 formats it from that kind of file; it
            // is deleted once the bytes are in memory.
            string fn = TestData.TempFile(".QTF");
            File.Copy(TestData.PathOf("CQ/CQ.xml"), fn);
            byte[] bytes = new CostStdDataMgrClass().FormatAndCheckStandardFile(fn, CheckProjects.SetFile, TestData.PathOf("Check/DefaultCheckSet.xml"), 4, 0);
            File.Delete(fn);

            MemoryStream stream = new MemoryStream(bytes);
            new uSjDataDoc().LoadFromStream(stream);
            // Bytes must remain after the project, which shows that findings were appended.
            Assert.True(stream.Position < stream.Length);
            uCheckResultList result = new uCheckResultList();
            result.LoadFromStream(stream);
            Assert.NotEmpty(result);
        }

        [Fact]
        public void Budget_file_is_read_as_xml_binary_and_file()
        {
            CostStandardMgr_Interface mgr = new CostStdDataMgrClass();
            string fn = TestData.Zip("Yst");

            string xml = mgr.FormatYstFile(fn, 0, 0);
            Assert.Contains("XmName=\"重庆测试项目\"", xml);
            Assert.Contains("Deh=\"010101001001\"", xml);

            uSjDataDoc fromBytes = new uSjDataDoc();
            // The binary form must load back into a project whose XML equals the text form.
            fromBytes.LoadFromStream(new MemoryStream(mgr.FormatYstFileS(fn, 0, 0)));
            Assert.Equal(xml, fromBytes.XMLText);

            string target = TestData.TempFile(".bin");
            // A file that is read returns 0 and writes the target file; the failing case returns
            // -1.
            Assert.Equal(0, mgr.FormatYstFileF(fn, 0, target, 0));
            uSjDataDoc fromFile = new uSjDataDoc();
            using (FileStream f = File.OpenRead(target)) fromFile.LoadFromStream(f);
            Assert.Equal(xml, fromFile.XMLText);
        }

        /// <summary>A storage file written over an older one holds just the project written last.</summary>
        [Fact]
        public void Storage_file_written_by_the_project_is_read_back_as_budget_file()
        {
            string fn = TestData.TempFile(".ysx");
            // Both projects go to the same path, so the second save replaces the first.
            uSjDataDoc old = new StandardDataFormatSvr().FormatStandardFile(TestData.PathOf("GB/GB.xml"), 6, 0);
            Assert.True(old.SaveToStorageFile(fn));
            uSjDataDoc sj = new StandardDataFormatSvr().FormatStandardFile(TestData.PathOf("CQ/CQ.xml"), 3, 0);
            Assert.True(sj.SaveToStorageFile(fn));

            Assert.Equal(sj.XMLText, new CostStdDataMgrClass().FormatYstFile(fn, 0, 0));
            using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(fn))
                Assert.Equal(sj.Count + 1, zip.Entries.Count);
        }

        [Fact]
        public void Budget_file_that_is_no_storage_file_gives_nothing()
        {
            CostStandardMgr_Interface mgr = new CostStdDataMgrClass();
            string notZip = TestData.PathOf("GB/GB.xml");
            Assert.Null(mgr.FormatYstFile(notZip, 0, 0));
            // A path that does not exist also gives null.
            Assert.Null(mgr.FormatYstFileS(TestData.PathOf("missing.ysx"), 0, 0));
            string target = TestData.TempFile(".bin");
            Assert.Equal(-1, mgr.FormatYstFileF(notZip, 0, target, 0));
            // The target file must not be created when reading fails.
            Assert.False(File.Exists(target));
        }
    }
}
