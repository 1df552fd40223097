using System;
using System.Collections.Generic;
using System.Linq;
using CostStandardMgr.FormatData;

namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 成都的数据包的数据校验类
    /// </summary>
    public class StandardDataCheck_SC : StandardDataCheckBase
    {
        protected override void OnBeforeCheckSet()
        {
            // These flags turn on the fee-ratio and fee-category checks run by the base class.
            _CheckFybl = true;
            _CheckFylb = true;
        }

        protected override void CheckFormatDataSpecail()
        {
            // The base checks run first, so their results come before the regional ones in the
            // result list.
            base.CheckFormatDataSpecail();

            //1010	材料设备是否完整
            uCheckTypeData checkType = _CheckSetList.GetDataByTag(5);
            CheckFormatData_Psclsb(checkType);

            //1020	发承包材料表是否完整
            checkType = _CheckSetList.GetDataByTag(6);
            CheckFormatData_Fcbclb(checkType);

            //2010	其他项目清单是否完整
            checkType = _CheckSetList.GetDataByTag(3);
            CheckFormatData_Qtxmqd(checkType);

            //2040	规范要求的费用项目是否设置
            checkType = _CheckSetList.GetDataByTag(9);
            CheckFormatData_Gcxmfy(checkType);

            //2050	费用组成是否完整 工程费 安全文明施工费 暂列金额 专业工程暂估价 计日工 总承包服务费 规费 税金 创优质工程奖补偿奖励费 评标价
            checkType = _CheckSetList.GetDataByTag(7);
            CheckFormatData_Gcfyhz_fylbcf(checkType);
        }

        /// <summary>
        /// This maps a price-type code to its stage name. Any code outside 1 to 7, including null,
        /// maps to "其他".
        /// </summary>
        protected override string TransCalcType(string sou)
        {
            //根据价格类型  返回对应的 计价类型
            string retStr = null;
            switch (sou)
            {
                case "1":
                    retStr = "设计概算";
                    break;
                case "2":
                    retStr = "施工图预算";
                    break;
                case "3":
                    retStr = "招标工程量清单";
                    break;
                case "4":
                    retStr = "招标控制价";
                    break;
                case "5":
                    retStr = "招标控制价（不含组价）";
                    break;
                case "6":
                    retStr = "投标报价";
                    break;
                case "7":
                    retStr = "竣工结算";
                    break;
                default:
                    retStr = "其他";
                    break;
            }

            return retStr;
        }

        ///<summary>检查其他项目清单是否完整</summary>
        private void CheckFormatData_Qtxmqd(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = CheckDataExists(this._CheckResultList, 305, checkType);
            // A null Condition means the check applies to every pricing stage. Otherwise it is a
            // comma list of stage codes matched exactly against _CalcType, with no trimming, so
            // "4, 6" matches "4" but not "6".
            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType))
            {
                for (int i = 0; i < _SjData.Count; i++)
                {
                    var doc = _SjData[i] as uDataDoc;
                    // Provisional materials are checked only in documents that also have a JJB
                    // table.
                    if (doc.TableExists("JJB") == true)
                    {
                        CheckFormatData_Qtxmqd_zgcl(doc, checkType, xmResult);
                    }
                }
            }
        }

        ///<summary>检查材料暂估价表</summary>
        private void CheckFormatData_Qtxmqd_zgcl(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            if (doc.TableExists("CLZGB") == true)
            {
                uClDataTbl tbl = doc.TableByName("CLZGB") as uClDataTbl;
                for (int j = 0; j < tbl.Count; j++)
                {
                    uClData recData = tbl[j] as uClData;
                    CheckFormatData_Qtxmqd_zgcl_zbbm(recData, tbl, doc, checkType, xmResult);
                }
            }
        }

        ///<summary>检查暂估材料招标编码缺失</summary>
        private void CheckFormatData_Qtxmqd_zgcl_zbbm(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Summary findings here are not grouped by document; each one is added directly under
            // the 305 node.
            if (string.IsNullOrEmpty(recData.Zbbm) == true)
            {
                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                xmResult.Childs.Add(result);
                result.XmName = string.Format("材料\"{0}\"-\"{1}\"招标编码缺失", recData.Dm, recData.Mc);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = recData.Mc;
                result.RecID = recData.RecID;
                result.Idx = tbl.IndexOf(recData);
                // Idx is zero-based, while the position shown in Sm is one-based. For example, the
                // third row gives Idx 2 and "第3个".
                result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            }
        }

        ///<summary>检查5010		材料设备是否完整</summary>
        private void CheckFormatData_Psclsb(uCheckTypeData checkType)
        {
            uCheckResultData xmResult;
            uClDataTbl tbl;
            uDataDoc doc;
            for (int i = 0; i < _SjData.Count; i++)
            {
                doc = _SjData[i] as uDataDoc;
                if (doc.TableExists("PSCLSBHZB") == true)
                {
                    tbl = doc.TableByName("PSCLSBHZB") as uClDataTbl;
                    for (int j = 0; j < tbl.Count; j++)
                    {
                        uClData recData = tbl[j] as uClData;
                        // The result node for each check code is fetched again for every record. A
                        // check disabled for the current stage is skipped record by record.
                        xmResult = CheckDataExists(this._CheckResultList, 501, checkType);
                        if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Psclsb_zbbmqs(recData, tbl, doc, checkType, xmResult);
                        xmResult = CheckDataExists(this._CheckResultList, 502, checkType);
                        if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Psclsb_nryl(recData, tbl, doc, checkType, xmResult);
                        xmResult = CheckDataExists(this._CheckResultList, 504, checkType);
                        if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Psclsb_glcldmyl(recData, tbl, doc, checkType, xmResult);
                    }
                }
                else if (doc.TableExists("PSCLSBXHLB") == true)
                {
                    uQDDeDataTbl tbl1 = doc.TableByName("PSCLSBXHLB") as uQDDeDataTbl;
                    for (int j = 0; j < tbl1.Count; j++)
                    {
                        uQdDeData qdData = tbl1[j] as uQdDeData;
                        for (var k = 0; k < qdData.Clmx.Count; k++)
                        {
                            uDeClData recData = qdData.Clmx[k] as uDeClData;

                            // Nested material rows get six checks, while summary-table rows get
                            // three. Codes 503, 505 and 506 exist only for the nested list.
                            xmResult = CheckDataExists(this._CheckResultList, 501, checkType);
                            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Psclsb_zbbmqs(recData, qdData, tbl1, doc, checkType, xmResult);
                            xmResult = CheckDataExists(this._CheckResultList, 502, checkType);
                            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Psclsb_nryl(recData, qdData, tbl1, doc, checkType, xmResult);
                            xmResult = CheckDataExists(this._CheckResultList, 503, checkType);
                            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Psclsb_clhlbyl(recData, qdData, tbl1, doc, checkType, xmResult);
                            xmResult = CheckDataExists(this._CheckResultList, 504, checkType);
                            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Psclsb_glcldmyl(recData, qdData, tbl1, doc, checkType, xmResult);
                            xmResult = CheckDataExists(this._CheckResultList, 505, checkType);
                            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Psclsb_glcldy(recData, qdData, tbl1, doc, checkType, xmResult);
                            xmResult = CheckDataExists(this._CheckResultList, 506, checkType);
                            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Psclsb_glclyz(recData, qdData, tbl1, doc, checkType, xmResult);
                        }
                    }
                }
            }
        }

        ///<summary>检查招标编码缺失</summary>
        private void CheckFormatData_Psclsb_zbbmqs(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            //检查招标编码缺失
            if (string.IsNullOrEmpty(recData.Zbbm) == true)
            {
                // Findings are grouped under one node per document, created on first use. The node
                // is labelled "parent-child" when the document has a parent.
                uCheckResultData docResult = CheckDataExistsByDocId(xmResult.Childs, doc.DocID);
                if (docResult == null)
                {
                    docResult = new uCheckResultData();
                    docResult.Deep = 1;
                    xmResult.Childs.Add(docResult);
                    var pdoc = _SjData.ParentDoc(doc);
                    if (pdoc != null) docResult.XmName = pdoc.DocName + "-" + doc.DocName;
                    else docResult.XmName = doc.DocName;
                    docResult.DocID = doc.DocID;
                }

                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                docResult.Childs.Add(result);
                result.XmName = string.Format("第{0}个材料-招标编码缺失", tbl.IndexOf(recData) + 1);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = recData.Dm;
                result.RecID = recData.RecID;
                result.PRecID = recData.RecID;
                result.Idx = tbl.IndexOf(recData);
                result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            }
        }

        ///<summary>检查材料信息提供的材料名称、单位、单价是否完整</summary>
        private void CheckFormatData_Psclsb_nryl(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            //检查内容完整性
            bool isError = false;
            List<string> errorNames = new List<string>();
            if (string.IsNullOrEmpty(recData.Mc) == true)
            {
                isError = true;
                errorNames.Add("名称");
            }
            if (string.IsNullOrEmpty(recData.Dw) == true)
            {
                isError = true;
                errorNames.Add("单位");
            }
            // A zero price counts as missing, so a row that is genuinely zero-priced is also
            // reported.
            if (recData.Ysj == 0)
            {
                isError = true;
                errorNames.Add("单价");
            }
            if (isError == true)
            {
                uCheckResultData docResult = CheckDataExistsByDocId(xmResult.Childs, doc.DocID);
                if (docResult == null)
                {
                    docResult = new uCheckResultData();
                    docResult.Deep = 1;
                    xmResult.Childs.Add(docResult);
                    var pdoc = _SjData.ParentDoc(doc);
                    if (pdoc != null) docResult.XmName = pdoc.DocName + "-" + doc.DocName;
                    else docResult.XmName = doc.DocName;
                    docResult.DocID = doc.DocID;
                }

                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                docResult.Childs.Add(result);
                // The missing field names are joined with "、". For example, a missing name and
                // price give "名称、单价".
                string tmpStr = "";
                foreach (string s in errorNames)
                {
                    if (string.IsNullOrEmpty(tmpStr))
                    {
                        tmpStr += s;
                    }
                    else
                    {
                        tmpStr += "、" + s;
                    }
                }
                result.XmName = string.Format("[第{0}个材料-{1}不完整]", tbl.IndexOf(recData) + 1, tmpStr);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = recData.Dm;
                result.RecID = recData.RecID;
                result.PRecID = recData.RecID;
                result.Idx = tbl.IndexOf(recData);
                result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            }
        }

        ///<summary>检查关联材料代码缺失</summary>
        private void CheckFormatData_Psclsb_glcldmyl(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            if (string.IsNullOrEmpty(recData.Dm) == true)
            {
                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                xmResult.Childs.Add(result);
                result.XmName = string.Format("第{0}个材料-关联材料代码缺失", tbl.IndexOf(recData) + 1);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = recData.Dm;
                result.RecID = recData.RecID;
                result.PRecID = recData.RecID;

                result.Idx = tbl.IndexOf(recData);
                result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            }
        }

        ///<summary>检查需评审清单主要材料设备的招标编码缺失</summary>
        private void CheckFormatData_Psclsb_zbbmqs(uDeClData mxData, uQdDeData recData, uQDDeDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            //检查招标编码缺失
            if (string.IsNullOrEmpty(mxData.Zbbm) == true)
            {
                // Findings are grouped under a node named by the list item's Deh. The same Deh in
                // different documents lands in one group, and that group keeps no DocID.
                uCheckResultData docResult = CheckDataExistsByXmName(xmResult.Childs, recData.Deh);
                if (docResult == null)
                {
                    docResult = new uCheckResultData();
                    docResult.Deep = 1;
                    xmResult.Childs.Add(docResult);
                    docResult.XmName = recData.Deh;
                }

                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                docResult.Childs.Add(result);
                result.XmName = string.Format("第{0}个材料-招标编码缺失", recData.Clmx.IndexOf(mxData) + 1);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = mxData.Dm;
                result.RecID = mxData.RecID;

                result.PRecID = recData.RecID;

                result.Idx = recData.Clmx.IndexOf(mxData);
                result.PIdx = tbl.IndexOf(recData);
                // Nested findings carry two positions: the list item in the table (PIdx) and the
                // material within its Clmx (Idx). Both are shown one-based in Sm.
                result.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个材料]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Clmx.IndexOf(mxData) + 1);
            }
        }

        ///<summary>检查材料信息提供的材料PS_SCL名称、单位、单价是否完整</summary>
        private void CheckFormatData_Psclsb_nryl(uDeClData mxData, uQdDeData recData, uQDDeDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            //检查内容完整性
            bool isError = false;
            List<string> errorNames = new List<string>();
            if (string.IsNullOrEmpty(mxData.Clmc) == true)
            {
                isError = true;
                errorNames.Add("名称");
            }
            if (string.IsNullOrEmpty(mxData.Dw) == true)
            {
                isError = true;
                errorNames.Add("单位");
            }
            if (mxData.Dj == 0)
            {
                isError = true;
                errorNames.Add("单价");
            }
            // A zero consumption counts as missing, in the same way as a zero price.
            if (mxData.Xhl == 0)
            {
                isError = true;
                errorNames.Add("消耗量");
            }
            if (isError == true)
            {
                uCheckResultData docResult = CheckDataExistsByXmName(xmResult.Childs, recData.Deh);
                if (docResult == null)
                {
                    docResult = new uCheckResultData();
                    docResult.Deep = 1;
                    xmResult.Childs.Add(docResult);
                    docResult.XmName = recData.Deh;
                }

                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                docResult.Childs.Add(result);
                string tmpStr = "";
                foreach (string s in errorNames)
                {
                    if (string.IsNullOrEmpty(tmpStr))
                    {
                        tmpStr += s;
                    }
                    else
                    {
                        tmpStr += "、" + s;
                    }
                }
                result.XmName = string.Format("[第{0}个材料-{1}不完整]", recData.Clmx.IndexOf(mxData) + 1, tmpStr);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = mxData.Dm;
                result.RecID = mxData.RecID;


                result.PRecID = recData.RecID;

                result.Idx = recData.Clmx.IndexOf(mxData);
                result.PIdx = tbl.IndexOf(recData);

                result.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个材料]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Clmx.IndexOf(mxData) + 1);
            }
        }

        ///<summary>检查材料合理性</summary>
        private void CheckFormatData_Psclsb_clhlbyl(uDeClData mxData, uQdDeData recData, uQDDeDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // An empty code is left to the 504 check, so only coded materials are looked up here.
            if (string.IsNullOrEmpty(mxData.Dm) == false)
            {
                // The summary table is looked up across the whole data set, not just this
                // document. The 503 check is skipped when no document has PSCLSBHZB.
                var clDataTbl = _SjData.FindTable("PSCLSBHZB") as uClDataTbl;
                if (clDataTbl != null)
                {
                    var clData = clDataTbl.FindCl(mxData.Dm);
                    if (clData == null)
                    {
                        uCheckResultData docResult = CheckDataExistsByXmName(xmResult.Childs, recData.Deh);
                        if (docResult == null)
                        {
                            docResult = new uCheckResultData();
                            docResult.Deep = 1;
                            xmResult.Childs.Add(docResult);
                            docResult.XmName = recData.Deh;
                        }

                        uCheckResultData result = new uCheckResultData();
                        result.Deep = 1;
                        docResult.Childs.Add(result);
                        result.XmName = string.Format("第{0}个材料-在需评审清单主要材料设备汇总表中缺失", recData.Clmx.IndexOf(mxData) + 1);
                        result.DocName = doc.DocName;
                        result.DocID = doc.DocID;
                        result.TblName = tbl.HeadName;
                        result.TblID = tbl.TableName;
                        result.RecName = mxData.Dm;
                        result.RecID = mxData.RecID;


                        result.PRecID = recData.RecID;

                        result.Idx = recData.Clmx.IndexOf(mxData);
                        result.PIdx = tbl.IndexOf(recData);

                        result.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个材料]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Clmx.IndexOf(mxData) + 1);
                    }
                }
            }
        }

        ///<summary>检查关联材料代码缺失</summary>
        private void CheckFormatData_Psclsb_glcldmyl(uDeClData mxData, uQdDeData recData, uQDDeDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            if (string.IsNullOrEmpty(mxData.Dm) == true)
            {
                uCheckResultData docResult = CheckDataExistsByXmName(xmResult.Childs, recData.Deh);
                if (docResult == null)
                {
                    docResult = new uCheckResultData();
                    docResult.Deep = 1;
                    xmResult.Childs.Add(docResult);
                    docResult.XmName = recData.Deh;
                }

                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                docResult.Childs.Add(result);
                result.XmName = string.Format("第{0}个材料-关联材料代码缺失", recData.Clmx.IndexOf(mxData) + 1);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = mxData.Dm;
                result.RecID = mxData.RecID;

                result.PRecID = recData.RecID;

                result.Idx = recData.Clmx.IndexOf(mxData);
                result.PIdx = tbl.IndexOf(recData);

                result.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个材料]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Clmx.IndexOf(mxData) + 1);
            }
        }

        ///<summary>检查关联材料对应的材料表是否存在</summary>
        private void CheckFormatData_Psclsb_glcldy(uDeClData mxData, uQdDeData recData, uQDDeDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            if (string.IsNullOrEmpty(mxData.Dm) == false)
            {
                // Unlike 503, the material table is taken only from the current document. When
                // that document has no CLB, nothing is reported.
                var clDataTbl = doc.TableByName("CLB") as uClDataTbl;
                if (clDataTbl != null)
                {
                    var clData = clDataTbl.FindCl(mxData.Dm);
                    if (clData == null)
                    {
                        uCheckResultData docResult = CheckDataExistsByXmName(xmResult.Childs, recData.Deh);
                        if (docResult == null)
                        {
                            docResult = new uCheckResultData();
                            docResult.Deep = 1;
                            xmResult.Childs.Add(docResult);
                            docResult.XmName = recData.Deh;
                        }

                        uCheckResultData result = new uCheckResultData();
                        result.Deep = 1;
                        docResult.Childs.Add(result);
                        // The message embeds the material's own name and the header of the table
                        // that was searched.
                        result.XmName = string.Format("第{0}个材料-{1}未在{2}找到关联材料]", recData.Clmx.IndexOf(mxData) + 1, mxData.Clmc, clDataTbl.HeadName);
                        result.DocName = doc.DocName;
                        result.DocID = doc.DocID;
                        result.TblName = tbl.HeadName;
                        result.TblID = tbl.TableName;
                        result.RecName = mxData.Dm;
                        result.RecID = mxData.RecID;

                        result.PRecID = recData.RecID;

                        result.Idx = recData.Clmx.IndexOf(mxData);
                        result.PIdx = tbl.IndexOf(recData);

                        result.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个材料]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Clmx.IndexOf(mxData) + 1);
                    }
                }
            }
        }

        ///<summary>检查关联材料对应的材料表中承包人准确等级是否存在</summary>
        private void CheckFormatData_Psclsb_glclyz(uDeClData mxData, uQdDeData recData, uQDDeDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            if (string.IsNullOrEmpty(mxData.Dm) == false)
            {
                var clDataTbl = doc.TableByName("CLB") as uClDataTbl;
                if (clDataTbl != null)
                {
                    // Fields are compared only when the code is found. A code missing from CLB is
                    // reported by 505 instead.
                    var clData = clDataTbl.FindCl(mxData.Dm);
                    if (clData != null)
                    {
                        bool isError = false; List<string> errorNames = new List<string>();
                        // These comparisons are exact, with no trimming, so a trailing space in
                        // either name or unit counts as a mismatch. Null and empty are also
                        // treated as different.
                        if (mxData.Clmc != clData.Mc) { isError = true; errorNames.Add("名称"); }
                        if (mxData.Ggxh != clData.Gg) { isError = true; errorNames.Add("规格"); }
                        if (mxData.Dw != clData.Dw) { isError = true; errorNames.Add("单位"); }
                        // Prices are compared with exact double equality against CLB's Ysj.
                        if (mxData.Dj != clData.Ysj) { isError = true; errorNames.Add("单价"); }
                        if (isError == true)
                        {
                            uCheckResultData docResult = CheckDataExistsByXmName(xmResult.Childs, recData.Deh);
                            if (docResult == null)
                            {
                                docResult = new uCheckResultData();
                                docResult.Deep = 1;
                                xmResult.Childs.Add(docResult);
                                docResult.XmName = recData.Deh;
                            }

                            uCheckResultData result = new uCheckResultData();
                            result.Deep = 1;
                            docResult.Childs.Add(result);

                            string tmpStr = "";
                            foreach (string s in errorNames)
                            {
                                if (string.IsNullOrEmpty(tmpStr))
                                {
                                    tmpStr += s;
                                }
                                else
                                {
                                    tmpStr += "、" + s;
                                }
                            }
                            result.XmName = string.Format("[第{0}个材料,与材料表的{1}不一致]", recData.Clmx.IndexOf(mxData) + 1, tmpStr);
                            result.DocName = doc.DocName;
                            result.DocID = doc.DocID;
                            result.TblName = tbl.HeadName;
                            result.TblID = tbl.TableName;
                            result.RecName = mxData.Dm;
                            result.RecID = mxData.RecID;
                            
                            result.PRecID = recData.RecID;

                            result.Idx = recData.Clmx.IndexOf(mxData);
                            result.PIdx = tbl.IndexOf(recData);

                            result.Sm = string.Format("[{0}-{1}-第{2}个清单-第{3}个材料]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1, recData.Clmx.IndexOf(mxData) + 1);
                        }
                    }
                }
            }
        }

        ///<summary>检查021发承包材料表是否完整</summary>
        private void CheckFormatData_Fcbclb(uCheckTypeData checkType)
        {
            uCheckResultData xmResult;
            uClDataTbl tbl;
            uDataDoc doc;
            for (int i = 0; i < _SjData.Count; i++)
            {
                doc = _SjData[i] as uDataDoc;
                if (doc.TableExists("FBRCLSB") == true)
                {
                    tbl = doc.TableByName("FBRCLSB") as uClDataTbl;
                    for (int j = 0; j < tbl.Count; j++)
                    {
                        uClData recData = tbl[j] as uClData;
                        xmResult = CheckDataExists(this._CheckResultList, 601, checkType);
                        if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Fcbclb_zbbm(recData, tbl, doc, checkType, xmResult);
                        xmResult = CheckDataExists(this._CheckResultList, 602, checkType);
                        if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Fcbclb_glcldmyl(recData, tbl, doc, checkType, xmResult);
                        xmResult = CheckDataExists(this._CheckResultList, 603, checkType);
                        if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Fcbclb_glcldy(recData, tbl, doc, checkType, xmResult);
                        xmResult = CheckDataExists(this._CheckResultList, 605, checkType);
                        if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType)) CheckFormatData_Fcbclb_glclyz(recData, tbl, doc, checkType, xmResult);
                    }
                }
            }
        }

        ///<summary>检查招标编码缺失</summary>
        private void CheckFormatData_Fcbclb_zbbm(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            //检查招标编码缺失
            if (string.IsNullOrEmpty(recData.Zbbm) == true)
            {
                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                xmResult.Childs.Add(result);
                result.XmName = string.Format("第{0}个材料-招标编码缺失", tbl.IndexOf(recData) + 1);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = recData.Mc;
                result.RecID = recData.RecID;
                result.Idx = tbl.IndexOf(recData);
                result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            }
        }

        ///<summary>检查关联材料代码缺失</summary>
        private void CheckFormatData_Fcbclb_glcldmyl(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            if (string.IsNullOrEmpty(recData.Dm) == true)
            {
                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                xmResult.Childs.Add(result);
                result.XmName = string.Format("[第{0}个材料-{1},缺少关联材料代码]", tbl.IndexOf(recData) + 1, recData.Mc);
                result.DocName = doc.DocName;
                result.DocID = doc.DocID;
                result.TblName = tbl.HeadName;
                result.TblID = tbl.TableName;
                result.RecName = recData.Mc;
                result.RecID = recData.RecID;
                result.Idx = tbl.IndexOf(recData);
                result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
            }
        }

        ///<summary>检查关联材料对应的材料表是否存在</summary>
        private void CheckFormatData_Fcbclb_glcldy(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Each provider-material row is looked up in the same document's CLB by its code.
            var clDataTbl = doc.TableByName("CLB") as uClDataTbl;
            if (clDataTbl != null)
            {
                var clData = clDataTbl.FindCl(recData.Dm);
                if (clData == null)
                {
                    uCheckResultData result = new uCheckResultData();
                    result.Deep = 1;
                    xmResult.Childs.Add(result);
                    result.XmName = string.Format("[第{0}个材料-未在材料表找到关联材料]", tbl.IndexOf(recData) + 1);
                    result.DocName = doc.DocName;
                    result.DocID = doc.DocID;
                    result.TblName = tbl.HeadName;
                    result.TblID = tbl.TableName;
                    result.RecName = recData.Mc;
                    result.RecID = recData.RecID;
                    result.Idx = tbl.IndexOf(recData);
                    result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
                }
            }
        }

        ///<summary>检查关联材料对应的材料表中承包人准确等级是否存在</summary>
        private void CheckFormatData_Fcbclb_glclyz(uClData recData, uClDataTbl tbl, uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            var clDataTbl = doc.TableByName("CLB") as uClDataTbl;
            if (clDataTbl != null)
            {
                // As with 605, fields are compared only for rows whose code resolves in CLB.
                var clData = clDataTbl.FindCl(recData.Dm);
                if (clData != null)
                {
                    bool isError = false; List<string> errorNames = new List<string>();
                    // Texts are compared after trimming, and null counts the same as empty, so
                    // surrounding whitespace never triggers a mismatch. The quantity and price
                    // lines below compare numbers exactly.
                    if (((string.IsNullOrEmpty(clData.Mc) == true ? "" : clData.Mc.Trim()) != (string.IsNullOrEmpty(recData.Mc) == true ? "" : recData.Mc.Trim()))) { isError = true; errorNames.Add("名称"); }
                    if (((string.IsNullOrEmpty(clData.Gg) == true ? "" : clData.Gg.Trim()) != (string.IsNullOrEmpty(recData.Gg) == true ? "" : recData.Gg.Trim()))) { isError = true; errorNames.Add("规格"); }
                    if (((string.IsNullOrEmpty(clData.Dw) == true ? "" : clData.Dw.Trim()) != (string.IsNullOrEmpty(recData.Dw) == true ? "" : recData.Dw.Trim()))) { isError = true; errorNames.Add("单位"); }
                    if (clData.Sl != recData.Sl){isError = true; errorNames.Add("数量");}
                    // Here Ysj is labelled as the provisional unit price, and it must equal CLB's
                    // value exactly.
                    if (clData.Ysj != recData.Ysj) {isError = true;errorNames.Add("暂估单价");}
                    if (isError == true)
                    {
                        uCheckResultData result = new uCheckResultData();
                        result.Deep = 1;
                        xmResult.Childs.Add(result);

                        string tmpStr = "";
                        foreach (string s in errorNames)
                        {
                            if (string.IsNullOrEmpty(tmpStr))
                            {
                                tmpStr += s;
                            }
                            else
                            {
                                tmpStr += "、" + s;
                            }
                        }
                        // In this format string, argument 2 (the table header) comes before
                        // argument 1 (the field list).
                        result.XmName = string.Format("[第{0}个材料,与{2}的{1}不一致]", tbl.IndexOf(recData) + 1, tmpStr, clDataTbl.HeadName);
                        result.DocName = doc.DocName;
                        result.DocID = doc.DocID;
                        result.TblName = tbl.HeadName;
                        result.TblID = tbl.TableName;
                        result.RecName = recData.Mc;
                        result.RecID = recData.RecID;
                        result.Idx = tbl.IndexOf(recData);
                        result.Sm = string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1);
                    }
                }
            }
        }


        #region 工程总项目、单项工程费用与下级工程费用汇总是否一致
        ///<summary>检查规范要求的费用项目是否设置</summary>
        private void CheckFormatData_Gcxmfy(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = CheckDataExists(this._CheckResultList, 902, checkType);
            if (xmResult.Condition == null || xmResult.Condition.Split(',').Contains(_CalcType))
            {
                // The first element is assumed to be the root. The root-level comparison runs only
                // when it is tagged ZGC, but single-item checks below run either way.
                uDataDoc ZgcDoc = _SjData[0] as uDataDoc;
                if (ZgcDoc.GcTag == "ZGC")
                {
                    CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc(ZgcDoc, checkType, xmResult);
                }
                // This starts at 1 to skip the root, which was handled above.
                for (int i = 1; i < _SjData.Count; i++)
                {
                    var doc = _SjData[i] as uDataDoc;
                    // Only single-item projects with their own GCHZB are checked against their
                    // unit projects.
                    if (doc.TableExists("GCHZB") == true && doc.GcTag == "DXGC")
                    {
                        CheckFormatData_Gcxmfy_xmfyhz_DxDwGc(doc, checkType, xmResult);
                    }
                }
            }
        }

        private double GetFybJeByFylb(uDataDoc doc, string TblName, string Fylb)
        {
            uFyDataTbl tbl = doc.TableByName(TblName) as uFyDataTbl;
            if (tbl != null)
            {
                // The first row with a matching fee category wins. A missing table or row adds 0,
                // so an absent fee compares as zero, not as an error.
                uFyData fyData = tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == Fylb);
                if (fyData != null)
                    return fyData.Je;
                else
                    return 0;
            }
            else
                return 0;
        }

        private double GetFybJeByTblHj(uDataDoc doc, string TblName)
        {
            // The bill tables (JJB, CSB1, CSB2) are uQDDeDataTbl; both kinds keep their own Hj.
            uQDDeDataTbl qdTbl = doc.TableByName(TblName) as uQDDeDataTbl;
            if (qdTbl != null)
                return qdTbl.Hj;
            uFyDataTbl tbl = doc.TableByName(TblName) as uFyDataTbl;
            if (tbl != null)
                return tbl.Hj;
            else
                return 0;
        }
        private double GetFybJeByTblHjAttr(uDataDoc doc, string TblName, string AttrName)
        {
            uBaseDataList tbl = doc.TableByName(TblName) as uBaseDataList;
            if (tbl != null)
            {
                // An empty or non-numeric attribute value counts as 0.
                uDynCellData attrData = tbl.Exts.Cast<uDynCellData>().FirstOrDefault(x => x.Mc == AttrName);
                if (attrData != null)
                    return double.TryParse(attrData.Value, out double value) ? value : 0;
                else
                    return 0;
            }
            else
                return 0;
        }

        private double GetFybJeByName(uDataDoc doc, string TblName, string name)
        {
            uFyDataTbl tbl = doc.TableByName(TblName) as uFyDataTbl;
            if (tbl == null)
                return 0;
            uFyData fyData = tbl.Cast<uFyData>().FirstOrDefault(x => x.Name == name);
            if (fyData != null)
                return fyData.Je;
            else
                return 0;
        }
        ///<summary>检查单项工程费用</summary>
        private void CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc(uDataDoc ZgcDoc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Each slot lines up by position with the fee name passed to the comparison below.
            // Slot 13 is the derived bid price.
            double[] Hzje = new double[14];
            for (int i = 1; i < _SjData.Count; i++)
            {
                var doc = _SjData[i] as uDataDoc;
                // Only direct children of the root (depth + 1) are summed. Deeper unit projects
                // reach the root total only through their single-item project's GCHZB row.
                if (ZgcDoc.Deep + 1 == doc.Deep)
                {
                    if (doc.TableExists("GCHZB") == true && doc.GcTag == "DXGC")
                    {
                        // Single-item children give their totals by row name from their own GCHZB.
                        Hzje[0] += GetFybJeByName(doc, "GCHZB", "工程费合计");
                        Hzje[1] += GetFybJeByName(doc, "GCHZB", "分部分项清单合计");
                        Hzje[2] += GetFybJeByName(doc, "GCHZB", "单价措施项目合计");
                        Hzje[3] += GetFybJeByName(doc, "GCHZB", "总价措施项目合计");
                        Hzje[4] += GetFybJeByName(doc, "GCHZB", "其中安全文明施工费合计");
                        Hzje[5] += GetFybJeByName(doc, "GCHZB", "其他项目清单合计");
                        Hzje[6] += GetFybJeByName(doc, "GCHZB", "其中暂列金额合计");
                        Hzje[7] += GetFybJeByName(doc, "GCHZB", "其中专业工程暂估价合计");
                        Hzje[8] += GetFybJeByName(doc, "GCHZB", "其中计日工合计");
                        Hzje[9] += GetFybJeByName(doc, "GCHZB", "其中总承包服务费合计");
                        Hzje[10] += GetFybJeByName(doc, "GCHZB", "规费合计");
                        Hzje[11] += GetFybJeByName(doc, "GCHZB", "税金合计");
                        Hzje[12] += GetFybJeByName(doc, "GCHZB", "创优质工程奖补偿奖励费");
                        Hzje[13] += GetFybJeByName(doc, "GCHZB", "评标价");
                    }
                    else if (doc.TableExists("FYB") == true && doc.GcTag == "DWGC")
                    {
                        // Unit projects give the same fee totals from separate tables. For
                        // example, the sub-item total is JJB's Hj and the total-price measures are
                        // CSB1's Hj.
                        Hzje[0] += GetFybJeByFylb(doc, "FYB", "1001");
                        Hzje[1] += GetFybJeByTblHj(doc, "JJB");
                        Hzje[2] += GetFybJeByTblHj(doc, "CSB2");
                        Hzje[3] += GetFybJeByTblHj(doc, "CSB1");
                        Hzje[4] += GetFybJeByTblHjAttr(doc, "CSB1", "安全文明施工费");
                        Hzje[5] += GetFybJeByFylb(doc, "FYB", "3001");
                        Hzje[6] += GetFybJeByTblHj(doc, "ZLJE");
                        Hzje[7] += GetFybJeByTblHj(doc, "ZYZG");
                        Hzje[8] += GetFybJeByTblHj(doc, "LXXM");
                        Hzje[9] += GetFybJeByTblHj(doc, "ZCBFWF");
                        Hzje[10] += GetFybJeByTblHjAttr(doc, "GFB", "规费合计");
                        Hzje[11] += GetFybJeByTblHjAttr(doc, "GFB", "税金合计");
                        Hzje[12] += GetFybJeByFylb(doc, "FYB", "100104");
                        // The bid price (评标价) is derived, not read. It is the engineering fee 1001
                        // minus 100104, the safety fee, the specialist provisional sum, the
                        // provisional amount and the statutory fees. For example, 1000 - 50 - 30 -
                        // 100 - 80 - 40 = 700.
                        Hzje[13] += GetFybJeByFylb(doc, "FYB", "1001") - GetFybJeByFylb(doc, "FYB", "100104") - GetFybJeByTblHjAttr(doc, "CSB1", "安全文明施工费") - GetFybJeByTblHj(doc, "ZYZG") - GetFybJeByTblHj(doc, "ZLJE") - GetFybJeByTblHjAttr(doc, "GFB", "规费合计");
                    }
                }
            }
            //工程费
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[0], "工程费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[1], "分部分项清单合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[2], "单价措施项目合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[3], "总价措施项目合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[4], "其中安全文明施工费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[5], "其他项目清单合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[6], "其中暂列金额合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[7], "其中专业工程暂估价合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[8], "其中计日工合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[9], "其中总承包服务费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[10], "规费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[11], "税金合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[12], "创优质工程奖补偿奖励费");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, Hzje[13], "评标价");
        }
        private void CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(uDataDoc doc, uCheckResultData xmResult, double Hzje, string Name)
        {
            // The child sum is rounded to two decimals before it is compared with the stored total.
            if (!Math.Round(Hzje, 2, MidpointRounding.AwayFromZero).Equals(GetFybJeByName(doc, "GCHZB", Name)))
            {                 
                uCheckResultData result = new uCheckResultData();
                result.Deep = 1;
                xmResult.Childs.Add(result);
                string str = doc.GcTag == "DXGC" ? "单项工程" : "工程总项目";
                // The positional array fills the fields of the result. The last two "-1" values
                // mark that no record index applies to a project-level mismatch.
                _CheckSetList.SetCheckResultData(result, new string[]{doc.DocName,doc.DocID,"","","","","",
                                                        str+"("+doc.DocName+")"+Name+"金额≠单项工程"+Name+"汇总",
                                                        string.Format("["+str+"("+doc.DocName+")"+Name+"金额={0}，单项工程"+Name+"汇总={1}]",GetFybJeByName(doc, "GCHZB", Name),Hzje)
                                                            ,"-1","-1"});
                
            }
        }

        ///<summary>检查单位工程费用</summary>
        private void CheckFormatData_Gcxmfy_xmfyhz_DxDwGc(uDataDoc DxDoc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // There are 13 slots here, one fewer than at the root, matching the 13 comparisons
            // below.
            double[] Hzje = new double[13];
            // This scans forward from the single-item document and relies on _SjData being in tree
            // order, with children right after their parent. Every DWGC document with FYB below it
            // is summed, at any depth, until the first document at the same or a shallower depth.
            for (int i = _SjData.IndexOf(DxDoc) + 1; i < _SjData.Count; i++)
            {
                var doc = _SjData[i] as uDataDoc;
                if (doc.Deep > DxDoc.Deep && doc.TableExists("FYB") == true && doc.GcTag == "DWGC")
                {
                    Hzje[0] += GetFybJeByFylb(doc, "FYB", "1001");
                    Hzje[1] += GetFybJeByTblHj(doc, "JJB");
                    Hzje[2] += GetFybJeByTblHj(doc, "CSB2");
                    Hzje[3] += GetFybJeByTblHj(doc, "CSB1");
                    Hzje[4] += GetFybJeByTblHjAttr(doc, "CSB1", "安全文明施工费");
                    Hzje[5] += GetFybJeByFylb(doc, "FYB", "3001");
                    Hzje[6] += GetFybJeByTblHj(doc, "ZLJE");
                    Hzje[7] += GetFybJeByTblHj(doc, "ZYZG");
                    Hzje[8] += GetFybJeByTblHj(doc, "LXXM");
                    Hzje[9] += GetFybJeByTblHj(doc, "ZCBFWF");
                    Hzje[10] += GetFybJeByTblHjAttr(doc, "GFB", "规费合计");
                    Hzje[11] += GetFybJeByTblHjAttr(doc, "GFB", "税金合计");
                    Hzje[12] += GetFybJeByFylb(doc, "FYB", "100104");
                }
                else if (doc.Deep <= DxDoc.Deep)
                {
                    break;
                }
            }
            //工程费
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[0], "工程费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[1], "分部分项清单合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[2], "单价措施项目合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[3], "总价措施项目合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[4], "其中安全文明施工费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[5], "其他项目清单合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[6], "其中暂列金额合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[7], "其中专业工程暂估价合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[8], "其中计日工合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[9], "其中总承包服务费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[10], "规费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[11], "税金合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, Hzje[12], "创优质工程奖补偿奖励费");
        }

        #endregion
    }
}
