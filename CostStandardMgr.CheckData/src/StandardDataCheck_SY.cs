/*
 * Runs a set of format and amount checks over the project documents in _SjData and records each
 * finding as a child of a result node in _CheckResultList. The constructor sets inherited
 * switches, and LoadCheckSetInfo reads three parameters from the first document that has a ZBCS
 * table. CheckFormatDataSpecail then runs the checks in a fixed order. Some checks run only when
 * one of those parameters is non-empty, and one runs only for certain calc types. Each check gets
 * or creates its parent result through CheckDataExists with a numeric id, then adds one child per
 * offending row. Amount checks compare summary rows with totals rebuilt from detail tables,
 * allowing a 0.01 difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CostStandardMgr.FormatData;

namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// Variant of StandardDataCheckBase that changes the base switches in its constructor and adds
    /// its own checks through the overridden hooks.
    /// </summary>
    class StandardDataCheck_SY:StandardDataCheckBase
    {
        /// <summary>
        /// Sets inherited switch fields before any check runs. What each switch turns on or off is
        /// decided in the base class, so changing one here changes which base checks run for this
        /// variant.
        /// </summary>
        public StandardDataCheck_SY()
        {
            _CheckQdzc = false;
            _CheckQdHjss = true;
            _CheckDjjs = false;
            _CheckZgClGlDm = false;
            _Checkfyhjlb = false;
            _CheckQdbmIsnum = true;
            _QdnrInCsb1= true;
            _CheckZgclnr = true;
        }
        /// <summary>
        /// Maps a numeric code or a name to the display name of a calculation type. Some cases
        /// accept both forms, so "3" and "招标工程量清单" give the same result, and "6" or "投标总价" both
        /// give "投标报价". A null or unknown input, such as "8", falls to the default and gives "其他".
        /// Two of the returned names, 招标控制价 and 投标报价, are the literals that CheckFormatDataSpecail
        /// compares _CalcType against.
        /// </summary>
        protected override string TransCalcType(string sou)
        {
            string dest = null;
            switch (sou)
            {
                case "1":
                    dest = "设计概算";
                    break;
                case "2":
                    dest = "施工图预算";
                    break;
                case "3":
                case "招标工程量清单":
                    dest = "招标工程量清单";
                    break;
                case "4":
                case "招标控制价":
                    dest = "招标控制价";
                    break;
                case "5":
                    dest = "招标控制价（不含组价）";
                    break;
                case "6":
                case "投标总价":
                    dest = "投标报价";
                    break;
                case "7":
                    dest = "竣工结算";
                    break;
                default:
                    dest = "其他";
                    break;
            }
            return dest;
        }
        /// <summary>
        /// Runs the base loading first, then copies three parameter values from the ZBCS table of
        /// the first document that has one. The break stops the search there, so later documents
        /// with their own ZBCS do not override the values. If no document has ZBCS, the three
        /// fields keep whatever they already held.
        /// </summary>
        protected override void LoadCheckSetInfo()
        {
            base.LoadCheckSetInfo();
            foreach (uDataDoc doc in _SjData)
            {
                if (doc.TableExists("ZBCS"))
                {
                    uPrjInfoTbl tbl = doc.TableByName("ZBCS") as uPrjInfoTbl;
                    // These values drive later checks. _AqsgfJqfs and _GfJqfs are searched for the
                    // words 费率, 金额 or 取费证 to choose the rule, and _Jsfs is parsed as a number and
                    // compared with tax rates.
                    _AqsgfJqfs = tbl.GetValueByName("安全文明施工费计取方式");
                    _GfJqfs = tbl.GetValueByName("规费计取方式");
                    _Jsfs = tbl.GetValueByName("计税方式");
                    break;
                }
            }
        }
        /// <summary>
        /// The base checks run first, then this variant's checks in the order below. Each step
        /// looks up its check configuration by tag and passes it to one check method. The final
        /// pruning only sees results already added, so it must stay the last step.
        /// </summary>
        protected override void CheckFormatDataSpecail()
        {
            base.CheckFormatDataSpecail();
            
            uCheckTypeData checkType = _CheckSetList.GetDataByTag(11);
            // The tax-rate check always runs, but it does nothing when _Jsfs is empty.
            CheckFormatData_Jsfs(checkType);

            // The safety-fee check calls Contains on _AqsgfJqfs, which would throw on a null
            // string, so it is skipped when the parameter is empty.
            if (!string.IsNullOrEmpty(_AqsgfJqfs))
            {
                checkType = _CheckSetList.GetDataByTag(12);
                CheckFormatData_Aqwmsgf(checkType);
            }

            // For the same reason, the fee check is skipped when _GfJqfs is null or empty.
            if (!string.IsNullOrEmpty(_GfJqfs))
            {
                checkType = _CheckSetList.GetDataByTag(13);
                CheckFormatData_Gf(checkType);
            }

            checkType = _CheckSetList.GetDataByTag(3);
            CheckFormatData_Qtxmqd(checkType);

            checkType = _CheckSetList.GetDataByTag(5);
            CheckFormatData_Psclsb(checkType);

            checkType = _CheckSetList.GetDataByTag(7);
            CheckFormatData_Gcfyhz_fylbcf(checkType);

            checkType = _CheckSetList.GetDataByTag(14);
            CheckFormatData_Zbcs(checkType);

            // The amount-consistency checks under ids 904, 901 and 902 run only when the calc type
            // is 招标控制价 or 投标报价.
            if(new string[]{"招标控制价","投标报价"}.Contains(_CalcType))
            {
                checkType = _CheckSetList.GetDataByTag(9);
                CheckFormatData_Gcxmfy(checkType);
            }

            checkType = _CheckSetList.GetDataByTag(16);
            CheckFormatData_Bgsjql(checkType);

            //费用类别编码检查
            checkType = _CheckSetList.GetDataByTag(7);
            // Reuses the tag-7 configuration fetched earlier. Its findings are filed under id 705.
            CheckFormatData_Fylbbj(checkType);

            //只需保存投标报价检查的内容，其他检查直接删除
            if (_CalcType == "投标报价")
            {
                // Walks backward so that removing an item does not shift the items still to be
                // visited. Top-level results are kept only if their Tag is 1 or 9, and within
                // those only children tagged 105, 108 or 901 are kept. For example, in the list
                // [A(Tag 1), B(Tag 3)], B is removed at i = 1, then A stays and has its children
                // filtered by the inner loop.
                for(int i=_CheckResultList.Count-1;i >= 0;i--)
                {
                    uCheckResultData rec = _CheckResultList[i] as uCheckResultData;
                    if (!new int[] { 1, 9 }.Contains(rec.Tag))
                    {
                        _CheckResultList.Remove(rec);
                    }
                    else
                    {
                        // The inner loop also runs backward, for the same reason as the outer
                        // loop.
                        for (int j = rec.Childs.Count - 1; j >= 0; j--)
                        {
                            uCheckResultData rec1 = rec.Childs[j] as uCheckResultData;
                            if (!new int[] { 105, 108, 901 }.Contains(rec1.Tag))
                            {
                                rec.Childs.Remove(rec1);
                            }
                        }
                    }
                }
            }
            
        }


        /// <summary>
        /// Collects tax-rate findings under one parent, id 1101. Only documents tagged DWGC are
        /// examined.
        /// </summary>
        private void CheckFormatData_Jsfs(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = this.CheckDataExists(_CheckResultList, 1101, checkType);
            foreach(uDataDoc doc in _SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    CheckFormatData_Jsfs_Sjcf(doc, xmResult, checkType);
                }
            }
        }

        /// <summary>
        /// Only the GFB fee table is examined. A document without that table adds nothing.
        /// </summary>
        private void CheckFormatData_Jsfs_Sjcf(uDataDoc doc,uCheckResultData xmResult,uCheckTypeData checkType)
        {
            int count = 0;

            uFyDataTbl fyb = doc.TableByName("GFB") as uFyDataTbl;
            if (fyb != null)
            {
                CheckFormatData_Jsfs_Sjcf_Fyb(doc, fyb, xmResult, checkType);
                count += fyb.Cast<uFyData>().Count(x => (new string[] { "1009", "税金", "增值税", "1010", "101001" }).Contains(x.Fylb));
            }
        }

        /// <summary>
        /// Checks tax rows, meaning those whose Fylb is one of the listed codes or the names 税金 or
        /// 增值税. Each such row that has no children must have a rate Fl exactly equal to the parsed
        /// _Jsfs. Parent rows are skipped through HasChild, so only leaf rates are compared. A
        /// non-numeric _Jsfs makes double.Parse throw a FormatException.
        /// </summary>
        private void CheckFormatData_Jsfs_Sjcf_Fyb(uDataDoc doc,uFyDataTbl tbl,uCheckResultData xmResult, uCheckTypeData checkType)
        {
            int count = 0;

            foreach (uFyData rec in tbl)
            {
                if ((new string[] { "1009", "税金", "增值税", "1010", "101001" }).Contains(rec.Fylb))
                {
                    count++;
                    // Worked example: with _Jsfs "9", a leaf 增值税 row with Fl 3 is reported as
                    // "费率与参数不一致". With _Jsfs "0", the same row gets the message saying the
                    // parameter is tax-exclusive and the rate must be 0.
                    if (!string.IsNullOrEmpty(_Jsfs) && !tbl.HasChild(rec) && rec.Fl != double.Parse(_Jsfs))
                    {
                        string str = "";
                        if(double.Parse(_Jsfs) == 0 )
                            str = string.Format("评审参数设置不含税，{0}费率应填写为0",rec.Name);
                        else 
                            str = string.Format("{0}费率与参数不一致",rec.Name);
                        // The location text has the form "[document-table heading-第n个]", where n
                        // is the 1-based row position from IndexOf. The same position is passed
                        // again as the last argument.
                        uCheckResultData crData = xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Name, rec.RecID, "", str, string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName,tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                        // Marks the child with Deep 1, as every row-level finding in this class
                        // does.
                        crData.Deep = 1;
                        crData.AddMxData("费率不正确", string.Format("税金费率不为{0}",_Jsfs), 8);
                    }
                }
            }
        }

        /// <summary>
        /// Collects safety-fee findings under parent id 1202 for each DWGC document.
        /// </summary>
        private void CheckFormatData_Aqwmsgf(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = this.CheckDataExists(_CheckResultList, 1202, checkType);
            foreach (uDataDoc doc in _SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    CheckFormatData_Aqwmsgf_Aqwmsgf(doc, xmResult, checkType);
                }
            }
        }

        /// <summary>
        /// Looks only at CSB1 rows whose Fylb is one of the listed codes or 安全文明施工费. The parameter
        /// text chooses the rule. If it contains 费率, a leaf row with rate 0 is flagged. Otherwise,
        /// if it contains 金额, any matching row with Hj 0 is flagged, parent rows included.
        /// </summary>
        private void CheckFormatData_Aqwmsgf_Aqwmsgf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uQDDeDataTbl tbl = doc.TableByName("CSB1") as uQDDeDataTbl;
            if (tbl != null)
            {
                foreach (uQdDeData rec in tbl)
                {
                    if(new string[]{ "20020101", "20020102", "20020103", "20020104", "安全文明施工费" }.Contains(rec.Fylb))
                    {
                        // Because of the else-if, a row that fails the rate test is not also
                        // checked for amount. When the parameter contains both words, a row with a
                        // non-zero rate but Hj 0 still reaches the amount branch. A row with rate
                        // 0 that is a parent also falls through to the amount branch.
                        if (_AqsgfJqfs.Contains("费率") && rec.Fl == 0 && !tbl.HasChild(rec))
                        {
                            uCheckResultData crData = xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Xmmc, rec.RecID, "", string.Format("项目\"{0}\"可能存在异常，费率为{1}", rec.Xmmc,rec.Fl), string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                            crData.Deep = 1;
                            crData.AddMxData("费率未填写", "费率未填写",114);
                        }else if(_AqsgfJqfs.Contains("金额") && rec.Hj == 0)
                        {
                            uCheckResultData crData = xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Xmmc, rec.RecID, "", string.Format("项目\"{0}\"可能存在异常，金额为{1}", rec.Xmmc, rec.Hj), string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                            crData.Deep = 1;
                            crData.AddMxData("金额未填写", "金额未填写", 15);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Collects fee findings under parent id 1301 for each DWGC document.
        /// </summary>
        private void CheckFormatData_Gf(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = this.CheckDataExists(_CheckResultList, 1301, checkType);
            foreach (uDataDoc doc in _SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    CheckFormatData_Gf_Gfcf(doc, xmResult, checkType);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as the safety-fee check, but on GFB rows using Name and Je. The
        /// rate branch is also taken when the parameter contains 取费证. The category set is the same
        /// list used for 规费 in the unit summary check.
        /// </summary>
        private void CheckFormatData_Gf_Gfcf(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyDataTbl tbl = doc.TableByName("GFB") as uFyDataTbl;
            if (tbl != null)
            {
                foreach (uFyData rec in tbl)
                {
                    if (new string[] { "100801", "10080101", "10080102", "10080103", "10080104", "10080105", "100802", "规费" }.Contains(rec.Fylb))
                    {
                        if ((_GfJqfs.Contains("费率")||_GfJqfs.Contains("取费证")) && rec.Fl == 0 && !tbl.HasChild(rec))
                        {
                            uCheckResultData crData = xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Name, rec.RecID, "", string.Format("项目\"{0}\"可能存在异常，费率为{1}", rec.Name, rec.Fl), string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                            crData.Deep = 1;
                            crData.AddMxData("费率未填写", "费率未填写", 8);
                        }
                        else if (_GfJqfs.Contains("金额") && rec.Je == 0)
                        {
                            uCheckResultData crData = xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Name, rec.RecID, "", string.Format("项目\"{0}\"可能存在异常，金额为{1}", rec.Name, rec.Je), string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                            crData.Deep = 1;
                            crData.AddMxData("金额未填写", "金额未填写", 10);
                        }

                    }
                }
            }
        }


        /// <summary>
        /// For each DWGC document, runs four sub-checks. Each sub-check has its own parent id: 301,
        /// 302, 303 and 305. CheckDataExists is called again with the same id for every document,
        /// and each sub-check adds its children to whatever node that call returns.
        /// </summary>
        private void CheckFormatData_Qtxmqd(uCheckTypeData checkType)
        {
            uCheckResultData xmResult;

            foreach (uDataDoc sjDoc in _SjData)
            {
                if (sjDoc.GcTag == "DWGC")
                {
                    //暂列金额
                    xmResult = this.CheckDataExists(_CheckResultList, 301, checkType);
                    CheckFormatData_Qtxmqd_zlje(sjDoc, xmResult, checkType);

                    //专业暂估价
                    xmResult = this.CheckDataExists(_CheckResultList, 302, checkType);
                    CheckFormatData_Qtxmqd_zyzg(sjDoc, xmResult, checkType);

                    //零星项目
                    xmResult = this.CheckDataExists(_CheckResultList, 303, checkType);
                    CheckFormatData_Qtxmqd_lxxm(sjDoc, xmResult, checkType);

                    //主要材料
                    xmResult = this.CheckDataExists(_CheckResultList, 305, checkType);
                    CheckFormatData_Qtxmqd_zgcl(sjDoc, xmResult, checkType);
                }

            }
        }

        /// <summary>
        /// Flags ZLJE rows that lack a name or a unit. The message joins the missing fields with
        /// "、"; for example, a row with both empty produces "名称、单位未填写". Each missing field also
        /// gets its own detail entry.
        /// </summary>
        private void CheckFormatData_Qtxmqd_zlje(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyDataTbl tbl = doc.TableByName("ZLJE") as uFyDataTbl;
            if (tbl != null)
            {
                foreach (uFyData rec in tbl)
                {
                    if (string.IsNullOrEmpty(rec.Name) || string.IsNullOrEmpty(rec.Dw))
                    {
                        string str = "";
                        if (string.IsNullOrEmpty(rec.Name)) str += "名称";
                        // Adds the separator only when a field is already listed. This keeps a
                        // lone missing unit from being written as "、单位".
                        if (string.IsNullOrEmpty(rec.Dw)) str += string.IsNullOrEmpty(str) ? "单位" : "、单位";

                        uCheckResultData crData = xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Name, rec.RecID, "", string.Format("项目\"{0}\"可能存在异常，{1}未填写", rec.Name, str), string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                        crData.Deep = 1;
                        if (string.IsNullOrEmpty(rec.Name)) crData.AddMxData("名称未填写", "名称未填写", 3);
                        if (string.IsNullOrEmpty(rec.Dw)) crData.AddMxData("单位未填写", "单位未填写", 9);
                    }
                }
            }
        }

        /// <summary>
        /// ZYZG rows are checked for an empty name only, so the message field is always "名称".
        /// </summary>
        private void CheckFormatData_Qtxmqd_zyzg(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyDataTbl tbl = doc.TableByName("ZYZG") as uFyDataTbl;
            if (tbl != null)
            {
                foreach (uFyData rec in tbl)
                {
                    if (string.IsNullOrEmpty(rec.Name))
                    {
                        string str = "名称";
                        uCheckResultData crData = xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Name, rec.RecID, "", string.Format("项目\"{0}\"可能存在异常，{1}未填写", rec.Name, str), string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                        crData.Deep = 1;
                        crData.AddMxData("名称未填写", "名称未填写", 3);
                    }
                }
            }
        }

        /// <summary>
        /// Only LXXM rows at Deep 2 are checked, so rows at other depths are never flagged. The
        /// name and unit rules are the same as in the ZLJE check.
        /// </summary>
        private void CheckFormatData_Qtxmqd_lxxm(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uFyDataTbl tbl = doc.TableByName("LXXM") as uFyDataTbl;
            if (tbl != null)
            {
                foreach (uFyData rec in tbl)
                {
                    if (rec.Deep == 2 && (string.IsNullOrEmpty(rec.Name) || string.IsNullOrEmpty(rec.Dw)))
                    {
                        string str = "";
                        if (string.IsNullOrEmpty(rec.Name)) str += "名称";
                        if (string.IsNullOrEmpty(rec.Dw)) str += string.IsNullOrEmpty(str) ? "单位" : "、单位";

                        uCheckResultData crData = xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Name, rec.RecID, "", string.Format("项目\"{0}\"可能存在异常，{1}未填写", rec.Name, str), string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                        crData.Deep = 1;
                        if (string.IsNullOrEmpty(rec.Name)) crData.AddMxData("名称未填写", "名称未填写", 3);
                        if (string.IsNullOrEmpty(rec.Dw)) crData.AddMxData("单位未填写", "单位未填写", 9);
                    }
                }
            }
        }

        /// <summary>
        /// Only CLZGB rows at Deep 2 are checked. The condition !(name &amp;&amp; unit &amp;&amp;
        /// quantity ≠ 0) || price == 0 is true when any of the four fields is missing. Worked
        /// example: Mc "x", Dw empty, Sl 0 and Ysj 5 give the message "单位、数量未填写" and two detail
        /// entries.
        /// </summary>
        private void CheckFormatData_Qtxmqd_zgcl(uDataDoc doc, uCheckResultData xmResult, uCheckTypeData checkType)
        {
            uClDataTbl tbl = doc.TableByName("CLZGB") as uClDataTbl;
            if (tbl != null)
            {
                foreach (uClData rec in tbl)
                {
                    if(rec.Deep == 2)
                    { 

                    if (!(!string.IsNullOrEmpty(rec.Mc) && !string.IsNullOrEmpty(rec.Dw) && rec.Sl != 0) || rec.Ysj == 0)

                    {
                        string str = "";
                        if (string.IsNullOrEmpty(rec.Mc)) str += "名称";
                        if (string.IsNullOrEmpty(rec.Dw)) str += string.IsNullOrEmpty(str) ? "单位" : "、单位";
                        if (rec.Sl == 0) str += string.IsNullOrEmpty(str) ? "数量" : "、数量";
                        if (rec.Ysj == 0) str += string.IsNullOrEmpty(str) ? "单价" : "、单价";

                        uCheckResultData crData = xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Mc, rec.RecID, "", string.Format("项目\"{0}\"可能存在异常，{1}未填写", rec.Mc, str), string.Format("[{0}-{1}-第{2}个]", doc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                        crData.Deep = 1;
                        if (string.IsNullOrEmpty(rec.Mc)) crData.AddMxData("名称未填写", "名称未填写", 5);
                        if (string.IsNullOrEmpty(rec.Dw)) crData.AddMxData("单位未填写", "单位未填写", 7);
                        if (rec.Sl == 0) crData.AddMxData("数量未填写", "数量未填写", 20);
                        if (rec.Ysj == 0) crData.AddMxData("单价未填写", "单价未填写", 12);

                    }
                  }

                }
            }
        }


        /// <summary>
        /// Unlike the checks above, this examines every document that has a PSCLSBHZB table,
        /// whatever its GcTag. Each row is passed to the row check, and the parent with id 502 is
        /// fetched again for every row.
        /// </summary>
        private void CheckFormatData_Psclsb(uCheckTypeData checkType)
        {
            uCheckResultData xmResult;

            for (int i = 0; i < _SjData.Count; i++)
            {
                uDataDoc sh = _SjData[i] as uDataDoc;

                //评审材料设备汇总表
                if (sh.TableExists("PSCLSBHZB"))
                {
                    uClDataTbl tbl = sh.TableByName("PSCLSBHZB") as uClDataTbl;

                    for (int j = 0; j < tbl.Count; j++)
                    {
                        uClData rec = tbl[j] as uClData;
                        xmResult = this.CheckDataExists(_CheckResultList, 502, checkType);
                        CheckFormatData_Psclsb_nryl(rec, tbl, sh, checkType, xmResult);
                    }
                }
            }
        }

        /// <summary>
        /// A row is flagged when its name or unit is empty or its price Ysj is 0. The quantity is
        /// not part of the trigger. A zero Sl only adds a detail entry to a row already flagged for
        /// another reason.
        /// </summary>
        private void CheckFormatData_Psclsb_nryl(uClData recData, uClDataTbl tbl, uDataDoc sh, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            if (!(!string.IsNullOrEmpty(recData.Mc) && !string.IsNullOrEmpty(recData.Dw)) || recData.Ysj == 0)
            {
                string NameValue = "";
                if (string.IsNullOrEmpty(recData.Mc)) NameValue += "名称";
                if (string.IsNullOrEmpty(recData.Dw)) NameValue += string.IsNullOrEmpty(NameValue) ? "单位" : "、单位";
                if (recData.Ysj == 0) NameValue += string.IsNullOrEmpty(NameValue) ? "单价" : "、单价";

                uCheckResultData crData = xmResult.AddChildData(sh.DocName, sh.DocID, tbl.HeadName, tbl.TableName, recData.Mc, recData.RecID, "", string.Format("项目\"{0}\"可能存在异常，{1}未填写", recData.Mc, NameValue), string.Format("[{0}-{1}-第{2}个]", sh.DocName, tbl.HeadName, tbl.IndexOf(recData) + 1), (tbl.IndexOf(recData) + 1));

                crData.Deep = 1;

                if (string.IsNullOrEmpty(recData.Mc)) crData.AddMxData("名称未填写","名称未填写", 5);
                if (recData.Sl == 0) crData.AddMxData("数量未填写", "数量未填写",20);
                if (recData.Ysj == 0) crData.AddMxData("单价未填写", "单价未填写",12);

            }
        }

        /// <summary>
        /// Scans the ZBCS table of every document that has one, not only the first. Each named
        /// parameter whose value is empty or the text "0" gets a child finding. The child has empty
        /// location fields and carries only the message and a hint.
        /// </summary>
        private void CheckFormatData_Zbcs(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = this.CheckDataExists(_CheckResultList, 1401, checkType);
            for(int i=0;i < _SjData.Count;i++)
            {
                uDataDoc sjDoc = _SjData[i] as uDataDoc;

                if (sjDoc.TableExists("ZBCS"))
                {
                    uPrjInfoTbl tbl = sjDoc.TableByName("ZBCS") as uPrjInfoTbl;
                    foreach (uPrjInfoData rec in tbl)
                    {
                        if (!string.IsNullOrEmpty(rec.Mc) && (string.IsNullOrEmpty(rec.DValue) || rec.DValue == "0"))
                        {
                            uCheckResultData crData = xmResult.AddChildData("", "", "", "", "", "", "", string.Format("参数\"{0}\"未设置",rec.Mc), "请核对是否需要对该参数描述");
                            crData.Deep = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs two table checks per DWGC document, filing GFB parent-versus-detail mismatches
        /// under 904 and unit summary mismatches under 901. It then runs one project-level
        /// comparison under 902. _SjData must hold at least one document, because index 0 is read
        /// as the root.
        /// </summary>
        private void CheckFormatData_Gcxmfy(uCheckTypeData checkType)
        {
            uCheckResultData clearResult = this.CheckDataExists(_CheckResultList, 904, checkType);
            uCheckResultData xmResult = this.CheckDataExists(_CheckResultList, 901, checkType);
            foreach (uDataDoc doc in _SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    //规费费用明细表合计
                    CheckFormatData_Gcxmfy_Gfsjmxhz(doc, checkType, clearResult);
                    //单位工程汇总
                    CheckFormatData_Gcxmfy_Dwgcfy(doc, checkType, xmResult);
                }
            }
            //单项工程费用汇总
            xmResult = this.CheckDataExists(_CheckResultList, 902, checkType);
            uDataDoc ZgcDoc = _SjData[0] as uDataDoc;
            // The project-level comparison runs only when the first document is tagged ZGC.
            if (ZgcDoc.GcTag == "ZGC")
            {
                CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc(ZgcDoc, checkType, xmResult);
            }
        }

        private void CheckFormatData_Gcxmfy_Gfsjmxhz(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            uFyDataTbl tbl = doc.TableByName("GFB") as uFyDataTbl;
            if (tbl != null)
            {
                // Each slot holds the running leaf total for parents at that depth. Rows must
                // therefore have Deep from 1 to 14, or the indexing below goes out of range. Slot
                // 0 is never filled, because leaves add to depths 1 and above only.
                double[] TotalValue = new double[15];
                TotalValue[0] = 0;
                // The table is walked bottom-up so every detail row is seen before the parent
                // above it. A leaf adds its amount to the running totals for every depth above its
                // own, from 1 to Deep-1. A parent is then compared with the total held at its own
                // depth. For example, rows in order parent(Deep 1), leaf(Deep 2, 10), leaf(Deep 2,
                // 5) give TotalValue[1] = 5 + 10 = 15 when the parent is reached, so a parent
                // amount of 15 passes. A leaf at Deep 1 adds to nothing.
                for (int i = tbl.Count - 1; i >= 0; i--)
                {
                    uFyData rec = tbl[i] as uFyData;
                    if (!tbl.HasChild(rec))
                    {
                        for (int dp = rec.Deep - 1; dp > 0; dp--)
                            TotalValue[dp] += rec.Je;
                    }
                    else
                    {
                        // A parent row whose Je differs from the collected detail total by 0.01 or
                        // more is reported. The message shows both values.
                        if (Math.Abs(rec.Je - TotalValue[rec.Deep]) >= 0.01)
                            xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, rec.Name, rec.RecID, "", string.Format("[{0}]金额({1})不等于明细合计金额{2}", rec.Name, rec.Je, TotalValue[rec.Deep]), string.Format("{0}-{1}", doc.DocName, tbl.HeadName), tbl.IndexOf(rec) + 1);
                    }
                    // Clears the totals at the current row's depth and every deeper one. This way,
                    // a parent that has just been compared does not pass its total on to the next
                    // sibling parent at the same depth. For example, after a Deep 1 parent is
                    // checked, slots 1 to 14 restart from 0.
                    for (int dp = rec.Deep; dp < 15; dp++) TotalValue[dp] = 0.0;
                }
            }
        }

        /// <summary>
        /// Checks that selected rows of the unit summary table FYB equal the totals of their detail
        /// tables. Three local helpers compute the totals. Each block finds the first FYB row whose
        /// Fylb is in a name-or-code set, builds the expected sum, and passes both to check. A
        /// block is skipped when no FYB row matches its set.
        /// </summary>
        private void CheckFormatData_Gcxmfy_Dwgcfy(uDataDoc doc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            // Totals a table as follows. For bill rows, it sums Hj of qd-type rows that have no
            // qd-type child. For fee rows, it sums Je of leaf rows not named "合计". An absent table
            // counts as 0. Worked example: a qd parent of 300 with qd children of 100 and 200 adds
            // only 100 + 200 = 300, not 600.
            Func<string,double> GetHjQdJe = (tblname) =>
            {
                double envalue = 0;
                uTblBase tbl = doc.TableByName(tblname);
                if (tbl == null) return 0;
                foreach (uRecBase rec in tbl)
                {
                    if (rec is uQdDeData)
                    {
                        if (!(tbl as uQDDeDataTbl).HasQdChild((rec as uQdDeData), _Qdtype.Qdtype_qd) && (rec as uQdDeData).Qdtype == (int)_Qdtype.Qdtype_qd)
                            envalue += (rec as uQdDeData).Hj;
                    }
                    else
                    {
                        if (!tbl.HasChild(rec))
                        {
                            if (rec is uFyData)
                            {
                                if((rec as uFyData).Name != "合计")
                                envalue += (rec as uFyData).Je;
                            }
                        }
                    }
                }
                return envalue;
            };

            // Like GetHjQdJe, but it counts only leaf rows whose Fylb is in the given set. Both
            // bill rows of qd type and fee rows are counted. Summing leaves only keeps a parent
            // category and its child categories from being counted twice.
            Func<string, string[], double> GetHjFyQdJe = (tblname,fylbs) =>
            {
                double envalue = 0;
                uTblBase tbl = doc.TableByName(tblname);
                if (tbl == null) return 0;
                foreach (uRecBase rec in tbl)
                {
                    if (!tbl.HasChild(rec))
                    {
                        if (rec is uQdDeData)
                        {
                            if ((rec as uQdDeData).Qdtype == (int)_Qdtype.Qdtype_qd && fylbs.Contains((rec as uQdDeData).Fylb))
                                envalue += (rec as uQdDeData).Hj;
                        }

                        else if(rec is uFyData)
                        {
                            if (fylbs.Contains((rec as uFyData).Fylb))
                                envalue += (rec as uFyData).Je;
                        }
                    }
                }
                return envalue;
            };

            // Reports whether any row of the table has a Fylb in the set, and returns false for an
            // absent table. The Cast to uFyData expects fee records; in this method it is applied
            // only to GFB.
            Func<string, string[], bool> CheckHasFylb = (tblname,fylbs) =>
            {
                bool envalue = false;
                uTblBase tbl = doc.TableByName(tblname);
                if (tbl == null) return envalue;
                envalue = tbl.Cast<uFyData>().FirstOrDefault(x => fylbs.Contains(x.Fylb)) != null;
                return envalue;
            };

            // The FYB table is read once and used both for the row lookups and for the location
            // text of every finding.
            uFyDataTbl fyb = doc.TableByName("FYB") as uFyDataTbl;
            // A mismatch is reported when the absolute difference is 0.01 or more. For example, Je
            // 100.00 against a sum of 99.995 differs by 0.005 and passes, while 99.99 differs by
            // 0.01 and is reported.
            Action<uFyData,double,string> check = (rec,sum,sm) =>
            {
                if (Math.Abs(rec.Je - sum) >= 0.01)
                    xmResult.AddChildData(doc.DocName, doc.DocID, fyb.HeadName, fyb.TableName, rec.Name, rec.RecID, "",sm, string.Format("{0}-{1}", doc.DocName, fyb.HeadName), fyb.IndexOf(rec) + 1);
            };
            uFyData fdfxqdqdj = null;
            string[] afylbs = new string[] { "分部分项及单价措施清单","100204" };
            // Only the first matching row is compared, so a second FYB row with the same category
            // is not checked.
            fdfxqdqdj = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            if(fdfxqdqdj != null)
            {
                double jjbHj = GetHjQdJe("JJB");
                double csb2Hj = GetHjQdJe("CSB2");
                // Worked example: JJB totalling 800 and CSB2 totalling 200 give an expected 1000
                // for the combined row.
                double sum = jjbHj + csb2Hj;
                check(fdfxqdqdj,sum,string.Format("单位工程费汇总表分部分项及单价措施金额({0})≠分部分项清单({1})+单价措施清单({2})",fdfxqdqdj.Je,jjbHj,csb2Hj));
            }

            uFyData fdfxqdqd = null;
            afylbs = new string[] { "分部分项清单", "100201" };
            fdfxqdqd = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            if(fdfxqdqd != null)
            {
                double jjbHj = GetHjQdJe("JJB");
                check(fdfxqdqd, jjbHj, string.Format("单位工程费汇总表分部分项清单金额({0})≠分部分项清单({1})", fdfxqdqd.Je, jjbHj));
            }


            uFyData cscqd = null;
            afylbs = new string[] { "措施项目清单", "100202" };
            cscqd = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            if(cscqd != null)
            {
                double csb1Hj = GetHjQdJe("CSB1");
                double csb2Hj = GetHjQdJe("CSB2");
                double sum = csb1Hj + csb2Hj;
                check(cscqd, sum, string.Format("单位工程费汇总表措施清单金额({0})≠总价措施清单({1}+单价措施清单({2})", cscqd.Je, csb1Hj, csb2Hj));
            }

            uFyData djcscqd = null;
            afylbs = new string[] { "单价措施清单", "100203" };
            djcscqd = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            if(djcscqd != null)
            {
                double csb2Hj = GetHjQdJe("CSB2");
                check(djcscqd, csb2Hj, string.Format("单位工程费汇总表单价措施清单金额({0})≠单价措施清单({1})", djcscqd.Je, csb2Hj));
            }

            uFyData zjcscqd = null;
            afylbs = new string[] {"总价措施清单","2001"};
            zjcscqd = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            if(zjcscqd != null)
            {
                double csb1Hj = GetHjQdJe("CSB1");
                check(zjcscqd, csb1Hj, string.Format("单位工程费汇总表总价措施清单金额({0})≠总价措施清单({1})", zjcscqd.Je, csb1Hj));
            }

            uFyData aqwmsgf = null;
            afylbs = new string[] { "安全文明施工费","安全文明施工", "200201" };
            aqwmsgf = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            if(aqwmsgf != null)
            {
                // The detail side uses a wider set that adds the sub-codes. This lets CSB1 items
                // filed under the subdivisions count toward the safety fee, while leaf-only
                // summing avoids double counting.
                afylbs = new string[] {"安全文明施工费","安全文明施工", "200201","20020101","20020102","20020103","20020104" };
                double aqwmsgfHj = GetHjFyQdJe("CSB1",afylbs);
                check(aqwmsgf, aqwmsgfHj, string.Format("单位工程费汇总表安全文明施工费({0})≠安全文明施工费({1})", aqwmsgf.Je, aqwmsgfHj));
            }

            uFyData zlje = null;
            afylbs = new string[] { "暂列金额", "3002" };
            zlje = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            if(zlje != null)
            {
                double zljeHj = GetHjQdJe("ZLJE");
                check(zlje, zljeHj, string.Format("单位工程费汇总表暂列金额({0})≠暂列金额明细({1})", zlje.Je, zljeHj));
            }

            uFyData zygcdgj = null;
            afylbs = new string[] { "专业工程暂估价", "300301" };
            zygcdgj = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            if(zygcdgj != null)
            {
                double zyzgHj = GetHjQdJe("ZYZG");
                check(zygcdgj, zyzgHj, string.Format("单位工程费汇总表专业工程暂估价({0})≠专业工程暂估价明细({1})", zygcdgj.Je, zyzgHj));
            }

            uFyData jrg = null;
            afylbs = new string[] { "计日工", "3004" };
            jrg = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            if (jrg != null)
            {
                double lxxmHj = GetHjQdJe("LXXM");
                check(jrg, lxxmHj, string.Format("单位工程费汇总表计日工({0})≠计日工明细({1})", jrg.Je, lxxmHj));
            }

            uFyData gf = null;
            afylbs = new string[] { "100801", "10080101", "10080102", "10080103", "10080104", "10080105", "100802", "规费" };
            gf = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            // The extra CheckHasFylb test skips this comparison when GFB has no 规费 rows at all.
            // Without it, the detail total would be 0 and any non-zero FYB amount would be
            // reported.
            if(gf != null && CheckHasFylb("GFB",afylbs))
            {
                double gfHj = GetHjFyQdJe("GFB", afylbs);
                check(gf, gfHj, string.Format("单位工程费汇总表规费({0})≠规费明细({1})", gf.Je, gfHj));
            }

            uFyData zzs = null;
            afylbs = new string[] { "增值税","101001" };
            zzs = fyb.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && afylbs.Contains(x.Fylb));
            // The GFB side accepts 其他税金 as well as the two names used to find the FYB row. Both
            // the guard and the total use that wider set.
            if(zzs != null && CheckHasFylb("GFB",new string[]{ "增值税","其他税金", "101001" }))
            {
                double zzsHj = GetHjFyQdJe("GFB", new string[]{ "增值税","其他税金", "101001" });
                check(zzs,zzsHj,string.Format("单位工程费汇总表增值税({0})≠增值税明细({1})",zzs.Je,zzsHj));
            }
        }

        /// <summary>
        /// Sums fourteen amounts over the documents exactly one level below the root, then compares
        /// each sum with the same-named row of the root's GCHZB table. A DXGC child with GCHZB
        /// contributes its named rows. A DWGC child with FYB contributes values rebuilt from its
        /// own tables and extension values. Children that fit neither case add nothing.
        /// </summary>
        private void CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc(uDataDoc ZgcDoc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            double[] TotalValue = new double[14];
            // Starts at 1 because index 0 is the root document being checked.
            for (int i = 1; i < _SjData.Count; i++)
            {
                uDataDoc rec = _SjData[i] as uDataDoc;
                if (ZgcDoc.Deep + 1 == rec.Deep)
                {
                    if (rec.TableExists("GCHZB") && rec.GcTag == "DXGC")
                    {
                        TotalValue[0] += GetFybJeByName(rec, "GCHZB", "工程费合计");
                        TotalValue[1] += GetFybJeByName(rec, "GCHZB", "分部分项清单合计");
                        TotalValue[2] += GetFybJeByName(rec, "GCHZB", "单价措施项目合计");
                        TotalValue[3] += GetFybJeByName(rec, "GCHZB", "总价措施项目合计");
                        TotalValue[4] += GetFybJeByName(rec, "GCHZB", "其中安全文明施工费合计");
                        TotalValue[5] += GetFybJeByName(rec, "GCHZB", "其他项目清单合计");
                        TotalValue[6] += GetFybJeByName(rec, "GCHZB", "其中暂列金额合计");
                        TotalValue[7] += GetFybJeByName(rec, "GCHZB", "其中专业工程暂估价合计");
                        TotalValue[8] += GetFybJeByName(rec, "GCHZB", "其中计日工合计");
                        TotalValue[9] += GetFybJeByName(rec, "GCHZB", "其中总承包服务费合计");
                        TotalValue[10] += GetFybJeByName(rec, "GCHZB", "规费合计");
                        TotalValue[11] += GetFybJeByName(rec, "GCHZB", "税金合计");
                        TotalValue[12] += GetFybJeByName(rec, "GCHZB", "创优质工程奖补偿奖励费");
                        TotalValue[13] += GetFybJeByName(rec, "GCHZB", "评标价");
                    }
                    else if (rec.TableExists("FYB") && rec.GcTag == "DWGC")
                    {
                        TotalValue[0] += GetFybJeByFylb(rec, "FYB", "1001");
                        TotalValue[1] += GetFybJeByTblHj(rec, "JJB");
                        TotalValue[2] += GetFybJeByTblHj(rec, "CSB2");
                        TotalValue[3] += GetFybJeByTblHj(rec, "CSB1");
                        TotalValue[4] += GetFybJeByTblHjAttr(rec, "CSB1", "安全文明施工费");
                        TotalValue[5] += GetFybJeByFylb(rec, "FYB", "3001");
                        TotalValue[6] += GetFybJeByTblHj(rec, "ZLJE");
                        TotalValue[7] += GetFybJeByTblHj(rec, "ZYZG");
                        TotalValue[8] += GetFybJeByTblHj(rec, "LXXM");
                        TotalValue[9] += GetFybJeByTblHj(rec, "ZCBFWF");
                        TotalValue[10] += GetFybJeByTblHjAttr(rec, "GFB", "规费合计");
                        TotalValue[11] += GetFybJeByTblHjAttr(rec, "GFB", "税金合计");
                        TotalValue[12] += GetFybJeByFylb(rec, "FYB", "100104");
                        // The 评标价 of a unit is its 1001 amount minus the 100104 amount, the CSB1
                        // safety-fee value, the ZYZG and ZLJE totals, and the GFB 规费合计 value.
                        // Worked example: 1000 − 20 − 30 − 50 − 40 − 60 = 800.
                        TotalValue[13] += GetFybJeByFylb(rec, "FYB", "1001") - GetFybJeByFylb(rec, "FYB", "100104") - GetFybJeByTblHjAttr(rec, "CSB1", "安全文明施工费") - GetFybJeByTblHj(rec, "ZYZG") - GetFybJeByTblHj(rec, "ZLJE") - GetFybJeByTblHjAttr(rec, "GFB", "规费合计");
                    }
                }
            }
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[0], "工程费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[1], "分部分项清单合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[2], "单价措施项目合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[3], "总价措施项目合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[4], "其中安全文明施工费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[5], "其他项目清单合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[6], "其中暂列金额合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[7], "其中专业工程暂估价合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[8], "其中计日工合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[9], "其中总承包服务费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[10], "规费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[11], "税金合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[12], "创优质工程奖补偿奖励费");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(ZgcDoc, xmResult, TotalValue[13], "评标价");
        }

        /// <summary>
        /// Compares a rebuilt sum with the GCHZB row named Name in the given document. A missing
        /// row reads as 0. This comparison uses a strict greater-than, so a difference of exactly
        /// 0.01 is not reported here, unlike the other checks. The result child is built directly
        /// and filled through SetCheckResultData from a string array. The array includes both
        /// amounts and a label chosen by GcTag: DXGC gives 单项工程, and any other tag gives 工程总项目.
        /// </summary>
        private void CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(uDataDoc doc, uCheckResultData xmResult, double Hzje, string Name)
        {
            double zje = GetFybJeByName(doc, "GCHZB", Name);
            if (Math.Abs(Hzje - zje) > 0.01)
            {
                uCheckResultData crData = new uCheckResultData();
                crData.Deep = 1;
                xmResult.Childs.Add(crData);
                string fydw = doc.GcTag == "DXGC" ? "单项工程" : "工程总项目";
                _CheckSetList.SetCheckResultData(crData, new string[] { doc.DocName, doc.DocID, "", "", "", "", "", fydw + "(" + doc.DocName + ")" + Name + "金额≠单项工程" + Name + "汇总", string.Format("[" + fydw + "(" + doc.DocName + ")" + Name + "金额={0}，单项工程" + Name + "汇总={1}]", zje, Hzje), "-1", "-1" });
            }
        }

        /// <summary>
        /// Sums thirteen amounts, without 评标价, over DWGC documents that have an FYB table, scanning
        /// from index 1. The loop stops at the first document that is not such a unit and whose
        /// Deep is at or above DxDoc's. The sums are then compared with DxDoc's GCHZB rows through
        /// the same result method.
        /// </summary>
        private void CheckFormatData_Gcxmfy_xmfyhz_DxDwGc(uDataDoc DxDoc, uCheckTypeData checkType, uCheckResultData xmResult)
        {
            double[] TotalValue = new double[13];
            for (int i = 1; i < _SjData.Count; i++)
            {
                uDataDoc rec = _SjData[i] as uDataDoc;
                if (rec.TableExists("FYB") && rec.GcTag == "DWGC")
                {
                    TotalValue[0] += GetFybJeByFylb(rec, "FYB", "1001");
                    TotalValue[1] += GetFybJeByTblHj(rec, "JJB");
                    TotalValue[2] += GetFybJeByTblHj(rec, "CSB2");
                    TotalValue[3] += GetFybJeByTblHj(rec, "CSB1");
                    TotalValue[4] += GetFybJeByTblHjAttr(rec, "CSB1", "安全文明施工费");
                    TotalValue[5] += GetFybJeByFylb(rec, "FYB", "3001");
                    TotalValue[6] += GetFybJeByTblHj(rec, "ZLJE");
                    TotalValue[7] += GetFybJeByTblHj(rec, "ZYZG");
                    TotalValue[8] += GetFybJeByTblHj(rec, "LXXM");
                    TotalValue[9] += GetFybJeByTblHj(rec, "ZCBFWF");
                    TotalValue[10] += GetFybJeByTblHjAttr(rec, "GFB", "规费合计");
                    TotalValue[11] += GetFybJeByTblHjAttr(rec, "GFB", "税金合计");
                    TotalValue[12] += GetFybJeByFylb(rec, "FYB", "100104");
                }
                else if (rec.Deep <= DxDoc.Deep)
                    break;
            }
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[0], "工程费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[1], "分部分项清单合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[2], "单价措施项目合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[3], "总价措施项目合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[4], "其中安全文明施工费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[5], "其他项目清单合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[6], "其中暂列金额合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[7], "其中专业工程暂估价合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[8], "其中计日工合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[9], "其中总承包服务费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[10], "规费合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[11], "税金合计");
            CheckFormatData_Gcxmfy_xmfyhz_ZgcDxGc_CheckResult(DxDoc, xmResult, TotalValue[12], "创优质工程奖补偿奖励费");
        }

        /// <summary>
        /// Returns Je of the first row whose Fylb equals the code exactly. It returns 0 when the
        /// table is absent or not a fee table, or when no row matches.
        /// </summary>
        private double GetFybJeByFylb(uDataDoc doc, string TblName, string Fylb)
        {
            uFyDataTbl tbl = doc.TableByName(TblName) as uFyDataTbl;
            if (tbl == null) return 0;
            uFyData rec = tbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == Fylb);
            if (rec != null) return rec.Je;
            return 0;
        }

        /// <summary>
        /// This returns the table's own total, or 0 when the table is absent. The bill tables (JJB,
        /// CSB1, CSB2) are uQDDeDataTbl; both kinds keep their own Hj.
        /// </summary>
        private double GetFybJeByTblHj(uDataDoc doc, string TblName)
        {
            // The bill-table type is tried first. A table of neither type yields 0.
            uQDDeDataTbl qdTbl = doc.TableByName(TblName) as uQDDeDataTbl;
            if (qdTbl != null) return qdTbl.Hj;
            uFyDataTbl tbl = doc.TableByName(TblName) as uFyDataTbl;
            if (tbl != null) return tbl.Hj;
            return 0;
        }

        /// <summary>
        /// This reads a named extension value of the table. It returns 0 when the table or value is
        /// absent, empty or not numeric.
        /// </summary>
        private double GetFybJeByTblHjAttr(uDataDoc doc, string TblName, string AttrName)
        {
            uBaseDataList tbl = doc.TableByName(TblName) as uBaseDataList;
            if (tbl != null)
            {
                // Only the first extension entry with the matching Mc is read. Its text value is
                // parsed, and unparsable text counts as 0.
                uDynCellData rec = tbl.Exts.Cast<uDynCellData>().FirstOrDefault(x => x.Mc == AttrName);
                if (rec != null) return double.TryParse(rec.Value, out double value) ? value : 0;
                return 0;
            }
            return 0;
        }


        /// <summary>
        /// Returns Je of the first row whose Name matches exactly, or 0. A missing row and a zero
        /// amount therefore look the same to callers.
        /// </summary>
        private double GetFybJeByName(uDataDoc doc, string TblName,string name)
        {
            uFyDataTbl tbl = doc.TableByName(TblName) as uFyDataTbl;
            if (tbl == null) return 0;
            uFyData rec = tbl.Cast<uFyData>().FirstOrDefault(x => x.Name == name);
            if (rec != null) return rec.Je;
            return 0;
        }

        /// <summary>
        /// Flags each row of the root document's GCHZB table that has a name and a zero Je, filing
        /// it under parent id 1501 with a 金额缺漏 detail.
        /// </summary>
        private void CheckFormatData_Gcxmfy_xmfyhz_Fyql(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = this.CheckDataExists(_CheckResultList, 1501, checkType);
            uDataDoc sjDoc = _SjData[0] as uDataDoc;
            uFyDataTbl tbl = sjDoc.TableByName("GCHZB") as uFyDataTbl;
            if (tbl != null)
            {
                foreach (uFyData rec in tbl)
                {
                    if (!string.IsNullOrEmpty(rec.Name) && rec.Je == 0)
                    {
                        uCheckResultData crData = xmResult.AddChildData(sjDoc.DocName, sjDoc.DocID, tbl.HeadName, tbl.TableName, rec.Name, rec.RecID, "", string.Format("\"{0}\"金额缺漏", rec.Name), string.Format("[{0}-{1}-第{2}个]", sjDoc.DocName, tbl.HeadName, tbl.IndexOf(rec) + 1), (tbl.IndexOf(rec) + 1));
                        crData.Deep = 1;
                        crData.AddMxData("金额缺漏", "金额缺漏",10);
                    }
                }
            }
        }

        /// <summary>
        /// For each DWGC document, reports each of JJB, CSB1, CSB2 and CLB that exists but has no
        /// rows. An absent table is not reported. The location text joins the parent document's
        /// name with the unit's name, using ParentDoc.
        /// </summary>
        private void CheckFormatData_Bgsjql(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = this.CheckDataExists(_CheckResultList, 1601, checkType);
            foreach (uDataDoc doc in _SjData)
            {
                if (doc.GcTag == "DWGC")
                {
                    uDataDoc pdoc = _SjData.ParentDoc(doc);
                    uTblBase tbl = doc.TableByName("JJB");
                    if (tbl != null && tbl.Count == 0)
                        xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, "", "", "", string.Format("{0}没有数据",tbl.HeadName), string.Format("{0}-{1}",pdoc.DocName,doc.DocName));
                    tbl = doc.TableByName("CSB1");
                    if (tbl != null && tbl.Count == 0)
                        xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, "", "", "", string.Format("{0}没有数据", tbl.HeadName), string.Format("{0}-{1}", pdoc.DocName, doc.DocName));
                    tbl = doc.TableByName("CSB2");
                    if (tbl != null && tbl.Count == 0)
                        xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, "", "", "", string.Format("{0}没有数据", tbl.HeadName), string.Format("{0}-{1}", pdoc.DocName, doc.DocName));
                    tbl = doc.TableByName("CLB");
                    if (tbl != null && tbl.Count == 0)
                        xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, "", "", "", string.Format("{0}没有数据", tbl.HeadName), string.Format("{0}-{1}", pdoc.DocName, doc.DocName));
                }
            }
        }


        private void CheckFormatData_Fylbbj(uCheckTypeData checkType)
        {
            uCheckResultData xmResult = this.CheckDataExists(_CheckResultList, 705, checkType);
            // Reads seven category strings from attributes of the settings XML root. GetAttribute
            // returns an empty string for an attribute that is not present, and the empty-string
            // tests below then skip that category.
            string safeFylb = _setXml.DocumentElement.GetAttribute("安全文明施工费类别编码");
            string zlFylb = _setXml.DocumentElement.GetAttribute("暂列金额类别编码");
            string zyzgFylb = _setXml.DocumentElement.GetAttribute("专业工程暂估价类别编码");
            string jrgFylb = _setXml.DocumentElement.GetAttribute("计日工类别编码");
            string gfFylb = _setXml.DocumentElement.GetAttribute("规费类别编码");
            string zzsFylb = _setXml.DocumentElement.GetAttribute("增值税类别编码");
            string dwgctotalFylb = _setXml.DocumentElement.GetAttribute("单位工程总价类别编码");

            Action<uDataDoc, string,string,string> func = null;
            // codes is a string here, so Contains is a substring test against the attribute text.
            // For example, with codes "3002,暂列金额", a row whose Fylb is "3002" matches. When no row
            // with a non-empty Fylb matches, the table gets one finding saying the category is not
            // assigned.
            func = (doc, tblname, codes,name) =>
            {
                uFyDataTbl tbl = doc.TableByName(tblname) as uFyDataTbl;
                if (tbl != null)
                {
                    uFyData rec = tbl.Cast<uFyData>().FirstOrDefault(x => !string.IsNullOrEmpty(x.Fylb) && codes.Contains(x.Fylb));
                    if (rec == null)
                    {
                        xmResult.AddChildData(doc.DocName, doc.DocID, tbl.HeadName, tbl.TableName, "", "", "", string.Format("{0}未指定{1}类别", tbl.HeadName, name), string.Format("{0}-{1},请确认并设置", doc.DocName, tbl.HeadName));
                    }
                }
            };
            // Every document with an FYB table is checked, whatever its GcTag. FYB is tested for
            // all seven categories, and GFB only for the 规费 category.
            foreach (uDataDoc doc in _SjData)
            {
                if (doc.TableExists("FYB"))
                {
                    if (!string.IsNullOrEmpty(safeFylb)) func(doc, "FYB", safeFylb,"安全文明施工费");
                    if (!string.IsNullOrEmpty(zlFylb)) func(doc, "FYB", zlFylb,"暂列金额");
                    if (!string.IsNullOrEmpty(zyzgFylb)) func(doc, "FYB", zyzgFylb,"专业工程暂估价");
                    if (!string.IsNullOrEmpty(jrgFylb)) func(doc, "FYB", jrgFylb,"计日工");
                    if (!string.IsNullOrEmpty(gfFylb)) func(doc, "FYB", gfFylb,"规费");
                    if (!string.IsNullOrEmpty(zzsFylb)) func(doc, "FYB", zzsFylb,"增值税");
                    if (!string.IsNullOrEmpty(dwgctotalFylb)) func(doc, "FYB", dwgctotalFylb,"单位工程总价");
                }
                if (doc.TableExists("GFB"))
                {
                    if (!string.IsNullOrEmpty(gfFylb)) func(doc, "GFB", gfFylb,"规费");
                }
            }
        }
       
    }
}
