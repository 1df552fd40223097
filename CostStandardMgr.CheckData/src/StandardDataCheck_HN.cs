/*
 * Runs the Hainan-specific format checks over the loaded documents in _SjData and records problems
 * as a tree of uCheckResultData nodes. OnBeforeCheckSet presets check flags and the expected
 * output-tax value _Zsjsl. CheckFormatDataSpecail then runs the base checks, followed by project
 * info, calculation method, fee summary, quota materials and evaluation materials, with some steps
 * gated on the _CalcType label. Each step fetches a check-type setting from _CheckSetList by tag
 * and a parent result node from _CheckResultList via CheckDataExists with a numeric code, then
 * appends child nodes that locate each fault by document, table and record. Overrides at the end
 * supply type sets, calc-type labels and two other-items material checks to the base class.
 */
using CostStandardMgr.FormatData;
using PengeSoft.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 海南检查类
    /// </summary>
    public class StandardDataCheck_HN : StandardDataCheckBase
    {
        /// <summary>
        /// 预定义一些检查设置，完成检查设置前调用
        /// </summary>
        protected override void OnBeforeCheckSet()
        {
            //重写该函数，设置一些检查
            this._CheckFybl = true;//分部费中，必须有费率，但无名称
            this._CheckFylb = true;//费用汇总中一定有费用类别            
            this._CheckDededwyc = false;//定额单位要为基本单位，海南格式表名不统一            
            // _Zsjsl is read only by CheckFormatData_Jsfs_Ybjsf, where it is both the value the
            // 1009 record's Fl must equal and the number printed in that error message, so
            // changing it changes both.
            this._Zsjsl = 9;//销项增值税率为9%；
        }
        /// <summary>
        /// 格式数据的检查
        /// </summary>
        protected override void CheckFormatDataSpecail()
        {
            // Base checks run first, then the Hainan blocks in a fixed order; each block pairs a
            // check-type setting looked up by tag with the check methods that record under it.
            base.CheckFormatDataSpecail();

            //检查工程信息
            uCheckTypeData tpData = _CheckSetList.GetDataByTag(0x000A);
            // Project information is checked for every calc type; the narrower per-type gating
            // happens inside CheckFormatData_Gcxx.
            CheckFormatData_Gcxx(tpData);

            //检查计算方式
            if (new string[] { "招标控制价", "投标报价" }.Contains(_CalcType))
            {
                // The tax-method checks run only when _CalcType equals one of these two labels,
                // which are the strings TransCalcType yields for "3" and "5"; any other label
                // skips them entirely.
                tpData = _CheckSetList.GetDataByTag(0x000B);
                CheckFormatData_Jsfs(tpData);
            }

            //检查共工程费用
            tpData = _CheckSetList.GetDataByTag(0x0007);
            // This inherited fee-summary check runs for every calc type.
            CheckFormatData_Gcfyhz_fylbcf(tpData);

            //检查清单中的定额材料单位和类别
            tpData = _CheckSetList.GetDataByTag(0x0001);
            // Quota material types are checked for every unit project document, regardless of calc
            // type.
            CheckFormatData_Declmx(tpData);
            if (new string[] { "招标控制价", "投标报价" }.Contains(_CalcType))
            {
                tpData = _CheckSetList.GetDataByTag(0x0005);
                // The evaluation material table is checked only under the same two calc types as
                // the tax-method checks.
                CheckFormatData_Psclsb(tpData);
            }
        }
        #region 评审材料表
        /// <summary>
        /// 评标材料收表
        /// </summary>
        /// <param name="checkType">检查类型</param>
        private void CheckFormatData_Psclsb(uCheckTypeData checkType)
        {
            // Only the first document in _SjData is examined here; an empty list produces no
            // result at all.
            if (_SjData.Count > 0)
            {
                uCheckResultData xmResult;
                //取得项目一
                uDataDoc doc0 = _SjData[0] as uDataDoc;
                // A document without PSCLSBHZB produces no result; an empty table produces one 507
                // entry; otherwise every record is checked under 501 and 502.
                if (doc0.TableExists("PSCLSBHZB"))
                {
                    //招标主要材料表
                    uClDataTbl tbl = doc0.TableByName("PSCLSBHZB") as uClDataTbl;
                    if (tbl.Count == 0)
                    {
                        // The empty-table entry sets NoGetPos on both parent and child and carries
                        // no document, table or record fields, so it points at nothing specific.
                        xmResult = CheckDataExists(_CheckResultList, 507, checkType);
                        xmResult.NoGetPos = true;
                        uCheckResultData deepResult = new uCheckResultData();
                        deepResult.Deep = 1;
                        deepResult.XmName = "评标主要材料表无评标材料";
                        deepResult.Sm = "评标主要材料表无评标材料";
                        deepResult.NoGetPos = true;
                        xmResult.Childs.Add(deepResult);
                    }
                    else
                    {
                        for (int ii = 0; ii < tbl.Count; ii++)
                        {
                            uClData rec = tbl[ii] as uClData;
                            //检查项
                            xmResult = CheckDataExists(_CheckResultList, 501, checkType);
                            // A null Condition means the check applies to every calc type;
                            // otherwise it is a comma-separated list that must contain _CalcType
                            // exactly, e.g. Condition "招标控制价,投标报价" with _CalcType "投标报价" runs the
                            // check, while "结算" skips it.
                            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(this._CalcType))
                                CheckFormatData_Psclsb_zbbmqs(rec, tbl, doc0, checkType, xmResult);
                            //检查项
                            xmResult = CheckDataExists(_CheckResultList, 502, checkType);
                            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(this._CalcType))
                                CheckFormatData_Psclsb_nryl(rec, tbl, doc0, checkType, xmResult);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 评标材料收表中招标编码丢失问题
        /// </summary>
        /// <param name="recData">材料节点</param>
        /// <param name="tbl">材料表</param>
        /// <param name="doc">文档对象</param>
        /// <param name="checkType">检查类型</param>
        /// <param name="xmResult">错误结果对象</param>
        private void CheckFormatData_Psclsb_zbbmqs(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Only a null or empty Zbbm is reported; a whitespace-only value passes.
            if (string.IsNullOrEmpty(recData.Zbbm))
            {
                //取得文件级的结果
                uCheckResultData docResult = CheckDataExistsByDocId(xmResult.Childs, doc.DocID);
                if (docResult == null)
                {
                    docResult = new uCheckResultData();
                    docResult.Deep = 1;
                    xmResult.Childs.Add(docResult);
                    //取得项目上一级列表
                    uDataDoc ddoc1 = _SjData.ParentDoc(doc);
                    // The group title is "Parent-Child" when the document has a parent, e.g. a
                    // parent named "A" and document "B" gives "A-B"; otherwise it is just the
                    // document name.
                    if (ddoc1 != null)
                        docResult.XmName = ddoc1.DocName + "-" + doc.DocName;
                    else
                        docResult.XmName = doc.DocName;
                    docResult.DocID = doc.DocID;
                }
                //添加错误记录的结果
                uCheckResultData deepResult = new uCheckResultData();
                deepResult.Deep = 1;
                docResult.Childs.Add(deepResult);

                // The message position is 1-based while Idx below stores the 0-based index, e.g.
                // the third record gives "第3个材料" and Idx 2.
                deepResult.XmName = string.Format("第{0}个材料-招标编码缺失",
                    tbl.IndexOf(recData) + 1);
                deepResult.DocName = doc.DocName;
                deepResult.DocID = doc.DocID;
                deepResult.TblName = tbl.HeadName;
                deepResult.TblID = tbl.TableName;
                deepResult.RecName = recData.Dm;
                deepResult.RecID = recData.RecID;
                // PRecID is set to the record's own RecID because a material row here has no
                // parent record.
                deepResult.PRecID = recData.RecID;
                deepResult.Idx = tbl.IndexOf(recData);
                deepResult.Sm = string.Format("[{0}-{1}-第{2}个]",
                    doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            }
        }
        /// <summary>
        /// 评标材料收表中内容有漏问题
        /// </summary>
        /// <param name="recData">材料节点</param>
        /// <param name="tbl">材料表</param>
        /// <param name="doc">文档对象</param>
        /// <param name="checkType">检查类型</param>
        /// <param name="xmResult">错误结果对象</param>
        private void CheckFormatData_Psclsb_nryl(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Each missing part is collected as a label so one entry can report several gaps at
            // once; Ysj counts as missing only when it is exactly zero.
            bool hasError = false;
            List<string> errors = new List<string>();
            if (string.IsNullOrEmpty(recData.Mc))
            {
                hasError = true;
                errors.Add("名称");
            }
            if (string.IsNullOrEmpty(recData.Dw))
            {
                hasError = true;
                errors.Add("单位");
            }
            if (recData.Ysj == 0)
            {
                hasError = true;
                errors.Add("单价");
            }
            // Nothing is recorded unless at least one of the three conditions hit, and the
            // grouping below mirrors CheckFormatData_Psclsb_zbbmqs.
            if (hasError)
            {
                //取得文件级的结果
                uCheckResultData docResult = CheckDataExistsByDocId(xmResult.Childs, doc.DocID);
                if (docResult == null)
                {
                    docResult = new uCheckResultData();
                    docResult.Deep = 1;
                    xmResult.Childs.Add(docResult);
                    //取得项目上一级列表
                    uDataDoc ddoc1 = _SjData.ParentDoc(doc);
                    if (ddoc1 != null)
                        docResult.XmName = ddoc1.DocName + "-" + doc.DocName;
                    else
                        docResult.XmName = doc.DocName;
                    docResult.DocID = doc.DocID;
                }
                //添加错误记录的结果
                uCheckResultData deepResult = new uCheckResultData();
                deepResult.Deep = 1;
                docResult.Childs.Add(deepResult);

                // Joins the labels with "、", e.g. an empty Mc and a zero Ysj give "名称、单价"; the
                // first label is appended without a separator.
                string sErrors = "";
                foreach (string err in errors)
                {
                    if (string.IsNullOrEmpty(sErrors))
                    {
                        sErrors += err;
                        continue;
                    }
                    sErrors += "、" + err;
                }

                deepResult.XmName = string.Format("[第{0}个材料-{1}不完整]失",
                    tbl.IndexOf(recData) + 1, sErrors
                );
                deepResult.DocName = doc.DocName;
                deepResult.DocID = doc.DocID;
                deepResult.TblName = tbl.HeadName;
                deepResult.TblID = tbl.TableName;
                deepResult.RecName = recData.Dm;
                deepResult.RecID = recData.RecID;
                deepResult.PRecID = recData.RecID;
                deepResult.Idx = tbl.IndexOf(recData);
                deepResult.Sm = string.Format("[{0}-{1}-第{2}个]",
                    doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            }
        }
        #endregion
        #region 定额清单材料
        /// <summary>
        /// 定额清单材料的检查
        /// </summary>
        /// <param name="checkType">检查类型</param>
        private void CheckFormatData_Declmx(uCheckTypeData checkType)
        {
            uCheckResultData xmResult;
            // Every document with GcTag "DWGC" is checked, and all of them report into the same
            // 10708 node, so results from several unit projects share one parent.
            foreach (uDataDoc doc in _SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    xmResult = CheckDataExists(_CheckResultList, 10708, checkType);
                    CheckFormatData_Fbfxqd_Declmx(doc, checkType, xmResult);
                }
            }
        }
        /// <summary>
        /// For each quota row in JJB, each entry in its Clmx is looked up in CLB by Dm, and any
        /// found material whose Cllx lies outside 1–7 is reported. Errors are grouped under the
        /// row's parent list item when one exists, otherwise under the quota row itself.
        /// </summary>
        private void CheckFormatData_Fbfxqd_Declmx(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Both lookups use the as operator, so a missing or differently typed table yields
            // null. Both tables are tested before use.
            uQDDeDataTbl tbl = doc.TableByName("JJB") as uQDDeDataTbl;
            uClDataTbl cltbl = doc.TableByName("CLB") as uClDataTbl;
            // If either JJB or CLB is missing, or is not of the expected table type, the document
            // produces no result.
            if (cltbl != null && tbl != null)
            {
                for (var ii = 0; ii < tbl.Count; ii++)
                {
                    uQdDeData qddede = tbl[ii] as uQdDeData;
                    _Qdtype qdtype0 = (_Qdtype)qddede.Qdtype;
                    // Rows whose Qdtype is not the quota type, such as list items, are skipped;
                    // only their quota children are inspected.
                    if (qdtype0 != _Qdtype.Qdtype_de) continue;
                    for (var jj = 0; jj < qddede.Clmx.Count; jj++)
                    {
                        uDeClData decl = qddede.Clmx[jj] as uDeClData;
                        uClData cl = cltbl.FindCl(decl.Dm);
                        // A material code that FindCl cannot resolve is silently skipped here;
                        // only resolved materials with an unexpected Cllx are reported.
                        if (cl != null)
                        {
                            // Cllx values 1 through 7 are accepted; the labor and machine sets
                            // returned by GetRglxs and GetMachineTypes, {1} and {3,7}, fall inside
                            // this range.
                            if (new int[] { 1, 2, 3, 4, 5, 6, 7 }.Contains(cl.Cllx))
                                continue;
                            // Finds the nearest ancestor row of the list type; a null result means
                            // the quota has no list parent and becomes its own group.
                            uQdDeData parentQddede0 = tbl.GetParentRec(qddede, (int)_Qdtype.Qdtype_qd);
                            // This initial value is always replaced, because both branches below
                            // assign a group node.
                            uCheckResultData docResult = xmResult;
                            if (parentQddede0 != null)
                            {
                                // Groups are matched by XmName built from Deh and Xmmc
                                // concatenated with no separator, e.g. "010101" and "土方" give
                                // "010101土方"; two rows whose concatenations coincide share one
                                // group.
                                uCheckResultData docResult0 = CheckDataExistsByXmName(xmResult.Childs, parentQddede0.Deh + parentQddede0.Xmmc);
                                if (docResult0 == null)
                                {
                                    docResult0 = new uCheckResultData();
                                    docResult0.Deep = 1;
                                    xmResult.Childs.Add(docResult0);
                                    docResult0.XmName = parentQddede0.Deh + parentQddede0.Xmmc;
                                    docResult0.DocID = doc.DocID;
                                    docResult0.DocName = doc.DocName;
                                    docResult0.TblID = tbl.TblID;
                                    docResult0.TblName = tbl.TableName;
                                    docResult0.RecID = parentQddede0.RecID;
                                    docResult0.RecName = parentQddede0.Xmmc;
                                    docResult0.Idx = tbl.IndexOf(parentQddede0);
                                }
                                docResult = docResult0;
                            }
                            else
                            {
                                uCheckResultData docResult0 = CheckDataExistsByXmName(xmResult.Childs, qddede.Deh + qddede.Xmmc);
                                if (docResult0 == null)
                                {
                                    docResult0 = new uCheckResultData();
                                    docResult0.Deep = 1;
                                    xmResult.Childs.Add(docResult0);
                                    docResult0.XmName = qddede.Deh + qddede.Xmmc;
                                    docResult0.DocID = doc.DocID;
                                    docResult0.DocName = doc.DocName;
                                    docResult0.TblID = tbl.TblID;
                                    docResult0.TblName = tbl.TableName;
                                    docResult0.RecID = qddede.RecID;
                                    docResult0.RecName = qddede.Xmmc;
                                    docResult0.Idx = tbl.IndexOf(qddede);
                                }
                                docResult = docResult0;
                            }
                            uCheckResultData recError = new uCheckResultData();
                            recError.Deep = 1;
                            docResult.Childs.Add(recError);
                            // The material position in the message is 1-based, while Idx at the
                            // end stores the 0-based index into Clmx.
                            recError.XmName = string.Format("定额\"{0}\"-\"{1}\"第{2}个材料不是人材机类型", qddede.Deh, qddede.Xmmc, qddede.Clmx.IndexOf(decl) + 1);
                            recError.DocName = doc.DocName;
                            recError.DocID = doc.DocID;
                            recError.TblName = tbl.HeadName;
                            recError.TblID = tbl.TableName;
                            recError.RecName = qddede.Xmmc;
                            recError.PRecID = qddede.RecID;
                            recError.RecID = decl.RecID;
                            recError.Idx = qddede.Clmx.IndexOf(decl);
                            // The location text names the list row's Xh when there is a parent,
                            // otherwise only the quota's Xh.
                            if (parentQddede0 != null)
                                recError.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个定额-第{4}个材料]",
                                    doc.DocName, tbl.HeadName, parentQddede0.Xh, qddede.Xh, qddede.Clmx.IndexOf(decl) + 1);
                            else
                                recError.Sm = string.Format("[{0}-{1}-第{2}个定额-第{3}个材料]",
                                    doc.DocName, tbl.HeadName, qddede.Xh, qddede.Clmx.IndexOf(decl) + 1);
                            uErrorMxData recError0 = new uErrorMxData();
                            recError0.Name = "不属于人材机类型";
                            recError0.Remark = "不属于人材机类型";
                            // The detail entry points at column 2 of the record and carries the
                            // fixed "不属于人材机类型" text.
                            recError0.Col = 2;
                            recError.MxList.Add(recError0);
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// 取得人工类型集
        /// </summary>
        /// <returns>人工类型集</returns>
        protected override int[] GetRglxs()
        {
            // Only type 1 is reported as the labor type set.
            return new int[] { 1 };
        }
        /// <summary>
        /// 取得机械类型集
        /// </summary>
        /// <returns>机械类型集</returns>
        protected override int[] GetMachineTypes()
        {
            // Types 3 and 7 form the machine type set; both lie within the 1–7 range accepted by
            // the quota material check.
            return new int[] { 3, 7 };
        }
        /// <summary>
        /// 将计算方式值转换成有界面显示
        /// </summary>
        /// <param name="sou">原始值</param>
        /// <returns>分析值</returns>
        protected override string TransCalcType(string sou)
        {
            // Maps codes "0" through "8" to display labels; any other value, including null (which
            // falls to default in a string switch), becomes "其他". For example, "5" gives "投标报价",
            // one of the labels that enables the tax-method and evaluation-material checks.
            string st = null;
            switch (sou)
            {
                case "0":
                    st = "估算价";
                    break;
                case "1":
                    st = "概算价";
                    break;
                case "2":
                    st = "预算价";
                    break;
                case "3":
                    st = "招标控制价";
                    break;
                case "4":
                    st = "招标工程量清单";
                    break;
                case "5":
                    st = "投标报价";
                    break;
                case "6":
                    st = "合同价";
                    break;
                case "7":
                    st = "计量支付";
                    break;
                case "8":
                    st = "结算";
                    break;
                default:
                    st = "其他";
                    break;

            }
            return st;
        }
        #region 工程信息
        /// <summary>
        /// 检查工程信息
        /// </summary>
        /// <param name="checkType">检查类型</param>
        private void CheckFormatData_Gcxx(uCheckTypeData checkType)
        {
            //系统信息在项目级中，取出项目数，主要在第一个数的
            uDataDoc doc = _SjData.Cast<uDataDoc>().FirstOrDefault((x) => x.TableExists("XMXX"));
            if (doc != null)
            {
                uCheckResultData xmResult;
                // XTXX is taken from the same document as XMXX and is checked only when it exists.
                uPrjInfoTbl tbl = doc.TableByName("XTXX") as uPrjInfoTbl;
                // The 1004 node is fetched before XTXX is tested, so it is requested even when
                // XTXX is absent.
                xmResult = CheckDataExists(_CheckResultList, 1004, checkType);
                if (tbl != null)
                    CheckFormatData_Xtxx(doc, tbl, checkType, xmResult);

                tbl = doc.TableByName("XMXX") as uPrjInfoTbl;
                // Tenderer information is checked for three calc types, while bidder information
                // below is checked only for "投标报价".
                if (new string[] { "招标控制价", "招标工程量清单", "投标报价" }.Contains(_CalcType))
                {
                    xmResult = CheckDataExists(_CheckResultList, 1001, checkType);
                    CheckFormatData_Gcxx_Zbxx(doc, tbl, checkType, xmResult);
                }
                if (new string[] { "投标报价" }.Contains(_CalcType))
                {
                    xmResult = CheckDataExists(_CheckResultList, 1002, checkType);
                    CheckFormatData_Gcxx_Tbxx(doc, tbl, checkType, xmResult);
                }
            }
        }
        private void CheckFormatData_Xtxx(uDataDoc doc, uPrjInfoTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            uCheckResultData rec0 = null;
            // ID1 is found by the first record whose Mc is "ID1"; a missing node yields an entry
            // with no RecID, Idx or detail list.
            uPrjInfoData data = tbl.Cast<uPrjInfoData>().FirstOrDefault((x) => { return x.Mc == "ID1"; });
            if (data == null)
            {
                rec0 = new uCheckResultData();
                rec0.Deep = 1;
                rec0.XmName = "系统信息中缺少[ID1]节点";
                rec0.Sm = "无此节点";
                rec0.DocName = doc.DocName;
                rec0.DocID = doc.DocID;
                rec0.TblName = tbl.HeadName;
                rec0.TblID = tbl.TableName;
            }
            else
            {
                // The value must contain exactly three semicolons, i.e. four parts: "a;b;c;d"
                // passes, "a;b;c" (two) and "a;b;c;d;" (four) both fail, and an empty value fails.
                if (string.IsNullOrEmpty(data.DValue) || ((from x in data.DValue where x == ';' select x).Count() != 3))
                {
                    rec0 = new uCheckResultData();
                    rec0.Deep = 1;
                    rec0.XmName = "系统信息中[ID1]节点值可能有误";
                    rec0.Sm = "系统信息中[ID1]节点值可能有误,应由计价软件供应商、计价软件名称、计价软件版本号、计价软件锁信息四部分组成";
                    rec0.DocName = doc.DocName;
                    rec0.DocID = doc.DocID;
                    rec0.TblName = tbl.HeadName;
                    rec0.TblID = tbl.TableName;
                    rec0.RecID = data.RecID;
                    rec0.RecName = data.Mc;
                    rec0.Idx = tbl.IndexOf(data);

                    uErrorMxData mxErr = new uErrorMxData();
                    mxErr.Name = "值";
                    mxErr.Remark = "ID1内容有误";
                    // The detail entry marks column 6 of the record.
                    mxErr.Col = 6;

                    rec0.MxList.Add(mxErr);
                }
            }
            // At most one entry is added per node, either the missing-node entry or the bad-value
            // entry.
            if (rec0 != null)
            {
                xmResult.Childs.Add(rec0);
            }

            // rec0 is reset so the ID1 entry is not added a second time when ID2 passes.
            rec0 = null;
            data = tbl.Cast<uPrjInfoData>().FirstOrDefault((x) => { return x.Mc == "ID2"; });
            if (data == null)
            {
                rec0 = new uCheckResultData();
                rec0.Deep = 1;
                rec0.XmName = "系统信息中缺少[ID2]节点";
                rec0.Sm = "无此节点";
                rec0.DocName = doc.DocName;
                rec0.DocID = doc.DocID;
                rec0.TblName = tbl.HeadName;
                rec0.TblID = tbl.TableName;
            }
            else
            {
                // ID2 needs exactly two semicolons, i.e. three parts: "x;y;z" passes, while "x;y"
                // or "x;y;z;w" fail.
                if (string.IsNullOrEmpty(data.DValue) || ((from x in data.DValue where x == ';' select x).Count() != 2))
                {
                    rec0 = new uCheckResultData();
                    rec0.Deep = 1;
                    rec0.XmName = "系统信息中[ID2]节点值可能有误";
                    rec0.Sm = "系统信息中[ID2]节点值可能有误,应由由CPU信息、硬盘序列号、Mac地址三部分组成";
                    rec0.DocName = doc.DocName;
                    rec0.DocID = doc.DocID;
                    rec0.TblName = tbl.HeadName;
                    rec0.TblID = tbl.TableName;
                    rec0.RecID = data.RecID;
                    rec0.RecName = data.Mc;
                    rec0.Idx = tbl.IndexOf(data);

                    uErrorMxData mxErr = new uErrorMxData();
                    mxErr.Name = "值";
                    mxErr.Remark = "ID2内容有误";
                    mxErr.Col = 6;

                    rec0.MxList.Add(mxErr);
                }
            }
            if (rec0 != null)
            {
                xmResult.Childs.Add(rec0);
            }
        }
        private void CheckFormatData_Gcxx_Zbxx(uDataDoc doc, uPrjInfoTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            uCheckResultData rec0 = null;
            // TendereeInfo is checked only for existence; Tenderee is then searched across the
            // whole table, not beneath that node.
            uPrjInfoData data = tbl.Cast<uPrjInfoData>().FirstOrDefault((x) => { return x.Mc == "TendereeInfo"; });
            if (data == null)
            {
                rec0 = new uCheckResultData();
                rec0.Deep = 1;
                rec0.XmName = "项目缺少招标人信息[TendereeInfo]节点";
                rec0.Sm = "无此节点";
                rec0.DocName = doc.DocName;
                rec0.DocID = doc.DocID;
                rec0.TblName = tbl.HeadName;
                rec0.TblID = tbl.TableName;
            }
            else
            {
                data = tbl.Cast<uPrjInfoData>().FirstOrDefault((x) => { return x.Mc == "Tenderee"; });
                // Only a null or empty value counts as unfilled. If Tenderee is absent, the entry
                // lacks record fields but still gets its detail entry.
                if (data == null || string.IsNullOrEmpty(data.DValue))
                {
                    rec0 = new uCheckResultData();
                    rec0.Deep = 1;
                    rec0.XmName = "招标人[Tenderee]未填写";
                    rec0.Sm = "招标人[Tenderee]属性未填写或为空格";
                    rec0.DocName = doc.DocName;
                    rec0.DocID = doc.DocID;
                    rec0.TblName = tbl.HeadName;
                    rec0.TblID = tbl.TableName;
                    if (data != null)
                    {
                        rec0.RecName = data.Mc;
                        rec0.RecID = data.RecID;
                        rec0.Idx = tbl.IndexOf(data);
                    }

                    uErrorMxData mxErr = new uErrorMxData();
                    mxErr.Name = "值";
                    mxErr.Remark = "招标人未填写";
                    mxErr.Col = 6;
                    rec0.MxList.Add(mxErr);
                }
            }
            if (rec0 != null)
            {
                xmResult.Childs.Add(rec0);
            }
        }
        private void CheckFormatData_Gcxx_Tbxx(uDataDoc doc, uPrjInfoTbl tbl, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            uCheckResultData rec0 = null;
            // Same two-stage pattern as the tenderer check: TendererInfo must exist, then
            // TendererName must have a non-empty value.
            uPrjInfoData data = tbl.Cast<uPrjInfoData>().FirstOrDefault((x) => { return x.Mc == "TendererInfo"; });
            if (data == null)
            {
                rec0 = new uCheckResultData();
                rec0.Deep = 1;
                rec0.XmName = "项目缺少投标信息[TendererInfo]节点";
                rec0.Sm = "无此节点";
                rec0.DocName = doc.DocName;
                rec0.DocID = doc.DocID;
                rec0.TblName = tbl.HeadName;
                rec0.TblID = tbl.TableName;
            }
            else
            {
                data = tbl.Cast<uPrjInfoData>().FirstOrDefault((x) => { return x.Mc == "TendererName"; });
                if (data == null || string.IsNullOrEmpty(data.DValue))
                {
                    rec0 = new uCheckResultData();
                    rec0.Deep = 1;
                    rec0.XmName = "投标人[TendererName]未填写";
                    rec0.Sm = "投标人[TendererName]属性未填写或为空格";
                    rec0.DocName = doc.DocName;
                    rec0.DocID = doc.DocID;
                    rec0.TblName = tbl.HeadName;
                    rec0.TblID = tbl.TableName;
                    if (data != null)
                    {
                        rec0.RecName = data.Mc;
                        rec0.RecID = data.RecID;
                        rec0.Idx = tbl.IndexOf(data);
                    }

                    uErrorMxData mxErr = new uErrorMxData();
                    mxErr.Name = "值";
                    mxErr.Remark = "投标人未填写";
                    mxErr.Col = 6;
                    rec0.MxList.Add(mxErr);
                }
            }
            if (rec0 != null)
            {
                xmResult.Childs.Add(rec0);
            }
        }
        #endregion


        #region 计算方式
        /// <summary>
        /// 校验计算方式
        /// </summary>
        /// <param name="checkType">检查类型</param>
        private void CheckFormatData_Jsfs(uCheckTypeData checkType)
        {
            // One 1101 node collects every tax-method result: the cross-document consistency check
            // runs first, then the per-document checks.
            uCheckResultData xmResult = CheckDataExists(_CheckResultList, 1101, checkType);
            //不同计算方式中可能在
            CheckFormatData_Jsfs_Jsfsyz(xmResult, checkType);

            foreach (uDataDoc doc in _SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    // TaxModel comes from the document's Exts. "1" runs the general-method rate
                    // check and "2" the simple-method one; any other value, or no TaxModel, skips
                    // both, but the two table checks below still run.
                    uDynCellData dyndata = doc.Exts.Cast<uDynCellData>().FirstOrDefault((x) => (x.Mc == "TaxModel"));
                    if (dyndata != null)
                    {
                        switch (dyndata.Value)
                        {
                            case "1":
                                CheckFormatData_Jsfs_Ybjsf(doc, xmResult, checkType);
                                break;
                            case "2":
                                CheckFormatData_Jsfs_Jyjsf(doc, xmResult, checkType);
                                break;
                        }
                    }
                    CheckFormatData_Jsfs_Dwgcsjtj(doc, xmResult, checkType);
                    CheckFormatData_Jsfs_Sjcf(doc, xmResult, checkType);
                }
            }
        }
        /// <summary>
        /// 计算方式之间的校验
        /// </summary>
        /// <param name="xmResult">项目结果</param>
        /// <param name="checkType">检查类型</param>
        private void CheckFormatData_Jsfs_Jsfsyz(uCheckResultData xmResult, uCheckTypeData checkType)
        {
            // Counters tally unit projects by TaxModel value so a single summary entry can
            // describe the whole project.
            int ybjsf = 0;
            int jyjsf = 0;
            int errorjsf = 0;
            int emptyjsf = 0;

            foreach (uDataDoc doc in _SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    uDynCellData dyndata = doc.Exts.Cast<uDynCellData>().FirstOrDefault((x) => (x.Mc == "TaxModel"));
                    if (dyndata != null)
                    {
                        switch (dyndata.Value)
                        {
                            // An empty string or "0" counts as not described, the same as a
                            // missing TaxModel.
                            case "":
                            case "0":
                                emptyjsf++;
                                break;
                            case "1":
                                ybjsf++;
                                break;
                            case "2":
                                jyjsf++;
                                break;

                            default:
                                errorjsf++;
                                break;
                        }
                    }
                    else emptyjsf++;
                }
            }
            // Reports when any TaxModel is invalid or missing, or when "1" and "2" are mixed. For
            // example, 3 projects on "1" and 2 on "2" give "3个单位工程使用一般计税法,2个单位工程使用简易计税法,", while
            // all on "1" gives nothing. sError starts null and += on it yields just the appended
            // text.
            if ((errorjsf > 0 || emptyjsf > 0) || (ybjsf > 0 && jyjsf > 0))
            {
                string sError = null;
                if (ybjsf > 0) sError += string.Format("{0}个单位工程使用一般计税法,", ybjsf);
                if (jyjsf > 0) sError += string.Format("{0}个单位工程使用简易计税法,", jyjsf);
                if (errorjsf > 0) sError += string.Format("{0}个单位工程计税方式描述错误,", errorjsf);
                if (emptyjsf > 0) sError += string.Format("{0}个单位工程未描述计税方式,", emptyjsf);
                uCheckResultData deepResult = new uCheckResultData();
                deepResult.Deep = 1;
                deepResult.XmName = "计税方式[TaxModel]存在不一致的情况";
                deepResult.Sm = "单位工程的计税方式[TaxModel]存在异常，共" + sError;
                xmResult.Childs.Add(deepResult);
            }
        }
        /// <summary>
        /// 一般计算法的校验
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="xmResult">项目结果</param>
        /// <param name="checkType">检查类型</param>
        private void CheckFormatData_Jsfs_Ybjsf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            // The same check is applied to FYB and then SJB; a missing table is skipped, and only
            // the first record with Fylb "1009" is examined.
            Action<string> doAction = null;
            doAction = (tblName) =>
            {
                uFyDataTbl tbl = doc.TableByName(tblName) as uFyDataTbl;
                if (tbl != null)
                {
                    uFyData rec = tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "1009"); //销项税
                    if (rec != null)
                    {
                        // Fl must satisfy Equals against _Zsjsl exactly; no tolerance is applied.
                        if (!rec.Fl.Equals(this._Zsjsl))
                        {
                            uCheckResultData deepResult = new uCheckResultData();
                            deepResult.Deep = 1;
                            deepResult.XmName = string.Format("一般计税法时，销项增值税费率应为{0}%", this._Zsjsl);
                            deepResult.Sm = string.Format("[{0}-{1}-第{2}个",
                                doc.DocName,
                                tbl.HeadName,
                                tbl.IndexOf(rec) + 1);
                            deepResult.DocID = doc.DocID;
                            deepResult.DocName = doc.DocName;
                            deepResult.TblID = tbl.TableName;
                            deepResult.TblName = tbl.HeadName;
                            deepResult.RecID = rec.RecID;
                            deepResult.RecName = rec.Name;
                            // Idx here is stored as the 1-based position, matching the number
                            // shown in Sm.
                            deepResult.Idx = tbl.IndexOf(rec) + 1;
                            xmResult.Childs.Add(deepResult);

                            uErrorMxData mxErr = new uErrorMxData();
                            mxErr.Name = "费率";
                            mxErr.Remark = "费率不正确";
                            mxErr.Col = 8;
                            deepResult.MxList.Add(mxErr);
                        }
                    }
                    else
                    {
                        // A table without any 1009 record gets its own entry, with no record
                        // fields set.
                        uCheckResultData deepResult = new uCheckResultData();
                        deepResult.Deep = 1;
                        deepResult.XmName = "缺少税金/增值税销项税额（费用类别为1009）";
                        deepResult.Sm = string.Format("[{0}-{1}",
                                doc.DocName,
                                tbl.HeadName);
                        deepResult.DocID = doc.DocID;
                        deepResult.DocName = doc.DocName;
                        deepResult.TblID = tbl.TableName;
                        deepResult.TblName = tbl.HeadName;
                        xmResult.Childs.Add(deepResult);
                    }
                }
            };
            doAction("FYB");
            doAction("SJB");
        }
        /// <summary>
        /// 简易计算法的校验
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="xmResult">项目结果</param>
        /// <param name="checkType">检查类型</param>
        private void CheckFormatData_Jsfs_Jyjsf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            Action<string> doAction = null;
            doAction = (tblName) =>
            {
                uFyDataTbl tbl = doc.TableByName(tblName) as uFyDataTbl;
                if (tbl != null)
                {
                    uFyData rec = tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "1009"); //销项税
                    // Unlike the general-method check, a table with no 1009 record produces
                    // nothing here.
                    if (rec != null)
                    {
                        // Fl must exactly equal one of these listed values; there is no rounding,
                        // so a value off in any decimal place is reported.
                        double[] rt = new double[] { 3.477, 3.413, 3.284, 3.413, 3.348, 3.220 };
                        if (!rt.Any(x => x == rec.Fl))
                        {
                            uCheckResultData deepResult = new uCheckResultData();
                            deepResult.Deep = 1;
                            deepResult.XmName = "简易计税法时，税金费率应为3.477、3.413、3.284、3.413、3.348、3.220";
                            deepResult.Sm = string.Format("[{0}-{1}-第{2}个]",
                                doc.DocName,
                                tbl.HeadName,
                                tbl.IndexOf(rec) + 1);
                            deepResult.DocID = doc.DocID;
                            deepResult.DocName = doc.DocName;
                            deepResult.TblID = tbl.TableName;
                            deepResult.TblName = tbl.HeadName;
                            deepResult.RecID = rec.RecID;
                            deepResult.RecName = rec.Name;
                            deepResult.Idx = tbl.IndexOf(rec) + 1;
                            xmResult.Childs.Add(deepResult);

                            uErrorMxData mxErr = new uErrorMxData();
                            mxErr.Name = "费率";
                            mxErr.Remark = "费率不正确";
                            mxErr.Col = 8;
                            deepResult.MxList.Add(mxErr);
                        }
                    }
                }
            };
            doAction("FYB");
            doAction("SJB");
        }
        /// <summary>
        /// 单位工程，税金项目中的汇总金额与清单汇总表汇总金额的检查
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="xmResult">项目</param>
        /// <param name="checkType">检查类型</param>
        private void CheckFormatData_Jsfs_Dwgcsjtj(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyData rec = null;
            uFyData rec0 = null;
            // Takes the first 1009 record from SJB and from FYB; the comparison runs only when
            // both tables and both records exist.
            uFyDataTbl tbl = doc.TableByName("SJB") as uFyDataTbl;
            if (tbl != null) rec = tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "1009");
            uFyDataTbl tbl0 = doc.TableByName("FYB") as uFyDataTbl;
            if (tbl0 != null) rec0 = tbl0.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "1009");

            if ((rec != null) && (rec0 != null))
            {
                // object.Equals compares the two Je values exactly, e.g. 1200.5 and 1200.50 match
                // while 1200.5 and 1200.51 are reported; the entry points at the FYB record.
                if (!object.Equals(rec.Je, rec0.Je))
                {
                    uCheckResultData deepResult = new uCheckResultData();
                    deepResult.Deep = 1;
                    deepResult.XmName = "单位工程费汇总表与税金表中的税金（费用类别为1009）金额不一致";
                    deepResult.Sm = string.Format("[{0}-{1}-第{2}个]",
                        doc.DocName,
                        tbl0.HeadName,
                        tbl0.IndexOf(rec0) + 1);
                    deepResult.DocID = doc.DocID;
                    deepResult.DocName = doc.DocName;
                    deepResult.TblID = tbl0.TableName;
                    deepResult.TblName = tbl0.HeadName;
                    deepResult.RecID = rec0.RecID;
                    deepResult.RecName = rec0.Name;
                    deepResult.Idx = tbl0.IndexOf(rec0) + 1;
                    xmResult.Childs.Add(deepResult);

                    uErrorMxData mxErr = new uErrorMxData();
                    mxErr.Name = "金额";
                    mxErr.Remark = "金额与税金表不一致";
                    mxErr.Col = 10;
                    deepResult.MxList.Add(mxErr);
                }
            }
        }
        /// <summary>
        /// 税金重复费用
        /// </summary>
        /// <param name="doc">文档对象</param>
        /// <param name="xmResult">项目</param>
        /// <param name="checkType">检查类型</param>
        private void CheckFormatData_Jsfs_Sjcf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyDataTbl tbl = doc.TableByName("SJB") as uFyDataTbl;
            if (tbl != null)
            {
                // More than one 1009 record in SJB gives one entry for the table, without pointing
                // at any record; FYB is checked the same way independently below.
                if (tbl.Cast<uFyData>().Count(x => x.Fylb == "1009") > 1)
                {
                    uCheckResultData deepResult = new uCheckResultData();
                    deepResult.Deep = 1;
                    deepResult.XmName = "税金表中存在多个税金项目（费用类别为1009）";
                    deepResult.Sm = string.Format("[{0}-{1}]",
                        doc.DocName,
                        tbl.HeadName);
                    deepResult.DocID = doc.DocID;
                    deepResult.DocName = doc.DocName;
                    deepResult.TblID = tbl.TableName;
                    deepResult.TblName = tbl.HeadName;
                    xmResult.Childs.Add(deepResult);
                }
            }

            uFyDataTbl tbl0 = doc.TableByName("FYB") as uFyDataTbl;
            if (tbl0 != null)
            {
                if (tbl0.Cast<uFyData>().Count(x => x.Fylb == "1009") > 1)
                {
                    uCheckResultData deepResult = new uCheckResultData();
                    deepResult.Deep = 1;
                    deepResult.XmName = "单位工程费用汇总表中存在多个税金项目（费用类别为1009）";
                    deepResult.Sm = string.Format("[{0}-{1}]",
                        doc.DocName,
                        tbl0.HeadName);
                    deepResult.DocID = doc.DocID;
                    deepResult.DocName = doc.DocName;
                    deepResult.TblID = tbl0.TableName;
                    deepResult.TblName = tbl0.HeadName;
                    xmResult.Childs.Add(deepResult);
                }
            }
        }
        #endregion

        #region 其它项目清单模块
        /// <summary>
        /// 其他项目清单中总承包服务费明细可能存在异常的
        /// </summary>
        /// <param name="doc">结果项</param>
        /// <param name="checkType">类型</param>
        /// <param name="xmResult">项目</param>
        protected override void CheckFormatData_Qtxmqd_zcbfw(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Overrides the base hook for ZCBFWF. A record is flagged when Je is zero or negative
            // and either Gcl and Dj are both nonzero or Jss is non-empty. For example, Gcl 2, Dj
            // 50, Je 0 is flagged, while Gcl 0 with empty Jss is not, even with negative Je.
            if (doc.TableExists("ZCBFWF"))
            {
                uFyDataTbl tbl = doc.TableByName("ZCBFWF") as uFyDataTbl;
                for (int ii = 0; ii < tbl.Count; ii++)
                {
                    uFyData rec = tbl[ii] as uFyData;
                    if ((((rec.Gcl != 0)
                        && (rec.Dj != 0))
                        || (!string.IsNullOrEmpty(rec.Jss)))
                        && (rec.Je <= 0))
                    {
                        // Each flagged record becomes its own node directly under xmResult, with
                        // no per-document grouping and no Idx set.
                        uCheckResultData docResult = new uCheckResultData();
                        docResult.Deep = 1;
                        xmResult.Childs.Add(docResult);
                        docResult.XmName = string.Format("项目\"{0}\"-\"{1}\"可能存在异常，金额为{2}", rec.Zbbm, rec.Name, rec.Je);
                        docResult.DocName = doc.DocName;
                        docResult.DocID = doc.DocID;
                        docResult.TblName = tbl.HeadName;
                        docResult.TblID = tbl.TableName;
                        docResult.RecName = rec.Name;
                        docResult.RecID = rec.RecID;
                        docResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1);
                        uErrorMxData mx = new uErrorMxData();
                        mx.Name = "金额";
                        mx.Remark = "金额可能存在异常";
                        mx.Col = 10;
                        docResult.MxList.Add(mx);
                    }
                }
            }
        }
        /// <summary>
        /// 查找其它项目清单中材料内容代码是否遗漏
        /// </summary>
        /// <param name="recData">材料</param>
        /// <param name="tbl">材料表</param>
        /// <param name="doc">文档</param>
        /// <param name="checkType">检查类型</param>
        /// <param name="xmResult">项目</param>
        protected override void CheckFormatData_Qtxmqd_zgcl_glcldmyl(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // A null or empty ClId is reported; this and CheckFormatData_Qtxmqd_zgcl_glcldy split
            // on the same condition, so a record can trigger at most one of the two.
            if (string.IsNullOrEmpty(recData.ClId))
            {
                uCheckResultData docResult = new uCheckResultData();
                docResult.Deep = 1;
                xmResult.Childs.Add(docResult);
                docResult.XmName = string.Format("材料\"{0}\"-\"{1}\"缺少关联材料代码", recData.Dm, recData.Mc);
                docResult.DocName = doc.DocName;
                docResult.DocID = doc.DocID;
                docResult.TblName = tbl.HeadName;
                docResult.TblID = tbl.TableName;
                docResult.RecName = recData.Mc;
                docResult.RecID = recData.RecID;
                docResult.Idx = tbl.IndexOf(recData);
                docResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
                uErrorMxData mx = new uErrorMxData();
                mx.Name = "关联材料代码";
                mx.Remark = "关联材料代码缺失";
                mx.Col = 2;
                docResult.MxList.Add(mx);
            }
        }
        /// <summary>
        /// 判断其它项目清单中材料，关联材料代码是否存在
        /// </summary>
        /// <param name="recData">材料</param>
        /// <param name="tbl">材料表</param>
        /// <param name="doc">文档</param>
        /// <param name="checkType">检查类型</param>
        /// <param name="xmResult">项目</param>
        protected override void CheckFormatData_Qtxmqd_zgcl_glcldy(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Only records that do have a ClId are resolved against CLB; if the document has no
            // CLB of the expected type, nothing is reported.
            if (!string.IsNullOrEmpty(recData.ClId))
            {
                uClDataTbl cltbl = doc.TableByName("CLB") as uClDataTbl;
                if (cltbl != null)
                {
                    // A null from FindCl means the linked code has no match in CLB, which is
                    // reported at column 2 of the other-items material record.
                    uClData glcl = cltbl.FindCl(recData.ClId);
                    if (glcl == null)
                    {
                        uCheckResultData docResult = new uCheckResultData();
                        docResult.Deep = 1;
                        xmResult.Childs.Add(docResult);
                        docResult.XmName = string.Format("材料\"{0}\"-\"{1}\"未在材料表找到关联材料]", recData.Dm, recData.Mc);
                        docResult.DocName = doc.DocName;
                        docResult.DocID = doc.DocID;
                        docResult.TblName = tbl.HeadName;
                        docResult.TblID = tbl.TableName;
                        docResult.RecName = recData.Mc;
                        docResult.RecID = recData.RecID;
                        docResult.Idx = tbl.IndexOf(recData);
                        docResult.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
                        uErrorMxData mx = new uErrorMxData();
                        mx.Name = "材料对应";
                        mx.Remark = "找不到对应材料";
                        mx.Col = 2;
                        docResult.MxList.Add(mx);
                    }
                }
            }
        }
        #endregion

    }
}
