/*
 * Turns a bid-package XML file into a uSjDataDoc. FormatStandardFile loads the file, finds the
 * first 标段 element and hands it to FormatMainXml, which walks 单项工程 and 单位工程 elements recursively
 * and gives each one a uDataDoc. Every uDataDoc is added to the same uSjDataDoc in document
 * pre-order, and nesting is kept only in the Deep numbers, each child one deeper than its parent.
 * Each Format* method builds one named table (TableName and HeadName), adds it to the current
 * doc's Childs and fills it with rows read from attributes of fixed child elements, while the
 * Append* methods flatten nested category, list and quota elements into one table. The _sjdoc
 * field is set before the walk starts because list items read its Sjlx during it.
 */
using System;
using System.Xml;
using PengeSoft.Data;
using System.IO;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// Maps one XML layout onto the uSjDataDoc model; FormatStandardFile is the only public member,
    /// and everything else is a private step of the walk it starts. Helpers such as
    /// GetAttributeDouble, GetAttributeBoolean, AppendGchzRecByXpath and ReformQdxh are used as
    /// they stand; this class adds only the mapping from element and attribute names to table
    /// fields.
    /// </summary>
    public class StandardDataFormat_CQ: StandardDataFormatBase
    {
        /// <summary>
        /// Holds the result of the current FormatStandardFile call so AppendQdxmRec, deep inside
        /// the walk, can read Sjlx without it being passed down. It is replaced only when a 标段 is
        /// found and left as it was otherwise, so one instance should not parse two files at once.
        /// </summary>
        private uSjDataDoc _sjdoc = null;
        /// <summary>
        /// 处理送审数据
        /// </summary>
        public override uSjDataDoc FormatStandardFile(string fn, int option)
        {
            // The option is applied before anything is read, so any setting it drives is in place
            // for the whole walk.
            InitOption(option);
            // Stays null, and null is returned, when the file does not exist or holds no 标段
            // element.
            uSjDataDoc sjdoc = null;
            if (File.Exists(fn))
            {
                // The value GetMD5HashFromFile returns for this path becomes PrjID; it is taken
                // before the XML is parsed, so it is computed even when the file later turns out
                // to hold no 标段.
                string md5 = GetMD5HashFromFile(fn);
                XmlDocument xdoc = new XmlDocument();
                // With XmlResolver set to null, Load does not fetch external DTDs or entities the
                // file refers to; the file is read as it stands.
                xdoc.XmlResolver = null;
                // A malformed file makes Load throw; nothing here catches it, so the exception
                // reaches the caller.
                xdoc.Load(fn);
                // The // axis searches the whole document, so 标段 need not be the root; if there
                // are several, only the first in document order is read.
                XmlNode xmNode = xdoc.SelectSingleNode("//标段");
                
                if (xmNode != null)
                {
                    sjdoc = new uSjDataDoc();
                    // _sjdoc must be set before FormatMainXml, because AppendQdxmRec reads
                    // this._sjdoc.Sjlx for every 清单项目 it meets; a null _sjdoc there would throw.
                    this._sjdoc = sjdoc;
                    sjdoc.PrjID = md5;
                    // AreaCode is the same fixed value for every file this class reads.
                    sjdoc.AreaCode = "500000";
                    FormatMainXml((XmlElement)xmNode, sjdoc);
                    // ReformParent runs once, after every uDataDoc has been added in pre-order
                    // with its Deep, so it sees the whole flat list.
                    sjdoc.ReformParent();
                }
            }
            return sjdoc;
        }

        /// <summary>
        /// Builds the top uDataDoc (Deep 1, GcTag ZGC) for the 标段 element, fills the package-level
        /// fields, attaches the project-level tables in a fixed order, then recurses into direct
        /// 单项工程 and 单位工程 children.
        /// </summary>
        private void FormatMainXml(XmlElement xmNode, uSjDataDoc sjDoc)
        {
            uDataDoc doc = new uDataDoc();
            doc.DocName = xmNode.GetAttribute("项目名称");
            doc.Deep = 1;
            doc.GcTag = "ZGC";
            // The top doc is added before any child doc, so the flat list in sjDoc starts with it
            // and children follow in pre-order.
            sjDoc.Add(doc);

            // FormatSjDocData must come before the child loop below: it sets sjDoc.Sjlx, which
            // AppendQdxmRec checks while the 单位工程 elements are read.
            FormatSjDocData(xmNode, sjDoc, doc);
            FormatXmxxXml(xmNode, doc);

            // SelectSingleNode with a bare name matches only direct children of 标段, here and for
            // the other lookups in this method.
            var node = xmNode.SelectSingleNode("编制说明");
            if(node != null)
            {
                // A 编制说明 without a 内容 attribute leaves the description empty.
                sjDoc.Bzsm = ((XmlElement)node).GetAttribute("内容");
            }

            // Each of these three summary tables is optional; when its element is absent no empty
            // table is added, so the top doc's Childs may lack ZYQDHZ, GCHZB or PSCLHZ, while XMXX
            // above is added in every case.
            XmlNode zyqdhzNode = xmNode.SelectSingleNode("主要清单汇总");
            if (zyqdhzNode != null)
                FormatZyqdhzXml((XmlElement)zyqdhzNode, doc);

            XmlNode fyhzNode = xmNode.SelectSingleNode("费用构成");
            if (fyhzNode != null)
                FormatFyhzXml((XmlElement)fyhzNode, doc);

            XmlNode psclhzNode = xmNode.SelectSingleNode("评审材料汇总");
            if (psclhzNode != null)
                FormatPsclhzXml((XmlElement)psclhzNode, doc);

            // Only element children named 单项工程 or 单位工程 become docs; text, comments and every other
            // element are skipped, and the children keep their order from the file.
            foreach (XmlNode cnode in xmNode.ChildNodes)
            {
                if (cnode is XmlElement)
                {
                    switch (cnode.Name)
                    {
                        case "单项工程":
                            FormatDxgcXml((XmlElement)cnode, sjDoc, doc);
                            break;
                        case "单位工程":
                            FormatDwgcXml((XmlElement)cnode, sjDoc, doc);
                            break;
                    }
                }
            }
        }

        //费用汇总
        private void FormatFyhzXml(XmlElement node, uDataDoc doc)
        {
            // Builds a GCHZB table from thirteen attributes of a 费用构成 element, one
            // AppendGchzRecByXpath call per attribute with no parent row; rows follow the order of
            // these calls, not the attribute order in the file. It serves both the 标段 level and
            // each 单项工程, so every level that has 费用构成 gets its own GCHZB table.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "费用构成";
            doc.Childs.Add(tbl);

            AppendGchzRecByXpath(node, "@工程费合计", tbl, null);
            AppendGchzRecByXpath(node, "@分部分项清单合计", tbl, null);
            AppendGchzRecByXpath(node, "@措施项目清单合计", tbl, null);
            AppendGchzRecByXpath(node, "@安全文明施工专项费", tbl, null);
            AppendGchzRecByXpath(node, "@其他项目清单合计", tbl, null);
            AppendGchzRecByXpath(node, "@暂列金额合计", tbl, null);
            AppendGchzRecByXpath(node, "@材料暂估价合计", tbl, null);
            AppendGchzRecByXpath(node, "@专业工程暂估价合计", tbl, null);
            AppendGchzRecByXpath(node, "@计日工合计", tbl, null);
            AppendGchzRecByXpath(node, "@总承包服务费合计", tbl, null);
            AppendGchzRecByXpath(node, "@签证索赔合计", tbl, null);
            AppendGchzRecByXpath(node, "@规费", tbl, null);
            AppendGchzRecByXpath(node, "@税金", tbl, null);
        }

        /// <summary>
        /// Copies 标段 attributes into the package fields; a missing attribute gives an empty string,
        /// as XmlElement.GetAttribute does.
        /// </summary>
        private void FormatSjDocData(XmlElement node, uSjDataDoc sjDoc, uDataDoc doc)
        {
            sjDoc.XmName = node.GetAttribute("项目名称");
            sjDoc.Xmbm = node.GetAttribute("项目编号");
            sjDoc.Jsdw = node.GetAttribute("建设单位");
            sjDoc.Bzmc = node.GetAttribute("标准名称");
            sjDoc.BzVer = node.GetAttribute("标准版本号");
            // Sjlx set here is the value AppendQdxmRec compares with 控制价 later in the walk.
            sjDoc.Sjlx = node.GetAttribute("文件类型");
            XmlElement ifxNode = (XmlElement)node.SelectSingleNode("招标信息");

            // Every attribute of 标段 is also copied, name and value, into Exts in file order,
            // including those just mapped above, so 项目名称 appears both as XmName and as an Exts
            // entry.
            foreach (XmlNode attNode in node.Attributes)
            {
                uDynCellData dd = new uDynCellData();
                dd.Mc = attNode.Name;
                dd.Value = attNode.Value;
                sjDoc.Exts.Add(dd);
            }
        }
        private void FormatXmxxXml(XmlElement node, uDataDoc doc)
        {
            // XMXX is added to the top doc unconditionally, even when none of the source elements
            // exist. Rows come from the attributes of 项目信息, its 招标信息 and 投标信息 children, 系统信息 and
            // 费用构成, in that order, all through AppendNodeAttrsToGcxx with paths relative to 标段.
            uPrjInfoTbl xmxx = new uPrjInfoTbl();
            xmxx.TableName = "XMXX";
            xmxx.HeadName = "项目信息";
            doc.Childs.Add(xmxx);
            AppendNodeAttrsToGcxx(node, "项目信息", xmxx);
            AppendNodeAttrsToGcxx(node, "项目信息/招标信息", xmxx);
            AppendNodeAttrsToGcxx(node, "项目信息/投标信息", xmxx);
            AppendNodeAttrsToGcxx(node, "系统信息", xmxx);
            AppendNodeAttrsToGcxx(node, "费用构成", xmxx);
            // 附加信息 adds a heading row at Deep 1 and one Deep 2 row per direct 附加信息项 child, so each
            // item sits under that heading; without a 附加信息 element neither the heading nor any
            // item appears.
            XmlNode fjxxItemsNode = node.SelectSingleNode("附加信息");
            if (fjxxItemsNode != null)
            {
                uPrjInfoData data1 = new uPrjInfoData();
                data1.Deep = 1;
                data1.Mc = "附加信息";
                xmxx.Add(data1);
                XmlNodeList itemNodes = fjxxItemsNode.SelectNodes("附加信息项");
                foreach (XmlNode cnode in itemNodes)
                {
                    XmlElement itemNode = (XmlElement)cnode;
                    uPrjInfoData data = new uPrjInfoData();
                    data.Deep = data1.Deep + 1;
                    data.Mc = itemNode.GetAttribute("名称");
                    data.DValue = itemNode.GetAttribute("内容");
                    xmxx.Add(data);
                }
            }
        }
        private void FormatZyqdhzXml(XmlElement node, uDataDoc doc)
        {
            // ZYQDHZ is a flat list: each direct 主要清单明细 becomes one list-type row at Deep 1, with
            // no quota rows under it and no ReformQdxh pass, unlike JJB.
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "ZYQDHZ";
            tbl.HeadName = "主要清单汇总";
            doc.Childs.Add(tbl);
            XmlNodeList nodes = node.SelectNodes("主要清单明细");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uQdDeData data = new uQdDeData();
                data.Deep = 1;
                data.Qdtype = (int)_Qdtype.Qdtype_qd;
                data.Deh = subNode.GetAttribute("项目编码");
                data.Xmmc = subNode.GetAttribute("项目名称");
                data.Dw = subNode.GetAttribute("单位");
                data.Gcl = GetAttributeDouble(subNode, "工程量");
                data.Dj = GetAttributeDouble(subNode, "综合单价");
                data.Hj = GetAttributeDouble(subNode, "综合合价");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);
            }
        }
        private void FormatPsclhzXml(XmlElement node, uDataDoc doc)
        {
            // PSCLHZ holds one Deep 1 row per direct 评审材料明细, in file order, with 市场价 stored in
            // Ysj.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "PSCLHZ";
            tbl.HeadName = "评审材料汇总";
            doc.Childs.Add(tbl);
            XmlNodeList nodes = node.SelectNodes("评审材料明细");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uClData data = new uClData();
                data.Deep = 1;
                data.Dm = subNode.GetAttribute("代码");
                data.Mc = subNode.GetAttribute("名称");
                data.Gg = subNode.GetAttribute("规格");
                data.Dw = subNode.GetAttribute("单位");
                data.Ysj = GetAttributeDouble(subNode, "市场价");
                tbl.Add(data);
            }
        }
        private void FormatDxgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc)
        {
            // Turns a 单项工程 into a DXGC doc one level deeper than pDoc and adds it to sjDoc before
            // recursing, so a parent always precedes its children in the flat list. Example: 标段 at
            // Deep 1 holding 单项工程 A, which holds 单位工程 B, gives docs top (1), A (2), B (3).
            uDataDoc doc = new uDataDoc();
            doc.Deep = pDoc.Deep + 1;
            doc.DocName = node.GetAttribute("名称");
            doc.GcTag = "DXGC";
            sjDoc.Add(doc);

            // Unlike 单位工程, both DocName and Gcmc come from the 名称 attribute here.
            doc.Gcmc = node.GetAttribute("名称");
            // All attributes also go to Exts in file order, so values already mapped above appear
            // there as well.
            foreach (XmlNode attNode in node.Attributes)
            {
                uDynCellData dd = new uDynCellData();
                dd.Mc = attNode.Name;
                dd.Value = attNode.Value;
                doc.Exts.Add(dd);
            }
            // A 单项工程 gets only GCTZ and then GCHZB, each only if its element exists; it has no
            // list tables of its own.
            XmlNode gctzNode = node.SelectSingleNode("工程特征");
            if (gctzNode != null)
                FormatDxGctzXml((XmlElement)gctzNode, doc);
            XmlNode fyNode = node.SelectSingleNode("费用构成");
            if (fyNode != null)
                FormatFyhzXml((XmlElement)fyNode, doc);

            // Nested 单项工程 recurse with no depth limit, each level adding one stack frame and one
            // to Deep.
            foreach (XmlNode cnode in node.ChildNodes)
            {
                if (cnode is XmlElement)
                {
                    switch (cnode.Name)
                    {
                        case "单项工程":
                            FormatDxgcXml((XmlElement)cnode, sjDoc, doc);
                            break;
                        case "单位工程":
                            FormatDwgcXml((XmlElement)cnode, sjDoc, doc);
                            break;
                    }
                }
            }
        }
        private void FormatDxGctzXml(XmlElement node, uDataDoc doc)
        {
            // Shared by 单项工程 and 单位工程: one GCTZ row per direct 特征项, Deep 1, with 编码 in Bm and 内容
            // in DValue; Mc is not set.
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCTZ";
            tbl.HeadName = "工程特征";
            doc.Childs.Add(tbl);
            XmlNodeList nodes = node.SelectNodes("特征项");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uPrjInfoData data = new uPrjInfoData();
                data.Deep = 1;
                data.Bm = subNode.GetAttribute("编码");
                data.DValue = subNode.GetAttribute("内容");
                tbl.Add(data);
            }
        }
        private void FormatDxGcxxXml(XmlElement node, uDataDoc doc)
        {
            // Same shape as the GCTZ builder but reads 信息项 into a GCXX table; only FormatDwgcXml
            // calls it.
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCXX";
            tbl.HeadName = "工程信息";
            doc.Childs.Add(tbl);
            XmlNodeList nodes = node.SelectNodes("信息项");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uPrjInfoData data = new uPrjInfoData();
                data.Deep = 1;
                data.Bm = subNode.GetAttribute("编码");
                data.DValue = subNode.GetAttribute("内容");
                tbl.Add(data);
            }
        }
        /// <summary>
        /// 处理单位工程xml
        /// </summary>
        /// <param name="node">单位工程节点(XmlElement)</param>
        /// <param name="sjDoc">送审数据包</param>
        /// <param name="pDoc">上级对象数据包</param>
        private void FormatDwgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc)
        {
            // Adds the DWGC doc one level below pDoc before filling it, keeping the
            // parent-before-child order of the flat list.
            uDataDoc doc = new uDataDoc();
            doc.Deep = pDoc.Deep + 1;
            doc.DocName = node.GetAttribute("名称");
            doc.GcTag = "DWGC";
            sjDoc.Add(doc);

            // Gcmc is read from 工程名称 while DocName comes from 名称, so the two can differ for a
            // 单位工程.
            doc.Gcmc = node.GetAttribute("工程名称");
            foreach (XmlNode attNode in node.Attributes)
            {
                uDynCellData dd = new uDynCellData();
                dd.Mc = attNode.Name;
                dd.Value = attNode.Value;
                doc.Exts.Add(dd);
            }
            // Tables are added to doc.Childs in the fixed order of these lookups, not the order of
            // elements in the file, and each one is skipped when its element is missing. Paths
            // with a slash pass through the grouping elements 措施项目清单, 其他项目清单 and 索赔与现场签证, which
            // get no table of their own.
            XmlNode gcxxNode = node.SelectSingleNode("工程信息");
            if (gcxxNode != null)
                FormatDxGcxxXml((XmlElement)gcxxNode, doc);
            XmlNode gctzNode = node.SelectSingleNode("工程特征");
            if (gctzNode != null)
                FormatDxGctzXml((XmlElement)gctzNode, doc);
            XmlNode fyhzNode = node.SelectSingleNode("单位工程费汇总");
            if (fyhzNode != null)
                FormatDwgchzXml((XmlElement)fyhzNode, doc);
            XmlNode fbfxqdNode = node.SelectSingleNode("分部分项清单");
            if (fbfxqdNode != null)
                FormatFbfxqdXml((XmlElement)fbfxqdNode, doc);
            XmlNode zjcsNode = node.SelectSingleNode("措施项目清单/组织措施清单");
            if (zjcsNode != null)
                FormatZjcsqdXml((XmlElement)zjcsNode, doc);
            XmlNode djcsNode = node.SelectSingleNode("措施项目清单/技术措施清单");
            if (djcsNode != null)
                FormatDjcsqdXml((XmlElement)djcsNode, doc);
            XmlNode zljeNode = node.SelectSingleNode("其他项目清单/暂列金额");
            if (zljeNode != null)
                FormatzljeXml((XmlElement)zljeNode, doc);
            XmlNode zyzgNode = node.SelectSingleNode("其他项目清单/专业工程暂估价");
            if (zyzgNode != null)
                FormatZyzgXml((XmlElement)zyzgNode, doc);
            XmlNode lxNode = node.SelectSingleNode("其他项目清单/计日工");
            if (lxNode != null)
                FormatLxxmXml((XmlElement)lxNode, doc);
            XmlNode zcbNode = node.SelectSingleNode("其他项目清单/总承包服务费");
            if (zcbNode != null)
                FormatZcbfwfXml((XmlElement)zcbNode, doc);
            XmlNode spbNode = node.SelectSingleNode("其他项目清单/索赔与现场签证/索赔计价表");
            if (spbNode != null)
                FormatSpbXml((XmlElement)spbNode, doc);
            XmlNode qzbNode = node.SelectSingleNode("其他项目清单/索赔与现场签证/现场签证计价表");
            if (qzbNode != null)
                FormatQzbXml((XmlElement)qzbNode, doc);
            XmlNode qtqdNode = node.SelectSingleNode("其他项目清单/其他");
            if (qtqdNode != null)
                FormatQtXml((XmlElement)qtqdNode, doc);
            XmlNode gfsjNode = node.SelectSingleNode("规费和税金清单");
            if (gfsjNode != null)
                FormatGfsjXml((XmlElement)gfsjNode, doc);
            XmlNode rcjNode = node.SelectSingleNode("人材机汇总");
            if (rcjNode != null)
                FormatrcjhzXml((XmlElement)rcjNode, doc);
            XmlNode psclNode = node.SelectSingleNode("评标材料表");
            if (psclNode != null)
                FormatPsclXml((XmlElement)psclNode, doc);
            XmlNode zgclNode = node.SelectSingleNode("暂估价材料表");
            if (zgclNode != null)
                FormatZgclXml((XmlElement)zgclNode, doc);
            XmlNode zjxxNode = node.SelectSingleNode("承包人材料差额法表");
            if (zjxxNode != null)
                FormatzjxxcefXml((XmlElement)zjxxNode, doc);
            XmlNode zscNode = node.SelectSingleNode("承包人材料指数法表");
            if (zscNode != null)
                FormatJgzscefXml((XmlElement)zscNode, doc);
            // This is the last table; the method then returns without reading any nested 单项工程 or
            // 单位工程, so a 单位工程 is always a leaf doc.
            XmlNode djjsbNode = node.SelectSingleNode("清单综合单价计算程序");
            if (djjsbNode != null)
                FormatZhdjjsbXml((XmlElement)djjsbNode, doc);
        }
        private void FormatDwgchzXml(XmlElement node, uDataDoc doc)
        {
            // FYB holds one Deep 1 row per direct 计价程序费用行, keeping 行代号 in FyVar and the base
            // expression in Jss beside its text description in Gssm.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "FYB";
            tbl.HeadName = "单位工程费汇总";
            doc.Childs.Add(tbl);
            XmlNodeList nodes = node.SelectNodes("计价程序费用行");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uFyData data = new uFyData();
                data.Deep = 1;
                data.Xh = subNode.GetAttribute("序号");
                data.Name = subNode.GetAttribute("项目名称");
                data.Gssm = subNode.GetAttribute("计算基础说明");
                data.Jss = subNode.GetAttribute("计算基础表达式");
                data.Fl = GetAttributeDouble(subNode, "费率");
                data.Je = GetAttributeDouble(subNode, "金额");
                data.Bz = subNode.GetAttribute("备注");
                data.FyVar = subNode.GetAttribute("行代号");
                data.Fylb = subNode.GetAttribute("费用类别");
                tbl.Add(data);
            }
        }
        private void FormatFbfxqdXml(XmlElement node, uDataDoc doc)
        {
            // Flattens the 分部分项清单 tree into JJB in pre-order: a category row, then its nested
            // categories and list items, each list item followed by its quota rows. Example: 清单分部
            // holding 清单项目 holding 定额子目 gives rows at Deep 1, 2 and 3; a 清单项目 placed directly
            // under 分部分项清单 starts at Deep 1.
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "分部分项清单";
            doc.Childs.Add(tbl);
            foreach (XmlNode cnode in node.ChildNodes)
            {
                if (cnode is XmlElement)
                {
                    switch (cnode.Name)
                    {
                        case "清单分部":
                            AppendQdfbRec((XmlElement)cnode, tbl, null);
                            break;
                        case "清单项目":
                            AppendQdxmRec((XmlElement)cnode, tbl, null);
                            break;
                    }
                }
            }

            // ReformQdxh runs only after the whole tree is in the table, so it works on the
            // complete row list.
            ReformQdxh(tbl);
        }

        private void AppendQdfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            // Adds a category row (Qdtype_fb) with its code from 编号, then recurses into nested
            // categories and list items, passing itself as parent so each level's Deep is one more
            // than the last.
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1; else rec.Deep = 1;
            rec.Deh = node.GetAttribute("编号");
            rec.Xmmc = node.GetAttribute("名称");
            rec.Bz = node.GetAttribute("备注");
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            // The category is added before its children so it precedes them in the table.
            tbl.Add(rec);
            foreach (XmlNode cnode in node.ChildNodes)
            {
                if (cnode is XmlElement)
                {
                    switch (cnode.Name)
                    {
                        case "清单分部":
                            AppendQdfbRec((XmlElement)cnode, tbl, rec);
                            break;
                        case "清单项目":
                            AppendQdxmRec((XmlElement)cnode, tbl, rec);
                            break;
                    }
                }
            }
        }
        private void AppendQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            // Adds one list row (Qdtype_qd) and then, in this order, its cost breakdown, feature
            // text, work content text and quota rows. It is reached from both JJB and CSB2, so
            // technical-measure items get the same treatment as sub-item list items.
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1; else rec.Deep = 1;
            rec.Deh = node.GetAttribute("项目编码");
            rec.Xmmc = node.GetAttribute("项目名称");
            rec.Dw = node.GetAttribute("单位");
            rec.Gcl = GetAttributeDouble(node, "工程量");
            rec.Dj = GetAttributeDouble(node, "综合单价");
            rec.Hj = GetAttributeDouble(node, "综合合价");
            rec.Bz = node.GetAttribute("备注");
            rec.IsZy = GetAttributeBoolean(node, "主要清单标志");
            rec.ExtB1 = GetAttributeBoolean(node, "暂估清单标志");
            rec.Zgxj = GetAttributeDouble(node, "最高限价");
            // For a 控制价 file the unit price and price cap fill each other when one is zero.
            // Example: 综合单价 0 and 最高限价 125.5 give Dj = Zgxj = 125.5; 综合单价 80 and 最高限价 0 give both
            // 80; both zero stay zero. Hj is not recomputed, and the string match is exact.
            if (this._sjdoc.Sjlx == "控制价")
            {
                if (rec.Dj == 0) rec.Dj = rec.Zgxj;
                if (rec.Zgxj == 0) rec.Zgxj = rec.Dj;
            }
            rec.Qdtype = (int)_Qdtype.Qdtype_qd;
            // The list row is added before its quota rows so each 定额子目 follows its parent directly
            // in the table.
            tbl.Add(rec);

            XmlElement fyclNode = (XmlElement)node.SelectSingleNode("费用组成");
            if (fyclNode != null) AppendFyzcToRec(fyclNode, rec);

            XmlElement xmtzNode = (XmlElement)node.SelectSingleNode("项目特征");
            // Xmtz is reset to empty only when 项目特征 exists, and features with both name and
            // description empty are skipped. Each kept feature goes into Xmtzs and becomes one
            // line of Xmtz, written as name:description, or just the name when the description is
            // empty, with lines joined by \r\n. Example: (A, B) then (C, empty) give A:B\r\nC; a
            // feature with only a description gives :description.
            if (xmtzNode != null)
            {
                rec.Xmtz = "";
                XmlNodeList subs = xmtzNode.SelectNodes("特征");
                foreach(XmlNode subNode in subs)
                {
                    var subgz = subNode as XmlElement;
                    uDynCellData tz = new uDynCellData();
                    tz.Deep = 1;
                    tz.Mc = subgz.GetAttribute("特征名称");
                    tz.Value = subgz.GetAttribute("特征描述");
                    if (!string.IsNullOrEmpty(tz.Mc) || !string.IsNullOrEmpty(tz.Value))
                    {
                        rec.Xmtzs.Add(tz);
                        if (string.IsNullOrEmpty(rec.Xmtz))
                            rec.Xmtz = tz.Mc + (string.IsNullOrEmpty(tz.Value)?"":":" + tz.Value);
                        else
                            rec.Xmtz += "\r\n" + tz.Mc + (string.IsNullOrEmpty(tz.Value) ? "" : ":" + tz.Value);
                    }
                }
            }
            XmlElement gznrNode = (XmlElement)node.SelectSingleNode("工程内容");
            // Work content is built the same way from the 内容 attribute of each direct 内容 child,
            // skipping empty ones, giving one line per entry in Gznr and one uDynCellData per
            // entry in Gznrs.
            if (gznrNode != null)
            {
                rec.Gznr = "";
                XmlNodeList subs = gznrNode.SelectNodes("内容");
                foreach (XmlNode subNode in subs)
                {
                    var subgz = subNode as XmlElement; 
                    var cont = subgz.GetAttribute("内容");
                    if (!string.IsNullOrEmpty(cont))
                    {
                        uDynCellData tz = new uDynCellData();
                        tz.Deep = 1;
                        tz.Value = cont;
                        if (!string.IsNullOrEmpty(tz.Value))
                        {
                            rec.Gznrs.Add(tz);
                            if (string.IsNullOrEmpty(rec.Gznr))
                                rec.Gznr = cont;
                            else
                                rec.Gznr += "\r\n" + cont;
                        }
                    }
                }
            }
            
            XmlElement zjclNode = (XmlElement)node.SelectSingleNode("组价内容");
            // Quota rows are read only from direct 定额子目 children of 组价内容, in file order, each one
            // level below this list row.
            if (zjclNode != null)
            {
                XmlNodeList clNodes = zjclNode.SelectNodes("定额子目");
                foreach (XmlNode cnode in clNodes)
                {
                    AppendDexmRec((XmlElement)cnode, tbl, rec);
                }
            }
        }
        private void AppendFyzcToRec(XmlElement node, uQdDeData rec)
        {
            // Copies twenty-two 费用组成 amounts, as unit price and line total pairs, onto an existing
            // row; it serves both list rows and quota rows, and an absent attribute gets whatever
            // GetAttributeDouble returns for it.
            rec.Dergf = GetAttributeDouble(node, "基价人工费单价");
            rec.Derghj = GetAttributeDouble(node, "基价人工费合价");
            rec.Rgtzdj = GetAttributeDouble(node, "定额人工基价调整单价");
            rec.Rgtzhj = GetAttributeDouble(node, "定额人工基价调整合价");
            rec.Declf = GetAttributeDouble(node, "基价材料费单价");
            rec.Declhj = GetAttributeDouble(node, "基价材料费合价");
            rec.Dejxf = GetAttributeDouble(node, "基价机械费单价");
            rec.Dejxhj = GetAttributeDouble(node, "基价机械费合价");
            rec.Jxtzdj = GetAttributeDouble(node, "定额机上人工基价调整单价");
            rec.Jxtzhj = GetAttributeDouble(node, "定额机上人工基价调整合价");
            rec.Wjjdj = GetAttributeDouble(node, "未计价材料单价");
            rec.Wjjhj = GetAttributeDouble(node, "未计价材料合价");
            rec.Rgjcdj = GetAttributeDouble(node, "人材机价差单价");
            rec.Rgjchj = GetAttributeDouble(node, "人材机价差合价");
            rec.Zgcldj = GetAttributeDouble(node, "暂估材料单价");
            rec.Zgclhj = GetAttributeDouble(node, "暂估材料合价");
            rec.Glf = GetAttributeDouble(node, "管理费单价");
            rec.Glfhj = GetAttributeDouble(node, "管理费合价");
            rec.Lr = GetAttributeDouble(node, "利润单价");
            rec.Lrhj = GetAttributeDouble(node, "利润合价");
            rec.Fxf = GetAttributeDouble(node, "风险单价");
            rec.Fxfhj = GetAttributeDouble(node, "风险合价");
        }
        private void AppendDexmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            // Adds one quota row (Qdtype_de) to the same table as its list row, then attaches its
            // cost breakdown and its 工料分析 usage rows.
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1; else rec.Deep = 1;
            rec.Deh = node.GetAttribute("定额编号");
            rec.Xmmc = node.GetAttribute("项目名称");
            rec.Dw = node.GetAttribute("单位");
            rec.Klb = node.GetAttribute("定额库编码");
            rec.Ext1 = node.GetAttribute("原始定额编号");
            rec.Ext2 = node.GetAttribute("子目类型");
            rec.Gcl = GetAttributeDouble(node, "工程量");
            rec.Gcljss = node.GetAttribute("工程量计算式");
            rec.Dedj = GetAttributeDouble(node, "定额单价");
            rec.Dehj = GetAttributeDouble(node, "定额合价");
            rec.Dj = GetAttributeDouble(node, "综合单价");
            rec.Hj = GetAttributeDouble(node, "综合合价");
            rec.Djjsbid = node.GetAttribute("单价构成文件ID");
            rec.Hssm = node.GetAttribute("换算描述");
            rec.Bz = node.GetAttribute("备注");
            rec.ExtB2 = GetAttributeBoolean(node, "分包标志");
            rec.Qdtype = (int)_Qdtype.Qdtype_de;
            tbl.Add(rec);
            XmlElement fyclNode = (XmlElement)node.SelectSingleNode("费用组成");
            if (fyclNode != null) AppendFyzcToRec(fyclNode, rec);
            XmlElement gllfxNode = (XmlElement)node.SelectSingleNode("工料分析");
            if (gllfxNode != null) AppendClmxToDeRec(gllfxNode, rec);
            // When _DeDataInQdChild is set and there is a parent, a copy of the finished row is
            // also put in pRec.Childs; the copy is made after 费用组成 and 工料分析 were applied, so
            // whatever AssignFrom takes over includes them. The row itself stays in tbl either
            // way.
            if (_DeDataInQdChild && pRec != null)
            {
                uQdDeData rec2 = new uQdDeData();
                rec2.AssignFrom(rec);
                pRec.Childs.Add(rec2);
            }
        }
        private void AppendClmxToDeRec(XmlElement node, uQdDeData rec)
        {
            // Each direct 人材机含量 child becomes a uDeClData in rec.Clmx, with 人材机代码 in Dm, 消耗量 in
            // Xhl, 数量 in Sl and 数量计算方式 kept as text in Ext1.
            XmlNodeList nodes = node.SelectNodes("人材机含量");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uDeClData data = new uDeClData();
                data.Deep = 1;
                data.Dm = subNode.GetAttribute("人材机代码");
                data.Xhl = GetAttributeDouble(subNode, "消耗量");
                data.Sl = GetAttributeDouble(subNode, "数量");
                data.Ext1 = subNode.GetAttribute("数量计算方式");
                rec.Clmx.Add(data);
            }
        }
        private void FormatZjcsqdXml(XmlElement node, uDataDoc doc)
        {
            // CSB1 is built like JJB but from 组织措施分类 categories and 公式计算措施项 items, which carry a
            // rate and an amount rather than quota rows; ReformQdxh then runs on the finished
            // table.
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB1";
            tbl.HeadName = "组织措施清单";
            doc.Childs.Add(tbl);
            foreach (XmlNode cnode in node.ChildNodes)
            {
                if (cnode is XmlElement)
                {
                    switch (cnode.Name)
                    {
                        case "组织措施分类":
                            AppendCsfbRec((XmlElement)cnode, tbl, null);
                            break;
                        case "公式计算措施项":
                            AppendCsQdxmRec((XmlElement)cnode, tbl, null);
                            break;
                    }
                }
            }

            ReformQdxh(tbl);
        }
        private void AppendCsfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            // The category code comes from 编码 here, not 编号 as in the other category builders.
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1; else rec.Deep = 1;
            rec.Deh = node.GetAttribute("编码");
            rec.Xmmc = node.GetAttribute("名称");
            rec.Bz = node.GetAttribute("备注");
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);
            foreach (XmlNode cnode in node.ChildNodes)
            {
                if (cnode is XmlElement)
                {
                    switch (cnode.Name)
                    {
                        case "组织措施分类":
                            AppendCsfbRec((XmlElement)cnode, tbl, rec);
                            break;
                        case "公式计算措施项":
                            AppendCsQdxmRec((XmlElement)cnode, tbl, rec);
                            break;
                    }
                }
            }
        }
        private void AppendCsQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            // A formula item's 序号 goes into Deh and its 金额 into Hj; it is a list-type row with no
            // children and no 控制价 adjustment.
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1; else rec.Deep = 1;
            rec.Deh = node.GetAttribute("序号");
            rec.Xmmc = node.GetAttribute("名称");
            rec.Jsjsgs = node.GetAttribute("计算基础表达式");
            rec.Jsjssm = node.GetAttribute("计算基础说明");
            rec.Fl = GetAttributeDouble(node, "费率");
            rec.Hj = GetAttributeDouble(node, "金额");
            rec.Bz = node.GetAttribute("备注");
            rec.ExtB1 = GetAttributeBoolean(node, "暂估价标志");
            rec.Fylb = node.GetAttribute("费用类别");
            rec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(rec);
        }
        private void FormatDjcsqdXml(XmlElement node, uDataDoc doc)
        {
            // CSB2 reuses AppendQdxmRec for 清单项目, so these items get the same 控制价 fill, feature
            // text and quota rows as in JJB.
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB2";
            tbl.HeadName = "技术措施清单";
            doc.Childs.Add(tbl);

            foreach (XmlNode cnode in node.ChildNodes)
            {
                if (cnode is XmlElement)
                {
                    switch (cnode.Name)
                    {
                        case "技术措施分类":
                            AppendJsCsfbRec((XmlElement)cnode, tbl, null);
                            break;
                        case "清单项目":
                            AppendQdxmRec((XmlElement)cnode, tbl, null);
                            break;
                    }
                }
            }
            ReformQdxh(tbl);
        }
        private void AppendJsCsfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            // Unlike the other category builders, this one stores no 备注.
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1; else rec.Deep = 1;
            rec.Deh = node.GetAttribute("编号");
            rec.Xmmc = node.GetAttribute("名称");
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);

            foreach (XmlNode cnode in node.ChildNodes)
            {
                if (cnode is XmlElement)
                {
                    switch (cnode.Name)
                    {
                        case "技术措施分类":
                            AppendJsCsfbRec((XmlElement)cnode, tbl, rec);
                            break;
                        case "清单项目":
                            AppendQdxmRec((XmlElement)cnode, tbl, rec);
                            break;
                    }
                }
            }
        }
        private void FormatzljeXml(XmlElement node, uDataDoc doc)
        {
            // tbl.Hj takes the 金额 attribute of 暂列金额 itself; it is not the sum of the detail rows,
            // so the two can disagree when the file does.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZLJE";
            tbl.HeadName = "暂列金额";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList nodes = node.SelectNodes("暂列金额明细");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uFyData data = new uFyData();
                data.Deep = 1;
                data.Bh = subNode.GetAttribute("编号");
                data.Name = subNode.GetAttribute("项目名称");
                data.Dw = subNode.GetAttribute("计量单位");
                data.Je = GetAttributeDouble(subNode, "金额");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);
            }
        }
        private void FormatZyzgXml(XmlElement node, uDataDoc doc)
        {
            // Same pattern as ZLJE: the total comes from the parent's 金额, and each 专业工程暂估明细 gives
            // a Deep 1 row with 工程内容 kept in Ext1.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZYZG";
            tbl.HeadName = "专业工程暂估价";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList nodes = node.SelectNodes("专业工程暂估明细");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uFyData data = new uFyData();
                data.Deep = 1;
                data.Bh = subNode.GetAttribute("编号");
                data.Name = subNode.GetAttribute("工程名称");
                data.Ext1 = subNode.GetAttribute("工程内容");
                data.Je = GetAttributeDouble(subNode, "金额");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);
            }
        }
        private void FormatLxxmXml(XmlElement node, uDataDoc doc)
        {
            // LXXM has one group row per 人工, 材料 and 施工机械 element found, in that order whatever
            // their order in the file, each followed by its 计日工项目 rows.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "LXXM";
            tbl.HeadName = "计日工";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            // Adds one row per direct 计日工项目 of the group element, one level below the group row,
            // with 综合合价 in Je; it does not recurse.
            Action<XmlElement, uFyData> AppendLxRec = (pNode, pRec) =>
            {
                XmlNodeList nodes = pNode.SelectNodes("计日工项目");
                foreach (XmlNode cnode in nodes)
                {
                    XmlElement subNode = (XmlElement)cnode;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1; else rec.Deep = 1;
                    rec.Bh = subNode.GetAttribute("编号");
                    rec.Name = subNode.GetAttribute("名称");
                    rec.Dw = subNode.GetAttribute("单位");
                    rec.Gcl = GetAttributeDouble(subNode, "数量");
                    rec.Dj = GetAttributeDouble(subNode, "综合单价");
                    rec.Je = GetAttributeDouble(subNode, "综合合价");
                    rec.Bz = subNode.GetAttribute("备注");
                    tbl.Add(rec);
                }

            };
            var RgNode = node.SelectSingleNode("人工");
            if (RgNode != null)
            {
                // The group row comes from AppendGchzRecByXpath with the element name as path; if
                // that returns null, the items fall back to Deep 1.
                var rec = AppendGchzRecByXpath(node, "人工", tbl, null);
                AppendLxRec((XmlElement)RgNode, rec);
            }
            var clNode = node.SelectSingleNode("材料");
            if (clNode != null)
            {
                var rec = AppendGchzRecByXpath(node, "材料", tbl, null);
                AppendLxRec((XmlElement)clNode, rec);
            }
            var jxNode = node.SelectSingleNode("施工机械");
            if (jxNode != null)
            {
                var rec = AppendGchzRecByXpath(node, "施工机械", tbl, null);
                AppendLxRec((XmlElement)jxNode, rec);
            }
        }
        private void FormatZcbfwfXml(XmlElement node, uDataDoc doc)
        {
            // ZCBFWF mirrors the nesting of 总承包服务费分类 categories and 总承包服务费费用项 items, flattened in
            // pre-order with Deep. Example: a top category holding an item and then a sub-category
            // gives rows at Deep 1, 2 and 2, followed by the sub-category's items at 3.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZCBFWF";
            tbl.HeadName = "总承包服务费";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            Action<XmlElement, uFyData> AppendZcbfwFyRec = (pNode, pRec) =>
            {
                uFyData rec = new uFyData();
                rec.Bh = pNode.GetAttribute("编号");
                rec.Name = pNode.GetAttribute("工程名称");
                // 计算基础 is parsed as a number into Gcl, while the 服务内容 text goes to Gssm.
                rec.Gcl = GetAttributeDouble(pNode, "计算基础");
                rec.Gssm = pNode.GetAttribute("服务内容");
                rec.Fl = GetAttributeDouble(pNode, "费率");
                rec.Je = GetAttributeDouble(pNode, "金额");
                rec.Bz = pNode.GetAttribute("备注");
                if (pRec != null) rec.Deep = pRec.Deep + 1; else rec.Deep = 1;
                tbl.Add(rec);
            };
            // The variable is declared as null first so the lambda body can call itself; C# does
            // not let a lambda refer to the variable being declared in the same statement.
            Action<XmlElement, uFyData> AppendZcbfwflRec = null;
            AppendZcbfwflRec = (pNode, pRec) =>
            {
                uFyData rec = new uFyData();
                rec.Bh = pNode.GetAttribute("编号");
                rec.Name = pNode.GetAttribute("名称");
                rec.Bz = pNode.GetAttribute("备注");
                if (pRec != null) rec.Deep = pRec.Deep + 1; else rec.Deep = 1;
                // Each category row is added before its children so it precedes them in the table.
                tbl.Add(rec);
                foreach (XmlNode cnode in pNode.ChildNodes)
                {
                    if (cnode is XmlElement)
                    {
                        switch (cnode.Name)
                        {
                            case "总承包服务费分类":
                                AppendZcbfwflRec((XmlElement)cnode, rec);
                                break;
                            case "总承包服务费费用项":
                                AppendZcbfwFyRec((XmlElement)cnode, rec);
                                break;
                        }
                    }
                }
            };
            foreach (XmlNode cnode in node.ChildNodes)
            {
                if (cnode is XmlElement)
                {
                    switch (cnode.Name)
                    {
                        case "总承包服务费分类":
                            AppendZcbfwflRec((XmlElement)cnode, null);
                            break;
                        case "总承包服务费费用项":
                            AppendZcbfwFyRec((XmlElement)cnode, null);
                            break;
                    }
                }
            }
        }
        private void FormatSpbXml(XmlElement node, uDataDoc doc)
        {
            // SPB and QZB read the same child element name, 签证索赔计价汇总费用项, and map it the same way,
            // with 依据 stored in Bz; only the source element and the table differ.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SPB";
            tbl.HeadName = "索赔计价汇总";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList nodes = node.SelectNodes("签证索赔计价汇总费用项");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uFyData data = new uFyData();
                data.Deep = 1;
                data.Bh = subNode.GetAttribute("编号");
                data.Name = subNode.GetAttribute("项目名称");
                data.Dw = subNode.GetAttribute("计量单位");
                data.Gcl = GetAttributeDouble(subNode, "数量");
                data.Dj = GetAttributeDouble(subNode, "单价");
                data.Je = GetAttributeDouble(subNode, "合价");
                data.Bz = subNode.GetAttribute("依据");
                tbl.Add(data);
            }
        }
        private void FormatQzbXml(XmlElement node, uDataDoc doc)
        {
            // Same mapping as SPB, read from 现场签证计价表 into QZB, with the total again taken from the
            // parent's 金额.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QZB";
            tbl.HeadName = "现场签证计价汇总";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList nodes = node.SelectNodes("签证索赔计价汇总费用项");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uFyData data = new uFyData();
                data.Deep = 1;
                data.Bh = subNode.GetAttribute("编号");
                data.Name = subNode.GetAttribute("项目名称");
                data.Dw = subNode.GetAttribute("计量单位");
                data.Gcl = GetAttributeDouble(subNode, "数量");
                data.Dj = GetAttributeDouble(subNode, "单价");
                data.Je = GetAttributeDouble(subNode, "合价");
                data.Bz = subNode.GetAttribute("依据");
                tbl.Add(data);
            }
        }
        private void FormatQtXml(XmlElement node, uDataDoc doc)
        {
            // Each 其他列项 becomes a Deep 1 row; its 计算基础 is kept as text in Gssm, and 不计入合价标志 and
            // 招标人标志 are stored as ExtB1 and ExtB2.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTFY";
            tbl.HeadName = "其他";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList nodes = node.SelectNodes("其他列项");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uFyData data = new uFyData();
                data.Deep = 1;
                data.Xh = subNode.GetAttribute("序号");
                data.Name = subNode.GetAttribute("名称");
                data.Gssm = subNode.GetAttribute("计算基础");
                data.Fl = GetAttributeDouble(subNode, "费率");
                data.Je = GetAttributeDouble(subNode, "金额");
                data.ExtB1 = GetAttributeBoolean(subNode, "不计入合价标志");
                data.ExtB2 = GetAttributeBoolean(subNode, "招标人标志");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);
            }
        }
        private void FormatGfsjXml(XmlElement node, uDataDoc doc)
        {
            // GFB keeps each direct 费用项 with 行代号 in FyVar and the base expression in Jss, the same
            // layout FYB uses.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GFB";
            tbl.HeadName = "规费和税金清单";
            doc.Childs.Add(tbl);
            XmlNodeList nodes = node.SelectNodes("费用项");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uFyData data = new uFyData();
                data.Deep = 1;
                data.Xh = subNode.GetAttribute("序号");
                data.FyVar = subNode.GetAttribute("行代号");
                data.Name = subNode.GetAttribute("名称");
                data.Jss = subNode.GetAttribute("计算基础表达式");
                data.Gssm = subNode.GetAttribute("计算基础说明");
                data.Fl = GetAttributeDouble(subNode, "费率");
                data.Je = GetAttributeDouble(subNode, "金额");
                data.Fylb = subNode.GetAttribute("费用类别");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);
            }
        }
        private void FormatzjxxcefXml(XmlElement node, uDataDoc doc)
        {
            // Each 承包人材料差额法明细 becomes a Deep 1 row keyed by 关联材料号 in Dm, with 基准单价 in Dej, 投标单价 in
            // Ysj and 确认单价 in Qrdj.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_ZJXXCEF";
            tbl.HeadName = "承包人材料差额法表";
            doc.Childs.Add(tbl);
            XmlNodeList nodes = node.SelectNodes("承包人材料差额法明细");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uClData data = new uClData();
                data.Deep = 1;
                data.Dm = subNode.GetAttribute("关联材料号");
                data.Mc = subNode.GetAttribute("名称");
                data.Gg = subNode.GetAttribute("规格");
                data.Dw = subNode.GetAttribute("单位");
                data.Sl = GetAttributeDouble(subNode, "数量");
                data.Fxxs = GetAttributeDouble(subNode, "风险系数");
                data.Dej = GetAttributeDouble(subNode, "基准单价");
                data.Ysj = GetAttributeDouble(subNode, "投标单价");
                data.Qrdj = GetAttributeDouble(subNode, "确认单价");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);
            }
        }
        private void FormatJgzscefXml(XmlElement node, uDataDoc doc)
        {
            // The table-wide 定值权重A attribute goes into tbl.Exts rather than into a row; per-row
            // 变值权重B and the two price indices are kept as text in Ext1 to Ext3, not parsed as
            // numbers.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_JGZSCEF";
            tbl.HeadName = "承包人材料指数法表";
            doc.Childs.Add(tbl);
            AppendDynRecByXpath(node, "@定值权重A", tbl.Exts);
            XmlNodeList nodes = node.SelectNodes("承包人材料指数法明细");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uClData data = new uClData();
                data.Deep = 1;
                data.Dm = subNode.GetAttribute("关联材料号");
                data.Mc = subNode.GetAttribute("名称");
                data.Gg = subNode.GetAttribute("规格");
                data.Ext1 = subNode.GetAttribute("变值权重B");
                data.Ext2 = subNode.GetAttribute("基本价格指数");
                data.Ext3 = subNode.GetAttribute("现行价格指数");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);
            }
        }

        private void FormatrcjhzXml(XmlElement node, uDataDoc doc)
        {
            // CLB holds one Deep 1 row per direct 人材机, with 费用类别 parsed as an integer into Cllx
            // and 定额价调整 stored in Qrdj. A row's 人材机配比 children go into its own Clmx, so the mix
            // breakdown stays nested under its resource instead of becoming table rows.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLB";
            tbl.HeadName = "人材机汇总";
            doc.Childs.Add(tbl);

            XmlNodeList nodes = node.SelectNodes("人材机");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uClData cl = new uClData();
                cl.Deep = 1;
                cl.Dm = subNode.GetAttribute("代码");
                cl.Mc = subNode.GetAttribute("名称");
                cl.Gg = subNode.GetAttribute("规格");
                cl.Dw = subNode.GetAttribute("单位");
                cl.Ext1 = subNode.GetAttribute("配比类别");
                cl.Cllx = GetAttributeInteger(subNode, "费用类别");
                cl.FlName = subNode.GetAttribute("主要材料类别");
                cl.Scxs = GetAttributeDouble(subNode, "主要材料单位系数");
                cl.Ext2 = subNode.GetAttribute("材料耗用类型");
                cl.Gyfs = subNode.GetAttribute("供应方式");
                cl.IsZg = GetAttributeBoolean(subNode, "暂估材料标志");
                cl.IsNojssb = GetAttributeBoolean(subNode, "不计税设备标志");
                cl.IsCalcbymx = GetAttributeBoolean(subNode, "单价不从明细汇总标志");
                cl.Dej = GetAttributeDouble(subNode, "定额价");
                cl.Qrdj = GetAttributeDouble(subNode, "定额价调整");
                cl.Ysj = GetAttributeDouble(subNode, "市场价");
                cl.Jgly = subNode.GetAttribute("价格来源");
                cl.Sl = GetAttributeDouble(subNode, "数量");
                cl.Cd = subNode.GetAttribute("产地");
                cl.Cj = subNode.GetAttribute("厂家");
                cl.Zldj = subNode.GetAttribute("质量等级");
                cl.Pp = subNode.GetAttribute("品牌");
                cl.Bz = subNode.GetAttribute("备注");
                cl.Ext3 = subNode.GetAttribute("原始代码");
                tbl.Add(cl);

                // Each mix row stores 数量 in Xhl, not Sl as the other material tables do.
                var mxnodes = subNode.SelectNodes("人材机配比");
                foreach (XmlNode mxcnode in mxnodes)
                {
                    XmlElement plnode = (XmlElement)mxcnode;
                    uDeClData p = new uDeClData();
                    p.Deep = 1;
                    p.Dm = plnode.GetAttribute("明细材料代码");
                    p.Xhl = GetAttributeDouble(plnode, "数量");
                    cl.Clmx.Add(p);
                }
            }
        }

        private void FormatZgclXml(XmlElement node, uDataDoc doc)
        {
            // CLZGB and PSCLB map 材料明细 identically; only the source element and the table names
            // differ.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLZGB";
            tbl.HeadName = "暂估价材料表";
            doc.Childs.Add(tbl);

            XmlNodeList nodes = node.SelectNodes("材料明细");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uClData data = new uClData();
                data.Deep = 1;
                data.Xh = subNode.GetAttribute("序号");
                data.Dm = subNode.GetAttribute("关联材料号");
                data.Mc = subNode.GetAttribute("材料名称");
                data.Gg = subNode.GetAttribute("规格型号");
                data.Dw = subNode.GetAttribute("计量单位");
                data.Sl = GetAttributeDouble(subNode, "数量");
                data.Ysj = GetAttributeDouble(subNode, "单价");
                data.Hj = GetAttributeDouble(subNode, "合价");
                data.Cd = subNode.GetAttribute("产地");
                data.Cj = subNode.GetAttribute("厂家");
                data.Pp = subNode.GetAttribute("品牌");
                data.Zldj = subNode.GetAttribute("质量等级");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);
            }
        }
        private void FormatPsclXml(XmlElement node, uDataDoc doc)
        {
            // Same field mapping as CLZGB, read from 评标材料表.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "PSCLB";
            tbl.HeadName = "评标材料表";
            doc.Childs.Add(tbl);

            XmlNodeList nodes = node.SelectNodes("材料明细");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uClData data = new uClData();
                data.Deep = 1;
                data.Xh = subNode.GetAttribute("序号");
                data.Dm = subNode.GetAttribute("关联材料号");
                data.Mc = subNode.GetAttribute("材料名称");
                data.Gg = subNode.GetAttribute("规格型号");
                data.Dw = subNode.GetAttribute("计量单位");
                data.Sl = GetAttributeDouble(subNode, "数量");
                data.Ysj = GetAttributeDouble(subNode, "单价");
                data.Hj = GetAttributeDouble(subNode, "合价");
                data.Cd = subNode.GetAttribute("产地");
                data.Cj = subNode.GetAttribute("厂家");
                data.Pp = subNode.GetAttribute("品牌");
                data.Zldj = subNode.GetAttribute("质量等级");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);
            }
        }
        private void FormatZhdjjsbXml(XmlElement node, uDataDoc doc)
        {
            // Each 综合单价计算程序文件 becomes one row with its ID in DjJsbId, and its 综合单价计算程序费用项 children
            // go into that row's Fymx rather than into the table, each with its 行代号, expression,
            // description and rate.
            uZhdjjsbDataTbl tbl = new uZhdjjsbDataTbl();
            tbl.TableName = "ZHDJJSB";
            tbl.HeadName = "清单综合单价计算程序";
            doc.Childs.Add(tbl);

            XmlNodeList nodes = node.SelectNodes("综合单价计算程序文件");
            foreach (XmlNode cnode in nodes)
            {
                XmlElement subNode = (XmlElement)cnode;
                uZhdjjsbData data = new uZhdjjsbData();
                data.Deep = 1;
                data.DjJsbId = subNode.GetAttribute("ID");
                data.Mc = subNode.GetAttribute("名称");
                data.Bz = subNode.GetAttribute("备注");
                tbl.Add(data);

                var mxnodes = subNode.SelectNodes("综合单价计算程序费用项");
                foreach (XmlNode pnode in mxnodes)
                {
                    XmlElement plnode = (XmlElement)pnode;
                    uZhdjjsbFyData p = new uZhdjjsbFyData();
                    p.Deep = 1;
                    p.Xh = plnode.GetAttribute("序号");
                    p.FyVar = plnode.GetAttribute("行代号");
                    p.Mc = plnode.GetAttribute("项目名称");
                    p.Gs = plnode.GetAttribute("计算基础表达式");
                    p.Gssm = plnode.GetAttribute("计算基础说明");
                    p.Fl = GetAttributeDouble(plnode, "费率");
                    p.Fylb = plnode.GetAttribute("费用类别");
                    p.Bz = plnode.GetAttribute("备注");
                    data.Fymx.Add(p);
                }
            }
        }
    }
}
