using System.Linq;
using CostStandardMgr.CheckData;
using CostStandardMgr.FormatData;
using Xunit;

namespace CostStandardMgr.Tests
{
    /// <summary>
    /// The regional checkers HN (1), CQ (3), SY (4) and BJ (5), called as a client does: the project
    /// as XML text through CostStdDataMgrClass.CheckFormatData (embedded default check set) with a
    /// small settings file, Data/CheckRegion/Set.xml (fee categories 1009 and 1011, BJ location code
    /// 110101, no category-code attributes). Projects are built with CheckProjects.
    /// </summary>
    public class CheckRegionTests
    {
        /// <summary>The faulty project's findings as (type, id, count); each region's project is in Project.</summary>
        [Theory]
        [InlineData(1, "11:1101:1 10:1004:1")]           // HN: tax rate 10, ID1 "a;b"
        [InlineData(3, "11:1101:1 1:10501:1")]           // CQ: no 计税方法, no price limit
        [InlineData(4, "11:1101:1 14:1401:1 16:1601:1")] // SY: tax rate 3, parameter "0", empty JJB
        [InlineData(5, "11:1101:1 10:1003:1 10:1001:1")] // BJ: TaxModel "3", unknown location code, no tenderee
        public void RegionalCheck_ReportsTheRegionsFaults_AndPassesASoundProject(int type, string findings)
        {
            uCheckResultList sound = Check(type, Project(type, false));
            Assert.NotEmpty(sound);
            Assert.Equal(0, CheckProjects.ErrorSl(sound));

            uCheckResultList faulty = Check(type, Project(type, true));
            foreach (int[] f in findings.Split(' ').Select(x => x.Split(':').Select(int.Parse).ToArray()))
                Assert.Equal(f[2], CheckProjects.Check(faulty, f[0], f[1]).ErrorSl);
        }

        /// <summary>A unit with a material table (CLB) but no bill table (JJB), and project information
        /// (XMXX) but no system information (XTXX), is checked through to the tax group (1101).</summary>
        [Theory]
        [InlineData(1, "3")]
        [InlineData(3, "控制价")]
        [InlineData(5, "4")]
        public void UnitWithoutBillOrSystemInfoTable_IsChecked(int type, string sjlx)
        {
            uSjDataDoc sj = CheckProjects.Project(sjlx);
            uDataDoc unit = CheckProjects.AddDoc(sj, "单位工程1");
            CheckProjects.AddTable<uClDataTbl>(unit, "CLB", "材料表");
            Info(unit, "XMXX", "TendereeInfo", "", "Tenderee", "某招标人");
            Assert.NotNull(CheckProjects.Check(Check(type, sj), 11, 1101));
        }

        /// <summary>
        /// 1101: HN reads Exts TaxModel, "1" general (rate 9) or "2" simple (listed rates), on Fylb
        /// 1009; BJ reads the DWGCXX row TaxModel, "0" or empty general or "1" simple, on Fylb 1011 (the general
        /// rate 9 passing is the sound projects' case above).
        /// </summary>
        [Theory]
        [InlineData(1, "2", 3.477, 0)]
        [InlineData(1, "2", 9.0, 1)]
        [InlineData(5, "0", 11.0, 1)]
        [InlineData(5, "", 11.0, 1)]
        [InlineData(5, "1", 3.284, 0)]
        [InlineData(5, "1", 9.0, 1)]
        public void TaxRate_IsJudgedByTheUnitsTaxModel(int type, string model, double rate, int findings)
        {
            uSjDataDoc sj = type == 1 ? Hn(model, rate, "a;b;c;d") : Bj(model, rate, "110101");
            Assert.Equal(findings, CheckProjects.Check(Check(type, sj), 11, 1101).ErrorSl);
        }

        /// <summary>CQ tender, 902: a single project (DXGC, 金额 100, 规费 empty) over unit 1 (100), then unit 2
        /// (50) right under the root. The single project sums its own unit only; the project's empty 金额,
        /// the last XMXX row, is compared as 0 with all units (150): one finding.</summary>
        [Fact]
        public void CqTender_SingleProjectAndProjectAmounts_AreComparedWithTheirUnits()
        {
            uSjDataDoc sj = CheckProjects.Project("投标");
            Info(CheckProjects.AddDoc(sj, "建设项目", "ZGC"), "XMXX", "投标信息", "", "金额", "");
            uDataDoc single = CheckProjects.AddDoc(sj, "单项工程1", "DXGC", 2);
            Cell(single, "金额", "100");
            Cell(single, "规费", "");
            for (int i = 1; i <= 2; i++)
            {
                uDataDoc unit = CheckProjects.AddDoc(sj, "单位工程" + i, "DWGC", 4 - i);
                CheckProjects.AddTable<uQDDeDataTbl>(unit, "CSB1", "组织措施");
                CheckProjects.AddFy(CheckProjects.AddTable<uFyDataTbl>(unit, "FYB", "单位工程费汇总表"), "工程造价", "1", 150 - 50 * i);
            }
            Assert.Equal(1, CheckProjects.Check(Check(3, sj), 9, 902).ErrorSl);
        }

        /// <summary>SY 902 for 招标控制价: the root's totals are its unit's FYB 1001, JJB Hj and CSB1
        /// 安全文明施工费; an empty GFB 规费合计 counts as 0.</summary>
        [Fact]
        public void SyControlPrice_RootTotalsAreTheUnitsTableTotals()
        {
            uSjDataDoc sj = Sy("4", 9, 12.5, "计税方式", "9");
            uDataDoc unit = sj[1] as uDataDoc;
            (unit.TableByName("JJB") as uQDDeDataTbl).Hj = 125;
            CheckProjects.AddTable<uQDDeDataTbl>(unit, "CSB1", "总价措施").Exts.Add(new uDynCellData { Mc = "安全文明施工费", Value = "5" });
            (unit.TableByName("GFB") as uFyDataTbl).Exts.Add(new uDynCellData { Mc = "规费合计", Value = "" });
            CheckProjects.AddFy(CheckProjects.AddTable<uFyDataTbl>(unit, "FYB", "单位工程费汇总表"), "工程造价", "1001", 150);
            uFyDataTbl totals = CheckProjects.AddTable<uFyDataTbl>(sj[0] as uDataDoc, "GCHZB", "工程汇总");
            CheckProjects.AddFy(totals, "工程费合计", "", 150);
            CheckProjects.AddFy(totals, "分部分项清单合计", "", 125);
            CheckProjects.AddFy(totals, "其中安全文明施工费合计", "", 5);
            CheckProjects.AddFy(totals, "评标价", "", 145); // 工程费 150 - 安全文明施工费 5
            Assert.Equal(0, CheckProjects.Check(Check(4, sj), 9, 902).ErrorSl);
        }

        /// <summary>SY keeps only groups 1 and 9, and under them 105, 108 and 901, for 投标报价.</summary>
        [Fact]
        public void SyBid_KeepsOnlyBillPriceAndSummaryFindings()
        {
            uSjDataDoc sj = Sy("6", 3, 0, "计税方式", "9"); // a zero price (105) and a wrong tax rate (1101)
            uDataDoc unit = sj[1] as uDataDoc;
            CheckProjects.AddFy(CheckProjects.AddTable<uFyDataTbl>(unit, "FYB", "单位工程费汇总表"), "工程造价", "1001", 0);
            uCheckResultList result = Check(4, sj);

            Assert.Equal(new[] { 1, 9 }, result.Cast<uCheckResultData>().Select(g => g.Tag));
            Assert.Equal(1, CheckProjects.Check(result, 1, 105).ErrorSl);
            Assert.All(result.Cast<uCheckResultData>().SelectMany(g => g.Childs.Cast<uCheckResultData>()),
                c => Assert.Contains(c.Tag, new[] { 105, 108, 901 }));
        }

        private static uSjDataDoc Project(int type, bool faulty)
        {
            switch (type)
            {
                case 1: // Sjlx 3 = 招标控制价
                    return Hn("1", faulty ? 10 : 9, faulty ? "a;b" : "a;b;c;d");
                case 3: // Sjlx literally 控制价; JJB needed in every unit (10501)
                    uSjDataDoc cq = CheckProjects.Project("控制价");
                    uDataDoc doc = CheckProjects.AddDoc(cq, "单位工程1");
                    uQDDeDataTbl jjb = CheckProjects.AddTable<uQDDeDataTbl>(doc, "JJB", "分部分项清单");
                    CheckProjects.AddQd(jjb, "010101001001", "挖一般土方", "m3", 10, 12.5).Zgxj = faulty ? 0 : 13;
                    if (!faulty) Cell(doc, "计税方法", "1");
                    return cq;
                case 4: // Sjlx 2 = 施工图预算
                    return faulty ? Sy("2", 3, null, "计税方式", "9", "暂估价上限", "0") : Sy("2", 9, 12.5, "计税方式", "9");
                default: // 5, Sjlx 4 = 招标控制价
                    return faulty ? Bj("3", 9, "999999", "") : Bj("0", 9, "110101");
            }
        }

        /// <summary>HN: a unit with Exts TaxModel, FYB {1009 at the rate}, XMXX {TendereeInfo, Tenderee} and XTXX {ID1, ID2}.</summary>
        private static uSjDataDoc Hn(string taxModel, double rate, string id1)
        {
            uSjDataDoc sj = CheckProjects.Project("3");
            uDataDoc doc = CheckProjects.AddDoc(sj, "单位工程1");
            Cell(doc, "TaxModel", taxModel);
            CheckProjects.AddFy(CheckProjects.AddTable<uFyDataTbl>(doc, "FYB", "单位工程费汇总表"), "销项税额", "1009", 90).Fl = rate;
            Info(doc, "XMXX", "TendereeInfo", "", "Tenderee", "某招标人");
            Info(doc, "XTXX", "ID1", id1, "ID2", "x;y;z");
            return sj;
        }

        /// <summary>BJ: a unit with ZGCXX {ProjectAddressCode, TendereeInfo, Tenderee}, DWGCXX {TaxModel} and FYB {1011 at the rate, Jss 费率}.</summary>
        private static uSjDataDoc Bj(string taxModel, double rate, string addressCode, string tenderee = "某招标人")
        {
            uSjDataDoc sj = CheckProjects.Project("4");
            uDataDoc doc = CheckProjects.AddDoc(sj, "单位工程1");
            Info(doc, "ZGCXX", "ProjectAddressCode", addressCode, "TendereeInfo", "", "Tenderee", tenderee);
            Info(doc, "DWGCXX", "TaxModel", taxModel);
            CheckProjects.AddFy(CheckProjects.AddTable<uFyDataTbl>(doc, "FYB", "单位工程费汇总表"), "增值税", "1011", 90, "费率").Fl = rate;
            return sj;
        }

        /// <summary>SY: a ZGC document with ZBCS (name/value pairs) over a unit with JJB (one bill item at the price; empty without one) and GFB {1009 at the rate}.</summary>
        private static uSjDataDoc Sy(string sjlx, double rate, double? price, params string[] zbcs)
        {
            uSjDataDoc sj = CheckProjects.Project(sjlx);
            Info(CheckProjects.AddDoc(sj, "建设项目", "ZGC"), "ZBCS", zbcs);
            uDataDoc doc = CheckProjects.AddDoc(sj, "单位工程1", "DWGC", 2);
            uQDDeDataTbl jjb = CheckProjects.AddTable<uQDDeDataTbl>(doc, "JJB", "分部分项清单");
            if (price.HasValue) CheckProjects.AddQd(jjb, "010101001001", "挖一般土方", "m3", 10, price.Value);
            CheckProjects.AddFy(CheckProjects.AddTable<uFyDataTbl>(doc, "GFB", "规费和税金"), "增值税", "1009", 90).Fl = rate;
            return sj;
        }

        private static uCheckResultList Check(int type, uSjDataDoc sj)
        {
            var mgr = new CostStandardMgr.CostStdDataMgrClass();
            return CheckProjects.ReadResult(mgr.CheckFormatData(sj.XMLText, TestData.PathOf("CheckRegion/Set.xml"), type, 0));
        }

        private static void Cell(uDataDoc doc, string mc, string value)
        {
            doc.Exts.Add(new uDynCellData { Mc = mc, Value = value });
        }

        /// <summary>A project-information table (uPrjInfoTbl) from name/value pairs.</summary>
        private static void Info(uDataDoc doc, string name, params string[] pairs)
        {
            uPrjInfoTbl tbl = CheckProjects.AddTable<uPrjInfoTbl>(doc, name, name);
            for (int i = 0; i < pairs.Length; i += 2)
                tbl.Add(new uPrjInfoData { Mc = pairs[i], DValue = pairs[i + 1] });
        }
    }
}
