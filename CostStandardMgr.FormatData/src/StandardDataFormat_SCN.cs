/*
 * Reads a zip package whose "Project" entry holds 建设项目 XML and turns it into a uSjDataDoc. The
 * result is one project uDataDoc, plus one uDataDoc for each 单项工程 and 单位工程 found under 工程数据结构,
 * each filled with typed tables in its Childs. FormatStandardFile owns the ZipStorageFile and
 * keeps it open for the whole walk, because the 单项工程 and 单位工程 handlers load further XML entries
 * from the same package by their 文件名称 attribute. Nesting is carried by Deep numbers, taken from
 * the parent plus one or from dots in a 排序号. Optional sections are skipped when their element is
 * absent.
 */
using System;
using System.Xml;
using PengeSoft.Storage;
using System.IO;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// StandardDataFormatBase subclass whose methods read XML nodes and fill model objects. The one
    /// field declared here, reg, is shared by the three 工程规模 parsers.
    /// </summary>
    public class StandardDataFormat_SCN : StandardDataFormatBase
    {
        /// <summary>
        /// Returns null when fn does not exist, and also when the Project XML has no 建设项目 element.
        /// It throws when the package has no Project entry.
        /// </summary>
        public override uSjDataDoc FormatStandardFile(string fn, int option)
        {
            // InitOption is called before any file access, so it runs even when fn is missing and
            // null is returned.
            base.InitOption(option);
            uSjDataDoc sjDoc = null;
            if (File.Exists(fn))
            {
                // PrjID comes from fn through GetMD5HashFromFile, computed before the zip is
                // opened, rather than from any id inside the XML.
                string md5 = GetMD5HashFromFile(fn);

                ZipStorageFile stg = new ZipStorageFile();
                // Everything after Open sits inside try, so the finally block closes and disposes
                // the storage whether parsing succeeds, yields null or throws, including the
                // exception for a missing Project entry.
                try
                {
                    stg.Open(fn, StorageFileMode.ReadOnly);
                    // Project is the fixed entry name of the main XML in the package; every other
                    // entry is reached later through 文件名称 attributes.
                    string mainXMLFile = "Project";
                    if (stg.ElementExists(mainXMLFile))
                    {
                        Stream topStm = stg.OpenStream(mainXMLFile, StorageFileMode.ReadOnly);
                        XmlDocument xmlDoc = new XmlDocument();
                        xmlDoc.Load(topStm);
                        // The XPath //建设项目 searches the whole document, so the first 建设项目 element
                        // at any depth is used, not only a root element of that name. When there
                        // is none, sjDoc stays null and null is returned without an error.
                        XmlNode topNode_beian = xmlDoc.SelectSingleNode("//建设项目");

                        if (topNode_beian != null)
                        {
                            sjDoc = new uSjDataDoc();
                            sjDoc.PrjID = md5;
                            // AreaCode is set to this fixed value for every file read by this
                            // class; nothing in the XML changes it.
                            sjDoc.AreaCode = "510000";
                            // stg is passed down so the nested 单项工程 and 单位工程 handlers can open
                            // their entries. This call must finish before the finally block closes
                            // the storage.
                            this.FormatMainXml((XmlElement)topNode_beian, sjDoc, stg);
                            // ReformParent runs once, after the recursive walk has added every
                            // uDataDoc, so it works on the complete list with its final Deep
                            // values.
                            sjDoc.ReformParent();
                        }
                    }
                    else
                    {
                        // A package without a Project entry aborts with an exception instead of
                        // returning null. The finally block still closes stg.
                        throw new Exception("缺少文件" + mainXMLFile);
                    }
                }
                finally
                {
                    stg.Close();
                    stg.Dispose();
                    stg = null;
                }
            }
            return sjDoc;
        } 

        /// <summary>
        /// Builds the project uDataDoc at Deep 1 with GcTag ZGC and adds it to sjDoc first.
        /// Sections are then read in a fixed order that does not follow the XML order. 工程总信息 must
        /// come before 系统信息, because FormatXtxxXml looks up the GCZXX table that FormatGczxxXml
        /// creates. The 工程数据结构 walk runs last, so the project doc precedes every 单项工程 and 单位工程 doc
        /// in sjDoc.
        /// </summary>
        private void FormatMainXml(XmlElement xmNode, uSjDataDoc sjDoc, ZipStorageFile stg)
        {
            // 项目
            uDataDoc pDoc = new uDataDoc();
            pDoc.DocName = xmNode.GetAttribute("项目名称");
            pDoc.Deep = 1;
            pDoc.GcTag = "ZGC";
            sjDoc.Add(pDoc);

            // FormatSjDocData fills the sjDoc header from the same root element and copies the
            // name and the parsed scale onto pDoc.
            this.FormatSjDocData(xmNode, sjDoc, pDoc);

            #region   工程总信息

            XmlNode gczxxNode = xmNode.SelectSingleNode("工程总信息");
            if (gczxxNode != null)
            {
                this.FormatGczxxXml((XmlElement)gczxxNode, pDoc);
            }

            #endregion

            #region   工程系统信息

            // 系统信息 rows are appended to the GCZXX table already on pDoc when one exists, so they
            // follow the 工程总信息 rows in that table.
            XmlNode xtxxNode = xmNode.SelectSingleNode("系统信息");
            if (xtxxNode != null)
                this.FormatXtxxXml((XmlElement)xtxxNode, pDoc);


            #endregion 

            #region   编制说明

            XmlNode bzsmNode = xmNode.SelectSingleNode("编制说明");
            if (bzsmNode != null)
            {
                // A 编制说明 without a 内容 attribute leaves the description empty.
                sjDoc.Bzsm = ((XmlElement)bzsmNode).GetAttribute("内容");
            }
            #endregion 

            #region  定额综合单价计算程序

            // The unit price program table is attached to the project doc only, not to each 单位工程
            // doc.
            XmlNode zhdjjsbNode = xmNode.SelectSingleNode("定额综合单价计算程序");
            if (zhdjjsbNode != null)
                this.FormatZhdjjsbXml((XmlElement)zhdjjsbNode, pDoc); 
            #endregion 

            #region   工程造价汇总

            // 工程造价汇总 gives a GCHZB table on the project doc; 单项工程 docs get their own GCHZB table
            // from FormatDxGchzXml.
            XmlNode gczjhzNode = xmNode.SelectSingleNode("工程造价汇总");
            if (gczjhzNode != null)
                this.FormatGczjhzXml((XmlElement)gczjhzNode, pDoc); 
            #endregion 

            #region   需要评审的材料及设备汇总

            XmlNode pscxyNode = xmNode.SelectSingleNode("需评审的材料及设备汇总");
            if (pscxyNode != null)
                this.FormatPsclXml((XmlElement)pscxyNode, pDoc); 
            #endregion 

            #region   工程数据结构

            XmlNode gcjgNode = xmNode.SelectSingleNode("工程数据结构");
            if (gcjgNode != null)
            {
                // Only direct children of 工程数据结构 are visited here, and anything other than 单项工程 or
                // 单位工程 elements is ignored. Deeper levels are reached through FormatDxgcXml's
                // recursion. Example: 工程数据结构 > 单项工程 A > 单位工程 B gives the project at Deep 1, A at
                // Deep 2 and B at Deep 3, added in that order.
                foreach (XmlNode cNode in gcjgNode.ChildNodes)
                {
                    if (cNode is XmlElement)
                    {
                        switch (cNode.Name)
                        {
                            case "单项工程":
                                this.FormatDxgcXml((XmlElement)cNode, sjDoc, pDoc,stg);
                                break;
                            case "单位工程":
                                this.FormatDwgcXml((XmlElement)cNode, sjDoc, pDoc, stg);
                                break;
                        }
                    }
                }
            }

            #endregion 
        }

        /// <summary>
        /// Matches the first run of digits with an optional decimal part. For "3500.75㎡" it yields
        /// "3500.75". For "1,200平方米" it stops at the comma and yields "1".
        /// </summary>
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"\d+\.?\d*");
        /// <summary>
        /// Adds a DWGC uDataDoc one level below pDoc before the data file is looked at, so the doc
        /// exists with only its name and tag when the 文件名称 entry is absent. When the entry exists,
        /// its whole XML is loaded and read from the document element. Unlike 单项工程, a 单位工程 node is
        /// not searched for nested children.
        /// </summary>
        private void FormatDwgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc,ZipStorageFile stg)
        {
            uDataDoc gcDoc = new uDataDoc();
            gcDoc.Deep = pDoc.Deep+1;
            gcDoc.DocName = node.GetAttribute("名称");
            gcDoc.GcTag = "DWGC";
            sjDoc.Add(gcDoc);

            String gcXmlFile = node.GetAttribute("文件名称");
            if (stg.ElementExists(gcXmlFile))
            {
                Stream topStm = stg.OpenStream(gcXmlFile, StorageFileMode.ReadOnly);
                XmlDocument topDoc = new System.Xml.XmlDocument();
                topDoc.Load(topStm); 
                this.FormatDwgcDataXml(topDoc.DocumentElement, gcDoc);
            }
        }

        /// <summary>
        /// Fills one 单位工程 doc from its own XML: scalar fields first, then every root attribute into
        /// Exts, then one table per known section. Tables are appended to doc.Childs in the order
        /// of the calls below, not in XML order. Each section is found by a fixed relative path, so
        /// an element at another depth is not picked up.
        /// </summary>
        private void FormatDwgcDataXml(XmlElement node, uDataDoc doc)
        {
            doc.Gcmc = node.GetAttribute("工程名称");
            doc.Gczy = node.GetAttribute("工程专业");
            doc.Gcgm = node.GetAttribute("工程规模");
            // Splits 工程规模 into a number and a unit. Example: "1200.5 平方米" gives gm "1200.5" and
            // Gcgmsj 1200.5. reg2 then matches "1200.5 平方米", removing gm leaves " 平方米", and Trim
            // gives Gmdw "平方米". If TryParse fails, Gcgmsj is 0.
            if (!string.IsNullOrEmpty(doc.Gcgm))
            {
                string gm = reg.Match(doc.Gcgm).Value;
                double gmsj = 0;
                double.TryParse(gm, out gmsj);
                doc.Gcgmsj = gmsj;
                if (!string.IsNullOrEmpty(gm))
                {
                    // (.+) needs at least one character after the number, so a value such as
                    // "1200" with nothing after it gives an empty match, and Gmdw later falls back
                    // to ㎡.
                    System.Text.RegularExpressions.Regex reg2 = new System.Text.RegularExpressions.Regex(@"" + gm + "{1}(.+)");
                    doc.Gmdw = reg2.Match(doc.Gcgm).Value;
                    if (!string.IsNullOrEmpty(doc.Gmdw))
                    {
                        // Replace removes every occurrence of gm from the matched text, not only
                        // the leading one, and Trim then strips surrounding spaces.
                        doc.Gmdw = doc.Gmdw.Replace(gm, "");
                        if (!string.IsNullOrEmpty(doc.Gmdw))
                            doc.Gmdw = doc.Gmdw.Trim();
                    }
                }
            }
            // Whenever Gmdw is still empty at this point, because there were no digits or no text
            // after the number, the unit defaults to ㎡.
            if (string.IsNullOrEmpty(doc.Gmdw))
                doc.Gmdw = "㎡";


          
            // Every root attribute is copied as a raw name/value pair in XML order, including the
            // ones already mapped to fields above, so Exts keeps the unparsed values.
            foreach (XmlNode item in node.Attributes)
            {
                uDynCellData extItem = new uDynCellData();
                extItem.Mc = item.Name;
                extItem.Value = item.Value;
                doc.Exts.Add(extItem);
            }

            XmlNode dwgcxxNode = node.SelectSingleNode("单位工程信息");
            if (dwgcxxNode != null)
                this.FormatDwgcxxXml((XmlElement)dwgcxxNode, doc);

            XmlNode dwgchzNode = node.SelectSingleNode("单位工程造价汇总");
            if(dwgchzNode!=null)
                this.FormatDwgchzXml((XmlElement)dwgchzNode, doc);

            XmlNode flbfxNode = node.SelectSingleNode("分部分项清单");
            if(flbfxNode!=null)
                this.FormatFbfxqdXml((XmlElement)flbfxNode, doc);

            XmlNode ysbNode = node.SelectSingleNode("预算表");
            if (ysbNode != null)
                this.FormatYsbXml((XmlElement)ysbNode, doc);
            
            // 措施项目清单 holds two separate tables: 总价措施 becomes CSB1 and 单价措施 becomes CSB2, each
            // built from its own path.
            XmlNode zjhnode = node.SelectSingleNode("措施项目清单/总价措施清单表");
            if (zjhnode != null)
                this.FormatZjcsqdXml((XmlElement)zjhnode, doc);

            XmlNode djcsNode = node.SelectSingleNode("措施项目清单/单价措施清单表");
            if (djcsNode != null)
                this.FormatDjcsqdXml((XmlElement)djcsNode, doc);

            XmlNode clxyNode = node.SelectSingleNode("需评审材料及设备的清单消耗量");
            if(clxyNode!=null)
                this.FormatPsclqdgclXml((XmlElement)clxyNode, doc);

            // 其他项目清单 first yields a summary table of its children. The same children are then read
            // again below by path for their detail tables, so one 暂列金额 element feeds both QTXMQD
            // and ZLJE.
            XmlNode qtxmNode = node.SelectSingleNode("其他项目清单");
            if (qtxmNode != null)
                this.FormatQtxmqdXml((XmlElement)qtxmNode, doc);

            XmlNode zlNode = node.SelectSingleNode("其他项目清单/暂列金额");
            if (zlNode != null)
                this.FormatzljeXml((XmlElement)zlNode, doc);

            XmlNode clzgNode = node.SelectSingleNode("其他项目清单/材料及设备暂估价");
            if (clzgNode != null)
                this.FormatClzgXml((XmlElement)clzgNode, doc);

            XmlNode zyzgNode = node.SelectSingleNode("其他项目清单/专业工程暂估价");
            if (zyzgNode != null)
                this.FormatZyzgXml((XmlElement)zyzgNode, doc);

            XmlNode jrgNode = node.SelectSingleNode("其他项目清单/计日工");
            if (jrgNode != null)
                this.FormatLxxmXml((XmlElement)jrgNode, doc);

            XmlNode zcbNode = node.SelectSingleNode("其他项目清单/总承包服务费");
            if (zcbNode != null)
                this.FormatZcbfwfXml((XmlElement)zcbNode, doc);

            // The 索赔 and 现场签证 tables use the same item element name; only the parent path decides
            // which table a row goes into.
            XmlNode spNode =  node.SelectSingleNode("其他项目清单/索赔与现场签证/索赔计价表");
            if (spNode != null)
                this.FormatSpbXml((XmlElement)spNode, doc);

            XmlNode qzNode = node.SelectSingleNode("其他项目清单/索赔与现场签证/现场签证计价表");
            if (qzNode != null)
                this.FormatQzbXml((XmlElement)qzNode, doc);

            XmlNode qtNode = node.SelectSingleNode("其他项目清单/其他");
            if (qtNode != null)
                this.FormatQtXml((XmlElement)qtNode, doc);

            XmlNode gfgNode = node.SelectSingleNode("规费和税金清单");
            if (gfgNode != null)
                this.FormatGfsjXml((XmlElement)gfgNode, doc);

            XmlNode lglNode = node.SelectSingleNode("工料机汇总");
            if (lglNode != null)
                this.FormatrcjhzXml((XmlElement)lglNode, doc);

            XmlNode fbrNode = node.SelectSingleNode("发包人提供材料及设备");
            if (fbrNode != null)
                this.FormatFbrclXml((XmlElement)fbrNode, doc);

            XmlNode zjxxcefNode = node.SelectSingleNode("承包人采购主要材料和设备/造价信息差额法");
            if (zjxxcefNode != null)
                this.FormatzjxxcefXml((XmlElement)zjxxcefNode, doc);

            XmlNode jgzscefNode = node.SelectSingleNode("承包人采购主要材料和设备/价格指数差额法");
            if (jgzscefNode != null)
                this.FormatJgzscefXml((XmlElement)jgzscefNode, doc);
        }

        /// <summary>
        /// Price index rows keep 变值权重, 基本价格指数 and 现行价格指数 as raw strings in Ext1 to Ext3, with no
        /// numeric parsing. Every row is Deep 1.
        /// </summary>
        private void FormatJgzscefXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_JGZSCEF";
            tbl.HeadName = "承包人提供材料及设备-价格指数差额法";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("价格指数差额法明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uClData decRec = new uClData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Mc = cNode.GetAttribute("材料名称");
                decRec.Gg = cNode.GetAttribute("规格型号");
                decRec.Dw = cNode.GetAttribute("单位");
                decRec.Ext1 = cNode.GetAttribute("变值权重");
                decRec.Ext2 = cNode.GetAttribute("基本价格指数");
                decRec.Ext3 = cNode.GetAttribute("现行价格指数");
                decRec.Bz = cNode.GetAttribute("备注");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Quantity, risk factor and both unit prices go through GetAttributeDouble, while 发承包人确认单价
        /// is kept as text in Ext2.
        /// </summary>
        private void FormatzjxxcefXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_ZJXXCEF";
            tbl.HeadName = "承包人提供材料及设备-造价信息差额法";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("造价信息差额法明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uClData decRec = new uClData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Dm = cNode.GetAttribute("关联材料代码");
                decRec.Mc = cNode.GetAttribute("材料名称");
                decRec.Gg = cNode.GetAttribute("规格型号");
                decRec.Dw = cNode.GetAttribute("单位");
                decRec.Sl = GetAttributeDouble(cNode, "数量");
                decRec.Fxxs = GetAttributeDouble(cNode, "风险系数");
                decRec.Dej = GetAttributeDouble(cNode, "基准单价");
                decRec.Ysj = GetAttributeDouble(cNode, "投标单价");
                decRec.Ext2 = cNode.GetAttribute("发承包人确认单价");
                decRec.Bz = cNode.GetAttribute("备注");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// 单价 maps to Ysj, and 交货方式 and 送达地点 map to Ext1 and Ext2. The table is added to doc.Childs
        /// even when it has no detail rows.
        /// </summary>
        private void FormatFbrclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "FBRCLSB";
            tbl.HeadName = "发包人提供材料及设备";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("发包人提供材料及设备明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uClData decRec = new uClData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Zbbm = cNode.GetAttribute("招标编码");
                decRec.Dm = cNode.GetAttribute("关联材料代码");
                decRec.Mc = cNode.GetAttribute("材料名称");
                decRec.Gg = cNode.GetAttribute("规格型号");
                decRec.Dw = cNode.GetAttribute("单位");
                decRec.Ysj = GetAttributeDouble(cNode, "单价");
                decRec.Sl = GetAttributeDouble(cNode, "数量");
                decRec.Ext1 = cNode.GetAttribute("交货方式");
                decRec.Ext2 = cNode.GetAttribute("送达地点");
                decRec.Bz = cNode.GetAttribute("备注");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Each 工料机明细 becomes one material row. Its 配合比材料明细 children become uDeClData entries in
        /// that row's Clmx, not separate table rows. The four 标志 attributes go through
        /// GetAttributeBoolean and 计算类别 through GetAttributeInteger; other descriptive fields stay
        /// strings.
        /// </summary>
        private void FormatrcjhzXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLB";
            tbl.HeadName = "工料机汇总";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("工料机明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;

                uClData decRec = new uClData();
                decRec.Deep = 1;
                decRec.Dm = cNode.GetAttribute("代码");
                decRec.Mc = cNode.GetAttribute("材料名称");
                decRec.Gg = cNode.GetAttribute("规格型号");
                decRec.Dw = cNode.GetAttribute("单位");
                decRec.Cllx = GetAttributeInteger(cNode, "计算类别");
                decRec.FlName = cNode.GetAttribute("材料指标分类");
                decRec.Scxs = GetAttributeDouble(cNode, "单位系数");
                decRec.Gyfs = cNode.GetAttribute("供应方式");
                decRec.IsZy = GetAttributeBoolean(cNode, "主要材料标志");
                decRec.IsZg = GetAttributeBoolean(cNode, "材料暂估标志");
                decRec.IsNojssb = GetAttributeBoolean(cNode, "不计税设备标志");
                decRec.IsCalcbymx = GetAttributeBoolean(cNode, "单价不由明细计算标志");
                decRec.Dej = GetAttributeDouble(cNode, "定额单价");
                decRec.Ysj = GetAttributeDouble(cNode, "材料单价");
                decRec.Jgly = cNode.GetAttribute("价格来源");
                decRec.Sl = GetAttributeDouble(cNode, "数量");
                decRec.Cd = cNode.GetAttribute("产地");
                decRec.Cj = cNode.GetAttribute("厂家");
                decRec.Zldj = cNode.GetAttribute("质量档次");
                decRec.Pp = cNode.GetAttribute("品种");
                decRec.Bz = cNode.GetAttribute("备注");
                decRec.Ext1 = cNode.GetAttribute("其他信息");
                tbl.Add(decRec);

                // Mix components point to other materials only by 关联材料代码 and carry their 消耗量; 不计价
                // is kept as text in Ext1.
                XmlNodeList clmxNodes = cNode.SelectNodes("配合比材料明细");
                foreach (XmlNode mxNode1 in clmxNodes)
                {
                    XmlElement mxNode = (XmlElement)mxNode1;
                    uDeClData clRec = new uDeClData();
                    clRec.Deep = 1;
                    clRec.Dm = mxNode.GetAttribute("关联材料代码");
                    clRec.Xhl = GetAttributeDouble(mxNode, "消耗量");
                    clRec.Ext1 = mxNode.GetAttribute("不计价");
                    decRec.Clmx.Add(clRec);
                }
            }
        }

        /// <summary>
        /// The element's 合计 becomes Hj, while 规费合计 and 税金合计 go into tbl.Exts through
        /// AppendDynRecByXpath before any rows are added.
        /// </summary>
        private void FormatGfsjXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GFB";
            tbl.HeadName = "规费和税金清单";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");

            this.AppendDynRecByXpath(node, "@规费合计", tbl.Exts); 
            this.AppendDynRecByXpath(node, "@税金合计", tbl.Exts); 

            XmlNodeList elems = node.SelectNodes("规费税金费用项");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Ext1 = cNode.GetAttribute("排序号");
                // Deep is derived from the number of dots in 排序号: "3" gives 1, "3.2" gives 2, and
                // "3.2.1" gives 3. This overwrites the Deep = 1 above. An empty 排序号 has no dots
                // and also gives 1.
                decRec.Deep = 1 + System.Text.RegularExpressions.Regex.Matches(decRec.Ext1, @"\.").Count;
                decRec.FyVar = cNode.GetAttribute("行变量");
                decRec.Name = cNode.GetAttribute("名称");
                decRec.Jss = cNode.GetAttribute("计算公式");
                decRec.Gssm = cNode.GetAttribute("计算公式说明");
                decRec.Gcl = GetAttributeDouble(cNode, "计算基数金额");
                decRec.Fl = GetAttributeDouble(cNode, "费率");
                decRec.Je = GetAttributeDouble(cNode, "金额");
                decRec.Fylb = cNode.GetAttribute("费用类别");

                decRec.Bz = cNode.GetAttribute("备注");

                tbl.Add(decRec);
            }
        }
     
        /// <summary>
        /// Rows of 其他 take 计算公式 into Gssm rather than Jss, and parse 费率 and 金额 as numbers.
        /// </summary>
        private void FormatQtXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTFY";
            tbl.HeadName = "其他";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList elems = node.SelectNodes("其他项明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Ext1 = cNode.GetAttribute("排序号");
                // Same dot rule as the 规费 rows: 排序号 "1.2" gives Deep 2.
                decRec.Deep = 1 + System.Text.RegularExpressions.Regex.Matches(decRec.Ext1, @"\.").Count;
                decRec.Name = cNode.GetAttribute("项目名称");
                decRec.Dw = cNode.GetAttribute("计量单位");
                decRec.Gssm = cNode.GetAttribute("计算公式");
                decRec.Fl = GetAttributeDouble(cNode, "费率");
                decRec.Je = GetAttributeDouble(cNode, "金额");
                decRec.Fylb = cNode.GetAttribute("费用类别");
                decRec.Bz = cNode.GetAttribute("备注");

                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// 数量, 单价 and 合价 map to Gcl, Dj and Je, and 依据 is stored in Bz. The table total comes from
        /// the element's 合计.
        /// </summary>
        private void FormatQzbXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QZB";
            tbl.HeadName = "现场签证计价表";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList elems = node.SelectNodes("索赔签证计价费用项");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Name = cNode.GetAttribute("项目名称");
                decRec.Dw = cNode.GetAttribute("单位");
                decRec.Gcl = GetAttributeDouble(cNode, "数量");
                decRec.Dj = GetAttributeDouble(cNode, "单价");
                decRec.Je = GetAttributeDouble(cNode, "合价");
                decRec.Bz = cNode.GetAttribute("依据");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Same column mapping as the 现场签证 table, under the table name SPB. The caller's path picks
        /// 索赔计价表.
        /// </summary>
        private void FormatSpbXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SPB";
            tbl.HeadName = "索赔计价表";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList elems = node.SelectNodes("索赔签证计价费用项");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Name = cNode.GetAttribute("项目名称");
                decRec.Dw = cNode.GetAttribute("单位");
                decRec.Gcl = GetAttributeDouble(cNode, "数量");
                decRec.Dj = GetAttributeDouble(cNode, "单价");
                decRec.Je = GetAttributeDouble(cNode, "合价");
                decRec.Bz = cNode.GetAttribute("依据");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Only the table total is read here. All rows, including nested ones, are added by
        /// AppendZcbfwfRec starting with no parent.
        /// </summary>
        private void FormatZcbfwfXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
           
            tbl.TableName = "ZCBFWF";
            tbl.HeadName = "总承包服务费";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            this.AppendZcbfwfRec(node, tbl, null);
        }

        /// <summary>
        /// Walks 总承包服务费项目 elements depth first: each row is added, then its own 总承包服务费项目 children
        /// follow right after it with Deep one higher. Example: item A containing A1 and A2, then
        /// item B, gives rows A(1), A1(2), A2(2), B(1). Only direct children are selected on each
        /// call, so recursion stops at elements without such children.
        /// </summary>
        private void AppendZcbfwfRec(XmlElement node, uFyDataTbl tbl, uFyData pRec)
        {
            XmlNodeList elems = node.SelectNodes("总承包服务费项目");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                if (pRec != null)
                    decRec.Deep = pRec.Deep + 1;
                else
                    decRec.Deep = 1;

                decRec.Xh = cNode.GetAttribute("序号");
              
                decRec.Zbbm = cNode.GetAttribute("招标编码");
                decRec.Name = cNode.GetAttribute("项目名称");
                // 项目价值 is stored in Gcl and 服务内容 in Gssm for this table.
                decRec.Gcl = GetAttributeDouble(cNode, "项目价值");
                decRec.Jss = cNode.GetAttribute("计算基础");
                decRec.Gssm = cNode.GetAttribute("服务内容");
                decRec.Fl = GetAttributeDouble(cNode, "费率");
                decRec.Je = GetAttributeDouble(cNode, "金额");
                decRec.Bz = cNode.GetAttribute("备注");
               
                tbl.Add(decRec);
                AppendZcbfwfRec(cNode, tbl, decRec);
     
            }
        }

        /// <summary>
        /// Builds 计日工 as groups in a fixed order: 人工, 材料, 施工机械. For each group present,
        /// AppendGchzRecByXpath adds a group row, and its return value is the parent for that
        /// group's items, which get the group's Deep plus one. A 综合费 element, if present, adds one
        /// final row at Deep 1. Groups absent from the XML add nothing.
        /// </summary>
        private void FormatLxxmXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "LXXM";
            tbl.HeadName = "计日工";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNode rgNode_1 = node.SelectSingleNode("人工");
            if (rgNode_1 != null)
            {
                uFyData rgRec_1 = this.AppendGchzRecByXpath(node, "人工", tbl, null);
                this.AppendJrgxmRec(rgNode_1, tbl, rgRec_1);
            }

            XmlNode clNode_1 = node.SelectSingleNode("材料");
            if (clNode_1 != null)
            {
                uFyData clRec_1 = this.AppendGchzRecByXpath(node, "材料", tbl, null);
                this.AppendJrgxmRec(clNode_1, tbl, clRec_1);
            }

            XmlNode slNode_1 = node.SelectSingleNode("施工机械");
            if (slNode_1 != null)
            {
                uFyData jrgRec_1 = this.AppendGchzRecByXpath(node, "施工机械", tbl, null);
                this.AppendJrgxmRec(slNode_1, tbl, jrgRec_1);
            }

            XmlNode zhfNode = node.SelectSingleNode("综合费");
            if (zhfNode != null)
            {
                XmlElement zhfelem = (XmlElement)zhfNode;
                uFyData zhfRec = new uFyData();
                zhfRec.Deep = 1;
                // The row name is the element name itself. 实际合价 is kept as text in Ext1, while
                // 暂定合价 is parsed into Je.
                zhfRec.Name =  zhfNode.Name;
                zhfRec.Jss = zhfelem.GetAttribute("取费基数");
                zhfRec.Fl = GetAttributeDouble(zhfelem, "费率");
                zhfRec.Je = GetAttributeDouble(zhfelem, "暂定合价");
                zhfRec.Ext1 = zhfelem.GetAttribute("实际合价");
                tbl.Add(zhfRec);
            }
        }

        /// <summary>
        /// Reads only the direct 计日工项目 children of a group node. The 暂定 values become numbers in
        /// Gcl and Je, while 实际数量 and 实际合价 stay strings in Ext2 and Ext1. With a null parent, items
        /// fall back to Deep 1.
        /// </summary>
        private void AppendJrgxmRec(XmlNode node, uFyDataTbl list, uFyData pRec)
        {
            XmlNodeList elems = node.SelectNodes("计日工项目");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                if (pRec != null)
                    decRec.Deep = pRec.Deep + 1;
                else
                    decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Zbbm = cNode.GetAttribute("招标编码");
                decRec.Name = cNode.GetAttribute("名称");
                decRec.Dw = cNode.GetAttribute("单位");
                decRec.Gcl = GetAttributeDouble(cNode, "暂定数量");
                decRec.Ext2 = cNode.GetAttribute("实际数量");
                decRec.Dj = GetAttributeDouble(cNode, "综合单价");
                decRec.Je = GetAttributeDouble(cNode, "暂定合价");
                decRec.Ext1 = cNode.GetAttribute("实际合价");
                decRec.Bz = cNode.GetAttribute("备注");

                list.Add(decRec);
            }
        }

        /// <summary>
        /// 暂估金额 is parsed into Je; 工程内容 and 结算金额 stay strings in Ext1 and Ext2.
        /// </summary>
        private void FormatZyzgXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZYZG";
            tbl.HeadName = "专业工程暂估价";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList elems = node.SelectNodes("专业工程暂估明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Zbbm = cNode.GetAttribute("招标编码");
                decRec.Name = cNode.GetAttribute("工程名称");
                decRec.Ext1 = cNode.GetAttribute("工程内容");
                decRec.Je = GetAttributeDouble(cNode, "暂估金额");
                decRec.Ext2 = cNode.GetAttribute("结算金额");
                decRec.Bz = cNode.GetAttribute("备注");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Each row carries three price sets, 暂估, 确认 and 差额, all parsed with GetAttributeDouble. No
        /// table total is read for this table.
        /// </summary>
        private void FormatClzgXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLZGB";
            tbl.HeadName = "材料及设备暂估价";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("材料及设备暂估价明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uClData decRec = new uClData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Zbbm = cNode.GetAttribute("招标编码");
                decRec.Dm = cNode.GetAttribute("关联材料代码");
                decRec.Mc = cNode.GetAttribute("材料名称");
                decRec.Gg = cNode.GetAttribute("规格型号");
                decRec.Dw = cNode.GetAttribute("单位");
                decRec.Sl = GetAttributeDouble(cNode, "暂估数量");
                decRec.Ysj = GetAttributeDouble(cNode, "暂估单价");
                decRec.Hj = GetAttributeDouble(cNode, "暂估合价");
                decRec.Qrsl = GetAttributeDouble(cNode, "确认数量");
                decRec.Qrdj = GetAttributeDouble(cNode, "确认单价");
                decRec.Qrhj = GetAttributeDouble(cNode, "确认合价");
                decRec.Cedj = GetAttributeDouble(cNode, "差额单价");
                decRec.Cehj = GetAttributeDouble(cNode, "差额合价");
                decRec.Cd = cNode.GetAttribute("产地");
                decRec.Cj = cNode.GetAttribute("厂家");
                decRec.Pp = cNode.GetAttribute("品种");
                decRec.Zldj = cNode.GetAttribute("质量档次");
                decRec.Bz = cNode.GetAttribute("备注");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Creates one summary row per child node of 其他项目清单, using the child's element name as Name
        /// and its 合计 attribute as Je. Example: children 暂列金额 and 计日工 give two Deep 1 rows named
        /// after them. Every child node is cast to XmlElement, so only element children are
        /// expected here; a default XmlDocument load does not keep insignificant whitespace as
        /// nodes.
        /// </summary>
        private void FormatQtxmqdXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTXMQD";
            tbl.HeadName = "其他项目清单";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");

            foreach (System.Xml.XmlNode chNode in node)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Name = cNode.Name;
                decRec.Je = GetAttributeDouble(cNode, "合计");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// 暂列金额明细 rows are flat at Deep 1 with 金额 in Je. The table total comes from the element's
        /// 合计.
        /// </summary>
        private void FormatzljeXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZLJE";
            tbl.HeadName = "暂列金额";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList elems = node.SelectNodes("暂列金额明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Name = cNode.GetAttribute("项目名称");
                decRec.Dw = cNode.GetAttribute("计量单位");
                decRec.Je = GetAttributeDouble(cNode, "金额");
                decRec.Bz = cNode.GetAttribute("备注");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Each 清单明细 becomes a 清单-type row. Its 材料及设备耗量明细 children are attached to that row's Clmx,
        /// with 消耗量 and 单价 parsed as numbers. These rows get no 定额 children.
        /// </summary>
        private void FormatPsclqdgclXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "PSCLSBXHLB";
            tbl.HeadName = "需评审材料及设备的清单消耗量";
            doc.Childs.Add(tbl);

            XmlNodeList elems = node.SelectNodes("清单明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;

                uQdDeData decRec = new uQdDeData();
                decRec.Deep = 1;
                decRec.Deh = cNode.GetAttribute("项目编码");
                decRec.Xmmc = cNode.GetAttribute("项目名称");
                decRec.Dw = cNode.GetAttribute("计量单位");
                decRec.Gcl = GetAttributeDouble(cNode, "工程量");
                decRec.Qdtype = (int)_Qdtype.Qdtype_qd;
                tbl.Add(decRec);
                XmlNodeList clmxNodes = cNode.SelectNodes("材料及设备耗量明细");
                foreach (XmlNode mxNode1 in clmxNodes)
                {
                    XmlElement mxNode = (XmlElement)mxNode1;
                    uDeClData clRec = new uDeClData();
                    clRec.Deep = 1;
                    clRec.Zbbm = mxNode.GetAttribute("招标编码");
                    clRec.Dm = mxNode.GetAttribute("关联材料代码");
                    clRec.Xhl = GetAttributeDouble(mxNode, "消耗量");
                    clRec.Clmc = mxNode.GetAttribute("材料名称");
                    clRec.Ggxh = mxNode.GetAttribute("规格型号");
                    clRec.Dw = mxNode.GetAttribute("单位");
                    clRec.Dj = GetAttributeDouble(mxNode, "单价");
                    decRec.Clmx.Add(clRec);
                }
            }
        }

        /// <summary>
        /// Only direct 措施分部 and 措施清单项目 children start the tree; deeper levels come from the
        /// recursion in AppendCsfbRec and AppendCsQdxmRec. ReformQdxh is called once, after every
        /// row of the tree is in the table.
        /// </summary>
        private void FormatDjcsqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB2";
            tbl.HeadName = "单价措施清单表";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            tbl.Zgjhj = GetAttributeDouble(node, "材料及设备暂估价合计");
            foreach (XmlNode chNode in node.ChildNodes)
            {
                if (chNode is XmlElement)
                {
                    switch (chNode.Name)
                    {
                        case "措施分部":
                            this.AppendCsfbRec((XmlElement)chNode, tbl, null);
                            break;
                        case "措施清单项目":
                            this.AppendCsQdxmRec((XmlElement)chNode, tbl, null);
                            break;
                    }
                }
            }
            ReformQdxh(tbl);
        }

        /// <summary>
        /// Same walk as the 单价措施 table, but named CSB1. The element's 安全文明施工费 attribute is also
        /// added to tbl.Exts before the rows.
        /// </summary>
        private void FormatZjcsqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB1";
            tbl.HeadName = "总价措施清单表";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            tbl.Zgjhj = GetAttributeDouble(node, "材料及设备暂估价合计");
            this.AppendDynRecByXpath(node, "@安全文明施工费", tbl.Exts); 

            foreach (XmlNode chNode in node.ChildNodes)
            {
                if (chNode is XmlElement)
                {
                    switch (chNode.Name)
                    {
                        case "措施分部":
                            this.AppendCsfbRec((XmlElement)chNode, tbl, null);
                            break;
                        case "措施清单项目":
                            this.AppendCsQdxmRec((XmlElement)chNode, tbl, null);
                            break;
                    }
                }
            }
            ReformQdxh(tbl);
        }

        /// <summary>
        /// Adds one 清单-type row for a 措施清单项目, then its details: 费用组成 amounts onto the same row,
        /// 项目特征 and 工作内容 lines as joined text plus per-line cells, and each 定额子目 under 组价内容 as a
        /// child row. The row is added before its 定额子目, so the table stays parent first. Unlike
        /// AppendQdxmRec, this also reads the 取费基础 and 费率 attributes, with 调整费率 and 调整后金额 going
        /// into Ext8 and Ext9.
        /// </summary>
        private void  AppendCsQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData decRec = new uQdDeData();
            if (pRec != null)
                decRec.Deep = pRec.Deep + 1;
            else
                decRec.Deep = 1;
            decRec.Deh = node.GetAttribute("项目编码");
            decRec.Xmmc = node.GetAttribute("项目名称");
            decRec.Dw = node.GetAttribute("计量单位");
            decRec.Dj = GetAttributeDouble(node, "综合单价");
            decRec.Gcl = GetAttributeDouble(node, "工程量");
            decRec.Gcljss = node.GetAttribute("工程量计算式");
            decRec.Hj = GetAttributeDouble(node, "综合合价");
            decRec.Rgtzxs = GetAttributeDouble(node, "人工费调整费率");
            decRec.Bz = node.GetAttribute("备注");
            decRec.IsZy = GetAttributeBoolean(node, "主要清单标志");
            decRec.Klb = node.GetAttribute("清单类别");
            decRec.Fylb = node.GetAttribute("费用类别");
            decRec.Jsjsgs = node.GetAttribute("取费基础表达式");
            decRec.Jsjssm = node.GetAttribute("取费基础说明");
            decRec.Jsjs = GetAttributeDouble(node, "取费基础金额");
            decRec.Fl = GetAttributeDouble(node, "费率");
            decRec.CalcByFl = GetAttributeBoolean(node, "按费率计取");
            decRec.Ext1 = node.GetAttribute("已标价工程量");
            decRec.Ext2 = node.GetAttribute("已标价综合单价");
            decRec.Ext3 = node.GetAttribute("已标价人工费");
            decRec.Ext4 = node.GetAttribute("已标价材料费");
            decRec.Ext5 = node.GetAttribute("已标价施工机具使用费");
            decRec.Ext6 = node.GetAttribute("已标价综合费");
            decRec.Ext7 = node.GetAttribute("其他信息");
            decRec.Ext8 = node.GetAttribute("调整费率");
            decRec.Ext9 = node.GetAttribute("调整后金额");
            decRec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(decRec);

            XmlElement fyzcNode = (XmlElement)node.SelectSingleNode("费用组成");
            if (fyzcNode != null)
                this.AppendFyzcToRec(fyzcNode, decRec);

            XmlElement xmtzNode = (XmlElement)node.SelectSingleNode("项目特征");
            if (xmtzNode != null)
            {
                // Xmtz is reset to empty whenever a 项目特征 element exists, even if all its rows are
                // empty. Non-empty 内容 values are joined with CRLF: rows "A", "", "B" give Xmtz
                // "A\r\nB" and two cells in Xmtzs.
                decRec.Xmtz = "";
                XmlNodeList rows = xmtzNode.SelectNodes("特征明细");
                foreach (XmlNode item in rows)
                {
                    XmlElement rowElem = (XmlElement)item;
                    string xmtzItemValue = rowElem.GetAttribute("内容");
                    if (!string.IsNullOrEmpty(xmtzItemValue))
                    {
                        uDynCellData xmtzItem = new uDynCellData();
                        xmtzItem.Deep = 1;
                        xmtzItem.Value = xmtzItemValue;
                        decRec.Xmtzs.Add(xmtzItem);
                        if (string.IsNullOrEmpty(decRec.Xmtz))
                            decRec.Xmtz = xmtzItemValue;
                        else
                            decRec.Xmtz += "\r\n" + xmtzItemValue;
                    }
                }
            }
            XmlElement gznrNode = (XmlElement)node.SelectSingleNode("工作内容");
            if (gznrNode != null)
            {
                // 工作内容 follows the same rule with 内容明细 rows, building Gznr and Gznrs.
                decRec.Gznr = "";
                XmlNodeList rows = gznrNode.SelectNodes("内容明细");
                foreach (XmlNode item in rows)
                {
                    XmlElement rowElem = (XmlElement)item;
                    string gznrItemValue = rowElem.GetAttribute("内容");
                    if (!string.IsNullOrEmpty(gznrItemValue))
                    {
                        uDynCellData gznrItem = new uDynCellData();
                        gznrItem.Deep = 1;
                        gznrItem.Value = gznrItemValue;
                        decRec.Gznrs.Add(gznrItem);
                        if (string.IsNullOrEmpty(decRec.Gznr))
                            decRec.Gznr = gznrItemValue;
                        else
                            decRec.Gznr += "\r\n" + gznrItemValue;
                    }
                }
            }

            XmlElement zjnrNode = (XmlElement)node.SelectSingleNode("组价内容");
            if (zjnrNode != null)
            {
                // Only 定额子目 elements directly under 组价内容 are read. Each is appended with decRec as
                // parent, so its Deep is this row's Deep plus one.
                XmlNodeList zjnrs = zjnrNode.SelectNodes("定额子目");
                foreach (XmlNode zjItem in zjnrs)
                {
                    this.AppendDexmRec((XmlElement)zjItem, tbl, decRec);
                }
            }
        }
        
        /// <summary>
        /// Adds a 分部-type row, copies its 分部费用 totals, then recurses into 措施分部 and 措施清单项目 children
        /// with this row as parent. Example: 措施分部 &gt; 措施分部 &gt; 措施清单项目 &gt; 定额子目 yields Deep 1, 2,
        /// 3 and 4 in that order. 分部费用 is not matched by the switch, so it is read only once,
        /// through SelectSingleNode.
        /// </summary>
        private void AppendCsfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData decRec = new uQdDeData();
            if (pRec != null)
                decRec.Deep = pRec.Deep + 1;
            else
                decRec.Deep = 1;
            decRec.Deh = node.GetAttribute("项目编码");
            decRec.Xmmc = node.GetAttribute("项目名称");
            decRec.Bz = node.GetAttribute("备注");
            decRec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(decRec);

            XmlElement fyzcNode = (XmlElement)node.SelectSingleNode("分部费用");
            if (fyzcNode != null)
                this.AppendFbfyToRec(fyzcNode, decRec);

            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode is XmlElement)
                {
                    switch (cNode.Name)
                    {
                        case "措施分部":
                            this.AppendCsfbRec((XmlElement)cNode, tbl, decRec);
                            break;
                        case "措施清单项目":
                            this.AppendCsQdxmRec((XmlElement)cNode, tbl, decRec);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the JJB table from 清单分部 and 清单项目 trees, reading 合计 and 材料及设备暂估价合计 from the
        /// element. ReformQdxh runs once the whole tree is in place.
        /// </summary>
        private void FormatFbfxqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "分部分项清单";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            tbl.Zgjhj = GetAttributeDouble(node, "材料及设备暂估价合计");

            foreach (XmlNode chNode in node.ChildNodes)
            {
                if (chNode is XmlElement)
                {
                    switch (chNode.Name)
                    {
                        case "清单分部":
                            this.AppendQdfbRec((XmlElement)chNode, tbl, null);
                            break;
                        case "清单项目":
                            this.AppendQdxmRec((XmlElement)chNode, tbl, null);
                            break;
                    }
                }
            }

            ReformQdxh(tbl);
        }

        /// <summary>
        /// Builds a table, also named JJB, from 定额分部 and 定额子目 trees. Unlike the 分部分项清单 table, it
        /// reads no 暂估价 total and does not call ReformQdxh.
        /// </summary>
        private void FormatYsbXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "预算表";
            doc.Childs.Add(tbl);

            tbl.Hj = GetAttributeDouble(node, "合计");

            foreach (XmlNode chNode in node.ChildNodes)
            {
                if (chNode is XmlElement)
                {
                    switch (chNode.Name)
                    {
                        case "定额分部":
                            this.AppendDefbRec((XmlElement)chNode, tbl, null);
                            break;
                        case "定额子目":
                            this.AppendDexmRec((XmlElement)chNode, tbl, null);
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Counterpart of AppendQdfbRec for budget tables. The 分部 row comes first, then nested 定额分部
        /// and 定额子目 rows, with Deep one higher per level.
        /// </summary>
        private void AppendDefbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData decRec = new uQdDeData();
            if (pRec != null)
                decRec.Deep = pRec.Deep + 1;
            else
                decRec.Deep = 1;
            decRec.Deh = node.GetAttribute("项目编码");
            decRec.Xmmc = node.GetAttribute("项目名称");
            decRec.Bz = node.GetAttribute("备注");
            decRec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(decRec);

            XmlElement fyzcNode = (XmlElement)node.SelectSingleNode("分部费用");
            if (fyzcNode != null)
                this.AppendFbfyToRec(fyzcNode, decRec);

            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode is XmlElement)
                { 
                    switch (cNode.Name)
                    {
                        case "定额分部":
                            this.AppendDefbRec((XmlElement)cNode, tbl, decRec);
                            break;
                        case "定额子目":
                            this.AppendDexmRec((XmlElement)cNode, tbl, decRec);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Same 清单 row build as AppendCsQdxmRec, without the fee base and adjustment attributes.
        /// The row is added first, then 费用组成 amounts go onto it, then 项目特征 and 工作内容 text, then 组价内容
        /// 定额子目 as child rows one level deeper.
        /// </summary>
        private void AppendQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData decRec = new uQdDeData();
            if (pRec != null)
                decRec.Deep = pRec.Deep + 1;
            else
                decRec.Deep = 1;
            decRec.Deh = node.GetAttribute("项目编码");
            decRec.Xmmc = node.GetAttribute("项目名称");
            decRec.Dw = node.GetAttribute("计量单位");
            decRec.Dj = GetAttributeDouble(node, "综合单价");
            decRec.Gcl = GetAttributeDouble(node, "工程量");
            decRec.Gcljss = node.GetAttribute("工程量计算式");
            decRec.Hj = GetAttributeDouble(node, "综合合价");
            decRec.Rgtzxs = GetAttributeDouble(node, "人工费调整费率");
            decRec.Bz = node.GetAttribute("备注");
            decRec.IsZy = GetAttributeBoolean(node, "主要清单标志");
            decRec.Klb = node.GetAttribute("清单类别");
            decRec.Fylb = node.GetAttribute("费用类别");
            decRec.Ext1 = node.GetAttribute("已标价工程量");
            decRec.Ext2 = node.GetAttribute("已标价综合单价");
            decRec.Ext3 = node.GetAttribute("已标价人工费");
            decRec.Ext4 = node.GetAttribute("已标价材料费");
            decRec.Ext5 = node.GetAttribute("已标价施工机具使用费");
            decRec.Ext6 = node.GetAttribute("已标价综合费");
            decRec.Ext7 = node.GetAttribute("其他信息");
            decRec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(decRec);

            XmlElement fyzcNode = (XmlElement)node.SelectSingleNode("费用组成");
            if (fyzcNode != null)
                this.AppendFyzcToRec(fyzcNode, decRec);

            XmlElement xmtzNode = (XmlElement)node.SelectSingleNode("项目特征");
            if (xmtzNode != null)
            {
                // As in the 措施 case, the CRLF-joined text keeps only non-empty 内容 values, and the
                // cell list holds the same values one per entry.
                decRec.Xmtz = "";
                XmlNodeList rows = xmtzNode.SelectNodes("特征明细");
                foreach (XmlNode item in rows)
                {
                    XmlElement rowElem = (XmlElement)item;
                    string xmtzItemValue = rowElem.GetAttribute("内容");
                    if (!string.IsNullOrEmpty(xmtzItemValue))
                    {
                        uDynCellData xmtzItem = new uDynCellData();
                        xmtzItem.Deep = 1;
                        xmtzItem.Value = xmtzItemValue;
                        decRec.Xmtzs.Add(xmtzItem);
                        if (string.IsNullOrEmpty(decRec.Xmtz))
                            decRec.Xmtz = xmtzItemValue;
                        else
                            decRec.Xmtz += "\r\n" + xmtzItemValue;
                    }
                }
            }
            XmlElement gznrNode = (XmlElement)node.SelectSingleNode("工作内容");
            if (gznrNode != null)
            {
                decRec.Gznr = "";
                XmlNodeList rows = gznrNode.SelectNodes("内容明细");
                foreach (XmlNode item in rows)
                {
                    XmlElement rowElem = (XmlElement)item;
                    string gznrItemValue = rowElem.GetAttribute("内容");
                    if (!string.IsNullOrEmpty(gznrItemValue))
                    {
                        uDynCellData gznrItem = new uDynCellData();
                        gznrItem.Deep = 1;
                        gznrItem.Value = gznrItemValue;
                        decRec.Gznrs.Add(gznrItem);
                        if (string.IsNullOrEmpty(decRec.Gznr))
                            decRec.Gznr = gznrItemValue;
                        else
                            decRec.Gznr += "\r\n" + gznrItemValue;
                    }
                }
            }

            XmlElement zjnrNode = (XmlElement)node.SelectSingleNode("组价内容");
            if (zjnrNode != null)
            {
                XmlNodeList zjnrs = zjnrNode.SelectNodes("定额子目");
                foreach (XmlNode zjItem in zjnrs)
                {
                    this.AppendDexmRec((XmlElement)zjItem, tbl, decRec);
                }
            }
        }

        /// <summary>
        /// Copies 费用组成 unit and total amounts onto an existing row, assigning every listed field
        /// through GetAttributeDouble. 其他费用 children become Deep 1 cells in Exts, with 费用名称 and 金额
        /// kept as text.
        /// </summary>
        private void AppendFyzcToRec(XmlElement node, uQdDeData rec)
        {
            rec.Rgf = GetAttributeDouble(node, "人工费");
            rec.Jxf = GetAttributeDouble(node, "施工机具使用费");
            rec.Clf = GetAttributeDouble(node, "材料费");
            rec.Rghj = GetAttributeDouble(node, "人工费合价");
            rec.Jxhj = GetAttributeDouble(node, "施工机具使用费合价");
            rec.Clhj = GetAttributeDouble(node, "材料费合价");
            rec.Rgtzdj = GetAttributeDouble(node, "人工费调整单价");
            rec.Rgtzhj = GetAttributeDouble(node, "人工费调整合价");
            rec.Zhf = GetAttributeDouble(node, "综合费单价");
            rec.Zhfhj = GetAttributeDouble(node, "综合费合价");
            rec.Dergf = GetAttributeDouble(node, "定额人工费");
            rec.Declf = GetAttributeDouble(node, "定额材料费");
            rec.Dejxf = GetAttributeDouble(node, "定额施工机具使用费");
            rec.Derghj = GetAttributeDouble(node, "定额人工费合价");
            rec.Declhj = GetAttributeDouble(node, "定额材料费合价");
            rec.Dejxhj = GetAttributeDouble(node, "定额施工机具使用费合价");
            rec.Zgcldj = GetAttributeDouble(node, "材料暂估单价");
            rec.Zgclhj = GetAttributeDouble(node, "材料暂估合价");
            XmlNodeList elems = node.SelectNodes("其他费用");
            foreach (XmlNode item in elems)
            {
                XmlElement el = (XmlElement)item;
                uDynCellData cell = new uDynCellData();
                cell.Deep = 1;
                cell.Mc = el.GetAttribute("费用名称");
                cell.Value = el.GetAttribute("金额");
                rec.Exts.Add(cell);
            }
        }

        /// <summary>
        /// Adds a 定额-type row keyed by 定额编号 rather than 项目编码, then attaches 费用组成 amounts and 工料机组成
        /// lines. 单价构成文件ID is stored in Djjsbid; the ZHDJJSB table stores each program file's ID in
        /// DjJsbId.
        /// </summary>
        private void AppendDexmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData decRec = new uQdDeData();
            if (pRec != null)
                decRec.Deep = pRec.Deep + 1;
            else
                decRec.Deep = 1;
            decRec.Deh = node.GetAttribute("定额编号");
            decRec.Xmmc = node.GetAttribute("项目名称");
            decRec.Dw = node.GetAttribute("计量单位");
            decRec.Dj = GetAttributeDouble(node, "综合单价");
            decRec.Gcl = GetAttributeDouble(node, "工程量");
            decRec.Gcljss = node.GetAttribute("工程量计算式");
            decRec.Hj = GetAttributeDouble(node, "综合合价");
            decRec.Hssm = node.GetAttribute("换算描述");
            decRec.Rgtzxs = GetAttributeDouble(node, "人工费调整费率");
            decRec.Djjsbid = node.GetAttribute("单价构成文件ID");
            decRec.Bz = node.GetAttribute("备注");
            decRec.Klb = node.GetAttribute("定额专业类别");
            decRec.Ext7 = node.GetAttribute("其他信息");
            decRec.Qdtype = (int)_Qdtype.Qdtype_de;
            tbl.Add(decRec);

            XmlElement fyzcNode = (XmlElement)node.SelectSingleNode("费用组成");
            if (fyzcNode != null)
                this.AppendFyzcToRec(fyzcNode, decRec);

            XmlElement clzcNode = (XmlElement)node.SelectSingleNode("工料机组成");
            if (clzcNode != null)
                this.AppendClmxToDeRec(clzcNode, decRec);

            // When _DeDataInQdChild is set and a parent row is given, the row stays in the table
            // and a second uQdDeData, filled by AssignFrom, goes into pRec.Childs. It is filled
            // after 费用组成 and 工料机组成 were attached, so it takes from the completed row. Top-level
            // 定额子目 in a 预算表 have no parent and never reach any Childs list.
            if (_DeDataInQdChild && pRec != null)
            {
                uQdDeData ndec = new uQdDeData();
                ndec.AssignFrom(decRec);
                pRec.Childs.Add(ndec);
            }
        }

        /// <summary>
        /// Each 工料机含量 becomes a Deep 1 uDeClData in Clmx. 消耗量 and 数量 are parsed as numbers, while
        /// 数量计算方式 and 不计价 stay text in Ext1 and Ext2.
        /// </summary>
        private void AppendClmxToDeRec(XmlElement node, uQdDeData rec)
        {
            XmlNodeList elems = node.SelectNodes("工料机含量");
            foreach (XmlNode item in elems)
            {
                XmlElement el = (XmlElement)item;
                uDeClData cell = new uDeClData();
                cell.Deep = 1;
                cell.Dm = el.GetAttribute("关联材料代码");
                cell.Xhl = GetAttributeDouble(el, "消耗量");
                cell.Sl = GetAttributeDouble(el, "数量");
                cell.Ext1 = el.GetAttribute("数量计算方式");
                cell.Ext2 = el.GetAttribute("不计价");
                rec.Clmx.Add(cell);
            }
        }

        /// <summary>
        /// Recursive 清单分部 handler. The 分部 row is added before its children, and 清单分部 and 清单项目
        /// children get this row as parent, so two nested 分部 holding an item give Deep 1, 2 and 3.
        /// </summary>
        private void AppendQdfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData decRec = new uQdDeData();
            if (pRec != null)
                decRec.Deep = pRec.Deep + 1;
            else
                decRec.Deep = 1;
            decRec.Deh = node.GetAttribute("项目编码");
            decRec.Xmmc = node.GetAttribute("项目名称");
            decRec.Bz = node.GetAttribute("备注");
            decRec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(decRec);

            XmlElement fyzcNode = (XmlElement)node.SelectSingleNode("分部费用");
            if (fyzcNode != null)
                this.AppendFbfyToRec(fyzcNode, decRec);

            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode is XmlElement)
                {
                    switch (cNode.Name)
                    {
                        case "清单分部":
                            this.AppendQdfbRec((XmlElement)cNode, tbl, decRec);
                            break;
                        case "清单项目":
                            this.AppendQdxmRec((XmlElement)cNode, tbl, decRec);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies only total amounts onto a 分部 row, with 综合合价 going into Hj. 其他费用 cells are added
        /// to Exts without setting Deep, unlike in AppendFyzcToRec.
        /// </summary>
        private void AppendFbfyToRec(XmlElement node, uQdDeData rec)
        {
            rec.Hj = GetAttributeDouble(node, "综合合价");
            rec.Rghj = GetAttributeDouble(node, "人工费合价");
            rec.Jxhj = GetAttributeDouble(node, "施工机具使用费合价");
            rec.Clhj = GetAttributeDouble(node, "材料费合价");
            rec.Rgtzhj = GetAttributeDouble(node, "人工费调整合价");
            rec.Zhfhj = GetAttributeDouble(node, "综合费合价");
            rec.Derghj = GetAttributeDouble(node, "定额人工费合价");
            rec.Declhj = GetAttributeDouble(node, "定额材料费合价");
            rec.Dejxhj = GetAttributeDouble(node, "定额施工机具使用费合价");
            rec.Zgclhj = GetAttributeDouble(node, "材料暂估合价");
            XmlNodeList elems = node.SelectNodes("其他费用");
            foreach (XmlNode item in elems)
            {
                XmlElement el = (XmlElement)item;
                uDynCellData cell = new uDynCellData();
                cell.Mc = el.GetAttribute("费用名称");
                cell.Value = el.GetAttribute("金额");
                rec.Exts.Add(cell);
            }
        }

        /// <summary>
        /// Each 单位工程造价行 becomes a row whose Deep comes from the dots in 排序号, which is stored in Bh:
        /// "2" gives 1 and "2.1" gives 2. 计算公式 goes to Jss and 计算公式说明 to Gssm.
        /// </summary>
        private void FormatDwgchzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "FYB";
            tbl.HeadName = "单位工程造价汇总";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("单位工程造价行");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Bh = cNode.GetAttribute("排序号");
                decRec.Deep = 1 + System.Text.RegularExpressions.Regex.Matches(decRec.Bh, @"\.").Count;
                decRec.Name = cNode.GetAttribute("项目名称");
                decRec.Gssm = cNode.GetAttribute("计算公式说明");
                decRec.Jss = cNode.GetAttribute("计算公式");
                decRec.Fl = GetAttributeDouble(cNode, "费率");
                decRec.Je = GetAttributeDouble(cNode, "金额");
                decRec.Bz = cNode.GetAttribute("备注");
                decRec.FyVar = cNode.GetAttribute("行变量");
                decRec.Fylb = cNode.GetAttribute("费用类别");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Flat name and content list: each 信息项 becomes a Deep 1 row with 名称 and 内容.
        /// </summary>
        private void FormatDwgcxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "DWGCXX";
            tbl.HeadName = "单位工程信息";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("信息项");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uPrjInfoData decRec = new uPrjInfoData();
                decRec.Deep = 1;
                decRec.Mc = cNode.GetAttribute("名称");
                decRec.DValue = cNode.GetAttribute("内容");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Adds a DXGC doc one level below its parent and loads its own data entry if the package
        /// has one. It then recurses into nested 单项工程 and 单位工程 children with this doc as parent.
        /// sjDoc receives the doc before any of its descendants, so docs are in parent-first order.
        /// </summary>
        private void FormatDxgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc,ZipStorageFile stg)
        {
            uDataDoc gcDoc = new uDataDoc();
            gcDoc.Deep = pDoc.Deep + 1;
            gcDoc.DocName = node.GetAttribute("名称");
            gcDoc.GcTag = "DXGC";
            sjDoc.Add(gcDoc);
            
            String gcXmlFile = node.GetAttribute("文件名称");
            if (stg.ElementExists(gcXmlFile))
            {
                Stream topStm = stg.OpenStream(gcXmlFile, StorageFileMode.ReadOnly);
                XmlDocument topDoc = new System.Xml.XmlDocument();
                topDoc.Load(topStm); 
                this.FormatDxgcDataXml(topDoc.DocumentElement, gcDoc);
            }

            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode is XmlElement)
                {
                    switch (cNode.Name)
                    {
                        case "单项工程":
                            this.FormatDxgcXml((XmlElement)cNode, sjDoc, gcDoc, stg);
                            break;
                        case "单位工程":
                            this.FormatDwgcXml((XmlElement)cNode, sjDoc, gcDoc, stg);
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Applies the same 工程规模 split and ㎡ fallback as for a 单位工程, and also reads 工程类别. All root
        /// attributes go to Exts, then the summary, 概况, 特征 and 其他信息 tables are added in that order.
        /// </summary>
        private void FormatDxgcDataXml(XmlElement node, uDataDoc doc)
        {
            doc.Gcmc = node.GetAttribute("工程名称");
            doc.Gcgm = node.GetAttribute("工程规模");
            doc.Gclb = node.GetAttribute("工程类别");
            if (!string.IsNullOrEmpty(doc.Gcgm))
            {
                string gm = reg.Match(doc.Gcgm).Value;
                double gmsj = 0;
                double.TryParse(gm, out gmsj);
                doc.Gcgmsj = gmsj;
                if (!string.IsNullOrEmpty(gm))
                {
                    System.Text.RegularExpressions.Regex reg2 = new System.Text.RegularExpressions.Regex(@"" + gm + "{1}(.+)");
                    doc.Gmdw = reg2.Match(doc.Gcgm).Value;
                    if (!string.IsNullOrEmpty(doc.Gmdw))
                    {
                        doc.Gmdw = doc.Gmdw.Replace(gm, "");
                        if (!string.IsNullOrEmpty(doc.Gmdw))
                            doc.Gmdw = doc.Gmdw.Trim();
                    }
                }
            }
            if (string.IsNullOrEmpty(doc.Gmdw))
                doc.Gmdw = "㎡";
             
            foreach (XmlNode item in node.Attributes)
            {
                uDynCellData extItem = new uDynCellData();
                extItem.Mc = item.Name;
                extItem.Value = item.Value;
                doc.Exts.Add(extItem);
            }
            //单项工程造价汇总
            XmlNode dwgczjhzNode = node.SelectSingleNode("单项工程造价汇总");
            if (dwgczjhzNode != null)
                this.FormatDxGchzXml((XmlElement)dwgczjhzNode, doc); 

            //工程概况及特征
            XmlNode dxgcgkNode = node.SelectSingleNode("工程概况及特征/工程概况");
            if (dxgcgkNode != null)
                this.FormatDwGcgkXml((XmlElement)dxgcgkNode, doc);

            XmlNode dxgctzNode = node.SelectSingleNode("工程概况及特征/单位工程特征");
            if (dxgctzNode != null)
                this.FormatDxGctzXml((XmlElement)dxgctzNode, doc);

            XmlNode dxQtxxNode = node.SelectSingleNode("其他信息");
            if (dxQtxxNode != null)
                this.FormatDxQtxxXml((XmlElement)dxQtxxNode, doc);
        }

        /// <summary>
        /// 其他信息项 rows become Deep 1 name and content rows in a QTXX table. A missing attribute
        /// comes back from GetAttribute as an empty string.
        /// </summary>
        private void FormatDxQtxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "QTXX";
            tbl.HeadName = "其他信息";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("其他信息项");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uPrjInfoData decRec = new uPrjInfoData(); 
                decRec.Deep = 1;
                decRec.Mc = cNode.GetAttribute("名称");
                decRec.DValue = cNode.GetAttribute("内容");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Reads 单位工程特征明细 rows, with 编码, 名称 and 内容, into the GCTZ table.
        /// </summary>
        private void FormatDxGctzXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCTZ";
            tbl.HeadName = "单位工程特征";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("单位工程特征明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uPrjInfoData decRec = new uPrjInfoData();
                decRec.Deep = 1;
                decRec.Bm = cNode.GetAttribute("编码");
                decRec.Mc = cNode.GetAttribute("名称");
                decRec.DValue = cNode.GetAttribute("内容");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Same row shape as the 特征 table, built from 概况明细 rows into GCGK.
        /// </summary>
        private void FormatDwGcgkXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCGK";
            tbl.HeadName = "工程概况";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("概况明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uPrjInfoData decRec = new uPrjInfoData();
                decRec.Deep = 1;
                decRec.Bm = cNode.GetAttribute("编码");
                decRec.Mc = cNode.GetAttribute("名称");
                decRec.DValue = cNode.GetAttribute("内容");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Adds fourteen summary rows through AppendGchzRecByXpath, one per listed attribute path
        /// in a fixed order, then one Deep 1 row per 其他费用 child. It uses the same paths, order and
        /// table name GCHZB as FormatGczjhzXml.
        /// </summary>
        private void FormatDxGchzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "单项工程造价汇总";
            doc.Childs.Add(tbl);
            this.AppendGchzRecByXpath(node, "@工程费合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@分部分项清单合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@单价措施项目合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@总价措施项目合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中安全文明施工费合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其他项目清单合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中暂列金额合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中专业工程暂估价合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中计日工合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中总承包服务费合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@规费合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@税金合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@创优质工程奖补偿奖励费", tbl, null);
            this.AppendGchzRecByXpath(node, "@评标价", tbl, null);
            XmlNodeList elems = node.SelectNodes("其他费用");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Name = cNode.GetAttribute("费用名称");
                decRec.Je = GetAttributeDouble(cNode, "金额");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Material rows for review at project level. 材料单价 goes to Ysj, and descriptive fields stay
        /// text.
        /// </summary>
        private void FormatPsclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "PSCLSBHZB";
            tbl.HeadName = "需评审的材料及设备汇总";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("需评审的材料及设备明细");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uClData decRec = new uClData();
                decRec.Xh = cNode.GetAttribute("序号");
                decRec.Zbbm = cNode.GetAttribute("招标编码");
                decRec.Dm = cNode.GetAttribute("关联材料代码");
                decRec.Mc = cNode.GetAttribute("材料名称");
                decRec.Gg = cNode.GetAttribute("规格型号");
                decRec.Dw = cNode.GetAttribute("单位");
                decRec.Ysj = GetAttributeDouble(cNode, "材料单价");
                decRec.Cd = cNode.GetAttribute("产地");
                decRec.Cj = cNode.GetAttribute("厂家");
                decRec.Pp = cNode.GetAttribute("品种");
                decRec.Zldj = cNode.GetAttribute("质量档次");
                decRec.Bz = cNode.GetAttribute("备注");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Project-level counterpart of FormatDxGchzXml, with the same fourteen attribute paths in
        /// the same order, followed by 其他费用 rows.
        /// </summary>
        private void FormatGczjhzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "工程造价汇总";
            doc.Childs.Add(tbl);
            this.AppendGchzRecByXpath( node, "@工程费合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@分部分项清单合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@单价措施项目合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@总价措施项目合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中安全文明施工费合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其他项目清单合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中暂列金额合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中专业工程暂估价合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中计日工合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@其中总承包服务费合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@规费合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@税金合计", tbl, null);
            this.AppendGchzRecByXpath(node, "@创优质工程奖补偿奖励费", tbl, null);
            this.AppendGchzRecByXpath(node, "@评标价", tbl, null);
            XmlNodeList elems = node.SelectNodes("其他费用");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uFyData decRec = new uFyData();
                decRec.Deep = 1;
                decRec.Name = cNode.GetAttribute("费用名称");
                decRec.Je = GetAttributeDouble(cNode, "金额");
                tbl.Add(decRec);
            }
        }

        /// <summary>
        /// Each 综合单价计算程序文件 becomes one table row. Its 计算程序表 children go into that row's Fymx list,
        /// not into the table. Only 费率 is parsed; 计算公式, 行变量 and the other fields stay strings.
        /// </summary>
        private void FormatZhdjjsbXml(XmlElement node, uDataDoc doc)
        {
            uZhdjjsbDataTbl tbl = new uZhdjjsbDataTbl();
            tbl.TableName = "ZHDJJSB";
            tbl.HeadName = "定额综合单价计算程序";
            doc.Childs.Add(tbl);
            XmlNodeList elems = node.SelectNodes("综合单价计算程序文件");
            foreach (XmlNode chNode in elems)
            {
                XmlElement cNode = (XmlElement)chNode;
                uZhdjjsbData decRec = new uZhdjjsbData();
                decRec.Deep = 1;
                decRec.DjJsbId = cNode.GetAttribute("ID");
                decRec.Mc = cNode.GetAttribute("名称");
                decRec.Bz = cNode.GetAttribute("备注");
                tbl.Add(decRec);
                
                XmlNodeList jsbItems = cNode.SelectNodes("计算程序表");
                foreach (XmlNode jsbItem1 in jsbItems)
                {
                    XmlElement jsbItem = (XmlElement)jsbItem1;
                    uZhdjjsbFyData jsbfyItem = new uZhdjjsbFyData();
                    jsbfyItem.Deep = 1;
                    jsbfyItem.Xh = jsbItem.GetAttribute("序号");
                    jsbfyItem.Mc = jsbItem.GetAttribute("项目名称");
                    jsbfyItem.Gs = jsbItem.GetAttribute("计算公式");
                    jsbfyItem.Gssm = jsbItem.GetAttribute("计算公式说明");
                    jsbfyItem.Fl = GetAttributeDouble(jsbItem, "费率");
                    jsbfyItem.Bz = jsbItem.GetAttribute("备注");
                    jsbfyItem.FyVar = jsbItem.GetAttribute("行变量");
                    jsbfyItem.Fylb = jsbItem.GetAttribute("费用类别");
                    decRec.Fymx.Add(jsbfyItem);
                }
            }
        }

        private void FormatXtxxXml(XmlElement node, uDataDoc doc)
        {
            // The TableByName lookup ties this method to the earlier FormatGczxxXml call. Running
            // it first would create GCZXX here, and FormatGczxxXml would then add a second GCZXX
            // table.
            uPrjInfoTbl tbl = doc.TableByName("GCZXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "GCZXX";
                tbl.HeadName = "工程总信息";
                doc.Childs.Add(tbl);
            }

            XmlNode yjxxNode = node.SelectSingleNode("硬件信息");
            if (yjxxNode != null)
            {
                // 硬件信息 and 软件信息 each get a group row from AppendGcxxRecByXpath on the parent node.
                // That row is then passed as parent for the group's attribute rows.
                uPrjInfoData yjxxRec = this.AppendGcxxRecByXpath(node, "硬件信息", tbl, null);
                this.AppendGcxxRecByXpath((XmlElement)yjxxNode, "@机器码", tbl, yjxxRec);
                this.AppendGcxxRecByXpath((XmlElement)yjxxNode, "@IP地址", tbl, yjxxRec);
            }

            XmlNode ruanjNode = node.SelectSingleNode("软件信息");
            if (ruanjNode != null)
            {
                uPrjInfoData ruanRec = this.AppendGcxxRecByXpath(node, "软件信息", tbl, null);
                this.AppendGcxxRecByXpath((XmlElement)ruanjNode, "@软件名称", tbl, ruanRec);
                this.AppendGcxxRecByXpath((XmlElement)ruanjNode, "@软件版本", tbl, ruanRec);
                this.AppendGcxxRecByXpath((XmlElement)ruanjNode, "@创建时间", tbl, ruanRec);
                this.AppendGcxxRecByXpath((XmlElement)ruanjNode, "@软件编号", tbl, ruanRec);
            }
        }
         

        /// <summary>
        /// Adds seven top-level attribute rows, then the groups 招标信息, 投标信息, 结算信息 and 其他信息. For each
        /// group present, a row from AppendGcxxRecByXpath becomes the parent of that group's
        /// attribute rows. Groups absent from the XML add nothing.
        /// </summary>
        private void FormatGczxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCZXX";
            tbl.HeadName = "工程总信息";
            doc.Childs.Add(tbl);
            this.AppendGcxxRecByXpath(node, "@企业组织机构代码", tbl, null);
            this.AppendGcxxRecByXpath(node, "@造价咨询人", tbl, null);
            this.AppendGcxxRecByXpath(node, "@造价咨询人法定代表人或其授权人", tbl, null);
            this.AppendGcxxRecByXpath(node, "@编制人", tbl, null);
            this.AppendGcxxRecByXpath(node, "@复核人", tbl, null);
            this.AppendGcxxRecByXpath(node, "@审核人", tbl, null);
            this.AppendGcxxRecByXpath(node, "@编制日期", tbl, null);

            XmlNode zbNode = node.SelectSingleNode("招标信息");
            if (zbNode != null)
            {
                uPrjInfoData zbRec = this.AppendGcxxRecByXpath(node, "招标信息", tbl, null);
                this.AppendGcxxRecByXpath((XmlElement)zbNode, "@招标人", tbl, zbRec);
                this.AppendGcxxRecByXpath((XmlElement)zbNode, "@招标人法定代表人或其授权人", tbl, zbRec);
                this.AppendGcxxRecByXpath((XmlElement)zbNode, "@招标代理机构", tbl, zbRec);
                this.AppendGcxxRecByXpath((XmlElement)zbNode, "@招标工期", tbl, zbRec);
                this.AppendGcxxRecByXpath((XmlElement)zbNode, "@招标控制价", tbl, zbRec);
            }

            XmlNode tbNode = node.SelectSingleNode("投标信息");
            if (tbNode != null)
            {
                uPrjInfoData tbRec = this.AppendGcxxRecByXpath(node, "投标信息", tbl, null);
                this.AppendGcxxRecByXpath((XmlElement)tbNode, "@投标人", tbl, tbRec);
                this.AppendGcxxRecByXpath((XmlElement)tbNode, "@投标人法定代表人或其授权人", tbl, tbRec);
                this.AppendGcxxRecByXpath((XmlElement)tbNode, "@投标工期", tbl, tbRec);
                this.AppendGcxxRecByXpath((XmlElement)tbNode, "@投标报价", tbl, tbRec);
            }

            XmlNode jsNode = node.SelectSingleNode("结算信息");
            if (jsNode != null)
            {
                uPrjInfoData jsRec = this.AppendGcxxRecByXpath(node, "结算信息", tbl, null);
                this.AppendGcxxRecByXpath((XmlElement)jsNode, "@发包人", tbl, jsRec);
                this.AppendGcxxRecByXpath((XmlElement)jsNode, "@发包人法定代表人或其授权人", tbl, jsRec);
                this.AppendGcxxRecByXpath((XmlElement)jsNode, "@承包人", tbl, jsRec);
                this.AppendGcxxRecByXpath((XmlElement)jsNode, "@承包人法定代表人或其授权人", tbl, jsRec);
                this.AppendGcxxRecByXpath((XmlElement)jsNode, "@招标控制价", tbl, jsRec);
                this.AppendGcxxRecByXpath((XmlElement)jsNode, "@合同总价", tbl, jsRec);
                this.AppendGcxxRecByXpath((XmlElement)jsNode, "@结算总价", tbl, jsRec);
            }

            XmlNode qtxxNode = node.SelectSingleNode("其他信息");
            if (qtxxNode != null)
            {
                uPrjInfoData qtRec = this.AppendGcxxRecByXpath(node, "其他信息", tbl, null);
                XmlNodeList elems = qtxxNode.SelectNodes("其他信息项");
                foreach (XmlNode citem in elems)
                {
                    uPrjInfoData cItem = new uPrjInfoData(); 
                    // 其他信息项 rows are built directly, with Deep set to the group row's Deep plus
                    // one. GetNamedItem returns null for a missing attribute, so an item without
                    // 名称 or 内容 throws here instead of giving an empty string.
                    cItem.Deep = qtRec.Deep + 1;
                    cItem.Mc = citem.Attributes.GetNamedItem("名称").Value;
                    cItem.DValue = citem.Attributes.GetNamedItem("内容").Value;
                    tbl.Add(cItem);
                }
            }
        }

        /// <summary>
        /// Fills the uSjDataDoc header from the 建设项目 attributes and mirrors 项目名称 and the parsed
        /// scale onto the project uDataDoc. It also reads 编制日期 from 工程总信息, which FormatGczxxXml
        /// later adds again as an ordinary row.
        /// </summary>
        private void FormatSjDocData(XmlElement node, uSjDataDoc sjDoc, uDataDoc doc)
        {
            sjDoc.XmName = node.GetAttribute("项目名称");
            sjDoc.Xmbm = node.GetAttribute("项目编号");
            sjDoc.Bdmc = node.GetAttribute("标段名称");
            sjDoc.Jsdw = node.GetAttribute("建设单位");
            sjDoc.Gcdd = node.GetAttribute("工程地点");
            sjDoc.Gcgm = node.GetAttribute("工程规模");
            if (!string.IsNullOrEmpty(sjDoc.Gcgm))
            {
                // Same number and unit split as for a 单位工程: "85000 ㎡" gives Gcgmsj 85000 and Gmdw
                // "㎡".
                string gm = reg.Match(sjDoc.Gcgm).Value;
                double gmsj = 0;
                double.TryParse(gm, out gmsj);
                sjDoc.Gcgmsj = gmsj;
                if (!string.IsNullOrEmpty(gm))
                {
                    System.Text.RegularExpressions.Regex reg2 = new System.Text.RegularExpressions.Regex(@"" + gm + "{1}(.+)");
                    sjDoc.Gmdw = reg2.Match(sjDoc.Gcgm).Value;
                    if (!string.IsNullOrEmpty(sjDoc.Gmdw))
                    {
                        sjDoc.Gmdw = sjDoc.Gmdw.Replace(gm, "");
                        if (!string.IsNullOrEmpty(sjDoc.Gmdw))
                            sjDoc.Gmdw = sjDoc.Gmdw.Trim();
                    }
                }
            }
            if (string.IsNullOrEmpty(sjDoc.Gmdw))
                sjDoc.Gmdw = "㎡";
            sjDoc.Bzmc = node.GetAttribute("标准名称");
            sjDoc.BzVer = node.GetAttribute("版本号");
            sjDoc.Jjbz = node.GetAttribute("计价方式");
            sjDoc.Sjlx = node.GetAttribute("数据类型");
            sjDoc.Qdjjgz = node.GetAttribute("清单计价规则");
            sjDoc.Dejjgz = node.GetAttribute("定额计价规则");
            // These copies happen after the split, so the project doc gets the parsed number and,
            // if needed, the ㎡ fallback.
            doc.Gcmc = sjDoc.XmName;
            doc.Gcgm = sjDoc.Gcgm;
            doc.Gcgmsj = sjDoc.Gcgmsj;
            doc.Gmdw = sjDoc.Gmdw;
            XmlElement gczxxElem = (XmlElement)node.SelectSingleNode("工程总信息");
            if (gczxxElem != null)
            {
                // DateTime.TryParse leaves MinValue when 编制日期 is empty or cannot be parsed, so
                // Bzsj is MinValue then. When 工程总信息 is absent, Bzsj is not assigned at all.
                DateTime bzsj = DateTime.MinValue;
                DateTime.TryParse(gczxxElem.GetAttribute("编制日期"), out bzsj);
                sjDoc.Bzsj = bzsj;
            }


            // Root attributes are added to sjDoc.Exts here; the project doc itself gets no Exts
            // entries from this method.
            foreach (XmlNode item in node.Attributes)
            {
                uDynCellData extItem = new uDynCellData();
                extItem.Mc = item.Name;
                extItem.Value = item.Value;
                sjDoc.Exts.Add(extItem);
            }
        }
    }
}
