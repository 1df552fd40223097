using System;
using System.IO;
using System.Xml;
using CostStandardMgr.CheckData;
using CostStandardMgr.FormatData;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>
    /// The check jobs (CheckFormatData, CheckFormatDataS, CheckFormatFileS) with the embedded default
    /// check set, and the GB (6) and SC (0) checkers. Projects: CheckProjects.Sound / Faulty.
    /// </summary>
    public class CheckTests
    {
        /// <summary>Runs one of the three check entries on the project and reads the result back.</summary>
        private static uCheckResultList Run(string entry, uSjDataDoc sj, int type, string setFile = null)
        {
            var mgr = new CostStandardMgr.CostStdDataMgrClass();
            setFile = setFile ?? CheckProjects.SetFile;
            switch (entry)
            {
                case "CheckFormatData":
                    string xml = mgr.CheckFormatData(sj.XMLText, setFile, type, 0);
                    return xml == null ? null : CheckProjects.ReadResult(xml);
                case "CheckFormatDataS":
                    byte[] bytes = mgr.CheckFormatDataS(CheckProjects.ToBytes(sj), setFile, type, 0);
                    return bytes == null ? null : CheckProjects.ReadResult(bytes);
                default:
                    string path = TestData.TempFile(".xml");
                    XmlDocument xd = new XmlDocument();
                    xd.LoadXml(sj.XMLText);
                    xd.Save(path);
                    try
                    {
                        byte[] res = mgr.CheckFormatFileS(path, setFile, type, 0);
                        return res == null ? null : CheckProjects.ReadResult(res);
                    }
                    finally
                    {
                        File.Delete(path);
                    }
            }
        }

        [Theory]
        [InlineData("CheckFormatData")]
        [InlineData("CheckFormatDataS")]
        [InlineData("CheckFormatFileS")]
        public void Entry_ReportsFaultyProjectAndPassesSoundOne(string entry)
        {
            uCheckResultList faulty = Run(entry, CheckProjects.Faulty(), 6);
            uCheckResultData code = CheckProjects.Check(faulty, 1, 103);
            Assert.Equal(1, code.ErrorSl);
            Assert.Equal("[\"01010100100'-\"挖一般土方\"清单编码不为12位]", (code.Childs[0] as uCheckResultData).XmName);
            Assert.Equal(1, CheckProjects.Check(faulty, 7, 701).ErrorSl);

            uCheckResultList sound = Run(entry, CheckProjects.Sound(), 6);
            Assert.Equal(0, CheckProjects.ErrorSl(sound));
            Assert.Equal("分部分项清单检查通过", sound.GetDataByTag(1).Sm);
        }

        /// <summary>
        /// GB is the base checker; SC adds the category check (703), the tender code of provisional
        /// materials (305) and the always-present roll-up group 9 (902). 105 (missing price) runs only
        /// for the pricing stages: Sjlx "4" 招标控制价 yes, "1" 设计概算 no.
        /// </summary>
        [Theory]
        [InlineData(6, "4", 3, 0, 1, 4)]
        [InlineData(6, "1", 2, 0, 1, 3)]
        [InlineData(0, "4", 3, 1, 2, 6)]
        public void Region_FaultyGetsFindingsSoundNone(int type, string sjlx, int group1, int group3, int group7, int total)
        {
            uCheckResultList faulty = Run("CheckFormatData", CheckProjects.Faulty(sjlx), type);
            uCheckResultData bills = faulty.GetDataByTag(1);
            Assert.Equal(group1, bills.ErrorSl);
            Assert.Equal($"有 {group1} 项内容存在异常", bills.Sm);
            Assert.Equal(1, CheckProjects.Check(faulty, 1, 104).ErrorSl);
            Assert.Equal(group3, faulty.GetDataByTag(3).ErrorSl);
            Assert.Equal(group7, faulty.GetDataByTag(7).ErrorSl);
            Assert.Equal(type == 0 ? 1 : 0, CheckProjects.Check(faulty, 7, 703)?.ErrorSl ?? 0);
            Assert.Equal(total, CheckProjects.ErrorSl(faulty));

            uCheckResultList sound = Run("CheckFormatData", CheckProjects.Sound(sjlx), type);
            Assert.Equal(0, CheckProjects.ErrorSl(sound));
            Assert.Equal(type == 0, CheckProjects.Check(sound, 9, 902) != null);
        }

        /// <summary>702: every bare number and every identifier outside the settings' 费用变量列表 and the
        /// document's own fee variables is flagged (SC turns _CheckFybl on).</summary>
        [Theory]
        [InlineData("分部分项合计+措施项目合计*费率", null)]
        [InlineData("分部分项合计*1.05", "1.05")]
        [InlineData("分部分项合计+未知费用", "未知费用")]
        public void FeeFormula_BareNumberOrUnknownVariableIsFlagged(string jss, string flagged)
        {
            uCheckResultData check = CheckProjects.Check(Run("CheckFormatData", CheckProjects.Sound("4", jss), 0), 7, 702);
            if (flagged == null)
            {
                Assert.Equal(0, check.ErrorSl);
            }
            else
            {
                Assert.Equal(1, check.ErrorSl);
                Assert.Contains("\"" + flagged + "\"", (check.Childs[0] as uCheckResultData).XmName);
            }
        }

        /// <summary>201: a category of the settings' 规费税金费率一致列表 (1008 规费) whose GFB rate differs
        /// between two units is reported once; equal rates are not.</summary>
        [Theory]
        [InlineData(2.5, 1)]
        [InlineData(3.0, 0)]
        public void FeeRateConsistency_ReportsACategoryWhoseRateDiffers(double secondRate, int findings)
        {
            uSjDataDoc sj = CheckProjects.Sound();
            uDataDoc[] units = { sj[0] as uDataDoc, CheckProjects.AddDoc(sj, "单位工程2") };
            for (int i = 0; i < units.Length; i++)
                CheckProjects.AddFy(CheckProjects.AddTable<uFyDataTbl>(units[i], "GFB", "规费和税金"), "规费", "1008", 10).Fl = i == 0 ? 3.0 : secondRate;

            uCheckResultData check = CheckProjects.Check(Run("CheckFormatData", sj, 6), 2, 201);
            Assert.Equal(findings, check.Childs.Count);
            if (findings == 1)
                Assert.Equal("规费[1008]费率有不一致的情况", (check.Childs[0] as uCheckResultData).XmName);
        }

        /// <summary>
        /// SC 902: a root (ZGC) over a single project (DXGC) with unit 1 (FYB 1001 and JJB Hj 0.1), then
        /// unit 2 (0.2, CSB1 安全文明施工费 0.05, an empty GFB 规费合计) right under the root. The single
        /// project sums its own unit only, and the root's sums 0.1 + 0.2 match 0.3 to the cent.
        /// </summary>
        [Theory]
        [InlineData(0.3, 0)]
        [InlineData(0.4, 1)]
        public void ScProjectTotals_AreComparedWithTheirOwnUnits(double rootTotal, int findings)
        {
            uSjDataDoc sj = CheckProjects.Project("4");
            uFyDataTbl rootTotals = CheckProjects.AddTable<uFyDataTbl>(CheckProjects.AddDoc(sj, "建设项目", "ZGC"), "GCHZB", "工程汇总");
            CheckProjects.AddFy(rootTotals, "工程费合计", "", rootTotal);
            CheckProjects.AddFy(rootTotals, "分部分项清单合计", "", 0.3);
            CheckProjects.AddFy(rootTotals, "其中安全文明施工费合计", "", 0.05);
            CheckProjects.AddFy(rootTotals, "评标价", "", 0.15); // unit 2: 工程费 0.2 - 安全文明施工费 0.05
            uFyDataTbl singleTotals = CheckProjects.AddTable<uFyDataTbl>(CheckProjects.AddDoc(sj, "单项工程", "DXGC", 2), "GCHZB", "工程汇总");
            CheckProjects.AddFy(singleTotals, "工程费合计", "", 0.1);
            CheckProjects.AddFy(singleTotals, "分部分项清单合计", "", 0.1);
            for (int i = 1; i <= 2; i++)
            {
                uDataDoc unit = CheckProjects.AddDoc(sj, "单位工程" + i, "DWGC", 4 - i);
                CheckProjects.AddFy(CheckProjects.AddTable<uFyDataTbl>(unit, "FYB", "单位工程费汇总表"), "工程造价", "1001", i / 10.0);
                CheckProjects.AddTable<uQDDeDataTbl>(unit, "JJB", "分部分项清单").Hj = i / 10.0;
            }
            CheckProjects.AddTable<uQDDeDataTbl>(sj[3] as uDataDoc, "CSB1", "总价措施").Exts.Add(new uDynCellData { Mc = "安全文明施工费", Value = "0.05" });
            CheckProjects.AddTable<uFyDataTbl>(sj[3] as uDataDoc, "GFB", "规费税金").Exts.Add(new uDynCellData { Mc = "规费合计", Value = "" });

            Assert.Equal(findings, CheckProjects.Check(Run("CheckFormatData", sj, 0), 9, 902).ErrorSl);
        }

        [Fact]
        public void SetFileThatIsNotXml_GivesCheckersError()
        {
            string setFile = TestData.PathOf("Check/NotXml.txt");
            Exception e = Assert.Throws<Exception>(() => Run("CheckFormatData", CheckProjects.Sound(), 6, setFile));
            Assert.Equal(setFile + "不是有效的Xml文件！", e.Message);
        }

        [Fact]
        public void TypeWithoutChecker_ReturnsNull()
        {
            var mgr = new CostStandardMgr.CostStdDataMgrClass();
            Assert.Null(mgr.CheckFormatData(CheckProjects.Faulty().XMLText, CheckProjects.SetFile, 2, 0));
        }
    }
}
