/*
 * Extends StandardDataCheckBase with its own settings and extra format checks over the loaded
 * documents in _SjData, adding each finding as a uCheckResultData under a category node taken from
 * _CheckResultList. OnBeforeCheckSet fixes the base flags, the tax fee category and the expected
 * tax rate. LoadCheckSetInfo then fills a dictionary of accepted project-location codes from the
 * settings file. CheckFormatDataSpecail runs the project-info, tax-method, material-type and
 * location-code checks, each with the uCheckTypeData found by a numeric tag. The overrides at the
 * end replace base rules for the general contractor service fee table and for linked material
 * codes.
 */
using CostStandardMgr.FormatData;
using PengeSoft.Data;
using System;
using System.Linq;

namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 北京定额检查
    /// </summary>
    public class StandardDataCheck_BJ : StandardDataCheckBase
    {
        /// <summary>
        /// Accepted project-location codes, loaded in LoadCheckSetInfo; CheckFormatData_Xmgsd
        /// matches the ProjectAddressCode value against its keys.
        /// </summary>
        private uDictionary _XmgsdDic;

        /// <summary>构造</summary>
        public StandardDataCheck_BJ()
        {
            // Created here so LoadCheckSetInfo can fill it.
            _XmgsdDic = new uDictionary();
        }

        /// <summary>
        /// _ZzsFylb is the fee category that marks the tax row in FYB and SJB; every tax check
        /// below finds rows by it. _Zsjsl is the rate the general method requires, as the message
        /// in CheckFormatData_Jsfs_Ybjsf states.
        /// </summary>
        protected override void OnBeforeCheckSet()
        {
            this._CheckFybl = true;
            this._CheckFylb = true;
            this._CheckDededwyc = false;
            this._Zsjsl = 9d;
            this._ZzsFylb = "1011";
        }

        protected override void LoadCheckSetInfo()
        {
            base.LoadCheckSetInfo();
            // Fills _XmgsdDic from the settings node and attribute named here. The location check
            // runs later and looks codes up in this dictionary.
            LoadDicFromSetFile(_XmgsdDic, "//项目归属地数字码列表", "数字码变量");
        }

        protected override void CheckFormatDataSpecail()
        {
            // Base checks run first; the results below are added to the same _CheckResultList.
            base.CheckFormatDataSpecail();
            uCheckTypeData checkType;

            // Tag 10 supplies the check settings for project info here and for the location code
            // at the end.
            checkType = _CheckSetList.GetDataByTag(10);
            CheckFormatData_Gcxx(checkType);

            // These stage names are among those TransCalcType produces. Tax-method checks run only
            // for the control price and bid quotation stages.
            if (new string[] { "招标控制价", "投标报价" }.Contains(this._CalcType))
            {
                checkType = _CheckSetList.GetDataByTag(11);
                CheckFormatData_Jsfs(checkType);

            }

            // Fee-category splitting checks from the base class, run with tag 7 settings.
            checkType = _CheckSetList.GetDataByTag(7);
            CheckFormatData_Gcfyhz_fylbcf(checkType);

            checkType = _CheckSetList.GetDataByTag(1);
            CheckFormatData_Declmx(checkType);

            checkType = _CheckSetList.GetDataByTag(10);
            CheckFormatData_Xmgsd(checkType);
        }

        private void CheckFormatData_Xmgsd(uCheckTypeData checkType)
        {
            // Only the first document with a ZGCXX table is checked; any later ones are ignored.
            uDataDoc doc = _SjData.Cast<uDataDoc>().FirstOrDefault(x => x.TableExists("ZGCXX"));
            if (doc != null)
            {
                uPrjInfoTbl tbl = doc.TableByName("ZGCXX") as uPrjInfoTbl;
                // Findings go under result node 1003.
                uCheckResultData xmResult = CheckDataExists(this._CheckResultList, 1003, checkType); //工程信息
                // A missing ProjectAddressCode record gives no finding; only a code that is
                // present but not in _XmgsdDic is reported.
                uPrjInfoData rec = (from x in tbl.Cast<uPrjInfoData>() where x.Mc.Equals("ProjectAddressCode") select x).FirstOrDefault();
                if (rec != null)
                {
                    if (this._XmgsdDic.FindKey(rec.DValue) == null)
                    {
                        uCheckResultData result = new uCheckResultData();
                        result.Deep = 1;
                        result.XmName = String.Format("项目归属地数字码{0}无法识别", rec.DValue);
                        result.Sm = "项目归属地数字码无法识别";
                        result.DocName = doc.DocName;
                        result.DocID = doc.DocID;
                        result.TblName = tbl.HeadName;
                        result.TblID= tbl.TableName;
                        result.RecID = rec.RecID;
                        result.RecName = rec.Mc;
                        // Idx holds the zero-based position from IndexOf.
                        result.Idx = tbl.IndexOf(rec);
                        xmResult.Childs.Add(result);

                        uErrorMxData mx = new uErrorMxData();
                        mx.Name = "无法识别";
                        mx.Remark = "无法识别";
                        // Column 6 is also the column flagged for the empty-value findings in the
                        // tender checks.
                        mx.Col = 6;
                        result.MxList.Add(mx);
                    }

                }
            }
        }

        private void CheckFormatData_Declmx(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = null;
            // Each document tagged DWGC is checked, and all of them report under node 10708.
            foreach (uDataDoc doc in this._SjData)
            {
                if (doc.GcTag == "DWGC") 
                {
                    xmResult = CheckDataExists(this._CheckResultList, 10708, checkType);
                    CheckFormatData_Fbfxqd_Declmx(doc, checkType, xmResult);
                }
            }
        }

        /// <summary>
        /// For each quota (DWX) row in JJB, every material line must resolve in CLB to a type
        /// between 1 and 7. Material codes not found in CLB are skipped silently. Both tables must
        /// exist.
        /// </summary>
        private void CheckFormatData_Fbfxqd_Declmx(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // If either table is missing or is not the expected type, the as-casts give null and
            // the document is skipped.
            uQDDeDataTbl qdTbl = doc.TableByName("JJB") as uQDDeDataTbl;
            uClDataTbl clTbl = doc.TableByName("CLB") as uClDataTbl;
            if (clTbl != null && qdTbl != null)
            {
                // Only quota rows are checked. Rows of any other type, such as bill items, are
                // skipped.
                for (int i = 0; i < qdTbl.Count; i++)
                {
                    uQdDeData recData = qdTbl[i] as uQdDeData;

                    // The raw Qdtype value is cast to the _Qdtype enum, and only Qdtype_de rows go
                    // on.
                    if (((_Qdtype)recData.Qdtype) != _Qdtype.Qdtype_de)
                    {
                        continue;
                    }

                    for (int j = 0; j < recData.Clmx.Count; j++)
                    {
                        uDeClData deCl = recData.Clmx[j] as uDeClData;

                        // Each material line is matched to CLB by its code Dm.
                        uClData cl = clTbl.FindCl(deCl.Dm);
                        if (cl != null)
                        {
                            //检查材料类型
                            if (!(new int[] { 1, 2, 3, 4, 5, 6, 7 }).Contains(cl.Cllx))
                            {
                                // Looks for the quota's parent record, called with 2. When one is
                                // found, findings are grouped under that parent; otherwise under
                                // the quota itself.
                                uQdDeData tempQd = qdTbl.GetParentRec(recData, 2);

                                uCheckResultData xmResultTemp = xmResult;
                                if (tempQd != null)
                                {
                                    // Group nodes are found by the text Deh + Xmmc, so two parents
                                    // with the same joined text share one node. A node is created
                                    // only the first time.
                                    uCheckResultData tempraw = CheckDataExistsByXmName(xmResult.Childs, tempQd.Deh + tempQd.Xmmc);
                                    if (tempraw == null)
                                    {
                                        tempraw = new uCheckResultData();
                                        tempraw.Deep = 1;
                                        xmResult.Childs.Add(tempraw);
                                        tempraw.XmName = tempQd.Deh + tempQd.Xmmc;
                                        tempraw.DocID = doc.DocID;
                                        tempraw.DocName = doc.DocName;
                                        tempraw.TblID = qdTbl.TblID;
                                        tempraw.TblName = qdTbl.TableName;
                                        tempraw.RecID = tempQd.RecID;
                                        tempraw.RecName = tempQd.Xmmc;
                                        tempraw.Idx = qdTbl.IndexOf(tempQd);
                                    }
                                    xmResultTemp = tempraw;
                                }
                                else
                                {
                                    uCheckResultData tempraw = CheckDataExistsByXmName(xmResult.Childs, recData.Deh + recData.Xmmc);
                                    if (tempraw == null)
                                    {
                                        tempraw = new uCheckResultData();
                                        tempraw.Deep = 1;
                                        xmResult.Childs.Add(tempraw);
                                        tempraw.XmName = recData.Deh + recData.Xmmc;
                                        tempraw.DocID = doc.DocID;
                                        tempraw.DocName = doc.DocName;
                                        tempraw.TblID = qdTbl.TblID;
                                        tempraw.TblName = qdTbl.TableName;
                                        tempraw.RecID = recData.RecID;
                                        tempraw.RecName = recData.Xmmc;
                                        tempraw.Idx = qdTbl.IndexOf(recData);
                                    }

                                    xmResultTemp = tempraw;
                                }

                                uCheckResultData result = new uCheckResultData();
                                result.Deep = 1;
                                xmResultTemp.Childs.Add(result);
                                // The material position in the message is 1-based; for the third
                                // line the message says 第3个.
                                result.XmName = string.Format("定额\"{0}\"-\"{1}\"第{2}个材料不是人材机类型", recData.Deh, recData.Xmmc, recData.Clmx.IndexOf(deCl) + 1);
                                result.DocName = doc.DocName;
                                result.DocID = doc.DocID;
                                result.TblName = qdTbl.HeadName;
                                result.TblID = qdTbl.TableName;
                                result.RecName = recData.Xmmc;
                                // PRecID points at the quota row and RecID at the material line
                                // inside its Clmx list.
                                result.PRecID = recData.RecID;
                                result.RecID = deCl.RecID;
                                // Idx is zero-based, one less than the position in the message.
                                result.Idx = recData.Clmx.IndexOf(deCl);

                                // With a parent the location text also gives the parent's Xh, for
                                // example [doc-table-第2个清单-第5个定额-第3个材料].
                                if (tempQd != null) result.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个定额-第{4}个材料]", doc.DocName, qdTbl.HeadName, tempQd.Xh, recData.Xh, recData.Clmx.IndexOf(deCl) + 1);
                                else result.Sm = string.Format("[{0}-{1}-第{2}个定额-第{3}个材料]", doc.DocName, qdTbl.HeadName, recData.Xh, recData.Clmx.IndexOf(deCl) + 1);

                                uErrorMxData mx = new uErrorMxData();
                                mx.Name = "不属于人材机类型";
                                mx.Remark = "不属于人材机类型";
                                mx.Col = 2;
                                result.MxList.Add(mx);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cllx codes handed to the base class by this override; 1 is within the 1–7 range accepted
        /// in CheckFormatData_Fbfxqd_Declmx.
        /// </summary>
        protected override int[] GetRglxs()
        {
            return new int[] { 1 };
        }

        /// <summary>
        /// Cllx codes returned to the base class by this override; both lie within the accepted 1–7
        /// range.
        /// </summary>
        protected override int[] GetMachineTypes()
        {
            return new int[] { 3, 7 };
        }

        /// <summary>
        /// Maps a stage code to its stage name; for example "4" gives 招标控制价 and "6" gives 投标报价. A
        /// null or unknown code falls to default and gives 其他.
        /// </summary>
        protected override string TransCalcType(string sou)
        {
            string dest = null;
            switch (sou)
            {
                case "1":
                    dest = "估算价";
                    break;
                case "2":
                    dest = "概算价";
                    break;
                case "3":
                    dest = "预算价";
                    break;
                case "4":
                    dest = "招标控制价";
                    break;
                case "5":
                    dest = "招标工程量清单";
                    break;
                case "6":
                    dest = "投标报价";
                    break;
                case "7":
                    dest = "合同价";
                    break;
                case "8":
                    dest = "结算价";
                    break;
                case "9":
                    dest = "决算价";
                    break;
                default:
                    dest = "其他";
                    break;
            }

            return dest;
        }

        /// <summary>
        /// Reads the first document with a ZGCXX table, where the reader puts the tender parties.
        /// The tenderee check runs for tender-related stages; the bidder check runs for bid
        /// quotations only, in addition to the tenderee check.
        /// </summary>
        private void CheckFormatData_Gcxx(uCheckTypeData checkType)
        {
            uDataDoc doc = _SjData.Cast<uDataDoc>().FirstOrDefault(x => x.TableExists("ZGCXX"));
            if (doc != null)
            {
                uPrjInfoTbl tbl = doc.TableByName("ZGCXX") as uPrjInfoTbl;
                uCheckResultData xmResult;

                // The tenderee check covers the three tender stages; its findings go under node
                // 1001.
                if (new string[] { "招标控制价", "招标工程量清单", "投标报价" }.Contains(this._CalcType))
                {
                    xmResult = CheckDataExists(this._CheckResultList, 1001, checkType); //工程信息
                    CheckFormatData_Gcxx_Zbxx(doc, tbl, checkType, xmResult);

                }

                // The bidder check runs only for bid quotations and reports under node 1002, after
                // the tenderee check.
                if (new string[] { "投标报价" }.Contains(this._CalcType))
                {
                    xmResult = CheckDataExists(this._CheckResultList, 1002, checkType); //工程信息
                    CheckFormatData_Gcxx_Tbxx(doc, tbl, checkType, xmResult);
                }
            }
        }

        /// <summary>检查招标信息</summary>
        private void CheckFormatData_Gcxx_Zbxx(uDataDoc doc, uPrjInfoTbl tbl, uCheckTypeData checkType,uCheckResultData xmResult)
        {
            // Stays null when nothing is wrong, so at most one finding is added per call.
            uCheckResultData result = null;

            //招标人信息
            uPrjInfoData rec = (from x in tbl.Cast<uPrjInfoData>() where x.Mc == "TendereeInfo" select x).FirstOrDefault();
            // A missing TendereeInfo node is reported without an MxList entry or record position,
            // and the name is not checked.
            if (rec == null)
            {
                result = new uCheckResultData();
                result.Deep = 1;
                result.XmName = "项目缺少招标人信息[TendereeInfo]节点";
                result.Sm = "无此节点";
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
            }
            else
            {
                rec = (from x in tbl.Cast<uPrjInfoData>() where x.Mc == "Tenderee" select x).FirstOrDefault();
                // A missing Tenderee record and an empty value give the same finding.
                if (rec == null || string.IsNullOrEmpty(rec.DValue))
                {
                    result = new uCheckResultData();
                    result.Deep = 1;
                    result.XmName = "招标人[Tenderee]未填写";
                    result.Sm = "招标人[Tenderee]属性未填写或为空格";
                    result.DocName = doc.DocName;
                    result.DocID = doc.DocID;
                    result.TblName = tbl.HeadName;
                    result.TblID = tbl.TableName;

                    uErrorMxData mx = new uErrorMxData();
                    mx.Name = "值";
                    mx.Remark = "招标人未填写";
                    mx.Col = 6;
                    result.MxList.Add(mx);
                }
            }

            if (result != null)
            {
                xmResult.Childs.Add(result);
            }
        }

        /// <summary>检查投标信息</summary>
        private void CheckFormatData_Gcxx_Tbxx(uDataDoc doc, uPrjInfoTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Same pattern as the tenderee check: at most one finding, added at the end.
            uCheckResultData result = null;
            //投标人信息
            uPrjInfoData rec = (from x in tbl.Cast<uPrjInfoData>() where x.Mc == "TendererInfo" select x).FirstOrDefault();
            // A missing TendererInfo node is reported without checking the name.
            if (rec == null)
            {
                result = new uCheckResultData();
                result.Deep = 1;
                result.XmName = "项目缺少投标信息[TendererInfo]节点";
                result.Sm = "无此节点";
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
            }
            else
            {
                rec = (from x in tbl.Cast<uPrjInfoData>() where x.Mc == "TendererName" select x).FirstOrDefault();
                if (rec == null || string.IsNullOrEmpty(rec.DValue))
                {
                    result = new uCheckResultData();
                    result.Deep = 1;
                    result.XmName = "投标人[TendererName]未填写";
                    result.Sm = "投标人[TendererName]属性未填写或为空格";
                    result.DocName = doc.DocName;
                    result.DocID = doc.DocID;
                    result.TblName = tbl.HeadName;
                    result.TblID = tbl.TableName;
                    // Position fields are filled only when the record exists with an empty value;
                    // a missing record leaves them unset.
                    if (rec != null)
                    {
                        result.RecName = rec.Mc;
                        result.RecID = rec.RecID;
                        result.Idx = tbl.IndexOf(rec);
                    }

                    uErrorMxData mx = new uErrorMxData();
                    mx.Name = "值";
                    mx.Remark = "投标人未填写";
                    mx.Col = 6;
                    result.MxList.Add(mx);
                }
            }

            if (result != null)
            {
                xmResult.Childs.Add(result);
            }
        }

        //简易记税法，一般记税法检查
        private void CheckFormatData_Jsfs(uCheckTypeData checkType)
        {
            // Findings of every tax check go under node 1101. The count across all documents runs
            // before the per-document checks.
            uCheckResultData xmResult = CheckDataExists(this._CheckResultList, 1101, checkType); //计税方式检查
            CheckFormatData_Jsfs_Jsfsyz(xmResult, checkType);

            foreach (uDataDoc doc in this._SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    // Only unit-project documents (GcTag DWGC) with a DWGCXX table get the rate
                    // check.
                    uPrjInfoTbl tbl = doc.TableByName("DWGCXX") as uPrjInfoTbl;
                    if (tbl != null)
                    {
                        uPrjInfoData rec = (from x in tbl.Cast<uPrjInfoData>() where x.Mc == "TaxModel" select x).FirstOrDefault();
                        if (rec != null)
                        {
                            // TaxModel "0" or empty means the general method, as in the count
                            // step, and "1" the simplified one. Other values get no rate check
                            // here; the count step reports them. The tax-amount check and the
                            // duplicate check run whether or not DWGCXX exists.
                            switch (rec.DValue)
                            {
                                case "":
                                case "0":
                                    CheckFormatData_Jsfs_Ybjsf(doc, xmResult, checkType);
                                    break;
                                case "1":
                                    CheckFormatData_Jsfs_Jyjsf(doc, xmResult, checkType);
                                    break;
                            }
                        }
                    }

                    CheckFormatData_Jsfs_Dwgcsjtj(doc, xmResult, checkType);

                    CheckFormatData_Jsfs_Sjcf(doc, xmResult, checkType);
                }
            }
        }

        //单位工程中计税方式计数
        private void CheckFormatData_Jsfs_Jsfsyz(uCheckResultData xmResult, uCheckTypeData checkType)
        {
            // Counts tax methods over all DWGC documents. A document without a DWGCXX table is
            // counted nowhere.
            int ybCount = 0;
            int jyCount = 0;
            int errCount = 0;
            int missCount = 0;

            foreach (uDataDoc doc in this._SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    uPrjInfoTbl tbl = doc.TableByName("DWGCXX") as uPrjInfoTbl;
                    if (tbl != null)
                    {
                        uPrjInfoData rec = (from x in tbl.Cast<uPrjInfoData>() where x.Mc == "TaxModel" select x).FirstOrDefault();
                        if (rec != null)
                        {
                            switch (rec.DValue)
                            {
                                case "":
                                case "0":
                                    ybCount++;
                                    break;
                                case "1":
                                    jyCount++;
                                    break;
                                default:
                                    errCount++;
                                    break;
                            }
                        }
                        else
                        {
                            missCount++;
                        }
                    }
                }
            }

            // One finding is made for an unknown or missing TaxModel, or for a mix of methods. For
            // example, 2 general and 1 simplified gives "共2个单位工程使用一般计税法,1个单位工程使用简易计税法,". All
            // general or all simplified gives no finding.
            if (errCount > 0 || missCount > 0 || (ybCount > 0 && jyCount > 0))
            {
                string msg = null;
                // msg starts as null; adding a string to null in C# gives that string, so the
                // first part needs no special case.
                if (ybCount > 0) msg += String.Format("{0}个单位工程使用一般计税法,", ybCount);
                if (jyCount > 0) msg += String.Format("{0}个单位工程使用简易计税法,", jyCount);
                if (errCount > 0) msg += String.Format("{0}个单位工程计税方式描述错误,", errCount);
                if (missCount > 0) msg += String.Format("{0}个单位工程未描述计税方式,", missCount);

                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                result.XmName = "计税方式[TaxModel]存在异常";
                result.Sm = "单位工程的计税方式[TaxModel]存在异常，共" + msg;
                xmResult.Childs.Add(result);
            }
        }

        //一般记税法检查
        private void CheckFormatData_Jsfs_Ybjsf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            // The same check is applied to FYB and then SJB, so each table can give its own
            // finding. A table that is missing is skipped.
            Action<string> act = delegate(string tblName)
            {
                uFyDataTbl tbl = doc.TableByName(tblName) as uFyDataTbl;
                if (tbl != null)
                {
                    // Only the first row with the tax category is checked;
                    // CheckFormatData_Jsfs_Sjcf reports extra rows.
                    uFyData rec = (from x in tbl.Cast<uFyData>() where x.Fylb == this._ZzsFylb select x).FirstOrDefault();
                    if (rec != null)
                    {
                        // The rate is checked only when the formula Jss mentions 费率. The match
                        // with _Zsjsl is exact: 9 passes and 6 is reported.
                        if (!string.IsNullOrWhiteSpace(rec.Jss) && rec.Jss.Contains("费率") && !rec.Fl.Equals(this._Zsjsl))
                        {
                            uCheckResultData result = new uCheckResultData();
                            result.Deep = 1;
                            result.XmName = String.Format("一般计税法时，销项增值税费率应为{0}%", this._Zsjsl);
                            result.Sm = String.Format("[{0}-{1}-第{2}个", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1);
                            result.DocID = doc.DocID;
                            result.DocName = doc.DocName;
                            result.TblID = tbl.TableName;
                            result.TblName = tbl.HeadName;
                            result.RecID = rec.RecID;
                            result.RecName = rec.Name;
                            result.Idx = tbl.IndexOf(rec) + 1;
                            xmResult.Childs.Add(result);

                            uErrorMxData mx = new uErrorMxData();
                            mx.Name = "费率";
                            mx.Remark = "费率不正确";
                            mx.Col = 8;
                            result.MxList.Add(mx);
                        }
                    }
                    else
                    {
                        // Under the general method a table with no tax-category row is itself
                        // reported.
                        uCheckResultData result = new uCheckResultData();
                        result.Deep = 1;
                        result.XmName = String.Format("缺少税金/增值税销项税额（费用类别为{0}）", this._ZzsFylb);
                        result.Sm = String.Format("[{0}-{1}", doc.DocName, tbl.HeadName);
                        result.DocID = doc.DocID;
                        result.DocName = doc.DocName;
                        result.TblID = tbl.TableName;
                        result.TblName = tbl.HeadName;
                        xmResult.Childs.Add(result);
                    }
                }
            };

            act("FYB");

            act("SJB");
        }

        //简易记税法检查
        private void CheckFormatData_Jsfs_Jyjsf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            // Runs for FYB and then SJB. Unlike the general method, a table with no tax row is not
            // reported here.
            Action<string> act = delegate(string tblName)
            {
                uFyDataTbl tbl = doc.TableByName(tblName) as uFyDataTbl;
                if (tbl != null)
                {
                    uFyData rec = (from x in tbl.Cast<uFyData>() where x.Fylb == this._ZzsFylb select x).FirstOrDefault();
                    if (rec != null &&
                        !string.IsNullOrWhiteSpace(rec.Jss) &&
                        rec.Jss.Contains("费率") &&
                        !(from x in new double[] { 3.477, 3.413, 3.284, 3.413, 3.348, 3.220 } where x == rec.Fl select x).Any())
                    {
                        uCheckResultData result = new uCheckResultData();
                        result.Deep = 1;
                        result.XmName = "简易计税法时，税金费率应为3.477、3.413、3.284、3.413、3.348、3.220";
                        result.Sm = String.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1);
                        result.DocID = doc.DocID;
                        result.DocName = doc.DocName;
                        result.TblID = tbl.TableName;
                        result.TblName = tbl.HeadName;
                        result.RecID = rec.RecID;
                        result.RecName = rec.Name;
                        result.Idx = tbl.IndexOf(rec) + 1;
                        xmResult.Childs.Add(result);

                        uErrorMxData mx = new uErrorMxData();
                        mx.Name = "费率";
                        mx.Remark = "费率不正确";
                        mx.Col = 8;
                        result.MxList.Add(mx);
                    }
                }

            };

            act("FYB");

            act("SJB");
        }

        /// <summary>单位工程税金统计检查</summary>
        private void CheckFormatData_Jsfs_Dwgcsjtj(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyData csjFy = null;
            uFyData fyhzbFy = null;

            // The tax row is the first row with category _ZzsFylb in SJB, and likewise in FYB
            // below.
            uFyDataTbl sjb = doc.TableByName("SJB") as uFyDataTbl;
            if (sjb != null)
                csjFy = (from x in sjb.Cast<uFyData>() where x.Fylb == this._ZzsFylb select x).FirstOrDefault();

            uFyDataTbl fybTbl = doc.TableByName("FYB") as uFyDataTbl;
            if (fybTbl != null) fyhzbFy = (from x in fybTbl.Cast<uFyData>() where x.Fylb == this._ZzsFylb select x).FirstOrDefault();

            // The amounts are compared only when both rows exist, as boxed values, so they must
            // match exactly. SJB 1000.00 against FYB 999.99 is reported against the FYB row.
            if (csjFy != null && fyhzbFy != null && !object.Equals(csjFy.Je, fyhzbFy.Je))
            {
                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                result.XmName = String.Format("单位工程费汇总表与税金表中的税金（费用类别为{0}）金额不一致", this._ZzsFylb);
                result.Sm = String.Format("[{0}-{1}-第{2}个]", doc.DocName, fybTbl.HeadName, fybTbl.IndexOf(fyhzbFy) + 1);
                result.DocID = doc.DocID;
                result.DocName = doc.DocName;
                result.TblID = fybTbl.TableName;
                result.TblName = fybTbl.HeadName;
                result.RecID = fyhzbFy.RecID;
                result.RecName = fyhzbFy.Name;
                result.Idx = fybTbl.IndexOf(fyhzbFy) + 1;
                xmResult.Childs.Add(result);

                uErrorMxData mx = new uErrorMxData();
                mx.Name = "金额";
                mx.Remark = "金额与税金表不一致";
                mx.Col = 10;
                result.MxList.Add(mx);
            }
        }

        private void CheckFormatData_Jsfs_Sjcf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyDataTbl sjb = doc.TableByName("SJB") as uFyDataTbl;
            if (sjb != null)
            {
                // Counts every tax-category row. The other checks read only the first one, so
                // extra rows would otherwise pass unseen; more than one gives one finding per
                // table.
                int count = (from x in sjb.Cast<uFyData>() where x.Fylb == this._ZzsFylb select x).Count();
                if (count > 1)
                {
                    uCheckResultData result = new uCheckResultData();
                    result.Deep = 1;
                    result.XmName = String.Format("税金表中存在多个税金项目（{0}）", this._ZzsFylb);
                    result.Sm = String.Format("[{0}-{1}]", doc.DocName, sjb.HeadName);
                    result.DocID = doc.DocID;
                    result.DocName = doc.DocName;
                    result.TblID = sjb.TableName;
                    result.TblName = sjb.HeadName;
                    xmResult.Childs.Add(result);
                }
            }

            uFyDataTbl fyhzb = doc.TableByName("FYB") as uFyDataTbl;
            if (fyhzb != null)
            {
                int count = (from x in fyhzb.Cast<uFyData>() where x.Fylb == this._ZzsFylb select x).Count();
                if (count > 1)
                {
                    uCheckResultData result = new uCheckResultData();
                    result.Deep = 1;
                    result.XmName = String.Format("单位工程费用汇总表中存在多个税金项目（费用类别为{0}）", this._ZzsFylb);
                    result.Sm = String.Format("[{0}-{1}]", doc.DocName, fyhzb.HeadName);
                    result.DocID = doc.DocID;
                    result.DocName = doc.DocName;
                    result.TblID = fyhzb.TableName;
                    result.TblName = fyhzb.HeadName;
                    xmResult.Childs.Add(result);
                }
            }
        }


        protected override void CheckFormatData_Qtxmqd_zcbfw(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // TableExists guards the cast, so tbl is used only when the table is present.
            if (doc.TableExists("ZCBFWF"))
            {
                uFyDataTbl tbl = doc.TableByName("ZCBFWF") as uFyDataTbl;
                for (int i = 0; i < tbl.Count; i++)
                {
                    uFyData rec = tbl[i] as uFyData;

                    // && binds tighter than ||. A row counts as used when it has both a quantity
                    // and a unit price, or has a formula. A used row with Je at or below zero is
                    // reported. For example Gcl 1, Dj 500, Je 0 is reported, while Gcl 0, Dj 500
                    // with an empty Jss is not.
                    if ((rec.Gcl != 0d && rec.Dj != 0d || !string.IsNullOrEmpty(rec.Jss))
                        && rec.Je <= 0)
                    {
                        uCheckResultData result = new uCheckResultData();
                        result.Deep = 1;
                        xmResult.Childs.Add(result);
                        result.XmName = string.Format("项目\"{0}\"-\"{1}\"可能存在异常，金额为{2}", rec.Zbbm, rec.Name, rec.Je);
                        result.DocName = doc.DocName;
                        result.DocID = doc.DocID;
                        result.TblName = tbl.HeadName;
                        result.TblID = tbl.TableName;
                        result.RecName = rec.Name;
                        result.RecID = rec.RecID;
                        result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1);

                        uErrorMxData mx = new uErrorMxData();
                        mx.Name = "金额";
                        mx.Remark = "金额可能存在异常";
                        mx.Col = 10;
                        result.MxList.Add(mx);
                    }
                }
            }
        }

        protected override void CheckFormatData_Qtxmqd_zgcl_glcldmyl(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Reports a material that has no linked code, ClId; the lookup of linked codes is in
            // the method below.
            if (string.IsNullOrEmpty(recData.ClId))
            {
                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                xmResult.Childs.Add(result);
                result.XmName = string.Format("材料\"{0}\"-\"{1}\"缺少关联材料代码", recData.Dm, recData.Mc);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = recData.Mc;
                result.RecID = recData.RecID;
                result.Idx = tbl.IndexOf(recData);
                result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);

                uErrorMxData mx = new uErrorMxData();
                mx.Name = "关联材料代码";
                mx.Remark = "关联材料代码缺失";
                mx.Col = 2;
                result.MxList.Add(mx);
            }
        }

        protected override void CheckFormatData_Qtxmqd_zgcl_glcldy(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // An empty ClId is reported by the method above, so here only set codes are looked up.
            if (!string.IsNullOrEmpty(recData.ClId))
            {
                // The link is resolved against the same document's CLB. Without that table nothing
                // is reported.
                uClDataTbl relaCLBTbl = doc.TableByName("CLB") as uClDataTbl;
                if (relaCLBTbl != null)
                {
                    uClData relaDCl = relaCLBTbl.FindCl(recData.ClId);
                    if (relaDCl == null)
                    {
                        uCheckResultData result = new uCheckResultData();
                        result.Deep = 1;
                        xmResult.Childs.Add(result);
                        result.XmName = string.Format("材料\"{0}\"-\"{1}\"未在材料表找到关联材料]", recData.Dm, recData.Mc);
                        result.DocName = doc.DocName;
                        result.DocID = doc.DocID;
                        result.TblName = tbl.HeadName;
                        result.TblID = tbl.TableName;
                        result.RecName = recData.Mc;
                        result.RecID = recData.RecID;
                        result.Idx = tbl.IndexOf(recData);
                        result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);

                        uErrorMxData mx = new uErrorMxData();
                        mx.Name = "材料对应";
                        mx.Remark = "找不到对应材料";
                        mx.Col = 2;
                        result.MxList.Add(mx);
                    }
                }
            }
        }
    }
}
