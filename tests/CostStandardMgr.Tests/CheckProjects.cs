using System.IO;
using CostStandardMgr.CheckData;
using CostStandardMgr.FormatData;

namespace CostStandardMgr.Tests
{
    /// <summary>
    /// Small projects for the check jobs, built in code, and readers of the check results.
    /// Sound(): one unit project (DWGC) with a priced bill item (QD) that has a quota row (DE) under
    /// it and a fee summary (FYB) whose category is the settings file's 单位工程总价类别编码: no
    /// findings in GB or SC. Faulty(): the same bill item with an 11-character code, no unit and no
    /// price, a fee row of category "9999" (unknown) and a provisional material without tender code.
    /// </summary>
    internal static class CheckProjects
    {
        /// <summary>The general settings file (all sections filled), see Data/Check/SetFile.xml.</summary>
        public static string SetFile
        {
            get { return TestData.PathOf("Check/SetFile.xml"); }
        }

        /// <summary>A project whose stage code is sjlx ("4" 招标控制价 in base, GB, SC).</summary>
        public static uSjDataDoc Project(string sjlx)
        {
            uSjDataDoc sj = new uSjDataDoc();
            sj.XmName = "检查测试项目";
            sj.Sjlx = sjlx;
            return sj;
        }

        public static uDataDoc AddDoc(uSjDataDoc sj, string name, string gcTag = "DWGC", int deep = 1)
        {
            uDataDoc doc = new uDataDoc();
            doc.DocName = name;
            doc.GcTag = gcTag;
            doc.Deep = deep;
            sj.Add(doc);
            sj.ReformParent();
            return doc;
        }

        public static T AddTable<T>(uDataDoc doc, string tableName, string headName) where T : uTblBase, new()
        {
            T tbl = new T();
            tbl.TableName = tableName;
            tbl.HeadName = headName;
            doc.Childs.Add(tbl);
            doc.ReformParentDoc();
            return tbl;
        }

        /// <summary>A bill item (Qdtype 2, Deep 1) with Hj = Gcl × Dj.</summary>
        public static uQdDeData AddQd(uQDDeDataTbl tbl, string deh, string xmmc, string dw, double gcl, double dj, string xmtz = "一类土")
        {
            uQdDeData rec = new uQdDeData();
            rec.Qdtype = 2;
            rec.Deep = 1;
            rec.Xh = (tbl.Count + 1).ToString();
            rec.Deh = deh;
            rec.Xmmc = xmmc;
            rec.Dw = dw;
            rec.Gcl = gcl;
            rec.Dj = dj;
            rec.Hj = gcl * dj;
            rec.Xmtz = xmtz;
            tbl.Add(rec);
            return rec;
        }

        /// <summary>A quota row (Qdtype 3, Deep 2) under the bill item before it.</summary>
        public static uQdDeData AddDe(uQDDeDataTbl tbl, string deh, string xmmc, string dw, double gcl, string djjsbid)
        {
            uQdDeData rec = new uQdDeData();
            rec.Qdtype = 3;
            rec.Deep = 2;
            rec.Xh = "1";
            rec.Deh = deh;
            rec.Xmmc = xmmc;
            rec.Dw = dw;
            rec.Gcl = gcl;
            rec.Djjsbid = djjsbid;
            tbl.Add(rec);
            return rec;
        }

        public static uFyData AddFy(uFyDataTbl tbl, string name, string fylb, double je, string jss = null, int deep = 1)
        {
            uFyData rec = new uFyData();
            rec.Xh = (tbl.Count + 1).ToString();
            rec.Name = name;
            rec.Fylb = fylb;
            rec.Je = je;
            rec.Jss = jss;
            rec.Deep = deep;
            tbl.Add(rec);
            return rec;
        }

        public static uClData AddCl(uClDataTbl tbl, string dm, string mc, string dw, double sl, double ysj, string zbbm)
        {
            uClData rec = new uClData();
            rec.Dm = dm;
            rec.Mc = mc;
            rec.Dw = dw;
            rec.Sl = sl;
            rec.Ysj = ysj;
            rec.Zbbm = zbbm;
            tbl.Add(rec);
            return rec;
        }

        /// <summary>
        /// Sound project: JJB {QD 010101001001 挖一般土方 m3 10 × 12.5, DE 1-1 人工挖土方 m3 10 J1},
        /// FYB {工程造价, 1001, 125, fee formula jss}, CLZGB {C001 钢筋 t 1 × 4000, tender code Z001}.
        /// </summary>
        public static uSjDataDoc Sound(string sjlx = "4", string jss = null)
        {
            uSjDataDoc sj = Project(sjlx);
            uDataDoc doc = AddDoc(sj, "单位工程1");
            uQDDeDataTbl jjb = AddTable<uQDDeDataTbl>(doc, "JJB", "分部分项清单");
            AddQd(jjb, "010101001001", "挖一般土方", "m3", 10, 12.5);
            AddDe(jjb, "1-1", "人工挖土方", "m3", 10, "J1");
            uFyDataTbl fyb = AddTable<uFyDataTbl>(doc, "FYB", "单位工程费用汇总表");
            AddFy(fyb, "工程造价", "1001", 125, jss);
            uClDataTbl clzgb = AddTable<uClDataTbl>(doc, "CLZGB", "材料暂估价表");
            AddCl(clzgb, "C001", "钢筋", "t", 1, 4000, "Z001");
            return sj;
        }

        /// <summary>
        /// Faulty project: the QD code has 11 characters and the row lacks unit and price (103, 104,
        /// 105 for the pricing stages), the FYB category "9999" is neither the total category
        /// (701) nor in the settings' category list (703 where _CheckFylb is on), the provisional
        /// material has no tender code (SC 305).
        /// </summary>
        public static uSjDataDoc Faulty(string sjlx = "4")
        {
            uSjDataDoc sj = Project(sjlx);
            uDataDoc doc = AddDoc(sj, "单位工程1");
            uQDDeDataTbl jjb = AddTable<uQDDeDataTbl>(doc, "JJB", "分部分项清单");
            AddQd(jjb, "01010100100", "挖一般土方", "", 10, 0);
            uFyDataTbl fyb = AddTable<uFyDataTbl>(doc, "FYB", "单位工程费用汇总表");
            AddFy(fyb, "工程造价", "9999", 100);
            uClDataTbl clzgb = AddTable<uClDataTbl>(doc, "CLZGB", "材料暂估价表");
            AddCl(clzgb, "C001", "钢筋", "t", 1, 4000, null);
            return sj;
        }

        public static byte[] ToBytes(uSjDataDoc sj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                sj.SaveToStream(ms);
                return ms.ToArray();
            }
        }

        public static uCheckResultList ReadResult(string xml)
        {
            uCheckResultList list = new uCheckResultList();
            list.XMLText = xml;
            return list;
        }

        public static uCheckResultList ReadResult(byte[] bytes)
        {
            uCheckResultList list = new uCheckResultList();
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                list.LoadFromStream(ms);
            }
            return list;
        }

        /// <summary>The check (level 1) with the given id under the group (level 0) of the given type, or null.</summary>
        public static uCheckResultData Check(uCheckResultList list, int type, int id)
        {
            uCheckResultData group = list.GetDataByTag(type);
            return group == null ? null : group.Childs.GetDataByTag(id);
        }

        /// <summary>The sum of ErrorSl over all groups: 0 for a sound project.</summary>
        public static int ErrorSl(uCheckResultList list)
        {
            int n = 0;
            foreach (uCheckResultData group in list)
            {
                n += group.ErrorSl;
            }
            return n;
        }
    }
}
