/*
 * Runs extra format checks on a loaded set of cost documents (_SjData) and records each finding as
 * a child uCheckResultData, at Deep 1, under a result node that CheckDataExists returns for a
 * numeric tag. The base class drives the run through overridable hooks. The constructor sets
 * base-class check flags. OnBeforeCheckSet adjusts settings once the data is known.
 * CheckFormatDataSpecail picks which checks to run from _CalcType and the data's standard version
 * BzVer. Most checks walk the documents, keep those whose GcTag is "DWGC", look up tables by name,
 * and compare a stored amount with a value rebuilt from other tables or with a required rate.
 */
using CostStandardMgr.FormatData;
using PengeSoft.Data;
using System;
using System.Linq;

namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// Check set for one standard. It adds no fields of its own: every check reads _SjData,
    /// _CalcType, _CheckSetList and _CheckResultList from StandardDataCheckBase and writes findings
    /// into nodes obtained from _CheckResultList.
    /// </summary>
    public class StandardDataCheck_CQ : StandardDataCheckBase
    {
        /// <summary>
        /// base() runs first, so each flag assigned below replaces whatever value the base
        /// constructor left in that field.
        /// </summary>
        public StandardDataCheck_CQ()
            : base()
        {


            // These fields belong to the base class. Four flags are switched on and six switched
            // off for this standard.
            _BmCfInSjDoc = true;
            _BmCfInCSB1 = true;
            _CheckFylb = true;
            _CheckQdHjss = true;
            _CheckZlje = false;
            _CheckLxxm = false;
            _CheckZygczg = false;
            _CheckZcbfw = false;
            _CheckQdzc = false;
            _CheckDjjs = false;
        }

        /// <summary>
        /// Calls the base hook first, so its setup is done before the changes below are applied on
        /// top of it.
        /// </summary>
        protected override void OnBeforeCheckSet()
        {
            base.OnBeforeCheckSet();
            // The check setting with tag 101 gets Severity "1" whatever the data version is.
            uCheckSetData setData = _CheckSetList.GetChildDataByTag(101);
            setData.Severity = "1";
            // BzVer is read only when data is present. With no data, _CheckZgClGlDm keeps the
            // value it already had.
            if (_SjData != null)
            {
                if (_SjData.BzVer == "3.2")
                {
                    _CheckZgClGlDm = false;
                }
            }
        }

        /// <summary>
        /// Returns the calculation type text unchanged, with no mapping.
        /// </summary>
        protected override string TransCalcType(string sou)
        {
            return sou;
        }

        /// <summary>
        /// Runs the base checks first, then the ones specific to this standard, gated as follows.
        /// Tag 10 always runs. Tag 11 runs for "控制价" or "投标". Tag 1 runs for "控制价" only. Tag 2 runs
        /// whenever BzVer is "3.3". Tag 3 runs for "投标" or "控制价". Tags 12 and 9 run for "投标" only.
        /// For example, "控制价" with version "3.3" runs tags 10, 11, 1, 2 and 3 and skips 12 and 9.
        /// </summary>
        protected override void CheckFormatDataSpecail()
        {
            base.CheckFormatDataSpecail();

            uCheckTypeData l_Data;
            // Called for every calc type, but CheckFormatData_Gcxx itself reports only for "投标".
            l_Data = _CheckSetList.GetDataByTag(10);
            this.CheckFormatData_Gcxx(l_Data);
            if (new String[] { "控制价", "投标" }.Contains(_CalcType))
            {
                l_Data = _CheckSetList.GetDataByTag(11);
                this.CheckFormatData_Jsfs(l_Data);
            }
            if (new String[] { "控制价" }.Contains(_CalcType))
            {
                l_Data = _CheckSetList.GetDataByTag(1);
                CheckFormatData_Xjyl(l_Data);
            }

            // Gated by version alone, so it runs for any calc type once the data is "3.3".
            if (_SjData.BzVer == "3.3")
            {
                l_Data = _CheckSetList.GetDataByTag(2);
                CheckFormatData_Gfsjyz(l_Data);
            }
            if (new String[] { "投标", "控制价" }.Contains(_CalcType))
            {
                l_Data = _CheckSetList.GetDataByTag(3);
                CheckFormatData_Qtxmqd(l_Data);
            }

            // Tags 12 and 9 have separate blocks with the same condition, so tag 12's findings are
            // produced before tag 9's.
            if (new String[] { "投标" }.Contains(_CalcType))
            {
                l_Data = _CheckSetList.GetDataByTag(12);
                CheckFormatData_Aqwmsgf(l_Data);
            }

            if (new String[] { "投标" }.Contains(_CalcType))
            {
                l_Data = _CheckSetList.GetDataByTag(9);
                CheckFormatData_Gcxmfy(l_Data);
            }
        }

        /// <summary>
        /// Reports one result when the stored amount differs from the rebuilt sum rounded to two
        /// places, rounding halves away from zero. The stored amount is not rounded. For example, a
        /// stored 250.4 against a sum of 250.404 rounds to 250.40, so nothing is reported; a sum of
        /// 250.41 adds a result. Fymc only supplies the wording of the message.
        /// </summary>
        private void CheckFormatData_Gcxmfy_ZgcDxgc_resultData(uCheckResultData xmResult, uDataDoc doc, string Fymc, double DxFyJe, double HjJe)
        {
            if (DxFyJe != Math.Round(HjJe, 2, MidpointRounding.AwayFromZero))
            {
                // A document tagged "DXGC" is labelled as a single project; any other document,
                // including the "ZGC" one, is labelled as the whole project.
                string sGcName = (doc.GcTag == "DXGC" ? "单项工程" : "工程总项目");
                uCheckResultData l_SubData = new uCheckResultData();
                l_SubData.Deep = 1;
                xmResult.Childs.Add(l_SubData);
                // The fields are positional. Document name and ID come first. Table and record
                // fields are left empty. The message and a bracketed detail showing both amounts
                // follow, and both indexes are "-1" because the finding is not tied to a row.
                _CheckSetList.SetCheckResultData(l_SubData
                    , new string[] { doc.DocName, doc.DocID
                             , "","","",""
                             ,""
                             ,sGcName+"("+doc.DocName+")"+Fymc+"金额≠单位工程"+Fymc+"汇总"
                             ,"["+sGcName + "(" + doc.DocName + ")" + Fymc + "金额="+DxFyJe
                             +"，单位工程"+Fymc+"汇总="+HjJe+"]"
                             ,"-1","-1" });
            }
        }

        /// <summary>
        /// Cross-checks fee totals at three levels in one pass over _SjData. Each unit ("DWGC") is
        /// compared with its own tables under tag 901. Each single project ("DXGC") is compared
        /// with the units nested under it. After the loop, the whole-project "XMXX" values are
        /// compared with sums collected over all units. The last two levels report under tag 902.
        /// </summary>
        private void CheckFormatData_Gcxmfy(uCheckTypeData checkType)
        {
            // The first document tagged "ZGC" is the project document. Without one, no fee check
            // at any level runs.
            uDataDoc l_XmDoc = _SjData.Cast<uDataDoc>().FirstOrDefault(x => x.GcTag == "ZGC");
            if (l_XmDoc != null)
            {
                uPrjInfoTbl l_PrjInfoTbl = l_XmDoc.TableByName("XMXX") as uPrjInfoTbl;
                // The "投标信息" row marks where the project-level amount rows start. Without it,
                // units are still checked against their own tables, but project totals are neither
                // summed nor compared.
                uPrjInfoData l_TbxxData = l_PrjInfoTbl.Cast<uPrjInfoData>().FirstOrDefault(x => x.Mc == "投标信息");
                uCheckResultData l_FyXmData;

                // Running totals over every unit in the data, each filled from one fee category of
                // the unit's "FYB" table.
                double SumJe = 0, SumDwgcHj = 0, SumJe1100 = 0, SumJe1200 = 0, SumJe1300 = 0
                        , SumJe800 = 0, SumJe900 = 0, SumJeAqwmsgf = 0;

                // An index loop rather than foreach, because the "DXGC" branch scans forward from
                // position ixm to find its units.
                for (int ixm = 0; ixm < this._SjData.Count; ixm++)
                {
                    uDataDoc l_Doc = this._SjData[ixm] as uDataDoc;
                    if (l_Doc.GcTag == "DWGC")
                    {
                        // Node that receives this unit's table mismatches. It is looked up again
                        // for each unit, always with tag 901.
                        l_FyXmData = CheckDataExists(_CheckResultList, 901, checkType);
                        // Compares the "FYB" rows for categories 1100, 1200, 1201 and 1202 with
                        // bill-item totals. "CSB" means "CSB1" plus "CSB2" combined.
                        this.CheckFormatData_Gcxmfy_Dwgc_Qdbhj(l_Doc, "1100", "JJB", l_FyXmData);
                        this.CheckFormatData_Gcxmfy_Dwgc_Qdbhj(l_Doc, "1200", "CSB", l_FyXmData);
                        this.CheckFormatData_Gcxmfy_Dwgc_Qdbhj(l_Doc, "1201", "CSB1", l_FyXmData);
                        this.CheckFormatData_Gcxmfy_Dwgc_Qdbhj(l_Doc, "1202", "CSB2", l_FyXmData);
                        // Compares categories 1300, 800 and 1 with sums built from the other-items
                        // tables, from "GFB" categories, and from the "FYB" rows themselves.
                        this.CheckFormatData_Gcxmfy_Dwgc_FYbhj(l_Doc, "1300", "QTXMQD", l_FyXmData);
                        this.CheckFormatData_Gcxmfy_Dwgc_FYbhj(l_Doc, "800", "GFB", l_FyXmData);
                        this.CheckFormatData_Gcxmfy_Dwgc_FYbhj(l_Doc, "1", "FYB", l_FyXmData);
                        if (l_TbxxData != null)
                        {
                            // Scans from the "投标信息" row to the end of "XMXX". Each row whose name
                            // is one of the seven known labels adds this unit's amount for the
                            // matching "FYB" category, so a label listed twice in that range is
                            // added twice. For example, two units with category 1 amounts 120.5
                            // and 79.5 give SumJe = 200.0.
                            for (int i = l_PrjInfoTbl.IndexOf(l_TbxxData); i < l_PrjInfoTbl.Count; i++)
                            {
                                uPrjInfoData l_PrjInfoData = l_PrjInfoTbl[i] as uPrjInfoData;
                                if (l_PrjInfoData.Mc == "金额")
                                {
                                    SumJe += this.GetFybJeByFylb(l_Doc, "FYB", "1");
                                }
                                else if (l_PrjInfoData.Mc == "分部分项清单合计")
                                {
                                    SumJe1100 += this.GetFybJeByFylb(l_Doc, "FYB", "1100");
                                }
                                else if (l_PrjInfoData.Mc == "措施项目清单合计")
                                {
                                    SumJe1200 += this.GetFybJeByFylb(l_Doc, "FYB", "1200");
                                }
                                else if (l_PrjInfoData.Mc == "其他项目清单合计")
                                {
                                    SumJe1300 += this.GetFybJeByFylb(l_Doc, "FYB", "1300");
                                }
                                else if (l_PrjInfoData.Mc == "规费")
                                {
                                    SumJe800 += this.GetFybJeByFylb(l_Doc, "FYB", "800");
                                }
                                else if (l_PrjInfoData.Mc == "税金")
                                {
                                    SumJe900 += this.GetFybJeByFylb(l_Doc, "FYB", "900");
                                }
                                else if (l_PrjInfoData.Mc == "安全文明施工专项费")
                                {
                                    SumJeAqwmsgf += this.GetFybJeByFylb(l_Doc, "FYB", "1204");
                                }
                            }
                        }
                    }
                    else if (l_Doc.GcTag == "DXGC")
                    {
                        // Sums are reset for each single project, so each one is compared only
                        // with its own units.
                        double DxJe = 0, DxJe800 = 0, DxJe900 = 0, DxJeAqwmsgf = 0;
                        // Tag 902 is shared with the project-level comparison after the loop.
                        l_FyXmData = CheckDataExists(_CheckResultList, 902, checkType);
                        // A single project owns the DWGC documents below it that follow it, up to
                        // the next document at its own depth or above.
                        for (int iDxGc = ixm + 1; iDxGc < this._SjData.Count; iDxGc++)
                        {
                            uDataDoc l_Doc2 = this._SjData[iDxGc] as uDataDoc;
                            // Only deeper "DWGC" documents are added. A deeper "DXGC" matches
                            // neither branch, so the scan continues past it and its units also
                            // count toward this outer project.
                            if (l_Doc2.GcTag == "DWGC" && l_Doc2.Deep > l_Doc.Deep)
                            {
                                // The single project's own cells decide which amounts are
                                // collected. A project with no "规费" cell, for example, never adds
                                // category 800 and is never compared on it.
                                foreach (uDynCellData l_DynCell in l_Doc.Exts)
                                {
                                    if (l_DynCell.Mc == "金额")
                                    {
                                        DxJe += this.GetFybJeByFylb(l_Doc2, "FYB", "1");
                                    }
                                    else if (l_DynCell.Mc == "规费")
                                    {
                                        DxJe800 += this.GetFybJeByFylb(l_Doc2, "FYB", "800");
                                    }
                                    else if (l_DynCell.Mc == "税金")
                                    {
                                        DxJe900 += this.GetFybJeByFylb(l_Doc2, "FYB", "900");
                                    }
                                    else if (l_DynCell.Mc == "安全文明施工专项费")
                                    {
                                        DxJeAqwmsgf += this.GetFybJeByFylb(l_Doc2, "FYB", "1204");
                                    }
                                }
                            }
                            else if (l_Doc2.Deep <= l_Doc.Deep)
                            {
                                // Stops at the first document at this project's depth or higher,
                                // since that document is no longer inside this project.
                                break;
                            }
                        }
                        // Compares each named cell of the single project with the amounts summed
                        // from its units.
                        foreach (uDynCellData l_DynCell in l_Doc.Exts)
                        {
                            if (l_DynCell.Mc == "金额")
                            {
                                // Empty or non-numeric cell text counts as 0.
                                CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_Doc, "工程造价", double.TryParse(l_DynCell.Value, out double je) ? je : 0, DxJe);
                            }
                            else if (l_DynCell.Mc == "规费")
                            {
                                CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_Doc, "规费", double.TryParse(l_DynCell.Value, out double je) ? je : 0, DxJe800);
                            }
                            else if (l_DynCell.Mc == "税金")
                            {
                                CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_Doc, "税金", double.TryParse(l_DynCell.Value, out double je) ? je : 0, DxJe900);
                            }
                            else if (l_DynCell.Mc == "安全文明施工专项费")
                            {
                                CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_Doc, "安全文明施工专项费", double.TryParse(l_DynCell.Value, out double je) ? je : 0, DxJeAqwmsgf);
                            }
                        }
                    }
                }
                // Project-level mismatches go to the same tag 902 node as the single-project ones.
                l_FyXmData = CheckDataExists(_CheckResultList, 902, checkType);
                if (l_TbxxData != null)
                {
                    // Walks the same row range used for summing, so each label compared here is
                    // one whose unit amounts were collected above.
                    for (int i = l_PrjInfoTbl.IndexOf(l_TbxxData); i < l_PrjInfoTbl.Count; i++)
                    {
                        uPrjInfoData l_PrjInfoData = l_PrjInfoTbl[i] as uPrjInfoData;
                        if (l_PrjInfoData.Mc == "金额")
                        {
                            // The project's stored value is taken from DValue; empty or
                            // non-numeric text counts as 0.
                            CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_XmDoc, "工程造价", double.TryParse(l_PrjInfoData.DValue, out double je) ? je : 0, SumJe);
                        }
                        else if (l_PrjInfoData.Mc == "分部分项清单合计")
                        {
                            CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_XmDoc, "分部分项清单合计", double.TryParse(l_PrjInfoData.DValue, out double je) ? je : 0, SumJe1100);
                        }
                        else if (l_PrjInfoData.Mc == "措施项目清单合计")
                        {
                            CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_XmDoc, "措施项目清单合计", double.TryParse(l_PrjInfoData.DValue, out double je) ? je : 0, SumJe1200);
                        }
                        else if (l_PrjInfoData.Mc == "其他项目清单合计")
                        {
                            CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_XmDoc, "其他项目清单合计", double.TryParse(l_PrjInfoData.DValue, out double je) ? je : 0, SumJe1300);
                        }
                        else if (l_PrjInfoData.Mc == "规费")
                        {
                            CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_XmDoc, "规费", double.TryParse(l_PrjInfoData.DValue, out double je) ? je : 0, SumJe800);
                        }
                        else if (l_PrjInfoData.Mc == "税金")
                        {
                            CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_XmDoc, "税金", double.TryParse(l_PrjInfoData.DValue, out double je) ? je : 0, SumJe900);
                        }
                        else if (l_PrjInfoData.Mc == "安全文明施工专项费")
                        {
                            CheckFormatData_Gcxmfy_ZgcDxgc_resultData(l_FyXmData, l_XmDoc, "安全文明施工专项费", double.TryParse(l_PrjInfoData.DValue, out double je) ? je : 0, SumJeAqwmsgf);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns Je of the first row in the named table whose fee category equals Fylb, or 0 when
        /// no row matches. When a category repeats, later rows are ignored.
        /// </summary>
        private double GetFybJeByFylb(uDataDoc doc, string TblName, string Fylb)
        {
            uFyDataTbl l_Tbl = doc.TableByName(TblName) as uFyDataTbl;
            uFyData l_PartData = l_Tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == Fylb);
            if (l_PartData != null)
                return l_PartData.Je;
            else
                return 0;
        }

        /// <summary>
        /// Same lookup as GetFybJeByFylb, but matches the row Name instead of the category.
        /// </summary>
        private double GetFybJeByFymc(uDataDoc doc, string TblName, string Fymc)
        {
            uFyDataTbl l_Tbl = doc.TableByName(TblName) as uFyDataTbl;
            uFyData l_PartData = l_Tbl.Cast<uFyData>().FirstOrDefault(x => x.Name == Fymc);
            if (l_PartData != null)
                return l_PartData.Je;
            else
                return 0;
        }

        /// <summary>
        /// Returns the table's own total Hj, or 0 when the document has no such table. A missing
        /// table therefore adds nothing to a sum.
        /// </summary>
        private double GetFybJeByTblHj(uDataDoc doc, string TblName)
        {
            uFyDataTbl l_Tbl = doc.TableByName(TblName) as uFyDataTbl;
            if (l_Tbl != null)
                return l_Tbl.Hj;
            else
                return 0;
        }

        /// <summary>
        /// Compares one "FYB" row, found by Fylb, with a sum rebuilt from the source that TblName
        /// selects. If the "FYB" table or the row is missing, nothing is checked. An unknown
        /// TblName leaves the sum at 0, and it is then compared with the row, but no result is
        /// filled in.
        /// </summary>
        private void CheckFormatData_Gcxmfy_Dwgc_FYbhj(uDataDoc doc, string Fylb, string TblName, uCheckResultData xmResult)
        {
            uFyDataTbl l_Tbl = doc.TableByName("FYB") as uFyDataTbl;
            if (l_Tbl != null)
            {
                double sum = 0;
                uFyData l_Data = l_Tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == Fylb);
                if (l_Data != null)
                {
                    // "GFB" sums the fixed categories 801 to 806 plus 815. Other 8xx categories
                    // present in the table are not included.
                    if (TblName == "GFB")
                    {
                        sum += GetFybJeByFylb(doc, "GFB", "801");
                        sum += GetFybJeByFylb(doc, "GFB", "802");
                        sum += GetFybJeByFylb(doc, "GFB", "803");
                        sum += GetFybJeByFylb(doc, "GFB", "804");
                        sum += GetFybJeByFylb(doc, "GFB", "805");
                        sum += GetFybJeByFylb(doc, "GFB", "806");
                        sum += GetFybJeByFylb(doc, "GFB", "815");
                    }
                    else if (TblName == "QTXMQD")
                    {
                        // Each listed table adds its Hj total, so tables missing from the document
                        // add 0.
                        sum += GetFybJeByTblHj(doc, "ZLJE");
                        sum += GetFybJeByTblHj(doc, "ZYZG");
                        sum += GetFybJeByTblHj(doc, "LXXM");
                        sum += GetFybJeByTblHj(doc, "ZCBFWF");
                        sum += GetFybJeByTblHj(doc, "SPB");
                        sum += GetFybJeByTblHj(doc, "QZB");
                        sum += GetFybJeByTblHj(doc, "QTFY");
                    }
                    else if (TblName == "FYB")
                    {
                        // Example: 1100 = 1000, 1200 = 200, 1300 = 50, 800 = 30, 900 = 120, with
                        // 901 absent and a row named "进项税额" of 20. The sum is 1400 − 20 = 1380,
                        // compared with the category 1 row.
                        sum += GetFybJeByFylb(doc, "FYB", "1100");
                        sum += GetFybJeByFylb(doc, "FYB", "1200");
                        sum += GetFybJeByFylb(doc, "FYB", "1300");
                        sum += GetFybJeByFylb(doc, "FYB", "800");
                        sum += GetFybJeByFylb(doc, "FYB", "900");

                        double v901 =  GetFybJeByFylb(doc, "FYB", "901");
                        // A 901 row that is missing or has amount 0 both give 0 here, so in either
                        // case the row named "进项税额" is used instead.
                        if (v901 == 0)
                        {
                            v901 =  GetFybJeByFymc(doc, "FYB", "进项税额");
                        }
                        sum = sum - v901;
                    }

                    // Only the rebuilt sum is rounded to two places; the stored Je is compared as
                    // it is.
                    if (l_Data.Je != Math.Round(sum, 2, MidpointRounding.AwayFromZero))
                    {
                        uCheckResultData l_Data1 = new uCheckResultData();
                        l_Data1.Deep = 1;
                        xmResult.Childs.Add(l_Data1);
                        // Each source gets its own message. The record index is the 0-based
                        // position of the "FYB" row, and detail entry "9" is attached.
                        if (TblName == "GFB")
                        {
                            this._CheckSetList.SetCheckResultData(l_Data1
                                , new string[] { doc.DocName, doc.DocID
                             , l_Tbl.HeadName, l_Tbl.TableName
                             , l_Data.Name, l_Data.RecID
                             ,""
                             ,"规费项目合计金额≠单位工程费用汇总表规费金额"
                             ,"[规费项目合计金额="+sum+"，单位工程费用汇总表规费金额="+l_Data.Je+"]"
                             ,l_Tbl.IndexOf(l_Data).ToString(),"-1" });
                            this._CheckSetList.SetCheckResultMxData(l_Data1, new String[] { "金额不等", "金额不等", "9", "-1" });
                        }
                        else if (TblName == "QTXMQD")
                        {
                            this._CheckSetList.SetCheckResultData(l_Data1
                                , new string[] { doc.DocName, doc.DocID
                             , l_Tbl.HeadName, l_Tbl.TableName
                             , l_Data.Name, l_Data.RecID
                             ,""
                             ,"其他项目清单合计金额≠单位工程费用汇总表其他项目清单金额"
                             ,"[其他项目清单合计金额="+sum+"，单位工程费用汇总表其他项目清单金额="+l_Data.Je+"]"
                             ,l_Tbl.IndexOf(l_Data).ToString(),"-1" });
                            this._CheckSetList.SetCheckResultMxData(l_Data1, new String[] { "金额不等", "金额不等", "9", "-1" });
                        }
                        else if (TblName == "FYB")
                        {
                            this._CheckSetList.SetCheckResultData(l_Data1
                                , new string[] { doc.DocName, doc.DocID
                             , l_Tbl.HeadName, l_Tbl.TableName
                             , l_Data.Name, l_Data.RecID
                             ,""
                             ,"单位工程合计金额≠各表格合计金额"
                             ,"[单位工程合计金额="+sum+"，各表格合计金额="+l_Data.Je+"]"
                             ,l_Tbl.IndexOf(l_Data).ToString(),"-1" });
                            this._CheckSetList.SetCheckResultMxData(l_Data1, new String[] { "金额不等", "金额不等", "9", "-1" });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds Hj of every row whose Qdtype is the bill-item type. Rows of any other type in the
        /// same table are skipped, so their amounts do not affect the total.
        /// </summary>
        private double GetQdxmje(uDataDoc doc, string TblName)
        {
            double sum = 0;
            uQDDeDataTbl l_Tbl = doc.TableByName(TblName) as uQDDeDataTbl;
            foreach (uQdDeData l_Data in l_Tbl)
            {
                if (l_Data.Qdtype == (int)_Qdtype.Qdtype_qd)
                {
                    sum += l_Data.Hj;
                }
            }
            return sum;
        }

        /// <summary>
        /// Like CheckFormatData_Gcxmfy_Dwgc_FYbhj, but the sum is rebuilt from bill-item rows of
        /// list tables. A missing "FYB" table or category row skips the check.
        /// </summary>
        private void CheckFormatData_Gcxmfy_Dwgc_Qdbhj(uDataDoc doc, string Fylb, string TblName, uCheckResultData xmResult)
        {
            uFyDataTbl l_Tbl = doc.TableByName("FYB") as uFyDataTbl;
            if (l_Tbl != null)
            {
                double sum = 0;
                uFyData l_Data = l_Tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == Fylb);
                if (l_Data != null)
                {
                    // Example: bill items totalling 300.25 in "CSB1" and 99.75 in "CSB2" give
                    // 400.00, which is compared with category 1200.
                    if (TblName == "CSB")
                    {
                        sum += GetQdxmje(doc, "CSB1");
                        sum += GetQdxmje(doc, "CSB2");
                    }
                    else
                        sum = GetQdxmje(doc, TblName);

                    // Rounding applies to the sum only, as in the other total checks.
                    if (l_Data.Je != Math.Round(sum, 2, MidpointRounding.AwayFromZero))
                    {
                        uCheckResultData l_Data1 = new uCheckResultData();
                        l_Data1.Deep = 1;
                        xmResult.Childs.Add(l_Data1);
                        if (TblName == "JJB")
                        {
                            this._CheckSetList.SetCheckResultData(l_Data1
                                , new string[] { doc.DocName, doc.DocID
                             , l_Tbl.HeadName, l_Tbl.TableName
                             , l_Data.Name, l_Data.RecID
                             ,""
                             ,"分部分项清单合计金额≠单位工程费用汇总表分部分项清单金额"
                             ,"[分部分项清单合计金额="+sum+"，单位工程费用汇总表分部分项清单金额="+l_Data.Je+"]"
                             ,l_Tbl.IndexOf(l_Data).ToString(),"-1" });
                            this._CheckSetList.SetCheckResultMxData(l_Data1, new String[] { "金额不等", "金额不等", "9", "-1" });
                        }
                        else if (TblName == "CSB1")
                        {
                            this._CheckSetList.SetCheckResultData(l_Data1
                                , new string[] { doc.DocName, doc.DocID
                             , l_Tbl.HeadName, l_Tbl.TableName
                             , l_Data.Name, l_Data.RecID
                             ,""
                             ,"组织措施清单合计金额≠单位工程费用汇总表组织措施清单金额"
                             ,"[组织措施清单合计金额="+sum+"，单位工程费用汇总表组织措施清单金额="+l_Data.Je+"]"
                             ,l_Tbl.IndexOf(l_Data).ToString(),"-1" });
                            this._CheckSetList.SetCheckResultMxData(l_Data1, new String[] { "金额不等", "金额不等", "9", "-1" });
                        }
                        else if (TblName == "CSB2")
                        {
                            this._CheckSetList.SetCheckResultData(l_Data1
                                , new string[] { doc.DocName, doc.DocID
                             , l_Tbl.HeadName, l_Tbl.TableName
                             , l_Data.Name, l_Data.RecID
                             ,""
                             ,"技术措施清单合计金额≠单位工程费用汇总表技术措施清单金额"
                             ,"[技术措施清单合计金额="+sum+"，单位工程费用汇总表技术措施清单金额="+l_Data.Je+"]"
                             ,l_Tbl.IndexOf(l_Data).ToString(),"-1" });
                            this._CheckSetList.SetCheckResultMxData(l_Data1, new String[] { "金额不等", "金额不等", "9", "-1" });
                        }
                        else if (TblName == "CSB")
                        {
                            this._CheckSetList.SetCheckResultData(l_Data1
                                , new string[] { doc.DocName, doc.DocID
                             , l_Tbl.HeadName, l_Tbl.TableName
                             , l_Data.Name, l_Data.RecID
                             ,""
                             ,"措施项目清单合计金额≠单位工程费用汇总表措施项目清单金额"
                             ,"[措施项目清单合计金额="+sum+"，单位工程费用汇总表措施项目清单金额="+l_Data.Je+"]"
                             ,l_Tbl.IndexOf(l_Data).ToString(),"-1" });
                            this._CheckSetList.SetCheckResultMxData(l_Data1, new String[] { "金额不等", "金额不等", "9", "-1" });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each unit, compares the category 1204 amount in "FYB" with the matching row total in
        /// "CSB1", exactly and without rounding. All findings go under tag 1201.
        /// </summary>
        private void CheckFormatData_Aqwmsgf(uCheckTypeData checkType)
        {
            foreach (uDataDoc doc in this._SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    uCheckResultData l_Result = CheckDataExists(_CheckResultList, 1201, checkType);

                    uFyData l_FyData = null;
                    uQdDeData l_QdData = null;

                    uQDDeDataTbl l_CSBTbl1 = doc.TableByName("CSB1") as uQDDeDataTbl;
                    uFyDataTbl l_FyTbl = doc.TableByName("FYB") as uFyDataTbl;

                    // The first category 1204 row is used.
                    l_FyData = l_FyTbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "1204");

                    l_QdData = l_CSBTbl1.Cast<uQdDeData>().FirstOrDefault(x => x.Fylb == "1204");
                    // If no "CSB1" row carries category 1204, three names are tried in this order,
                    // and the first name that matches wins.
                    if (l_QdData == null)
                    {
                        l_QdData = l_CSBTbl1.Cast<uQdDeData>().FirstOrDefault(x => x.Xmmc == "安全文明施工");
                    }
                    if (l_QdData == null)
                    {
                        l_QdData = l_CSBTbl1.Cast<uQdDeData>().FirstOrDefault(x => x.Xmmc == "安全文明施工费");
                    }
                    if (l_QdData == null)
                    {
                        l_QdData = l_CSBTbl1.Cast<uQdDeData>().FirstOrDefault(x => x.Xmmc == "安全文明施工费用");
                    }

                    // A result is added only when both rows were found and their amounts differ.
                    // If either row is missing, nothing is reported.
                    if (l_FyData != null && l_QdData != null && (l_FyData.Je != l_QdData.Hj))
                    {
                        uCheckResultData l_Data = new uCheckResultData();
                        l_Data.Deep = 1;
                        l_Result.Childs.Add(l_Data);
                        this._CheckSetList.SetCheckResultData(l_Data
                            , new string[] { doc.DocName, doc.DocID
                                    ,"","","","","","单位工程费用汇总表和组织措施计价表中的安全文明施工费金额不一致"
                                    ,"单位工程费用汇总表："+l_FyData.Je+";组织措施计价表："+l_QdData.Hj
                                    ,"-1","-1"});
                    }
                }
            }
        }

        /// <summary>
        /// Runs the provisional-material checks once per unit, with findings under tag 305.
        /// </summary>
        private void CheckFormatData_Qtxmqd(uCheckTypeData checkType)
        {
            foreach (uDataDoc doc in this._SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    uCheckResultData l_Result = CheckDataExists(_CheckResultList, 305, checkType);

                    this.CheckFormatData_Qtxmqd_Zgcl(doc, checkType, l_Result);
                }
            }
        }

        /// <summary>
        /// Runs only when the unit has a "CLZGB" table and the data version is "3.3". Two passes
        /// are made over that table. The first reports rows without Zbbm. The second, run only if
        /// "CLB" exists, reports rows whose code is found in "CLB" but whose IsZg is false.
        /// </summary>
        private void CheckFormatData_Qtxmqd_Zgcl(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            if (doc.TableExists("CLZGB") && _SjData.BzVer == "3.3")
            {
                uClDataTbl l_ZgClTbl = doc.TableByName("CLZGB") as uClDataTbl;
                uClDataTbl l_ClTbl = doc.TableByName("CLB") as uClDataTbl;
                foreach (uClData l_Data in l_ZgClTbl)
                {
                    // Null and empty Zbbm are both reported. The message counts rows from 1, while
                    // the index field stays 0-based.
                    if (string.IsNullOrEmpty(l_Data.Zbbm))
                    {
                        uCheckResultData l_Data1 = new uCheckResultData();
                        l_Data1.Deep = 1;
                        xmResult.Childs.Add(l_Data1);
                        this._CheckSetList.SetCheckResultData(l_Data1
                            , new string[] { doc.DocName, doc.DocID
                             , l_ZgClTbl.HeadName, l_ZgClTbl.TableName
                             , l_Data.Mc, l_Data.RecID
                             ,""
                             ,"材料\""+l_Data.Dm+"\"-\""+l_Data.Mc+"\"招标编码缺失"
                             ,"["+ doc.DocName + "-"+ l_ZgClTbl.HeadName + "-第"
                             + (l_ZgClTbl.IndexOf(l_Data) +1) + "个]应指定招标编码"
                             ,l_ZgClTbl.IndexOf(l_Data).ToString(),"-1" });
                        this._CheckSetList.SetCheckResultMxData(l_Data1, new String[] { "招标编码", "招标编码缺失", "3", "-1" });
                    }
                }
                if (l_ClTbl != null)
                {
                    foreach (uClData l_Data in l_ZgClTbl)
                    {
                        // Rows without a code are skipped, since there is nothing to look up in
                        // "CLB".
                        if (l_Data.Dm != null && l_Data.Dm != "")
                        {
                            uClData l_Cl = l_ClTbl.FindCl(l_Data.Dm);
                            if (l_Cl != null)
                            {
                                // A code that FindCl cannot find in "CLB" is not reported; only a
                                // found material with IsZg false is.
                                if (!l_Cl.IsZg)
                                {
                                    uCheckResultData l_Data1 = new uCheckResultData();
                                    l_Data1.Deep = 1;
                                    xmResult.Childs.Add(l_Data1);
                                    this._CheckSetList.SetCheckResultData(l_Data1
                       , new string[] { doc.DocName, doc.DocID
                             , l_ZgClTbl.HeadName, l_ZgClTbl.TableName
                             , l_Data.Mc, l_Data.RecID
                             ,""
                             ,"材料表中\""+l_Data.Dm+"\"-\""+l_Data.Mc+"\"未设为暂估材料"
                             , "[" + doc.DocName + "-" + l_ZgClTbl.HeadName + "-第"
                             + (l_ZgClTbl.IndexOf(l_Data) + 1) + "个]"
                             , l_ZgClTbl.IndexOf(l_Data).ToString(),"-1" });
                                    this._CheckSetList.SetCheckResultMxData(l_Data1, new string[] { "未设为暂估材料", "未设为暂估材料", "4", "-1" });
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the first document that has an "XMXX" table, whatever its GcTag. The project
        /// information is checked only for "投标"; other calc types leave this check with nothing to
        /// do.
        /// </summary>
        private void CheckFormatData_Gcxx(uCheckTypeData checkType)
        {
            uDataDoc l_XmDoc = _SjData.Cast<uDataDoc>().FirstOrDefault(x => x.TableExists("XMXX"));
            if (l_XmDoc != null)
            {
                uPrjInfoTbl l_PrjInfoTbl = l_XmDoc.TableByName("XMXX") as uPrjInfoTbl;
                uCheckResultData l_XjylData;
                if (new string[] { "投标" }.Contains(_CalcType))
                {
                    l_XjylData = CheckDataExists(_CheckResultList, 1002, checkType);
                    CheckFormatData_Gcxx_Tbxx(l_XmDoc, l_PrjInfoTbl, checkType, l_XjylData);
                }
            }
        }

        /// <summary>
        /// Searches the whole table, not only the rows after "投标信息", for the first row named
        /// CheckStr. A result is added if the row is missing or its DValue is null or empty. When
        /// the row is missing, the record fields stay null and Idx is -1. Detail column 6 marks the
        /// value.
        /// </summary>
        private void CheckFormatData_Gcxx_TbxxByMc(uCheckResultData xmResult, uPrjInfoTbl tbl, uDataDoc doc, string CheckStr)
        {
            uPrjInfoData l_Data = tbl.Cast<uPrjInfoData>().FirstOrDefault(x => x.Mc == CheckStr);
            if (l_Data == null || string.IsNullOrEmpty(l_Data.DValue))
            {
                uCheckResultData l_CheckData = new uCheckResultData();
                l_CheckData.Deep = 1;
                l_CheckData.XmName = CheckStr + "未填写或缺少" + CheckStr + "属性";
                l_CheckData.Sm = CheckStr + "未填写或缺少" + CheckStr + "属性";
                l_CheckData.DocName = doc.DocName;
                l_CheckData.DocID = doc.DocID;
                l_CheckData.TblName = tbl.HeadName;
                l_CheckData.TblID = tbl.TableName;
                l_CheckData.RecName = l_Data != null ? l_Data.Mc : null;
                l_CheckData.RecID = l_Data != null ? l_Data.RecID : null;
                l_CheckData.Idx = l_Data != null ? tbl.IndexOf(l_Data) : -1;
                uErrorMxData l_MxData = new uErrorMxData();
                l_MxData.Name = "值";
                l_MxData.Remark = CheckStr + "未填写或缺少" + CheckStr + "属性";
                l_MxData.Col = 6;
                l_CheckData.MxList.Add(l_MxData);
                xmResult.Childs.Add(l_CheckData);
            }
        }

        /// <summary>
        /// With no "投标信息" row, one result is added and the four field checks are skipped. Otherwise
        /// "投标人", "项目经理", "投标工期" and "质量承诺" are each checked, so up to four results may be added.
        /// </summary>
        private void CheckFormatData_Gcxx_Tbxx(uDataDoc doc, uPrjInfoTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            uCheckResultData l_CheckData = null;
            uPrjInfoData l_Data = tbl.Cast<uPrjInfoData>().FirstOrDefault(x => x.Mc == "投标信息");
            if (l_Data == null)
            {
                l_CheckData = new uCheckResultData();
                l_CheckData.Deep = 1;
                l_CheckData.XmName = "项目缺少投标信息节点";
                l_CheckData.Sm = "无此节点";
                l_CheckData.DocName = doc.DocName;
                l_CheckData.DocID = doc.DocID;
                l_CheckData.TblName = tbl.HeadName;
                l_CheckData.TblID = tbl.TableName;
                xmResult.Childs.Add(l_CheckData);
            }
            else
            {
                CheckFormatData_Gcxx_TbxxByMc(xmResult, tbl, doc, "投标人");
                CheckFormatData_Gcxx_TbxxByMc(xmResult, tbl, doc, "项目经理");
                CheckFormatData_Gcxx_TbxxByMc(xmResult, tbl, doc, "投标工期");
                CheckFormatData_Gcxx_TbxxByMc(xmResult, tbl, doc, "质量承诺");
            }

        }

        /// <summary>
        /// Tax-method findings all go under tag 1101. For version "3.2" only the rate-based count
        /// runs. For other versions the "计税方法" cell is counted for consistency, then each unit's
        /// rates are checked against the method it declares.
        /// </summary>
        private void CheckFormatData_Jsfs(uCheckTypeData checkType)
        {
            uCheckResultData l_Result = CheckDataExists(_CheckResultList, 1101, checkType);

            if (_SjData.BzVer == "3.2")
            {
                CheckFormatData_Jsfs_Jsfsyz_32(l_Result, checkType);
            }
            else
            {
                CheckFormatData_Jsfs_Jsfsyz(l_Result, checkType);
                foreach (uDataDoc doc in this._SjData)
                {
                    if (doc.GcTag == "DWGC")
                    {
                        // Units without a "计税方法" cell get no rate check here; the consistency
                        // count reports them as undescribed.
                        uDynCellData l_Data = doc.Exts.Cast<uDynCellData>().FirstOrDefault(x => x.Mc == "计税方法");
                        if (l_Data != null)
                        {
                            // These two text values, and the codes "1" and "2" counted by the
                            // consistency check below, start a rate check.
                            switch (l_Data.Value)
                            {
                                case "1":
                                case "一般计税":
                                    CheckFormatData_Jsfs_Ybjsf(doc, l_Result, checkType);
                                    break;
                                case "2":
                                case "简易计税":
                                    CheckFormatData_Jsfs_Jyjsf(doc, l_Result, checkType);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Classifies each unit with an "FYB" table by the rate of its category 900 row: 11 counts
        /// as general, 3 as simple, and any other rate as wrong. If that row is missing or has rate
        /// 100, the category 900 row in "GFB" is read instead, where 100 also counts as wrong.
        /// Units with neither row are not counted.
        /// </summary>
        private void CheckFormatData_Jsfs_Jsfsyz_32(uCheckResultData xmResult, uCheckTypeData checkType)
        {
            int ybdws = 0;//一般单位数量
            int jydws = 0;//简易单位数量
            int yclrs = 0;//错误单位数量

            foreach (uDataDoc doc in this._SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    uFyDataTbl fybTbl = doc.TableByName("FYB") as uFyDataTbl;
                    if (fybTbl != null)
                    {
                        uFyData SjFee = fybTbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "900");
                        if (SjFee != null && !SjFee.Fl.Equals(100))
                        {
                            if (SjFee.Fl.Equals(11))
                            {
                                ybdws++;
                            }
                            else if (SjFee.Fl.Equals(3))
                            {
                                jydws++;
                            }
                            else
                            {
                                yclrs++;
                            }
                        }
                        else
                        {
                            uFyDataTbl GflTbl = doc.TableByName("GFB") as uFyDataTbl;
                            if (GflTbl != null)
                            {
                                uFyData GfFee = GflTbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "900");
                                if (GfFee != null)
                                {
                                    if (GfFee.Fl.Equals(11))
                                    {
                                        ybdws++;
                                    }
                                    else if (GfFee.Fl.Equals(3))
                                    {
                                        jydws++;
                                    }
                                    else
                                    {
                                        yclrs++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // One result is reported if any unit is wrong, or if general and simple units are
            // mixed. For example, 3 general and 1 simple give "3个单位工程使用一般计税法,1个单位工程使用简易计税法,".
            if (yclrs > 0 || (ybdws > 0 && jydws > 0))
            {
                // Msg starts null; string + treats null as empty, so the first part appended
                // becomes the whole text. The condition above guarantees at least one part.
                string Msg = null;
                if (ybdws > 0)
                    Msg += string.Format("{0}个单位工程使用一般计税法,", ybdws);
                if (jydws > 0)
                    Msg += string.Format("{0}个单位工程使用简易计税法,", jydws);
                if (yclrs > 0)
                    Msg += string.Format("{0}个单位工程计税方式描述错误,", yclrs);

                uCheckResultData l_Data = new uCheckResultData();
                l_Data.Deep = 1;
                l_Data.XmName = "计税方法存在异常";
                l_Data.Sm = "单位工程的计税方法存在异常，共" + Msg;
                xmResult.Childs.Add(l_Data);
            }
        }

        /// <summary>
        /// Counts units by the "计税方法" cell. A missing cell, "" or "0" counts as undescribed; "1" as
        /// general; "2" as simple. Any other text counts as wrong, including the "一般计税" and "简易计税"
        /// texts that the rate switch in CheckFormatData_Jsfs accepts.
        /// </summary>
        private void CheckFormatData_Jsfs_Jsfsyz(uCheckResultData xmResult, uCheckTypeData checkType)
        {
            int ybdws = 0;//一般单位数量
            int jydws = 0;//简易单位数量
            int yclrs = 0;//错误单位数量
            int wmsrs = 0;//未描述单位数量

            foreach (uDataDoc doc in this._SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    uDynCellData l_Data = doc.Exts.Cast<uDynCellData>().FirstOrDefault(x => x.Mc == "计税方法");
                    if (l_Data != null)
                    {
                        switch (l_Data.Value)
                        {
                            case "":
                            case "0":
                                wmsrs++;
                                break;
                            case "1":
                                ybdws++;
                                break;
                            case "2":
                                jydws++;
                                break;
                            default:
                                yclrs++;
                                break;
                        }
                    }
                    else
                    {
                        wmsrs++;
                    }
                }
            }

            // Unlike the "3.2" count, undescribed units also trigger a report. For example, two
            // units with "1" and one without the cell give "2个单位工程使用一般计税法,1个单位工程未描述计税方法,".
            if (yclrs > 0 || wmsrs > 0 || (ybdws > 0 && jydws > 0))
            {
                string Msg = null;
                if (ybdws > 0)
                    Msg += string.Format("{0}个单位工程使用一般计税法,", ybdws);
                if (jydws > 0)
                    Msg += string.Format("{0}个单位工程使用简易计税法,", jydws);
                if (yclrs > 0)
                    Msg += string.Format("{0}个单位工程计税方式描述错误,", yclrs);
                if (wmsrs > 0)
                    Msg += string.Format("{0}个单位工程未描述计税方法,", wmsrs);

                uCheckResultData l_Data = new uCheckResultData();
                l_Data.Deep = 1;
                l_Data.XmName = "计税方法存在不一致的情况";
                l_Data.Sm = "单位工程的计税方法存在异常，共" + Msg;
                xmResult.Childs.Add(l_Data);
            }
        }

        /// <summary>
        /// Checks "FYB" and then "GFB". In each table the category 900 row must have rate 11. A
        /// missing row gives its own result, while a missing table gives none. Idx here is 1-based,
        /// and detail column 8 marks the rate.
        /// </summary>
        private void CheckFormatData_Jsfs_Ybjsf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            Action<string> AddErr = delegate(string tblName)
            {
                uFyDataTbl tbl = doc.TableByName(tblName) as uFyDataTbl;
                if (tbl != null)
                {
                    uFyData l_Data = tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "900");
                    if (l_Data != null)
                    {
                        if (!l_Data.Fl.Equals(11))
                        {
                            uCheckResultData l_Data1 = new uCheckResultData();
                            l_Data1.Deep = 1;
                            l_Data1.XmName = "一般计税法时，销项增值税费率应为11%";
                            l_Data1.Sm = string.Format("[{0}-{1}-第{2}个", doc.DocName, tbl.HeadName, tbl.IndexOf(l_Data) + 1);
                            l_Data1.DocID = doc.DocID;
                            l_Data1.DocName = doc.DocName;
                            l_Data1.TblID = tbl.TableName;
                            l_Data1.TblName = tbl.HeadName;
                            l_Data1.RecID = l_Data.RecID;
                            l_Data1.RecName = l_Data.Name;
                            l_Data1.Idx = tbl.IndexOf(l_Data) + 1;
                            xmResult.Childs.Add(l_Data1);
                            uErrorMxData l_Mx = new uErrorMxData();
                            l_Mx.Name = "费率";
                            l_Mx.Remark = "费率不正确";
                            l_Mx.Col = 8;
                            l_Data1.MxList.Add(l_Mx);
                        }
                    }
                    else
                    {
                        uCheckResultData l_Data1 = new uCheckResultData();
                        l_Data1.Deep = 1;
                        l_Data1.XmName = "缺少税金/增值税销项税额（费用类别为900）";
                        l_Data1.Sm = string.Format("[{0}-{1}", doc.DocName, tbl.HeadName);
                        l_Data1.DocID = doc.DocID;
                        l_Data1.DocName = doc.DocName;
                        l_Data1.TblID = tbl.TableName;
                        l_Data1.TblName = tbl.HeadName;
                        xmResult.Childs.Add(l_Data1);
                    }
                }
            };
            // Running "FYB" first keeps its result ahead of any "GFB" result under the same node.
            AddErr("FYB");
            AddErr("GFB");
        }

        /// <summary>
        /// Checks the category 900 rate in "FYB" and "SJB". A missing table or a missing row is not
        /// reported.
        /// </summary>
        private void CheckFormatData_Jsfs_Jyjsf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            Action<string> AddErr = delegate(string tblName)
            {
                uFyDataTbl tbl = doc.TableByName(tblName) as uFyDataTbl;
                if (tbl != null)
                {
                    uFyData l_Data = tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "900");
                    if (l_Data != null)
                    {
                        double[] fArr = new double[] { 3.477, 3.413, 3.284, 3.413, 3.348, 3.220 };
                        // The rate must equal one of the listed values exactly as a double, with
                        // no tolerance. Any other value adds a result with detail column 8.
                        if (!fArr.Cast<double>().Any(x => x == l_Data.Fl))
                        {
                            uCheckResultData l_Data1 = new uCheckResultData();
                            l_Data1.Deep = 1;
                            l_Data1.XmName = "简易计税法时，税金费率应为3";
                            l_Data1.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(l_Data) + 1);
                            l_Data1.DocID = doc.DocID;
                            l_Data1.DocName = doc.DocName;
                            l_Data1.TblID = tbl.TableName;
                            l_Data1.TblName = tbl.HeadName;
                            l_Data1.RecID = l_Data.RecID;
                            l_Data1.RecName = l_Data.Name;
                            l_Data1.Idx = tbl.IndexOf(l_Data) + 1;
                            xmResult.Childs.Add(l_Data1);
                            uErrorMxData l_Mx = new uErrorMxData();
                            l_Mx.Name = "费率";
                            l_Mx.Remark = "费率不正确";
                            l_Mx.Col = 8;
                            l_Data1.MxList.Add(l_Mx);
                        }
                    }
                }
            };
            AddErr("FYB");
            AddErr("SJB");
        }

        /// <summary>
        /// Compares the category 900 amounts of "GFB" and "FYB" exactly. It reports only when both
        /// rows exist and differ. The result points at the "FYB" row with a 1-based Idx and detail
        /// column 10.
        /// </summary>
        private void CheckFormatData_Jsfs_Dwgcsjtj(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyData l_GfData = null;
            uFyData l_DwData = null;

            uFyDataTbl l_GfTbl = doc.TableByName("GFB") as uFyDataTbl;
            if (l_GfTbl != null)
                l_GfData = l_GfTbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "900");

            uFyDataTbl l_DwTbl = doc.TableByName("FYB") as uFyDataTbl;
            if (l_DwTbl != null)
                l_DwData = l_DwTbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "900");

            if (l_GfData != null && l_DwData != null && !l_GfData.Je.Equals(l_DwData.Je))
            {
                uCheckResultData l_Data1 = new uCheckResultData();
                l_Data1.Deep = 1;
                l_Data1.XmName = "单位工程费汇总与规费和税金清单中的税金（费用类别为900）金额不一致";
                l_Data1.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, l_DwTbl.HeadName, l_DwTbl.IndexOf(l_DwData) + 1);
                l_Data1.DocID = doc.DocID;
                l_Data1.DocName = doc.DocName;
                l_Data1.TblID = l_DwTbl.TableName;
                l_Data1.TblName = l_DwTbl.HeadName;
                l_Data1.RecID = l_DwData.RecID;
                l_Data1.RecName = l_DwData.Name;
                l_Data1.Idx = l_DwTbl.IndexOf(l_DwData) + 1;
                xmResult.Childs.Add(l_Data1);
                uErrorMxData l_Mx = new uErrorMxData();
                l_Mx.Name = "金额";
                l_Mx.Remark = "金额与规费和税金清单表不一致";
                l_Mx.Col = 10;
                l_Data1.MxList.Add(l_Mx);
            }
        }

        /// <summary>
        /// Reports a table separately when "GFB" or "FYB" holds more than one category 900 row.
        /// Each table adds at most one result, however many duplicates it has.
        /// </summary>
        private void CheckFormatData_Jsfs_Sjcf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyDataTbl l_GfTbl = doc.TableByName("GFB") as uFyDataTbl;
            if (l_GfTbl != null)
            {
                if (l_GfTbl.Cast<uFyData>().Count(x => x.Fylb == "900") > 1)
                {
                    uCheckResultData l_Data1 = new uCheckResultData();
                    l_Data1.Deep = 1;
                    l_Data1.XmName = "规费和税金清单中存在多个税金项目（费用类别为900）";
                    l_Data1.Sm = string.Format("[{0}-{1}]", doc.DocName, l_GfTbl.HeadName);
                    l_Data1.DocID = doc.DocID;
                    l_Data1.DocName = doc.DocName;
                    l_Data1.TblID = l_GfTbl.TableName;
                    l_Data1.TblName = l_GfTbl.HeadName;
                    xmResult.Childs.Add(l_Data1);
                }
            }
            uFyDataTbl l_DwTbl = doc.TableByName("FYB") as uFyDataTbl;
            if (l_DwTbl != null)
            {
                if (l_DwTbl.Cast<uFyData>().Count(x => x.Fylb == "900") > 1)
                {
                    uCheckResultData l_Data1 = new uCheckResultData();
                    l_Data1.Deep = 1;
                    l_Data1.XmName = "单位工程费汇总中存在多个税金项目（费用类别为900）";
                    l_Data1.Sm = string.Format("[{0}-{1}]", doc.DocName, l_DwTbl.HeadName);
                    l_Data1.DocID = doc.DocID;
                    l_Data1.DocName = doc.DocName;
                    l_Data1.TblID = l_DwTbl.TableName;
                    l_Data1.TblName = l_DwTbl.HeadName;
                    xmResult.Childs.Add(l_Data1);
                }
            }
        }

        /// <summary>
        /// Checks bill items for each unit, with findings under tag 10501.
        /// </summary>
        private void CheckFormatData_Xjyl(uCheckTypeData checkType)
        {
            uCheckResultData l_Data;
            foreach (uDataDoc doc in this._SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    l_Data = CheckDataExists(_CheckResultList, 10501, checkType);
                    CheckFormatData_Fbfxqd_Xjyl(doc, checkType, l_Data);
                }
            }
        }

        private void CheckFormatData_Fbfxqd_Xjyl(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // A unit without a JJB table has no bill items to check.
            uQDDeDataTbl l_Tbl = doc.TableByName("JJB") as uQDDeDataTbl;
            if (l_Tbl == null) return;
            for (int i = 0; i < l_Tbl.Count; i++)
            {
                uQdDeData l_Data = l_Tbl[i] as uQdDeData;

                // Rows other than bill items are skipped, so only bill items must carry a price
                // cap.
                _Qdtype l_Qdtype = (_Qdtype)l_Data.Qdtype;
                if (l_Qdtype != _Qdtype.Qdtype_qd)
                    continue;

                // Only an exact 0 in Zgxj is reported. Idx is the 0-based row position, the
                // message uses the row's Xh field, and detail column 100 marks the cap.
                if (l_Data.Zgxj == 0)
                {
                    uCheckResultData l_Data1 = new uCheckResultData();
                    l_Data1.Deep = 1;
                    xmResult.Childs.Add(l_Data1);
                    l_Data1.XmName = string.Format("[\"{0}\"-\"{1}\"限价遗漏]", l_Data.Deh, l_Data.Xmmc);
                    l_Data1.DocName = doc.DocName;
                    l_Data1.DocID = doc.DocID;
                    l_Data1.TblName = l_Tbl.HeadName;
                    l_Data1.TblID = l_Tbl.TableName;
                    l_Data1.RecName = l_Data.Xmmc;
                    l_Data1.RecID = l_Data.RecID;
                    l_Data1.Idx = l_Tbl.IndexOf(l_Data);
                    l_Data1.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, l_Tbl.HeadName, l_Data.Xh);
                    uErrorMxData l_Mx = new uErrorMxData();
                    l_Mx.Name = "限价";
                    l_Mx.Remark = "限价遗漏";
                    l_Mx.Col = 100;
                    l_Data1.MxList.Add(l_Mx);
                }
            }
        }

        /// <summary>
        /// Uses the same tag 1101 as CheckFormatData_Jsfs. Each unit gets the tax-amount comparison
        /// first, then the fee comparison, between "GFB" and "FYB".
        /// </summary>
        private void CheckFormatData_Gfsjyz(uCheckTypeData checkType)
        {
            uCheckResultData l_Data = CheckDataExists(_CheckResultList, 1101, checkType);
            foreach (uDataDoc doc in this._SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    CheckFormatData_Jsfs_Dwgcsjtj(doc, l_Data, checkType);
                    CheckFormatData_Jsfs_DwgcGftj(doc, l_Data, checkType);

                }
            }
        }

        /// <summary>
        /// Same shape as CheckFormatData_Jsfs_Dwgcsjtj but for category 800. The first matching row
        /// in each table is compared exactly, and the check reports only when both rows exist and
        /// differ.
        /// </summary>
        private void CheckFormatData_Jsfs_DwgcGftj(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyData l_GfData = null;
            uFyData l_DwData = null;

            uFyDataTbl l_GfTbl = doc.TableByName("GFB") as uFyDataTbl;
            if (l_GfTbl != null)
                l_GfData = l_GfTbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "800");

            uFyDataTbl l_DwTbl = doc.TableByName("FYB") as uFyDataTbl;
            if (l_DwTbl != null)
                l_DwData = l_DwTbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "800");

            if (l_GfData != null && l_DwData != null && !l_GfData.Je.Equals(l_DwData.Je))
            {
                uCheckResultData l_Data1 = new uCheckResultData();
                l_Data1.Deep = 1;
                l_Data1.XmName = "单位工程费汇总表的规费和规费税金计价表中的规费（费用类别为800）金额不一致";
                l_Data1.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, l_DwTbl.HeadName, l_DwTbl.IndexOf(l_DwData) + 1);
                l_Data1.DocID = doc.DocID;
                l_Data1.DocName = doc.DocName;
                l_Data1.TblID = l_DwTbl.TableName;
                l_Data1.TblName = l_DwTbl.HeadName;
                l_Data1.RecID = l_DwData.RecID;
                l_Data1.RecName = l_DwData.Name;
                l_Data1.Idx = l_DwTbl.IndexOf(l_DwData) + 1;
                xmResult.Childs.Add(l_Data1);
                uErrorMxData l_Mx = new uErrorMxData();
                l_Mx.Name = "金额";
                l_Mx.Remark = "金额与规费和税金清单表不一致";
                l_Mx.Col = 10;
                l_Data1.MxList.Add(l_Mx);
            }
        }
    }
}
