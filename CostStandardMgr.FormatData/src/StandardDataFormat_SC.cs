/*
 * Reads a zipped project package into one uSjDataDoc made of documents and tables.
 * FormatStandardFile opens the archive and parses its Project entry. From the 建设项目 element,
 * FormatMainXml builds the top document and then walks 工程数据结构, where each 单项工程 or 单位工程 node names
 * another XML entry in the same archive that becomes a child document. Section readers append
 * tables to a document's Childs, and nested rows go into a flat table in document order with Deep
 * one more than their parent. Every document is added flat to the same uSjDataDoc with its own
 * Deep, and ReformParent runs only after the whole tree has been read.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;
using PengeSoft.Data;
using PengeSoft.Storage;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// Reader for packages whose main entry is Project and whose data root is 建设项目;
    /// FormatStandardFile is its only public entry point, and everything else is private steps
    /// called from it.
    /// </summary>
    public class StandardDataFormat_SC : StandardDataFormatBase
    {
        /// <summary>
        /// Shared by the three 工程规模 splitters. It matches the first run of digits with an optional
        /// decimal part, such as 3500.75 in "3500.75㎡". A sign or a thousands separator is not part
        /// of the match, so "1,200" yields 1.
        /// </summary>
        Regex reg = new Regex(@"\d+\.?\d*");
        /// <summary>
        /// Returns null when the path does not exist, and also when the Project entry has no 建设项目
        /// element. Throws when the archive has no Project entry, and otherwise returns the filled
        /// document. InitOption runs before the file check, so the option is applied even when null
        /// is returned.
        /// </summary>
        public override uSjDataDoc FormatStandardFile(string fn, int option)
        {
            InitOption(option);
            if (!File.Exists(fn)) return null;
            // Clearing _sjDoc first makes a call that finds no 建设项目 element return null rather
            // than the document left by an earlier call on the same instance.
            _sjDoc = null;
            // The string from GetMD5HashFromFile becomes PrjID below. It is computed from the path
            // before the archive is opened.
            string guid = GetMD5HashFromFile(fn);
            using (ZipStorageFile file = new ZipStorageFile())
            {
                file.Open(fn, StorageFileMode.Read);
                // The main XML lives in the archive entry named Project; unit and single-project
                // data live in other entries of the same archive.
                string xmlStg_fn = "Project";
                // A package without the Project entry is rejected with an exception, while a
                // missing file gives a null result.
                if (!file.ElementExists(xmlStg_fn)) throw new Exception("缺少文件" + xmlStg_fn);

                using (Stream stm = file.OpenStream(xmlStg_fn, StorageFileMode.Read))
                {

                    XmlDocument xdom = new XmlDocument();
                    // Clearing XmlResolver stops the parser from fetching external DTDs or
                    // entities while it loads the entry.
                    xdom.XmlResolver = null;
                    xdom.Load(stm);
                    // The // path finds the first 建设项目 element at any depth. If there is none,
                    // _sjDoc stays null and null is returned.
                    XmlNode xmNode = xdom.SelectSingleNode("//建设项目");
                    if(xmNode != null)
                    {
                        _sjDoc = new uSjDataDoc();
                        _sjDoc.PrjID = guid;
                        // AreaCode is set to the fixed string 510000 for every package this class
                        // reads.
                        _sjDoc.AreaCode = "510000";
                        // The open archive is passed down so that unit and single-project nodes
                        // can open their own entries. It is closed only after FormatMainXml and
                        // ReformParent return.
                        FormatMainXml((XmlElement)xmNode, _sjDoc, file);
                        // Called once, after every document has been added to the flat list with
                        // its Deep level.
                        _sjDoc.ReformParent();
                    }
                }

                file.Close();
            }
            return _sjDoc;
        }

        /// <summary>
        /// Builds the top document (GcTag ZGC) and fills it in a fixed order: project fields,
        /// project-level info tables, the system table, summary tables, and last the child
        /// documents from 工程数据结构. FormatSjDocData must run before FormatMainSysGcxxXml, because
        /// that method reads the sjDoc fields FormatSjDocData sets. A section that is absent from
        /// the XML produces no table.
        /// </summary>
        private void FormatMainXml(XmlElement xmNode, uSjDataDoc sjDoc, ZipStorageFile stg)
        {
            uDataDoc xmDoc = new uDataDoc();
            xmDoc.DocName = xmNode.GetAttribute("项目名称");
            // The top document sits at Deep 1. Single-project and unit documents below it count up
            // from there.
            xmDoc.Deep = 0 + 1;
            xmDoc.GcTag = "ZGC";
            // The document is added to sjDoc before its children, so the flat list keeps each
            // parent ahead of the documents beneath it.
            sjDoc.Add(xmDoc);
            FormatSjDocData(xmNode, sjDoc, xmDoc);
            // These relative paths look only at direct children of 建设项目 (or the stated child
            // path), so a section nested anywhere else is not read.
            XmlNode node = xmNode.SelectSingleNode("工程总信息");
            if (node != null) FormatGczxxXml((XmlElement)node, xmDoc);

            // The same 工程概况 and 单位工程特征 readers also serve single-project and unit documents, so
            // each level can get its own GCGK and GCTZ tables.
            node = xmNode.SelectSingleNode("工程概况及特征/工程概况");
            if (node != null) FormatDwGcgkXml((XmlElement)node, xmDoc);
            node = xmNode.SelectSingleNode("工程概况及特征/单位工程特征");
            if (node != null) FormatDxGctzXml((XmlElement)node, xmDoc);
            node = xmNode.SelectSingleNode("系统信息");
            if (node != null) FormatXtxxXml((XmlElement)node, xmDoc);
            node = xmNode.SelectSingleNode("编制说明");
            if(node != null)
            {
                // A 编制说明 without a 内容 attribute leaves the description empty.
                sjDoc.Bzsm = ((XmlElement)node).GetAttribute("内容");
            }
            // Must follow FormatSjDocData, because it copies XmName, Xmbm, Bzsj and other sjDoc
            // fields into the SYSGCXX table.
            FormatMainSysGcxxXml(xmNode, sjDoc, xmDoc);

            node = xmNode.SelectSingleNode("定额综合单价计算程序");
            if (node != null) FormatZhdjjsbXml((XmlElement)node, xmDoc);

            node = xmNode.SelectSingleNode("工程造价汇总");
            if (node != null) FormatGczjhzXml((XmlElement)node, xmDoc);

            node = xmNode.SelectSingleNode("需评审的材料及设备汇总");
            if (node != null) FormatPsclXml((XmlElement)node, xmDoc);

            node = xmNode.SelectSingleNode("工程数据结构");
            if (node != null)
            {
                // Children are handled in document order, so the flat document list follows the
                // XML order. Only elements named 单项工程 or 单位工程 are followed; text, comments and any
                // other element are ignored.
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    if (subNode is XmlElement)
                    {
                        switch (subNode.Name)
                        {
                            case "单项工程":
                                FormatDxgcXml((XmlElement)subNode, sjDoc, xmDoc, stg);
                                break;
                            case "单位工程":
                                FormatDwgcXml((XmlElement)subNode, sjDoc, xmDoc, stg);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the SYSGCXX table from sjDoc fields, not from XML, with one row per label. Bzsj
        /// is written through DateTime.ToString, so a date that failed to parse appears as
        /// DateTime.MinValue in the current culture's format.
        /// </summary>
        private void FormatMainSysGcxxXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "SYSGCXX";
            tbl.HeadName = "系统工程信息表";
            doc.Childs.Add(tbl);
            AppendGcxxRec("", "工程编号", sjDoc.Xmbm, tbl);
            AppendGcxxRec("", "工程名称", sjDoc.XmName, tbl);
            AppendGcxxRec("", "标段编码", sjDoc.Bdbm, tbl);
            AppendGcxxRec("", "标段名称", sjDoc.Bdmc, tbl);
            AppendGcxxRec("", "工程类型", sjDoc.Gclx, tbl);
            AppendGcxxRec("", "招标代理机构", sjDoc.Zbdldw, tbl);
            AppendGcxxRec("", "建设单位", sjDoc.Jsdw, tbl);
            AppendGcxxRec("", "投标单位", sjDoc.Tbdw, tbl);
            AppendGcxxRec("", "编制日期", sjDoc.Bzsj.ToString(), tbl);
            AppendGcxxRec("", "工程规模", sjDoc.Gcgm, tbl);
        }

        /// <summary>
        /// Creates a unit document one level below pDoc and adds it before reading its data. Unlike
        /// single-project nodes, a unit node's own XML children are not walked. All its data comes
        /// from the archive entry named in 文件名称.
        /// </summary>
        private void FormatDwgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc, ZipStorageFile stg)
        {
            uDataDoc doc = new uDataDoc();
            doc.Deep = pDoc.Deep + 1;
            doc.DocName = node.GetAttribute("名称");
            doc.GcTag = "DWGC";
            sjDoc.Add(doc);
            // When ElementExists reports no entry with this name, including when the attribute is
            // missing and reads as an empty string, the document keeps only its name and GcTag
            // DWGC.
            string fn = node.GetAttribute("文件名称");
            if(stg.ElementExists(fn))
            {
                Stream stm = stg.OpenStream(fn, StorageFileMode.Read);
                XmlDocument xdom = new XmlDocument();
                xdom.XmlResolver = null;
                xdom.Load(stm);
                FormatDwgcDataXml(xdom.DocumentElement, doc);
            }
        }

        /// <summary>
        /// Fills a unit document from the root element of its own entry. Gcgm is split into a
        /// number and a unit. With 工程规模 "3500.75 ㎡": the field reg yields "3500.75" and Gcgmsj
        /// becomes 3500.75. The local pattern then matches "3500.75 ㎡", removing "3500.75" leaves "
        /// ㎡", and Trim gives "㎡". With no digits in the text, TryParse leaves Gcgmsj at 0.
        /// </summary>
        private void FormatDwgcDataXml(XmlElement node, uDataDoc doc)
        {
            doc.Gcmc = node.GetAttribute("工程名称");
            doc.Gczy = node.GetAttribute("工程专业");
            doc.Gcgm = node.GetAttribute("工程规模");
            if(!string.IsNullOrEmpty(doc.Gcgm))
            {
                string mt = reg.Match(doc.Gcgm).Value;
                double d = 0;
                double.TryParse(mt, out d);
                doc.Gcgmsj = d;
                if(!string.IsNullOrEmpty(mt))
                {
                    // This local reg hides the field. The {1} only repeats the last character
                    // once, so the pattern is the number followed by at least one character. With
                    // "1200" alone nothing matches, and Gmdw falls back to ㎡ below.
                    Regex reg = new Regex(mt + @"{1}(.+)");
                    doc.Gmdw = reg.Match(doc.Gcgm).Value;
                    if(!string.IsNullOrEmpty(doc.Gmdw))
                    {
                        // Replace removes every occurrence of the number text from the match, not
                        // only the leading one.
                        doc.Gmdw = doc.Gmdw.Replace(mt, "");
                        if (!string.IsNullOrEmpty(doc.Gmdw)) doc.Gmdw = doc.Gmdw.Trim();
                    }
                }
            }
            // Any unit that is still empty defaults to ㎡, including the no-digit and number-only
            // cases.
            if (string.IsNullOrEmpty(doc.Gmdw)) doc.Gmdw = "㎡";
            // Every root attribute is copied into Exts as name and text, including those already
            // mapped to Gcmc, Gczy and Gcgm.
            foreach(XmlNode anode in node.Attributes)
            {
                uDynCellData rec = new uDynCellData();
                rec.Mc = anode.Name;
                rec.Value = anode.Value;
                doc.Exts.Add(rec);
            }

            // Each section gives at most one table, and none when it is absent. Tables reach
            // doc.Childs in the order of these calls, not in the order of the XML.
            XmlNode snode = node.SelectSingleNode("单位工程信息");
            if (snode != null) FormatDwgcxxXml((XmlElement)snode, doc);

            snode = node.SelectSingleNode("工程概况及特征/工程概况");
            if (snode != null) FormatDwGcgkXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("工程概况及特征/单位工程特征");
            if (snode != null) FormatDxGctzXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("单位工程造价汇总");
            if (snode != null) FormatDwgchzXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("分部分项清单");
            if (snode != null) FormatFbfxqdXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("预算表");
            if (snode != null) FormatYsbXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("措施项目清单/总价措施清单表");
            if (snode != null) FormatZjcsqdXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("措施项目清单/单价措施清单表");
            if (snode != null) FormatDjcsqdXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("需评审材料及设备的清单消耗量");
            if (snode != null) FormatPsclqdgclXml((XmlElement)snode, doc);
            // The 其他项目清单 summary table is added before the detail tables that read its children,
            // such as 暂列金额 and 计日工.
            snode = node.SelectSingleNode("其他项目清单");
            if (snode != null) FormatQtxmqdXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("其他项目清单/暂列金额");
            if (snode != null) FormatzljeXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("其他项目清单/材料及设备暂估价");
            if (snode != null) FormatClzgXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("其他项目清单/专业工程暂估价");
            if (snode != null) FormatZyzgXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("其他项目清单/计日工");
            if (snode != null) FormatLxxmXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("其他项目清单/总承包服务费");
            if (snode != null) FormatZcbfwfXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("其他项目清单/索赔与现场签证/索赔计价表");
            if (snode != null) FormatSpbXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("其他项目清单/索赔与现场签证/现场签证计价表");
            if (snode != null) FormatQzbXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("其他项目清单/其他");
            if (snode != null) FormatQtXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("规费和税金清单");
            if (snode != null) FormatGfsjXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("工料机汇总");
            if (snode != null) FormatrcjhzXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("发包人提供材料及设备");
            if (snode != null) FormatFbrclXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("承包人采购主要材料和设备/造价信息差额法");
            if (snode != null) FormatzjxxcefXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("承包人采购主要材料和设备/价格指数差额法");
            if (snode != null) FormatJgzscefXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("按实计算费用");
            if (snode != null) FormatAsjsfyXml((XmlElement)snode, doc);
        }

        /// <summary>
        /// Builds ASJSFY from an item tree of any depth. The lambda is declared as null first so
        /// that its body can call itself. Each child becomes a row, added before its own children,
        /// so an item with two sub-items yields rows with Deep 1, 2, 2 in that order.
        /// </summary>
        private void FormatAsjsfyXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ASJSFY";
            tbl.HeadName = "按实计算费用";
            doc.Childs.Add(tbl);
            Action<XmlElement, DataList, uFyData> AppendAsjsfyRec = null;
            // Children are not filtered by name, so every child element at every level becomes a
            // row.
            AppendAsjsfyRec = (pnode, table, prec) =>
            {
                foreach (XmlNode anode in pnode.ChildNodes)
                {
                    XmlElement onode = (XmlElement)anode;
                    uFyData rec = new uFyData();
                    // Top rows take Deep 1, and each nested row takes its parent row's Deep plus
                    // one.
                    if (prec != null) rec.Deep = prec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Xh = onode.GetAttribute("序号");
                    rec.Name = onode.GetAttribute("项目名称");
                    rec.Dw = onode.GetAttribute("计量单位");
                    rec.Gcl = GetAttributeDouble(onode, "数量");
                    // The tax-excluded (不含税) unit price and total are stored in Dj and Je, and 依据
                    // goes into Gssm rather than Bz.
                    rec.Dj = GetAttributeDouble(onode, "不含税单价");
                    rec.Je = GetAttributeDouble(onode, "不含税合价");
                    rec.Bz = onode.GetAttribute("备注");
                    rec.Gssm = onode.GetAttribute("依据");
                    table.Add(rec);
                    AppendAsjsfyRec(onode, table, rec);
                }
            };
            AppendAsjsfyRec(node, tbl, null);
        }
        /// <summary>
        /// Each 价格指数差额法明细 becomes a flat Deep 1 row. The weight and both price indices stay as raw
        /// attribute text in Ext1 to Ext3 and are not parsed to numbers.
        /// </summary>
        private void FormatJgzscefXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_JGZSCEF";
            tbl.HeadName = "承包人提供材料及设备-价格指数差额法";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("价格指数差额法明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uClData ldata = new uClData();
                ldata.Deep = 1;
                ldata.Xh = onode.GetAttribute("序号");
                ldata.Mc = onode.GetAttribute("材料名称");
                ldata.Gg = onode.GetAttribute("规格型号");
                ldata.Dw = onode.GetAttribute("单位");
                ldata.Ext1 = onode.GetAttribute("变值权重");
                ldata.Ext2 = onode.GetAttribute("基本价格指数");
                ldata.Ext3 = onode.GetAttribute("现行价格指数");
                ldata.Bz = onode.GetAttribute("备注");
                tbl.Add(ldata);
            }
        }
        /// <summary>
        /// Rows for the 造价信息差额法 method, all at Deep 1. Quantity, risk factor and the three prices
        /// are parsed as numbers.
        /// </summary>
        private void FormatzjxxcefXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_ZJXXCEF";
            tbl.HeadName = "承包人提供材料及设备-造价信息差额法";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("造价信息差额法明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uClData ldata = new uClData();
                ldata.Deep = 1;
                ldata.Xh = onode.GetAttribute("序号");
                ldata.Dm = onode.GetAttribute("关联材料代码");
                ldata.Mc = onode.GetAttribute("材料名称");
                ldata.Gg = onode.GetAttribute("规格型号");
                ldata.Dw = onode.GetAttribute("单位");
                ldata.Sl = GetAttributeDouble(onode, "数量");
                ldata.Fxxs = GetAttributeDouble(onode, "风险系数");
                ldata.Ysj = GetAttributeDouble(onode, "基准单价");
                ldata.Dej = GetAttributeDouble(onode, "投标单价");
                // The base price stays in Ysj and the confirmed price is kept in Qrdj.
                ldata.Qrdj = GetAttributeDouble(onode, "发承包人确认单价");
                ldata.Bz = onode.GetAttribute("备注");
                tbl.Add(ldata);
            }
        }
        /// <summary>
        /// Each 发包人提供材料及设备明细 becomes a Deep 1 row. 单价 goes into Ysj, and delivery method and place
        /// stay as text in Ext1 and Ext2.
        /// </summary>
        private void FormatFbrclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "FBRCLSB";
            tbl.HeadName = "发包人提供材料及设备";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("发包人提供材料及设备明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uClData ldata = new uClData();
                ldata.Deep = 1;
                ldata.Xh = onode.GetAttribute("序号");
                ldata.Zbbm = onode.GetAttribute("招标编码");
                ldata.Dm = onode.GetAttribute("关联材料代码");
                ldata.Mc = onode.GetAttribute("材料名称");
                ldata.Gg = onode.GetAttribute("规格型号");
                ldata.Dw = onode.GetAttribute("单位");
                ldata.Ysj = GetAttributeDouble(onode, "单价");
                ldata.Sl = GetAttributeDouble(onode, "数量");
                ldata.Ext1 = onode.GetAttribute("交货方式");
                ldata.Ext2 = onode.GetAttribute("送达地点");
                ldata.Bz = onode.GetAttribute("备注");
                tbl.Add(ldata);
            }
        }
        /// <summary>
        /// Builds CLB from 工料机明细 rows and derives two totals: Hj = Ysj × Sl and Dehj = Dej × Sl. So
        /// 材料单价 12.5, 定额单价 10 and 数量 4 give Hj 50 and Dehj 40; no 合价 attribute is read. Each row's
        /// 配合比材料明细 entries are placed in its Clmx, each with a 关联材料代码 and 消耗量.
        /// </summary>
        private void FormatrcjhzXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLB";
            tbl.HeadName = "工料机汇总";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("工料机明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uClData ldata = new uClData();
                ldata.Deep = 1;
                ldata.Dm = onode.GetAttribute("代码");
                ldata.Mc = onode.GetAttribute("材料名称");
                ldata.Gg = onode.GetAttribute("规格型号");
                ldata.Dw = onode.GetAttribute("单位");
                // 计算类别 is read as an integer into Cllx, and the four 标志 attributes are read as
                // booleans.
                ldata.Cllx = GetAttributeInteger(onode, "计算类别");
                ldata.FlName = onode.GetAttribute("材料指标分类");
                ldata.Scxs = GetAttributeDouble(onode, "单位系数");
                ldata.Gyfs = onode.GetAttribute("供应方式");
                ldata.IsZy = GetAttributeBoolean(onode, "主要材料标志");
                ldata.IsZg = GetAttributeBoolean(onode, "材料暂估标志");
                ldata.IsNojssb = GetAttributeBoolean(onode, "不计税设备标志");
                ldata.IsCalcbymx = GetAttributeBoolean(onode, "单价不由明细计算标志");
                ldata.Dej = GetAttributeDouble(onode, "定额单价");
                ldata.Ysj = GetAttributeDouble(onode, "材料单价");
                ldata.Jgly = onode.GetAttribute("价格来源");
                ldata.Sl = GetAttributeDouble(onode, "数量");
                ldata.Cd = onode.GetAttribute("产地");
                ldata.Cj = onode.GetAttribute("厂家");
                ldata.Zldj = onode.GetAttribute("质量档次");
                ldata.Pp = onode.GetAttribute("品种");
                ldata.Bz = onode.GetAttribute("备注");
                ldata.Ext1 = onode.GetAttribute("其他信息");
                ldata.Hj = ldata.Ysj * ldata.Sl;
                ldata.Dehj = ldata.Dej * ldata.Sl;
                tbl.Add(ldata);
                // Mix details go into the row's own Clmx rather than into tbl, so they never
                // appear as table rows.
                XmlNodeList pnodes = onode.SelectNodes("配合比材料明细");
                foreach (XmlNode pnode in pnodes)
                {
                    XmlElement onod = (XmlElement)pnode;
                    uDeClData ddata = new uDeClData();
                    ddata.Deep = 1;
                    ddata.Dm = onod.GetAttribute("关联材料代码");
                    ddata.Xhl = GetAttributeDouble(onod, "消耗量");
                    ddata.Ext1 = onod.GetAttribute("不计价");
                    ldata.Clmx.Add(ddata);
                }
            }
        }
        /// <summary>
        /// Builds GFB. The section's 规费合计 and 税金合计 attributes go to tbl.Exts through
        /// AppendDynRecByXpath. Each 规费税金费用项 becomes a row whose Deep comes from its 排序号.
        /// </summary>
        private void FormatGfsjXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GFB";
            tbl.HeadName = "规费和税金清单";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            AppendDynRecByXpath(node, "@规费合计", tbl.Exts);
            AppendDynRecByXpath(node, "@税金合计", tbl.Exts);
            XmlNodeList dechilds = node.SelectNodes("规费税金费用项");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = onode.GetAttribute("序号");
                rec.Ext1 = onode.GetAttribute("排序号");
                // Deep is one more than the number of dots in 排序号 and replaces the 1 set above.
                // "3" gives 1, "3.2" gives 2 and "3.2.1" gives 3. A missing 排序号 reads as an empty
                // string and gives 1.
                rec.Deep = 1 + Regex.Matches(rec.Ext1, @"\.").Count;
                rec.FyVar = onode.GetAttribute("行变量");
                rec.Name = onode.GetAttribute("名称");
                rec.Jss = onode.GetAttribute("计算公式");
                rec.Gssm = onode.GetAttribute("计算公式说明");
                rec.Gcl = GetAttributeDouble(onode, "计算基数金额");
                rec.Fl = GetAttributeDouble(onode, "费率");
                rec.Je = GetAttributeDouble(onode, "金额");
                rec.Fylb = onode.GetAttribute("费用类别");
                rec.Bz = onode.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Builds QTFY from 其他项明细 rows. Deep comes from the dots in 排序号, as in GFB, and 计算公式 is
        /// kept in Gssm.
        /// </summary>
        private void FormatQtXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTFY";
            tbl.HeadName = "其他";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList dechilds = node.SelectNodes("其他项明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = onode.GetAttribute("序号");
                rec.Ext1 = onode.GetAttribute("排序号");
                rec.Deep = 1 + Regex.Matches(rec.Ext1, @"\.").Count;
                rec.Name = onode.GetAttribute("项目名称");
                rec.Dw = onode.GetAttribute("计量单位");
                rec.Gssm = onode.GetAttribute("计算公式");
                rec.Fl = GetAttributeDouble(onode, "费率");
                rec.Je = GetAttributeDouble(onode, "金额");
                rec.Fylb = onode.GetAttribute("费用类别");
                rec.Bz = onode.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// QZB and SPB are read by identical steps from 索赔签证计价费用项 rows, each under its own section
        /// element. 依据 is stored in Bz.
        /// </summary>
        private void FormatQzbXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QZB";
            tbl.HeadName = "现场签证计价表";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList dechilds = node.SelectNodes("索赔签证计价费用项");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = onode.GetAttribute("序号");
                rec.Name = onode.GetAttribute("项目名称");
                rec.Dw = onode.GetAttribute("单位");
                rec.Gcl = GetAttributeDouble(onode, "数量");
                rec.Dj = GetAttributeDouble(onode, "单价");
                rec.Je = GetAttributeDouble(onode, "合价");
                rec.Bz = onode.GetAttribute("依据");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Same row shape as QZB, but read from the 索赔计价表 element into SPB.
        /// </summary>
        private void FormatSpbXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SPB";
            tbl.HeadName = "索赔计价表";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList dechilds = node.SelectNodes("索赔签证计价费用项");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = onode.GetAttribute("序号");
                rec.Name = onode.GetAttribute("项目名称");
                rec.Dw = onode.GetAttribute("单位");
                rec.Gcl = GetAttributeDouble(onode, "数量");
                rec.Dj = GetAttributeDouble(onode, "单价");
                rec.Je = GetAttributeDouble(onode, "合价");
                rec.Bz = onode.GetAttribute("依据");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Builds ZCBFWF. Rows come from AppendZcbfwfRec, which starts with no parent, so top-level
        /// items get Deep 1.
        /// </summary>
        private void FormatZcbfwfXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZCBFWF";
            tbl.HeadName = "总承包服务费";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            AppendZcbfwfRec(node, tbl, null);
        }
        /// <summary>
        /// Adds each 总承包服务费项目 child of node and then recurses into it, so nested items follow their
        /// parent one level deeper: a top item with one sub-item yields Deep 1, then 2. Only
        /// children with that exact name are followed.
        /// </summary>
        private void AppendZcbfwfRec(XmlElement node, uFyDataTbl tbl, uFyData pRec)
        {
            XmlNodeList chilNodes = node.SelectNodes("总承包服务费项目");
            foreach (XmlNode anode in chilNodes)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                else rec.Deep = 1;
                rec.Xh = onode.GetAttribute("序号");
                rec.Zbbm = onode.GetAttribute("招标编码");
                rec.Name = onode.GetAttribute("项目名称");
                // 项目价值 is stored in Gcl, 计算基础 in Jss and 服务内容 in Gssm.
                rec.Gcl = GetAttributeDouble(onode, "项目价值");
                rec.Jss = onode.GetAttribute("计算基础");
                rec.Gssm = onode.GetAttribute("服务内容");
                rec.Fl = GetAttributeDouble(onode, "费率");
                rec.Je = GetAttributeDouble(onode, "金额");
                rec.Bz = onode.GetAttribute("备注");
                tbl.Add(rec);
                AppendZcbfwfRec(onode, tbl, rec);
            }
        }

        /// <summary>
        /// Builds LXXM with up to three category rows, 人工, 材料 and 施工机械. They always appear in that
        /// order, whatever the XML order, and each is followed by its items, with one 综合费 row last.
        /// The row returned by AppendGchzRecByXpath is the parent, so its items get its Deep plus
        /// one.
        /// </summary>
        private void FormatLxxmXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "LXXM";
            tbl.HeadName = "计日工";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNode rgNode = node.SelectSingleNode("人工");
            if (rgNode != null)
            {
                // AppendGchzRecByXpath runs before AppendJrgxmRec so the category row precedes its
                // items in the table.
                uFyData crec = AppendGchzRecByXpath(node, "人工", tbl, null);
                AppendJrgxmRec(rgNode, tbl, crec);
            }
            XmlNode clNode = node.SelectSingleNode("材料");
            if (clNode != null)
            {
                uFyData crec = AppendGchzRecByXpath(node, "材料", tbl, null);
                AppendJrgxmRec(clNode, tbl, crec);
            }
            XmlNode jxNode = node.SelectSingleNode("施工机械");
            if (jxNode != null)
            {
                uFyData crec = AppendGchzRecByXpath(node, "施工机械", tbl, null);
                AppendJrgxmRec(jxNode, tbl, crec);
            }

            // The 综合费 row has no 序号, and its Name is the element name. 暂定合价 is parsed into Je,
            // while 实际合价 stays as text in Ext1.
            XmlNode zhNode = node.SelectSingleNode("综合费");
            if(zhNode != null)
            {
                XmlElement onode = (XmlElement)zhNode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Name = zhNode.Name;
                rec.Jss = onode.GetAttribute("取费基数");
                rec.Fl = GetAttributeDouble(onode, "费率");
                rec.Je = GetAttributeDouble(onode, "暂定合价");
                rec.Ext1 = onode.GetAttribute("实际合价");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Adds the 计日工项目 children of one category as rows one level below pRec, or at Deep 1 when
        /// pRec is null. It does not recurse, so items nested inside items are not read.
        /// Provisional values are parsed into Gcl and Je, and actual values stay as text in Ext2
        /// and Ext1.
        /// </summary>
        private void AppendJrgxmRec(XmlNode node, uFyDataTbl list, uFyData pRec)
        {
            XmlNodeList chilNodes = node.SelectNodes("计日工项目");
            foreach (XmlNode anode in chilNodes)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                else rec.Deep = 1;
                rec.Xh = onode.GetAttribute("序号");
                rec.Zbbm = onode.GetAttribute("招标编码");
                rec.Name = onode.GetAttribute("名称");
                rec.Dw = onode.GetAttribute("单位");
                rec.Gcl = GetAttributeDouble(onode, "暂定数量");
                rec.Ext2 = onode.GetAttribute("实际数量");
                rec.Dj = GetAttributeDouble(onode, "综合单价");
                rec.Je = GetAttributeDouble(onode, "暂定合价");
                rec.Ext1 = onode.GetAttribute("实际合价");
                rec.Bz = onode.GetAttribute("备注");
                list.Add(rec);
            }
        }
        /// <summary>
        /// Builds ZYZG. 暂估金额 is parsed into Je, while 工程内容 and 结算金额 stay as text in Ext1 and Ext2.
        /// </summary>
        private void FormatZyzgXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZYZG";
            tbl.HeadName = "专业工程暂估价";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList dechilds = node.SelectNodes("专业工程暂估明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = onode.GetAttribute("序号");
                rec.Zbbm = onode.GetAttribute("招标编码");
                rec.Name = onode.GetAttribute("工程名称");
                rec.Ext1 = onode.GetAttribute("工程内容");
                rec.Je = GetAttributeDouble(onode, "暂估金额");
                rec.Ext2 = onode.GetAttribute("结算金额");
                rec.Bz = onode.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Builds CLZGB from 材料及设备暂估价明细 rows at Deep 1. The provisional, confirmed and difference
        /// quantities, prices and totals are all read from the XML; none are computed here.
        /// </summary>
        private void FormatClzgXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLZGB";
            tbl.HeadName = "材料及设备暂估价";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("材料及设备暂估价明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uClData ldata = new uClData();
                ldata.Deep = 1;
                ldata.Xh = onode.GetAttribute("序号");
                ldata.Zbbm = onode.GetAttribute("招标编码");
                ldata.Dm = onode.GetAttribute("关联材料代码");
                ldata.Mc = onode.GetAttribute("材料名称");
                ldata.Gg = onode.GetAttribute("规格型号");
                ldata.Dw = onode.GetAttribute("单位");
                ldata.Sl = GetAttributeDouble(onode, "暂估数量");
                ldata.Ysj = GetAttributeDouble(onode, "暂估单价");
                ldata.Hj = GetAttributeDouble(onode, "暂估合价");
                ldata.Qrsl = GetAttributeDouble(onode, "确认数量");
                ldata.Qrdj = GetAttributeDouble(onode, "确认单价");
                ldata.Qrhj = GetAttributeDouble(onode, "确认合价");
                ldata.Cedj = GetAttributeDouble(onode, "差额单价");
                ldata.Cehj = GetAttributeDouble(onode, "差额合价");
                ldata.Cd = onode.GetAttribute("产地");
                ldata.Cj = onode.GetAttribute("厂家");
                ldata.Pp = onode.GetAttribute("品种");
                ldata.Zldj = onode.GetAttribute("质量档次");
                ldata.Bz = onode.GetAttribute("备注");
                tbl.Add(ldata);
            }

        }
        /// <summary>
        /// Builds QTXMQD as a summary with one line per section. Each child of 其他项目清单 becomes a
        /// Deep 1 row, with the element name as Name and its 合计 as Je. The readers called after
        /// this one read the same children again in detail.
        /// </summary>
        private void FormatQtxmqdXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTXMQD";
            tbl.HeadName = "其他项目清单";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            foreach (XmlNode anode in node)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Name = onode.Name;
                rec.Je = GetAttributeDouble(onode, "合计");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Builds ZLJE from 暂列金额明细 rows, all at Deep 1.
        /// </summary>
        private void FormatzljeXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZLJE";
            tbl.HeadName = "暂列金额";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            XmlNodeList dechilds = node.SelectNodes("暂列金额明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = onode.GetAttribute("序号");
                rec.Zbbm = onode.GetAttribute("招标编码");
                rec.Name = onode.GetAttribute("项目名称");
                rec.Dw = onode.GetAttribute("计量单位");
                rec.Je = GetAttributeDouble(onode, "金额");
                rec.Bz = onode.GetAttribute("备注");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// Builds PSCLSBXHLB. Each 清单明细 becomes a list row (Qdtype_qd, Deep 1) that carries its
        /// 材料及设备耗量明细 entries in Clmx, with consumption and unit price parsed as numbers.
        /// </summary>
        private void FormatPsclqdgclXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "PSCLSBXHLB";
            tbl.HeadName = "需评审材料及设备的清单消耗量";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("清单明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uQdDeData ddata = new uQdDeData();
                ddata.Deep = 1;
                ddata.Deh = onode.GetAttribute("项目编码");
                ddata.Xmmc = onode.GetAttribute("项目名称");
                ddata.Dw = onode.GetAttribute("计量单位");
                ddata.Gcl = GetAttributeDouble(onode, "工程量");
                ddata.Qdtype = (int)_Qdtype.Qdtype_qd;
                tbl.Add(ddata);
                XmlNodeList qdnodes = onode.SelectNodes("材料及设备耗量明细");
                foreach (XmlNode qdnode in qdnodes)
                {
                    XmlElement qonode = (XmlElement)qdnode;
                    uDeClData ldata = new uDeClData();
                    ldata.Deep = 1;
                    ldata.Zbbm = qonode.GetAttribute("招标编码");
                    ldata.Dm = qonode.GetAttribute("关联材料代码");
                    ldata.Xhl = GetAttributeDouble(qonode, "消耗量");
                    ldata.Clmc = qonode.GetAttribute("材料名称");
                    ldata.Ggxh = qonode.GetAttribute("规格型号");
                    ldata.Dw = qonode.GetAttribute("单位");
                    ldata.Dj = GetAttributeDouble(qonode, "单价");
                    ddata.Clmx.Add(ldata);
                }
            }
        }
        /// <summary>
        /// Builds CSB2. Children are taken in document order: 措施分部 as group rows, 措施清单项目 as item
        /// rows, and any other name is skipped. ReformQdxh is called only after every row, nested
        /// ones included, has been added.
        /// </summary>
        private void FormatDjcsqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB2";
            tbl.HeadName = "单价措施清单表";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            tbl.Zgjhj = GetAttributeDouble(node, "材料及设备暂估价合计");
            foreach (XmlNode anode in node.ChildNodes)
            {
                if (!(anode is XmlElement)) continue;
                switch (anode.Name)
                {
                    case "措施分部":
                        AppendCsfbRec((XmlElement)anode, tbl, null);
                        break;
                    case "措施清单项目":
                        AppendCsQdxmRec((XmlElement)anode, tbl, null);
                        break;
                }
            }
            ReformQdxh(tbl);
        }

        /// <summary>
        /// Builds CSB1 by the same walk as CSB2. It also adds the section's 安全文明施工费 attribute to
        /// tbl.Exts.
        /// </summary>
        private void FormatZjcsqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB1";
            tbl.HeadName = "总价措施清单表";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            tbl.Zgjhj = GetAttributeDouble(node, "材料及设备暂估价合计");
            AppendDynRecByXpath(node, "@安全文明施工费", tbl.Exts);
            foreach (XmlNode anode in node.ChildNodes)
            {
                if (!(anode is XmlElement)) continue;
                switch (anode.Name)
                {
                    case "措施分部":
                        AppendCsfbRec((XmlElement)anode, tbl, null);
                        break;
                    case "措施清单项目":
                        AppendCsQdxmRec((XmlElement)anode, tbl, null);
                        break;
                }
            }
            ReformQdxh(tbl);
        }

        /// <summary>
        /// Adds one measure item and then its quota rows. The item is added before its 定额子目 rows,
        /// so the flat table keeps each item ahead of its quota lines, which sit one level deeper.
        /// Unlike AppendQdxmRec, it also reads the fee-basis fields (取费基础表达式, 取费基础金额, 费率, 按费率计取)
        /// and puts 调整费率 and 调整后金额 into Ext11 and Ext12.
        /// </summary>
        private void AppendCsQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            rec.Deh = node.GetAttribute("项目编码");
            rec.Xmmc = node.GetAttribute("项目名称");
            rec.Dw = node.GetAttribute("计量单位");
            rec.Dj = GetAttributeDouble(node, "综合单价");
            rec.Gcl = GetAttributeDouble(node, "工程量");
            rec.Gcljss = node.GetAttribute("工程量计算式");
            rec.Hj = GetAttributeDouble(node, "综合合价");
            rec.Rgtzxs = GetAttributeDouble(node, "人工费调整费率");
            rec.Bz = node.GetAttribute("备注");
            rec.IsZy = GetAttributeBoolean(node, "主要清单标志");
            rec.Klb = node.GetAttribute("清单类别");
            rec.Fylb = node.GetAttribute("费用类别");
            rec.Jsjsgs = node.GetAttribute("取费基础表达式");
            rec.Jsjssm = node.GetAttribute("取费基础说明");
            rec.Jsjs = GetAttributeDouble(node, "取费基础金额");
            rec.Fl = GetAttributeDouble(node, "费率");
            rec.CalcByFl = GetAttributeBoolean(node, "按费率计取");
            rec.Ext1 = node.GetAttribute("已标价工程量");
            rec.Ext2 = node.GetAttribute("已标价综合单价");
            rec.Ext3 = node.GetAttribute("已标价人工费");
            rec.Ext4 = node.GetAttribute("已标价材料费");
            rec.Ext5 = node.GetAttribute("已标价施工机具使用费");
            rec.Ext6 = node.GetAttribute("已标价综合费");
            rec.Ext7 = node.GetAttribute("其他信息");
            rec.Ext8 = node.GetAttribute("已标价管理费");
            rec.Ext9 = node.GetAttribute("已标价利润");
            rec.Ext10 = node.GetAttribute("总价措施取费基数");
            rec.Ext11 = node.GetAttribute("调整费率");
            rec.Ext12 = node.GetAttribute("调整后金额");

            XmlElement tnode;
            // Typed as a list row (Qdtype_qd). It is added to tbl before 费用组成 and its quota rows
            // are read.
            rec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(rec);
            tnode = (XmlElement)node.SelectSingleNode("费用组成");
            if (tnode != null) AppendFyzcToRec(tnode, rec);
            tnode = (XmlElement)node.SelectSingleNode("项目特征");
            if (tnode != null)
            {
                // Xmtz is reset only when 项目特征 exists. Empty 内容 entries are skipped and the rest
                // are joined with CRLF. For example, contents "A", "", "B" give two Xmtzs entries
                // and Xmtz "A\r\nB".
                rec.Xmtz = "";
                XmlNodeList subNodes = tnode.SelectNodes("特征明细");
                foreach (XmlNode anode in subNodes)
                {
                    XmlElement onode = (XmlElement)anode;
                    string tz = onode.GetAttribute("内容");
                    if (string.IsNullOrEmpty(tz)) continue;
                    uDynCellData tzdata = new uDynCellData();
                    tzdata.Deep = 1;
                    tzdata.Value = tz;
                    rec.Xmtzs.Add(tzdata);
                    if (string.IsNullOrEmpty(rec.Xmtz)) rec.Xmtz = tz;
                    else rec.Xmtz += "\r\n" + tz;
                }
            }
            tnode = (XmlElement)node.SelectSingleNode("工作内容");
            if (tnode != null)
            {
                // 工作内容 is handled the same way, filling Gznrs and Gznr.
                rec.Gznr = "";
                XmlNodeList subNodes = tnode.SelectNodes("内容明细");
                foreach (XmlNode anode in subNodes)
                {
                    XmlElement onode = (XmlElement)anode;
                    string tz = onode.GetAttribute("内容");
                    if (string.IsNullOrEmpty(tz)) continue;
                    uDynCellData tzdata = new uDynCellData();
                    tzdata.Deep = 1;
                    tzdata.Value = tz;
                    rec.Gznrs.Add(tzdata);
                    if (string.IsNullOrEmpty(rec.Gznr)) rec.Gznr = tz;
                    else rec.Gznr += "\r\n" + tz;
                }
            }
            // When _NoDeData is set, 组价内容 is not read, so the item gets no quota rows.
            if (!_NoDeData)
            {
                tnode = (XmlElement)node.SelectSingleNode("组价内容");
                if (tnode != null)
                {
                    XmlNodeList subNodes = tnode.SelectNodes("定额子目");
                    foreach (XmlNode anode in subNodes)
                    {
                        AppendDexmRec((XmlElement)anode, tbl, rec);
                    }
                }
            }

        }
        /// <summary>
        /// Adds a measure group row (Qdtype_fb) and walks its children in document order. Nested
        /// groups are handled by recursion, and items are added one level deeper. The 分部费用 child
        /// only fills the group's totals; the switch skips it because its name matches neither
        /// case.
        /// </summary>
        private void AppendCsfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            rec.Deh = node.GetAttribute("项目编码");
            rec.Xmmc = node.GetAttribute("项目名称");
            rec.Bz = node.GetAttribute("备注");
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);
            XmlElement tnode = (XmlElement)node.SelectSingleNode("分部费用");
            if (tnode != null) AppendFbfyToRec(tnode, rec);
            foreach (XmlNode anode in node.ChildNodes)
            {
                if (!(anode is XmlElement)) continue;
                switch (anode.Name)
                {
                    case "措施分部":
                        AppendCsfbRec((XmlElement)anode, tbl, rec);
                        break;
                    case "措施清单项目":
                        AppendCsQdxmRec((XmlElement)anode, tbl, rec);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds JJB from 清单分部 and 清单项目 children in document order. ReformQdxh runs once the whole
        /// tree is in the table.
        /// </summary>
        private void FormatFbfxqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "分部分项清单";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            tbl.Zgjhj = GetAttributeDouble(node, "材料及设备暂估价合计");
            foreach (XmlNode anode in node.ChildNodes)
            {
                if (!(anode is XmlElement)) continue;
                switch (anode.Name)
                {
                    case "清单分部":
                        AppendQdfbRec((XmlElement)anode, tbl, null);
                        break;
                    case "清单项目":
                        AppendQdxmRec((XmlElement)anode, tbl, null);
                        break;
                }
            }
            ReformQdxh(tbl);
        }
        /// <summary>
        /// Builds a quota budget table from 定额分部 and 定额子目 children. It shares TableName JJB with
        /// the 分部分项清单 table, so a unit with both sections holds two JJB tables, told apart by
        /// HeadName.
        /// </summary>
        private void FormatYsbXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "预算表";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "合计");
            foreach (XmlNode anode in node.ChildNodes)
            {
                if (!(anode is XmlElement)) continue;
                switch (anode.Name)
                {
                    case "定额分部":
                        AppendDefbRec((XmlElement)anode, tbl, null);
                        break;
                    case "定额子目":
                        AppendDexmRec((XmlElement)anode, tbl, null);
                        break;
                }
            }
        }
        /// <summary>
        /// Same recursive walk as AppendCsfbRec, but for 定额分部 groups, whose children are further
        /// quota groups or 定额子目 rows.
        /// </summary>
        private void AppendDefbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            rec.Deh = node.GetAttribute("项目编码");
            rec.Xmmc = node.GetAttribute("项目名称");
            rec.Bz = node.GetAttribute("备注");
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);
            XmlElement tnode = (XmlElement)node.SelectSingleNode("分部费用");
            if (tnode != null) AppendFbfyToRec(tnode, rec);
            foreach (XmlNode anode in node.ChildNodes)
            {
                if (!(anode is XmlElement)) continue;
                switch (anode.Name)
                {
                    case "定额分部":
                        AppendDefbRec((XmlElement)anode, tbl, rec);
                        break;
                    case "定额子目":
                        AppendDexmRec((XmlElement)anode, tbl, rec);
                        break;
                }
            }
        }
        /// <summary>
        /// Adds one bill item (Qdtype_qd) and then its quota rows, following the same steps as
        /// AppendCsQdxmRec but without the fee-basis fields or Ext11 and Ext12.
        /// </summary>
        private void AppendQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            rec.Deh = node.GetAttribute("项目编码");
            rec.Xmmc = node.GetAttribute("项目名称");
            rec.Dw = node.GetAttribute("计量单位");
            rec.Dj = GetAttributeDouble(node, "综合单价");
            rec.Gcl = GetAttributeDouble(node, "工程量");
            rec.Gcljss = node.GetAttribute("工程量计算式");
            rec.Hj = GetAttributeDouble(node, "综合合价");
            rec.Rgtzxs = GetAttributeDouble(node, "人工费调整费率");
            rec.Bz = node.GetAttribute("备注");
            rec.IsZy = GetAttributeBoolean(node, "主要清单标志");
            rec.Klb = node.GetAttribute("清单类别");
            rec.Fylb = node.GetAttribute("费用类别");
            rec.Ext1 = node.GetAttribute("已标价工程量");
            rec.Ext2 = node.GetAttribute("已标价综合单价");
            rec.Ext3 = node.GetAttribute("已标价人工费");
            rec.Ext4 = node.GetAttribute("已标价材料费");
            rec.Ext5 = node.GetAttribute("已标价施工机具使用费");
            rec.Ext6 = node.GetAttribute("已标价综合费");
            rec.Ext7 = node.GetAttribute("其他信息");
            rec.Ext8 = node.GetAttribute("已标价管理费");
            rec.Ext9 = node.GetAttribute("已标价利润");
            rec.Ext10 = node.GetAttribute("总价措施取费基数");
            rec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(rec);
            XmlElement tnode = (XmlElement)node.SelectSingleNode("费用组成");
            if (tnode != null) AppendFyzcToRec(tnode, rec);
            tnode = (XmlElement)node.SelectSingleNode("项目特征");
            if (tnode != null)
            {
                rec.Xmtz = "";
                XmlNodeList subNodes = tnode.SelectNodes("特征明细");
                foreach (XmlNode anode in subNodes)
                {
                    XmlElement onode = (XmlElement)anode;
                    string tz = onode.GetAttribute("内容");
                    if (string.IsNullOrEmpty(tz)) continue;
                    uDynCellData tzdata = new uDynCellData();
                    tzdata.Deep = 1;
                    tzdata.Value = tz;
                    rec.Xmtzs.Add(tzdata);
                    if (string.IsNullOrEmpty(rec.Xmtz)) rec.Xmtz = tz;
                    else rec.Xmtz += "\r\n" + tz;
                }
            }
            tnode = (XmlElement)node.SelectSingleNode("工作内容");
            if(tnode != null)
            {
                rec.Gznr = "";
                XmlNodeList subNodes = tnode.SelectNodes("内容明细");
                foreach (XmlNode anode in subNodes)
                {
                    XmlElement onode = (XmlElement)anode;
                    string tz = onode.GetAttribute("内容");
                    if (string.IsNullOrEmpty(tz)) continue;
                    uDynCellData tzdata = new uDynCellData();
                    tzdata.Deep = 1;
                    tzdata.Value = tz;
                    rec.Gznrs.Add(tzdata);
                    if (string.IsNullOrEmpty(rec.Gznr)) rec.Gznr = tz;
                    else rec.Gznr += "\r\n" + tz;
                }
            }
            // With _NoDeData set, only the bill item itself is kept and its 组价内容 is ignored.
            if (!_NoDeData)
            {
                tnode = (XmlElement)node.SelectSingleNode("组价内容");
                if (tnode != null)
                {
                    XmlNodeList subNodes = tnode.SelectNodes("定额子目");
                    foreach (XmlNode anode in subNodes)
                    {
                        AppendDexmRec((XmlElement)anode, tbl, rec);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the unit value and total of each fee part from 费用组成 onto rec, in 定额 (quota) and
        /// actual pairs. Each 其他费用 child is appended to rec.Exts as a name and amount-text pair at
        /// Deep 1. Bill items, measure items and quota rows all use this method.
        /// </summary>
        private void AppendFyzcToRec(XmlElement node, uQdDeData rec)
        {
            rec.Rgf = GetAttributeDouble(node, "人工费");
            rec.Rghj = GetAttributeDouble(node, "人工费合价");
            rec.Clf = GetAttributeDouble(node, "材料费");
            rec.Clhj = GetAttributeDouble(node, "材料费合价");
            rec.Jxf = GetAttributeDouble(node, "施工机具使用费");
            rec.Jxhj = GetAttributeDouble(node, "施工机具使用费合价");
            rec.Dergf = GetAttributeDouble(node, "定额人工费");
            rec.Derghj = GetAttributeDouble(node, "定额人工费合价");
            rec.Declf = GetAttributeDouble(node, "定额材料费");
            rec.Declhj = GetAttributeDouble(node, "定额材料费合价");
            rec.Dejxf = GetAttributeDouble(node, "定额施工机具使用费");
            rec.Dejxhj = GetAttributeDouble(node, "定额施工机具使用费合价");
            rec.Rgtzdj = GetAttributeDouble(node, "人工费调整单价");
            rec.Rgtzhj = GetAttributeDouble(node, "人工费调整合价");
            rec.Zgcldj = GetAttributeDouble(node, "材料暂估单价");
            rec.Zgclhj = GetAttributeDouble(node, "材料暂估合价");
            rec.Zhf = GetAttributeDouble(node, "综合费单价");
            rec.Zhfhj = GetAttributeDouble(node, "综合费合价");
            rec.Deglf = GetAttributeDouble(node, "定额管理费");
            rec.Deglfhj = GetAttributeDouble(node, "定额管理费合价");
            rec.Delr = GetAttributeDouble(node, "定额利润");
            rec.Delrhj = GetAttributeDouble(node, "定额利润合价");
            rec.Glf = GetAttributeDouble(node, "管理费");
            rec.Glfhj = GetAttributeDouble(node, "管理费合价");
            rec.Lr = GetAttributeDouble(node, "利润");
            rec.Lrhj = GetAttributeDouble(node, "利润合价");
            rec.Gf = GetAttributeDouble(node, "规费");
            rec.Gfhj = GetAttributeDouble(node, "规费合价");
            rec.Csf = GetAttributeDouble(node, "措施费");
            rec.Csfhj = GetAttributeDouble(node, "措施费合价");
            rec.Sj = GetAttributeDouble(node, "税金");
            rec.Sjhj = GetAttributeDouble(node, "税金合价");
            rec.Fjsdj = GetAttributeDouble(node, "附加税");
            rec.Fjshj = GetAttributeDouble(node, "附加税合价");
            XmlNodeList feilstNodes = node.SelectNodes("其他费用");
            foreach(XmlNode anode in feilstNodes)
            {
                XmlElement onode = (XmlElement)anode;
                uDynCellData fydata = new uDynCellData();
                fydata.Deep = 1;
                fydata.Mc = onode.GetAttribute("费用名称");
                fydata.Value = onode.GetAttribute("金额");
                rec.Exts.Add(fydata);
            }
        }

        /// <summary>
        /// Adds one quota row (Qdtype_de) under pRec, or at Deep 1 when pRec is null. Its code
        /// comes from 定额编号 rather than 项目编码. The row always goes into the flat table. When
        /// _DeDataInQdChild is set and there is a parent, a copy also goes into pRec.Childs.
        /// </summary>
        private void AppendDexmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            rec.Deh = node.GetAttribute("定额编号");
            rec.Xmmc = node.GetAttribute("项目名称");
            rec.Dw = node.GetAttribute("计量单位");
            rec.Dj = GetAttributeDouble(node, "综合单价");
            rec.Gcl = GetAttributeDouble(node, "工程量");
            rec.Gcljss = node.GetAttribute("工程量计算式");
            rec.Hj = GetAttributeDouble(node, "综合合价");
            rec.Hssm = node.GetAttribute("换算描述");
            rec.Rgtzxs = GetAttributeDouble(node, "人工费调整费率");
            // 单价构成文件ID is kept as text in Djjsbid and is not looked up in the ZHDJJSB table here.
            rec.Djjsbid = node.GetAttribute("单价构成文件ID");
            rec.Bz = node.GetAttribute("备注");
            rec.Klb = node.GetAttribute("定额专业类别");
            rec.Ext7 = node.GetAttribute("其他信息");

            XmlElement tnode;
            rec.Qdtype = (int)_Qdtype.Qdtype_de;
            tbl.Add(rec);
            tnode = (XmlElement)node.SelectSingleNode("费用组成");
            if (tnode != null) AppendFyzcToRec(tnode, rec);
            tnode = (XmlElement)node.SelectSingleNode("工料机组成");
            if (tnode != null) AppendClmxToDeRec(tnode, rec);

            // The copy is made only after 费用组成 and 工料机组成 have been read, so AssignFrom receives
            // the completed record.
            if (_DeDataInQdChild && pRec != null)
            {
                uQdDeData crec = new uQdDeData();
                crec.AssignFrom(rec);
                pRec.Childs.Add(crec);
            }
        }
        /// <summary>
        /// Appends each 工料机含量 child to rec.Clmx at Deep 1 with its material code, consumption and
        /// quantity. The quantity method and the 不计价 flag stay as text in Ext1 and Ext2.
        /// </summary>
        private void AppendClmxToDeRec(XmlElement node, uQdDeData rec)
        {
            XmlNodeList dechilds = node.SelectNodes("工料机含量");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uDeClData ldata = new uDeClData();
                ldata.Deep = 1;
                ldata.Dm = onode.GetAttribute("关联材料代码");
                ldata.Xhl = GetAttributeDouble(onode, "消耗量");
                ldata.Sl = GetAttributeDouble(onode, "数量");
                ldata.Ext1 = onode.GetAttribute("数量计算方式");
                ldata.Ext2 = onode.GetAttribute("不计价");
                rec.Clmx.Add(ldata);
            }
        }
        /// <summary>
        /// Adds a bill group row (Qdtype_fb) with its own unit and quantity. It then recurses into
        /// nested 清单分部 and adds 清单项目 items one level deeper, in document order. The 分部费用 child only
        /// fills the totals.
        /// </summary>
        private void AppendQdfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            rec.Deh = node.GetAttribute("项目编码");
            rec.Xmmc = node.GetAttribute("项目名称");
            rec.Dw = node.GetAttribute("单位");
            rec.Gcl = GetAttributeDouble(node, "工程量");
            rec.Bz = node.GetAttribute("备注");
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);
            XmlElement tnode = (XmlElement)node.SelectSingleNode("分部费用");
            if (tnode != null) AppendFbfyToRec(tnode, rec);
            foreach (XmlNode anode in node.ChildNodes)
            {
                if (!(anode is XmlElement)) continue;
                switch (anode.Name)
                {
                    case "清单分部":
                        AppendQdfbRec((XmlElement)anode, tbl, rec);
                        break;
                    case "清单项目":
                        AppendQdxmRec((XmlElement)anode, tbl, rec);
                        break;
                }
            }
        }
        /// <summary>
        /// Copies only the total (合价) values of a group's fees onto rec, with 综合合价 going into Hj,
        /// and appends 其他费用 entries to rec.Exts. Unit values are not read for groups.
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
            rec.Glfhj = GetAttributeDouble(node, "管理费合价");
            rec.Deglfhj = GetAttributeDouble(node, "定额管理费合价");
            rec.Lrhj = GetAttributeDouble(node, "利润合价");
            rec.Delrhj = GetAttributeDouble(node, "定额利润合价");
            rec.Gfhj = GetAttributeDouble(node, "规费合价");
            rec.Csfhj = GetAttributeDouble(node, "措施费合价");
            rec.Sjhj = GetAttributeDouble(node, "税金合价");
            rec.Fjshj = GetAttributeDouble(node, "附加税合价");
            XmlNodeList feilstNodes = node.SelectNodes("其他费用");
            foreach (XmlNode anode in feilstNodes)
            {
                XmlElement onode = (XmlElement)anode;
                uDynCellData fydata = new uDynCellData();
                fydata.Mc = onode.GetAttribute("费用名称");
                fydata.Value = onode.GetAttribute("金额");
                rec.Exts.Add(fydata);
            }
        }

        /// <summary>
        /// Builds FYB from 单位工程造价行 rows. 排序号 is kept in Bh, and its dot count plus one sets Deep,
        /// so "2.1" gives 2.
        /// </summary>
        private void FormatDwgchzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "FYB";
            tbl.HeadName = "单位工程造价汇总";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("单位工程造价行");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = onode.GetAttribute("序号");
                rec.Bh = onode.GetAttribute("排序号");
                rec.Deep = 1 + Regex.Matches(rec.Bh, @"\.").Count;
                rec.Name = onode.GetAttribute("项目名称");
                rec.Gssm = onode.GetAttribute("计算公式说明");
                rec.Jss = onode.GetAttribute("计算公式");
                rec.Fl = GetAttributeDouble(onode, "费率");
                rec.Je = GetAttributeDouble(onode, "金额");
                rec.Bz = onode.GetAttribute("备注");
                rec.FyVar = onode.GetAttribute("行变量");
                rec.Fylb = onode.GetAttribute("费用类别");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Builds DWGCXX as flat name and content pairs from 信息项 children.
        /// </summary>
        private void FormatDwgcxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "DWGCXX";
            tbl.HeadName = "单位工程信息";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("信息项");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uPrjInfoData rec = new uPrjInfoData();
                rec.Deep = 1;
                rec.Mc = onode.GetAttribute("名称");
                rec.DValue = onode.GetAttribute("内容");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Creates a single-project document one level below pDoc and loads its own entry when 文件名称
        /// names one. It then walks its XML children, so nested 单项工程 and 单位工程 nodes become
        /// documents one level further down. Each document is added before its children, so a
        /// project holding a single project that holds a unit yields Deep 1, 2, 3 in that order.
        /// </summary>
        private void FormatDxgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc, ZipStorageFile stg)
        {
            uDataDoc doc = new uDataDoc();
            doc.Deep = pDoc.Deep + 1;
            doc.DocName = node.GetAttribute("名称");
            doc.GcTag = "DXGC";
            sjDoc.Add(doc);
            string fn = node.GetAttribute("文件名称");
            if (stg.ElementExists(fn))
            {
                Stream stm = stg.OpenStream(fn, StorageFileMode.Read);
                XmlDocument xdom = new XmlDocument();
                xdom.XmlResolver = null;
                xdom.Load(stm);
                FormatDxgcDataXml(xdom.DocumentElement, doc);
            }
            foreach (XmlNode anode in node.ChildNodes)
            {
                if (anode is XmlElement)
                {
                    switch (anode.Name)
                    {
                        case "单项工程":
                            FormatDxgcXml((XmlElement)anode, sjDoc, doc, stg);
                            break;
                        case "单位工程":
                            FormatDwgcXml((XmlElement)anode, sjDoc, doc, stg);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Fills a single-project document from its entry's root element. The 工程规模 split matches
        /// the unit version but adds a fallback: when no unit follows the number, the 单位 attribute
        /// is used. Only if that is also empty does Gmdw become ㎡.
        /// </summary>
        private void FormatDxgcDataXml(XmlElement node, uDataDoc doc)
        {
            doc.Gcmc = node.GetAttribute("工程名称");
            doc.Gcgm = node.GetAttribute("工程规模");
            doc.Gclb = node.GetAttribute("工程类别");
            if (!string.IsNullOrEmpty(doc.Gcgm))
            {
                string mt = reg.Match(doc.Gcgm).Value;
                double d = 0;
                double.TryParse(mt, out d);
                doc.Gcgmsj = d;
                if (!string.IsNullOrEmpty(mt))
                {
                    Regex reg = new Regex(mt + @"{1}(.+)");
                    doc.Gmdw = reg.Match(doc.Gcgm).Value;
                    if (!string.IsNullOrEmpty(doc.Gmdw))
                    {
                        doc.Gmdw = doc.Gmdw.Replace(mt, "");
                        if (!string.IsNullOrEmpty(doc.Gmdw)) doc.Gmdw = doc.Gmdw.Trim();
                    }
                }
            }
            if (string.IsNullOrEmpty(doc.Gmdw)) doc.Gmdw = node.GetAttribute("单位");
            if(string.IsNullOrEmpty(doc.Gmdw)) doc.Gmdw = "㎡";
            foreach (XmlNode anode in node.Attributes)
            {
                uDynCellData rec = new uDynCellData();
                rec.Mc = anode.Name;
                rec.Value = anode.Value;
                doc.Exts.Add(rec);
            }

            // Must run after Gcmc, Gcgm and Gclb are set above, because the SYSGCXX rows copy
            // them.
            FormatDxSysGcxxXml(node, doc);

            XmlNode snode = node.SelectSingleNode("单项工程造价汇总");
            if (snode != null) FormatDxGchzXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("工程概况及特征/工程概况");
            if (snode != null) FormatDwGcgkXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("工程概况及特征/单位工程特征");
            if (snode != null) FormatDxGctzXml((XmlElement)snode, doc);
            snode = node.SelectSingleNode("其他信息");
            if (snode != null) FormatDxQtxxXml((XmlElement)snode, doc);
        }
        /// <summary>
        /// Builds a three-row SYSGCXX table from values already on doc, not from XML.
        /// </summary>
        private void FormatDxSysGcxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "SYSGCXX";
            tbl.HeadName = "系统工程信息";
            doc.Childs.Add(tbl);
            AppendGcxxRec("", "工程名称", doc.Gcmc, tbl);
            AppendGcxxRec("", "工程规模", doc.Gcgm, tbl);
            AppendGcxxRec("", "工程类别", doc.Gclb, tbl);
        }
        /// <summary>
        /// Builds QTXX from 其他信息项 name and content pairs.
        /// </summary>
        private void FormatDxQtxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "QTXX";
            tbl.HeadName = "其他信息";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("其他信息项");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uPrjInfoData rec = new uPrjInfoData();
                rec.Deep = 1;
                rec.Mc = onode.GetAttribute("名称");
                rec.DValue = onode.GetAttribute("内容");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// Builds GCTZ from the 编码, 名称 and 内容 of each 单位工程特征明细. The project, single-project and
        /// unit levels all use it.
        /// </summary>
        private void FormatDxGctzXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCTZ";
            tbl.HeadName = "单位工程特征";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("单位工程特征明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uPrjInfoData rec = new uPrjInfoData();
                rec.Deep = 1;
                rec.Bm = onode.GetAttribute("编码");
                rec.Mc = onode.GetAttribute("名称");
                rec.DValue = onode.GetAttribute("内容");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Builds GCGK from 概况明细 rows, putting each 备注 into Sm.
        /// </summary>
        private void FormatDwGcgkXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCGK";
            tbl.HeadName = "工程概况";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("概况明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uPrjInfoData rec = new uPrjInfoData();
                rec.Deep = 1;
                rec.Bm = onode.GetAttribute("编码");
                rec.Mc = onode.GetAttribute("名称");
                rec.DValue = onode.GetAttribute("内容");
                rec.Sm = onode.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>
        /// Builds GCHZB from the attributes of 单项工程造价汇总. Each attribute becomes a row named after
        /// it, with its text parsed as the amount, so 合计="1234.5" gives a row 合计 with Je 1234.5.
        /// 其他费用 children follow as extra rows. A second table, SYSGCHZB, is then filled by
        /// AssignFrom from the finished GCHZB, and both go into doc.Childs.
        /// </summary>
        private void FormatDxGchzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "单项工程造价汇总";
            doc.Childs.Add(tbl);
            foreach (XmlNode anode in node.Attributes)
            {
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Name = anode.Name;
                double d;
                // TryParse sets d to 0 when the text is not a number, so such an attribute still
                // produces a row, with Je 0.
                double.TryParse(anode.Value, out d);
                rec.Je = d;
                tbl.Add(rec);
            }
            XmlNodeList dechilds = node.SelectNodes("其他费用");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Name = onode.GetAttribute("费用名称");
                rec.Je = GetAttributeDouble(onode, "金额");
                rec.Bz = onode.GetAttribute("备注");
                tbl.Add(rec);
            }

            // The copy is made only once tbl holds every row.
            uFyDataTbl newtbl = new uFyDataTbl();
            newtbl.AssignFrom(tbl);
            newtbl.TableName = "SYSGCHZB";
            newtbl.HeadName = "系统工程汇总表";
            doc.Childs.Add(newtbl);
        }
        /// <summary>
        /// Builds PSCLSBHZB from 需评审的材料及设备明细 rows, with 材料单价 parsed into Ysj.
        /// </summary>
        private void FormatPsclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "PSCLSBHZB";
            tbl.HeadName = "需评审的材料及设备汇总";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("需评审的材料及设备明细");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uClData ldata = new uClData();
                ldata.Xh = onode.GetAttribute("序号");
                ldata.Zbbm = onode.GetAttribute("招标编码");
                ldata.Dm = onode.GetAttribute("关联材料代码");
                ldata.Mc = onode.GetAttribute("材料名称");
                ldata.Gg = onode.GetAttribute("规格型号");
                ldata.Dw = onode.GetAttribute("单位");
                ldata.Ysj = GetAttributeDouble(onode, "材料单价");
                ldata.Cd = onode.GetAttribute("产地");
                ldata.Cj = onode.GetAttribute("厂家");
                ldata.Pp = onode.GetAttribute("品种");
                ldata.Zldj = onode.GetAttribute("质量档次");
                ldata.Bz = onode.GetAttribute("备注");
                tbl.Add(ldata);
            }
        }
        /// <summary>
        /// Project-level version of FormatDxGchzXml. Attributes of 工程造价汇总 become rows, 其他费用
        /// children follow, and a SYSGCHZB copy is added after GCHZB.
        /// </summary>
        private void FormatGczjhzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "工程造价汇总";
            doc.Childs.Add(tbl);
            foreach (XmlNode anode in node.Attributes)
            {
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Name = anode.Name;
                double d;
                double.TryParse(anode.Value, out d);
                rec.Je = d;
                tbl.Add(rec);
            }
            XmlNodeList dechilds = node.SelectNodes("其他费用");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Name = onode.GetAttribute("费用名称");
                rec.Je = GetAttributeDouble(onode, "金额");
                rec.Bz = onode.GetAttribute("备注");
                tbl.Add(rec);
            }

            uFyDataTbl newtbl = new uFyDataTbl();
            newtbl.AssignFrom(tbl);
            newtbl.TableName = "SYSGCHZB";
            newtbl.HeadName = "系统工程汇总表";
            doc.Childs.Add(newtbl);
        }
        /// <summary>
        /// Builds ZHDJJSB with one row per 综合单价计算程序文件, identified by its ID attribute. Each row
        /// holds its 计算程序表 lines in Fymx, with formula, rate, row variable and fee category.
        /// </summary>
        private void FormatZhdjjsbXml(XmlElement node, uDataDoc doc)
        {
            uZhdjjsbDataTbl tbl = new uZhdjjsbDataTbl();
            tbl.TableName = "ZHDJJSB";
            tbl.HeadName = "定额综合单价计算程序";
            doc.Childs.Add(tbl);
            XmlNodeList dechilds = node.SelectNodes("综合单价计算程序文件");
            foreach (XmlNode anode in dechilds)
            {
                XmlElement onode = (XmlElement)anode;
                uZhdjjsbData rec = new uZhdjjsbData();
                rec.Deep = 1;
                rec.DjJsbId = onode.GetAttribute("ID");
                rec.Mc = onode.GetAttribute("名称");
                rec.Bz = onode.GetAttribute("备注");
                tbl.Add(rec);
                XmlNodeList subNodes = onode.SelectNodes("计算程序表");
                foreach(XmlNode snode in subNodes)
                {
                    XmlElement sonode = (XmlElement)snode;
                    uZhdjjsbFyData srec = new uZhdjjsbFyData();
                    srec.Deep = 1;
                    srec.Xh = sonode.GetAttribute("序号");
                    srec.Mc = sonode.GetAttribute("项目名称");
                    srec.Gs = sonode.GetAttribute("计算公式");
                    srec.Gssm = sonode.GetAttribute("计算公式说明");
                    srec.Fl = GetAttributeDouble(sonode, "费率");
                    srec.Bz = sonode.GetAttribute("备注");
                    srec.FyVar = sonode.GetAttribute("行变量");
                    srec.Fylb = sonode.GetAttribute("费用类别");
                    rec.Fymx.Add(srec);
                }
            }

        }
        /// <summary>
        /// Builds XTXX entirely through AppendNodeAttrsToGcxx, with no parent row.
        /// </summary>
        private void FormatXtxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "XTXX";
            tbl.HeadName = "系统信息";
            doc.Childs.Add(tbl);
            AppendNodeAttrsToGcxx(node, tbl, null);
        }
        /// <summary>
        /// Builds GCZXX. AppendNodeAttrsToGcxx is called with extra arguments that name 其他信息. The
        /// 其他信息 child is then added as a parent row, and its 其他信息项 entries follow one level deeper.
        /// </summary>
        private void FormatGczxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCZXX";
            tbl.HeadName = "工程总信息";
            doc.Childs.Add(tbl);
            AppendNodeAttrsToGcxx(node, tbl, null, true, "其他信息");
            XmlNode qtNode = node.SelectSingleNode("其他信息");
            if (qtNode != null)
            {
                uPrjInfoData prec = AppendGcxxRecByXpath(node, "其他信息", tbl, null);
                XmlNodeList dechilds = qtNode.SelectNodes("其他信息项");
                foreach (XmlNode anode in dechilds)
                {
                    uPrjInfoData rec = new uPrjInfoData();
                    rec.Deep = prec.Deep + 1;
                    rec.Mc = anode.Attributes.GetNamedItem("名称").Value;
                    rec.DValue = anode.Attributes.GetNamedItem("内容").Value;
                    tbl.Add(rec);
                }

            }
        }

        private void FormatSjDocData(XmlElement node, uSjDataDoc sjDoc, uDataDoc doc)
        {
            sjDoc.XmName = node.GetAttribute("项目名称");
            sjDoc.Xmbm = node.GetAttribute("项目编号");
            sjDoc.Bdmc = node.GetAttribute("标段名称");
            sjDoc.Jsdw = node.GetAttribute("建设单位");
            sjDoc.Gcdd = node.GetAttribute("工程地点");
            sjDoc.Gcgm = node.GetAttribute("工程规模");
            if(!string.IsNullOrEmpty(sjDoc.Gcgm))
            {
                string mt = reg.Match(sjDoc.Gcgm).Value;
                double d = 0;
                double.TryParse(mt, out d);
                sjDoc.Gcgmsj = d;
                if(!string.IsNullOrEmpty(mt))
                {
                    Regex reg = new Regex(mt + @"{1}(.+)");
                    sjDoc.Gmdw = reg.Match(sjDoc.Gcgm).Value;
                    if(!string.IsNullOrEmpty(sjDoc.Gmdw))
                    {
                        sjDoc.Gmdw = sjDoc.Gmdw.Replace(mt, "");
                        if (!string.IsNullOrEmpty(sjDoc.Gmdw)) sjDoc.Gmdw = sjDoc.Gmdw.Trim();
                    }
                }
            }
            if (string.IsNullOrEmpty(sjDoc.Gmdw)) sjDoc.Gmdw = "㎡";

            sjDoc.Bzmc = node.GetAttribute("标准名称");
            sjDoc.BzVer = node.GetAttribute("版本号");
            sjDoc.Jjbz = node.GetAttribute("计价方式");
            sjDoc.Sjlx = node.GetAttribute("数据类型");
            sjDoc.Qdjjgz = node.GetAttribute("清单计价规则");
            sjDoc.Dejjgz = node.GetAttribute("定额计价规则");

            // Runs after the scale split, so doc receives the parsed Gcgmsj and the final Gmdw.
            doc.Gcmc = sjDoc.XmName;
            doc.Gcgm = sjDoc.Gcgm;
            doc.Gcgmsj = sjDoc.Gcgmsj;
            doc.Gmdw = sjDoc.Gmdw;

            XmlElement tnode = (XmlElement)node.SelectSingleNode("工程总信息");
            if (tnode != null)
            {
                DateTime dt;
                // TryParse uses the current culture, and a value that fails to parse leaves dt at
                // DateTime.MinValue, which is then stored in Bzsj.
                DateTime.TryParse(tnode.GetAttribute("编制日期"), out dt);
                sjDoc.Bzsj = dt;
            }

            foreach (XmlNode anode in node.Attributes)
            {
                uDynCellData rec = new uDynCellData();
                rec.Mc = anode.Name;
                rec.Value = anode.Value;
                sjDoc.Exts.Add(rec);
            }
        }
    }
}
