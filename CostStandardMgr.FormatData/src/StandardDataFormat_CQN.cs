using System;
using System.Linq;
using System.Xml;
using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
    ///<summary>重庆标准解析器</summary>
    public class StandardDataFormat_CQN : StandardDataFormatBase
    {
        private uSjDataDoc _sjdoc;
        public override uSjDataDoc FormatStandardFile(string fn,int option)
        {
            // Option flags such as _DeDataInQdChild are set here and must be in place before any
            // record is built.
            InitOption(option);
            uSjDataDoc rval = null;
            if (System.IO.File.Exists(fn))
            {
                // The project ID is the MD5 hash of the file contents, so loading the same file
                // twice gives the same PrjID, and any change to the file gives a new one.
                string prjid = GetMD5HashFromFile(fn);
                XmlDocument doc = new XmlDocument();
                // External entity and DTD references in the data file are not resolved, so loading
                // reads only the file itself and never fetches other resources.
                doc.XmlResolver = null;
                doc.Load(fn);
                // The descendant search finds the first 标段 element at any depth. If the file has
                // none, the method returns null rather than an empty document.
                XmlNode pnode_sj = doc.SelectSingleNode("//标段");
                if (pnode_sj != null)
                {
                    rval = new uSjDataDoc();
                    // AppendQdxmRec reads Sjlx through this field, so it must be set before
                    // FormatMainXml runs. The field keeps pointing at the last parsed document
                    // after the call returns.
                    _sjdoc = rval;
                    rval.PrjID = prjid;
                    rval.AreaCode = "500000";
                    FormatMainXml((XmlElement)pnode_sj, rval);
                    // This runs only after every nested 单项工程 and 单位工程 has been added, because
                    // parent links are rebuilt from the final document list.
                    rval.ReformParent();
                }
            }
            return rval;
           
        }
        private void FormatMainXml(XmlElement xmNode, uSjDataDoc sjDoc)
        {
           
            // This is the top-level document with Deep 1. Nested single-project and unit-project
            // documents take their depth from it.
            uDataDoc doc = new uDataDoc();
            
            doc.DocName = xmNode.GetAttribute("项目名称");
            doc.Deep = 1;
            doc.GcTag = "ZGC";
            sjDoc.Add(doc);
            //解析属性数据
            FormatSjDocData(xmNode, sjDoc, doc);
            //解析项目信息
            this.FormatXmxxXml(xmNode, doc);
            
            XmlNode node = xmNode.SelectSingleNode("编制说明");
            if (node != null)
            {
                // A 编制说明 without a 内容 attribute leaves the description empty.
                sjDoc.Bzsm = ((XmlElement)node).GetAttribute("内容");
            }
            XmlNode node1 = null;
            // Sjlx has already been filled from 文件类型 by FormatSjDocData, so this check depends on
            // that call coming first. Tender and control-price files take their totals from 招标信息,
            // and every other type takes them from 投标信息.
            if (new string[] { "招标", "控制价" }.Contains(sjDoc.Sjlx))
                node1 = xmNode.SelectSingleNode("招标信息");
            else
                node1 = xmNode.SelectSingleNode("投标信息");
            if (node1 != null)
            {
                FormatGchzXml((XmlElement)node1,doc);
            }
            XmlNode xm_zyqdhz = xmNode.SelectSingleNode("主要清单汇总");
            if (xm_zyqdhz != null) FormatZyqdhzXml((XmlElement)xm_zyqdhz, doc);
            XmlNode xm_psclhz = xmNode.SelectSingleNode("评审材料汇总");
            if (xm_psclhz != null) FormatPsclhzXml((XmlElement)xm_psclhz, doc);            
            // Single projects and unit projects can sit side by side directly under 标段. Each one
            // becomes a separate document one level below the top document, and they are added in
            // file order.
            foreach (XmlNode node_gc in xmNode.ChildNodes)
            {
                if (node_gc is XmlElement)
                {
                    switch (node_gc.Name)
                    {
                        case "单项工程": //单项工程
                            FormatDxgcXml((XmlElement)node_gc, sjDoc, doc);
                            break;
                        case "单位工程": //单位工程
                            FormatDwgcXml((XmlElement)node_gc, sjDoc, doc);
                            break;
                    }
                }
            }
        }

        /// <summary>解析工程信息汇总表</summary>      
        private void FormatGchzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "工程造价汇总";
            doc.Childs.Add(tbl);
            // SelectSingleNode looks for the attribute that the record itself is read from, so
            // the row is added only when the total attribute exists.
            if (node.SelectSingleNode("@控制总价")!=null)
                AppendGchzRecByXpath(node, "@控制总价", tbl, null);
            if (node.SelectSingleNode("@投标总价") != null)
                AppendGchzRecByXpath(node, "@投标总价", tbl, null);
            AppendGchzRecByXpath(node, "@分部分项清单合计", tbl, null);
            AppendGchzRecByXpath(node, "@措施项目清单合计", tbl, null);
            AppendGchzRecByXpath(node, "@其他项目清单合计", tbl, null);
            AppendGchzRecByXpath(node, "@规费", tbl, null);
            AppendGchzRecByXpath(node, "@税金", tbl, null);
            AppendGchzRecByXpath(node, "@安全文明施工专项费", tbl, null);
            AppendGchzRecByXpath(node, "@清单暂估价合计", tbl, null);
            AppendGchzRecByXpath(node, "@材料暂估价合计", tbl, null);
            AppendGchzRecByXpath(node, "@专业工程暂估价合计", tbl, null);
        }
        /// <summary>解析数据文件相关属性数据</summary>
        private void FormatSjDocData(XmlElement node, uSjDataDoc sjDoc, uDataDoc doc)
        {
            sjDoc.XmName = node.GetAttribute("项目名称");
            sjDoc.Xmbm = node.GetAttribute("项目编号");
            sjDoc.Jsdw = node.GetAttribute("建设单位");
            sjDoc.Bzmc = node.GetAttribute("标准名称");
            sjDoc.BzVer = node.GetAttribute("标准版本号");
            sjDoc.Sjlx = node.GetAttribute("文件类型");
            XmlElement n_zbxx = (XmlElement)node.SelectSingleNode("招标信息");
            // Every attribute of 标段, including the ones already mapped above, is also copied into
            // Exts as a name/value pair, in document order.
            foreach (XmlNode cnode in node.Attributes)
            {
                uDynCellData cell = new uDynCellData();
                cell.Mc = cnode.Name;
                cell.Value = cnode.Value;
                sjDoc.Exts.Add(cell);
            }
        }

        private void FormatXmxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCZXX";
            tbl.HeadName = "项目信息";
            doc.Childs.Add(tbl);
            //招标信息
            AppendNodeAttrsToGcxx(node, "招标信息", tbl, null);
            //投标信息
            AppendNodeAttrsToGcxx(node, "投标信息", tbl, null);
            //附加信息
            XmlNode n_fj = node.SelectSingleNode("附加信息");
            if (n_fj != null)
            {
                uPrjInfoData rec_fj = new uPrjInfoData();
                rec_fj.Deep = 1;
                rec_fj.Mc = "附加信息";
                tbl.Add(rec_fj);
                // Each item goes one level below the 附加信息 header row, so the table reads as a
                // two-level tree.
                XmlNodeList ns = n_fj.SelectNodes("附加信息项");
                foreach (XmlNode n in ns)
                {
                    XmlElement en = (XmlElement)n;
                    uPrjInfoData rec = new uPrjInfoData();
                    rec.Deep = rec_fj.Deep + 1;
                    rec.Mc = en.GetAttribute("名称"); ;
                    rec.DValue = en.GetAttribute("内容"); ;
                    tbl.Add(rec);
                }
            }
        }
        /// <summary>解析主要清单汇总表</summary>        
        private void FormatZyqdhzXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "ZYQDHZ";
            tbl.HeadName = "主要清单汇总";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("主要清单明细");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uQdDeData rec = new uQdDeData();
                rec.Deep = 1;
                // Summary rows are tagged as bill items (type 2) so they match the bill rows in
                // the 分部分项 table.
                rec.Qdtype = (int)_Qdtype.Qdtype_qd;
                rec.Deh = en.GetAttribute("项目编码");
                rec.Xmmc = en.GetAttribute("项目名称");
                rec.Dw = en.GetAttribute("单位");
                rec.Gcl = GetAttributeDouble(en, "工程量");
                rec.Dj = GetAttributeDouble(en, "综合单价");
                rec.Hj = GetAttributeDouble(en, "综合合价");
                rec.Bz = en.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>解析评审材料汇总表</summary>        
        private void FormatPsclhzXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "PSCLSBHZB";
            tbl.HeadName = "评审材料汇总";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("评审材料明细");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Dm = en.GetAttribute("代码");
                rec.Mc = en.GetAttribute("名称");
                rec.Gg = en.GetAttribute("规格");
                rec.Dw = en.GetAttribute("单位");
                rec.Ysj = GetAttributeDouble(en, "市场价");
                tbl.Add(rec);
            }
        }
        /// <summary>解析单项工程</summary>        
        private void FormatDxgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc)
        {            
            uDataDoc doc = new uDataDoc();
            doc.Deep = pDoc.Deep + 1;
            doc.DocName = node.GetAttribute("名称"); ;
            doc.GcTag = "DXGC";
            sjDoc.Add(doc);
            doc.Gcmc = node.GetAttribute("名称"); ;            
            // Every attribute of the single project is kept in Exts, including 名称, which is also
            // copied to DocName and Gcmc.
            foreach (XmlNode cnode in node.Attributes)
            {
                uDynCellData cell = new uDynCellData();
                cell.Mc = cnode.Name;
                cell.Value = cnode.Value;
                doc.Exts.Add(cell);
            }
            //工程特征
            XmlElement n_gctz = (XmlElement)node.SelectSingleNode("工程特征");
            if (n_gctz != null) FormatDxGctzXml(n_gctz, doc);
            // This always adds a summary table, even if none of the attributes exist. How missing
            // attributes are handled is left to AppendGchzRecByXpath.
            FormatDxGchzXml(node, doc);           
            // Single projects can contain further single projects, so recursion depth follows the
            // XML. Each level's Deep is its parent's plus one, for example 1, then 2, then 3.
            foreach (XmlNode node_gc in node.ChildNodes)
            {
                if (node_gc is XmlElement)
                {
                    switch (node_gc.Name)
                    {
                        case "单项工程": //单项工程
                            FormatDxgcXml((XmlElement)node_gc, sjDoc,doc);
                            break;
                        case "单位工程": //单位工程
                            FormatDwgcXml((XmlElement)node_gc, sjDoc,doc);
                            break;
                    }
                }
            }
        }

        /// <summary>解析工程信息汇总表</summary>      
        private void FormatDxGchzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "单项工程造价汇总";
            doc.Childs.Add(tbl);
            AppendGchzRecByXpath(node, "@金额", tbl, null);
            AppendGchzRecByXpath(node, "@规费", tbl, null);
            AppendGchzRecByXpath(node, "@税金", tbl, null);
            AppendGchzRecByXpath(node, "@安全文明施工专项费", tbl, null);
            AppendGchzRecByXpath(node, "@清单暂估价合计", tbl, null);
            AppendGchzRecByXpath(node, "@材料暂估价合计", tbl, null);
            AppendGchzRecByXpath(node, "@专业工程暂估价合计", tbl, null);
        }

        /// <summary>解析工程特征</summary>     
        private void FormatDxGctzXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCTZ";
            tbl.HeadName = "工程特征";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("特征项");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uPrjInfoData rec = new uPrjInfoData();
                rec.Deep = 1;
                rec.Bm = en.GetAttribute("编码");
                rec.DValue = en.GetAttribute("内容");
                tbl.Add(rec);
            }
        }
        /// <summary>解析单位工程的工程信息汇总表</summary>      
        private void FormatDxGcxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "DWGCXX";
            tbl.HeadName = "工程信息";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("信息项");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uPrjInfoData rec = new uPrjInfoData();
                rec.Deep = 1;
                rec.Bm = en.GetAttribute("编码");
                rec.DValue = en.GetAttribute("内容");
                tbl.Add(rec);
            }
        }
        /// <summary>解析单位工程</summary>      
        private void FormatDwgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc)
        {
            uDataDoc doc = new uDataDoc();
            doc.Deep = pDoc.Deep + 1;
            // DocName comes from 名称 but Gcmc comes from 工程名称, so the two can differ for the same
            // unit project.
            doc.DocName = node.GetAttribute("名称");
            doc.GcTag = "DWGC";
            sjDoc.Add(doc);
            doc.Gcmc = node.GetAttribute("工程名称"); ;
            foreach (XmlNode cnode in node.Attributes)
            {
                uDynCellData cell = new uDynCellData();
                cell.Mc = cnode.Name;
                cell.Value = cnode.Value;
                doc.Exts.Add(cell);
            }
            //工程信息
            XmlNode node1 = node.SelectSingleNode("工程信息");
            if (node1!=null) this.FormatDxGcxxXml((XmlElement)node1, doc);
            XmlNode node2 = node.SelectSingleNode("工程特征");
            if (node2 != null) this.FormatDxGctzXml((XmlElement)node2, doc);
            //单位工程费汇总
            XmlNode xm_dwgchz = node.SelectSingleNode("单位工程费汇总");
            if (xm_dwgchz != null) FormatDwgchzXml((XmlElement)xm_dwgchz, doc);
            //分部分项
            XmlNode xm_fbfx = node.SelectSingleNode("分部分项清单");
            if (xm_fbfx != null) FormatFbfxqdXml((XmlElement)xm_fbfx, doc);
            //组织措施
            XmlNode xm_zjcs = node.SelectSingleNode("措施项目清单/组织措施清单");
            if (xm_zjcs != null) FormatZjcsqdXml((XmlElement)xm_zjcs, doc);
            //技术措施
            XmlNode xm_jscs = node.SelectSingleNode("措施项目清单/技术措施清单");
            if (xm_jscs != null) FormatDjcsqdXml((XmlElement)xm_jscs, doc);
            //暂列金额
            XmlNode xm_zlje = node.SelectSingleNode("其他项目清单/暂列金额");
            if (xm_zlje != null) FormatzljeXml((XmlElement)xm_zlje, doc);
            //专业工程暂估价
            XmlNode xm_zygc = node.SelectSingleNode("其他项目清单/专业工程暂估价");
            if (xm_zygc != null) FormatZyzgXml((XmlElement)xm_zygc, doc);
            //计日工
            XmlNode xm_jrg = node.SelectSingleNode("其他项目清单/计日工");
            // The 计日工 node becomes the table named LXXM.
            if (xm_jrg != null) FormatLxxmXml((XmlElement)xm_jrg, doc);
            //总承包服务费
            XmlNode xm_zcbfwf = node.SelectSingleNode("其他项目清单/总承包服务费");
            if (xm_zcbfwf != null) FormatZcbfwfXml((XmlElement)xm_zcbfwf, doc);
            //索赔计价表;
            XmlNode xm_spjjb = node.SelectSingleNode("其他项目清单/索赔与现场签证/索赔计价表");
            if (xm_spjjb != null) FormatSpbXml((XmlElement)xm_spjjb, doc);
            //现场签证计价表
            XmlNode xm_xcqzb = node.SelectSingleNode("其他项目清单/索赔与现场签证/现场签证计价表");
            if (xm_xcqzb != null) FormatQzbXml((XmlElement)xm_xcqzb, doc);
            //其他费用
            XmlNode xm_qt = node.SelectSingleNode("其他项目清单/其他");
            if (xm_qt != null) FormatQtXml((XmlElement)xm_qt, doc);
            //规费税金;
            XmlNode xm_gfsj = node.SelectSingleNode("规费和税金清单");
            if (xm_gfsj != null) FormatGfsjXml((XmlElement)xm_gfsj, doc);
            //人材机汇总
            XmlNode xm_rcj = node.SelectSingleNode("人材机汇总");
            if (xm_rcj != null) FormatrcjhzXml((XmlElement)xm_rcj, doc);
            //评标材料表
            XmlNode xm_psclb = node.SelectSingleNode("评标材料表");
            if (xm_psclb != null) FormatPsclXml((XmlElement)xm_psclb, doc);
            //暂估价材料表
            XmlNode xm_zgclb = node.SelectSingleNode("暂估价材料表");
            if (xm_zgclb != null) FormatZgclXml((XmlElement)xm_zgclb, doc);
            //承包人差额法
            XmlNode xm_cbrzjxcef = node.SelectSingleNode("承包人材料差额法表");
            if (xm_cbrzjxcef != null) FormatzjxxcefXml((XmlElement)xm_cbrzjxcef, doc);
            //承包人指数法
            XmlNode xm_cbrzscef = node.SelectSingleNode("承包人材料指数法表");
            if (xm_cbrzscef != null) FormatJgzscefXml((XmlElement)xm_cbrzscef, doc);

            //清单综合单价计算程序
            XmlNode xm_zhdj = node.SelectSingleNode("清单综合单价计算程序");
            if (xm_zhdj != null) FormatZhdjjsbXml((XmlElement)xm_zhdj, doc);
        }
        /// <summary>解析单位工程的工程信息汇总表</summary>      
        private void FormatDwgchzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "FYB";
            tbl.HeadName = "单位工程费汇总";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("计价程序费用行");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = en.GetAttribute("序号");
                rec.Name = en.GetAttribute("项目名称");
                rec.Gssm = en.GetAttribute("计算基础说明");
                rec.Jss = en.GetAttribute("计算基础表达式");
                rec.Fl = GetAttributeDouble(en, "费率");
                rec.Je = GetAttributeDouble(en, "金额");
                rec.Bz = en.GetAttribute("备注");
                rec.FyVar = en.GetAttribute("行代号");
                rec.Fylb = en.GetAttribute("费用类别");
                tbl.Add(rec);
            }
        }
        /// <summary>分部分项</summary>      
        private void FormatFbfxqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "分部分项清单";
            doc.Childs.Add(tbl);
            // Sections and bill items are added depth-first, so each parent row comes right before
            // its children in tbl. ReformQdxh runs only after the whole tree has been added.
            foreach (XmlNode node_gc in node.ChildNodes)
            {
                if (node_gc is XmlElement)
                {
                    switch (node_gc.Name)
                    {
                        case "清单分部":
                            AppendQdfbRec((XmlElement)node_gc, tbl, null);
                            break;
                        case "清单项目":
                            AppendQdxmRec((XmlElement)node_gc, tbl, null);
                            break;
                    }
                }
            }
            // ReformQdxh renumbers rows over the completed table, so it must stay after the loop.
            ReformQdxh(tbl);
        }
        /// <summary>分部分项添加分部记录</summary>
        private void AppendQdfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            // Depth is the parent's plus one, with top-level rows at 1. For example, section 1,
            // subsection 2, bill item 3, and quota under it 4.
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            rec.Deh = node.GetAttribute("编号");
            rec.Xmmc = node.GetAttribute("名称");
            rec.Bz = node.GetAttribute("备注");
            // Qdtype marks the row kind: 1 is a section, 2 is a bill item, 3 is a quota sub-item.
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);
            foreach (XmlNode node_gc in node.ChildNodes)
            {
                if (node_gc is XmlElement)
                {
                    switch (node_gc.Name)
                    {
                        case "清单分部":
                            AppendQdfbRec((XmlElement)node_gc, tbl, rec);
                            break;
                        case "清单项目":
                            AppendQdxmRec((XmlElement)node_gc, tbl, rec);
                            break;
                    }
                }
            }
        }
        /// <summary>分部分项添加清单子目</summary>
        private void AppendQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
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
            // Sjlx holds the raw 文件类型 text. In a 控制价 file with no 最高限价 or 0, the comprehensive
            // unit price is used, for example Dj 125.5 gives Zgxj 125.5.
            if (_sjdoc.Sjlx == "控制价")
            {
                if (rec.Zgxj == 0) rec.Zgxj = rec.Dj;
            }
                                    
            rec.Qdtype = (int)_Qdtype.Qdtype_qd;
            // The bill row is added before its quota rows, so the quotas follow it in the table.
            tbl.Add(rec);
            //费用组成
            XmlElement n_fycf = (XmlElement)node.SelectSingleNode("费用组成");
            if (n_fycf != null) AppendFyzcToRec(n_fycf, rec);
            //清单项目特征;
            XmlElement n_xmtz = (XmlElement)node.SelectSingleNode("项目特征");
            if (n_xmtz != null)
            {
                // Starting from an empty string lets the first feature be written without a
                // leading line break.
                rec.Xmtz = "";
                XmlNodeList ns_xmtz = n_xmtz.SelectNodes("特征");                
                foreach (XmlNode n_xmtz_mx in ns_xmtz)
                {
                    XmlElement en_xmtz_mx = (XmlElement)n_xmtz_mx;
                    uDynCellData tz_rec = new uDynCellData();
                    tz_rec.Deep = 1;
                    tz_rec.Mc = en_xmtz_mx.GetAttribute("特征名称");
                    tz_rec.Value = en_xmtz_mx.GetAttribute("特征描述");
                    // Features without a name are dropped entirely, even when they have a
                    // description.
                    if (!string.IsNullOrEmpty(tz_rec.Mc))
                    {
                        rec.Xmtzs.Add(tz_rec);
                        if (string.IsNullOrEmpty(rec.Xmtz))
                            rec.Xmtz = tz_rec.Mc + (string.IsNullOrEmpty(tz_rec.Value) ? "" : ":" + tz_rec.Value);
                        else
                            rec.Xmtz = rec.Xmtz + "\r\n" + tz_rec.Mc + (string.IsNullOrEmpty(tz_rec.Value) ? "" : ":" + tz_rec.Value);
                    }
                }
            }
            //清单工程内容
            XmlElement n_gznr = (XmlElement)node.SelectSingleNode("工程内容");
            if (n_gznr != null)
            {
                rec.Gznr = "";
                XmlNodeList ns_gznr = n_gznr.SelectNodes("内容");
                foreach (XmlNode n_gznr_mx in ns_gznr)
                {
                    XmlElement en_gznr_mx = (XmlElement)n_gznr_mx;
                    string gznrmx = en_gznr_mx.GetAttribute("内容");
                    // Blank content entries are skipped, so Gznrs and Gznr hold only non-empty
                    // lines, joined with CRLF.
                    if (!string.IsNullOrEmpty(gznrmx))
                    {
                        uDynCellData gz_rec = new uDynCellData();
                        gz_rec.Deep = 1;
                        gz_rec.Value = gznrmx;
                        if (!string.IsNullOrEmpty(gz_rec.Value))
                        {
                            rec.Gznrs.Add(gz_rec);
                            if (string.IsNullOrEmpty(rec.Gznr))
                                rec.Gznr = gznrmx;
                            else
                                rec.Gznr = rec.Gznr + "\r\n" + gznrmx;
                        }
                    }
                }
            }
            //组价内容
            XmlElement n_zjnr = (XmlElement)node.SelectSingleNode("组价内容");
            if (n_zjnr != null)
            {
                XmlNodeList ns_zjnr = n_zjnr.SelectNodes("定额子目");
                foreach (XmlNode n_zjnr_mx in ns_zjnr)
                {
                    // Quota rows are added to the same flat table with the bill item as parent, so
                    // they land directly after it and any features.
                    AppendDexmRec((XmlElement)n_zjnr_mx, tbl, rec);
                }
            }
        }
        // <summary>费用组成添加到标准项目文件行记录</summary>
        private void AppendFyzcToRec(XmlElement node, uQdDeData rec)
        {
            // Every cost breakdown attribute is read as a unit price/total pair. How missing
            // attributes are handled is left to GetAttributeDouble.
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
        /// <summary>分部分项添加定额子目</summary>
        private void AppendDexmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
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
            //费用组成;
            XmlElement n_fycf = (XmlElement)node.SelectSingleNode("费用组成");
            if (n_fycf != null) AppendFyzcToRec(n_fycf, rec);
            //人材机含量
            XmlElement n_clhl = (XmlElement)node.SelectSingleNode("工料分析");
            // Quantity details go into the quota row's own Clmx list, not into any table.
            if (n_clhl != null) AppendClmxToDeRec(n_clhl, rec);
            //生成到清单子目
            if (_DeDataInQdChild && pRec != null)
            {
                uQdDeData he_rec = new uQdDeData();
                // This copies the quota row rather than reusing it, so the row stays in the flat
                // table and its copy sits under the bill item's Childs. This happens only when the
                // option is on and a parent exists.
                he_rec.AssignFrom(rec);
                pRec.Childs.Add(he_rec);
            }
        }
        /// <summary>定额含量添加到定额记录</summary>
        private void AppendClmxToDeRec(XmlElement node, uQdDeData rec)
        {            
              XmlNodeList ns = node.SelectNodes("人材机含量");
              foreach (XmlNode n in ns)
              {
                  XmlElement en = (XmlElement)n;
                  uDeClData cl_rec = new uDeClData();
                  cl_rec.Deep = 1;
                  cl_rec.Dm = en.GetAttribute("人材机代码");
                  cl_rec.Xhl = GetAttributeDouble(en, "消耗量");
                  cl_rec.Sl = GetAttributeDouble(en, "数量");
                  cl_rec.Ext1 = en.GetAttribute("数量计算方式");
                  rec.Clmx.Add(cl_rec);
            }
        }
        /// <summary>解析组织措施清单表</summary>      
        private void FormatZjcsqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB1";
            tbl.HeadName = "组织措施清单";
            doc.Childs.Add(tbl);
            foreach (XmlNode node_gc in node.ChildNodes)
            {
                if (node_gc is XmlElement)
                {
                    switch (node_gc.Name)
                    {
                        case "组织措施分类":
                            // Organisational measures use 编码 for category codes, but their formula
                            // items put 序号 into Deh.
                            AppendCsfbRec((XmlElement)node_gc, tbl, null);
                            break;
                        case "公式计算措施项":
                            AppendCsQdxmRec((XmlElement)node_gc, tbl, null);
                            break;
                    }
                }
            }
            ReformQdxh(tbl);
        }
        /// <summary>组织措施添加分部记录</summary>
        private void AppendCsfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            rec.Deh = node.GetAttribute("编码");
            rec.Xmmc = node.GetAttribute("名称");
            rec.Bz = node.GetAttribute("备注");
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);
            foreach (XmlNode node_gc in node.ChildNodes)
            {
                if (node_gc is XmlElement)
                {
                    switch (node_gc.Name)
                    {
                        case "组织措施分类":
                            AppendCsfbRec((XmlElement)node_gc, tbl, rec);
                            break;
                        case "公式计算措施项":
                            AppendCsQdxmRec((XmlElement)node_gc, tbl, rec);
                            break;
                    }
                }
            }
        }
        /// <summary>组织措施添加清单子目</summary>
        private void AppendCsQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            rec.Deh = node.GetAttribute("序号");
            rec.Xmmc = node.GetAttribute("名称");
            rec.Jsjsgs = node.GetAttribute("计算基础表达式");
            rec.Jsjssm = node.GetAttribute("计算基础说明");
            rec.Fl = GetAttributeDouble(node, "费率");
            rec.Hj = GetAttributeDouble(node, "金额");
            rec.Bz = node.GetAttribute("备注");
            rec.ExtB1 = GetAttributeBoolean(node, "暂估价标志");
            rec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(rec);
           
        }
        /// <summary>技术措施费用汇总表</summary>      
        private void FormatDjcsqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB2";
            tbl.HeadName = "技术措施清单";
            doc.Childs.Add(tbl);
            foreach (XmlNode node_gc in node.ChildNodes)
            {
                if (node_gc is XmlElement)
                {
                    switch (node_gc.Name)
                    {
                        case "技术措施分类":
                            AppendJsCsfbRec((XmlElement)node_gc, tbl, null);
                            break;
                        case "清单项目":
                            // Technical measure items use the same bill-item parser as 分部分项, so
                            // they also get quota rows and can depend on Sjlx.
                            AppendQdxmRec((XmlElement)node_gc, tbl, null);
                            break;
                    }
                }
            }
            ReformQdxh(tbl);
        }
        /// <summary>技术措施费添加分部记录</summary>
        private void AppendJsCsfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;
            // Technical measure categories keep no 备注, unlike the other category parsers.
            rec.Deh = node.GetAttribute("编号");
            rec.Xmmc = node.GetAttribute("名称");
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);
            foreach (XmlNode node_gc in node.ChildNodes)
            {
                if (node_gc is XmlElement)
                {
                    switch (node_gc.Name)
                    {
                        case "技术措施分类":
                            AppendJsCsfbRec((XmlElement)node_gc, tbl, rec);
                            break;
                        case "清单项目":
                            AppendQdxmRec((XmlElement)node_gc, tbl, rec);
                            break;
                    }
                }
            }
        }
        /// <summary>解析暂列金额报价表</summary>        
        private void FormatzljeXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZLJE";
            tbl.HeadName = "暂列金额";
            doc.Childs.Add(tbl);
            // The table total comes from the parent node's own 金额. It is not summed from the
            // detail rows.
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList ns = node.SelectNodes("暂列金额明细");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Bh = en.GetAttribute("编号");
                rec.Name = en.GetAttribute("项目名称");
                rec.Dw = en.GetAttribute("计量单位");
                rec.Je = GetAttributeDouble(en, "金额");
                rec.Bz = en.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>解析专业工程暂估单价表</summary>        
        private void FormatZyzgXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZYZG";
            tbl.HeadName = "专业工程暂估价";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList ns = node.SelectNodes("专业工程暂估明细");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Bh = en.GetAttribute("编号");
                rec.Name = en.GetAttribute("工程名称");
                rec.Ext1 = en.GetAttribute("工程内容");
                rec.Je = GetAttributeDouble(en, "金额");
                rec.Bz = en.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>解析零星项目报价表</summary>        
        private void FormatLxxmXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "LXXM";
            tbl.HeadName = "计日工";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            // Helper that adds day-work detail rows one level below the category row it is given.
            Action<XmlElement, uFyData> AppendMxRec=(XmlElement pNode, uFyData pRec) => 
            {
                XmlNodeList ns = pNode.SelectNodes("计日工项目");
                foreach (XmlNode n in ns)
                {
                    XmlElement en = (XmlElement)n;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bh = en.GetAttribute("编号");
                    rec.Name = en.GetAttribute("名称");
                    rec.Dw = en.GetAttribute("单位");
                    rec.Gcl = GetAttributeDouble(en, "数量");
                    rec.Dj = GetAttributeDouble(en, "综合单价");
                    rec.Je = GetAttributeDouble(en, "综合合价");
                    rec.Bz = en.GetAttribute("备注");
                    tbl.Add(rec);
                }
            };
            XmlNode n_rg = node.SelectSingleNode("人工");
            if (n_rg != null)
            {
                // The category row for 人工 is built from the 人工 child node by AppendGchzRecByXpath.
                // Its returned row is the parent for the detail rows, so their Deep is one more
                // than its Deep.
                uFyData rec_rg = AppendGchzRecByXpath(node, "人工", tbl, null);
                AppendMxRec((XmlElement)n_rg, rec_rg);
            }
            XmlNode n_cl = node.SelectSingleNode("材料");
            if (n_cl != null)
            {
                uFyData rec_cl = AppendGchzRecByXpath(node, "材料", tbl, null);
                AppendMxRec((XmlElement)n_cl, rec_cl);
            }
            XmlNode n_sgjx = node.SelectSingleNode("施工机械");
            if (n_sgjx != null)
            {
                uFyData rec_sgjx = AppendGchzRecByXpath(node, "施工机械", tbl, null);
                AppendMxRec((XmlElement)n_sgjx, rec_sgjx);
            }
        }
        /// <summary>解析总承包服务费报价表</summary>        
        private void FormatZcbfwfXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZCBFWF";
            tbl.HeadName = "总承包服务费";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            // Fee items keep the 计算基础 amount in Gcl and the service description in Gssm.
            Action<XmlElement, uFyData> AppendZcbfwFyRec=(XmlElement pNode, uFyData pRec) => 
            {
                uFyData rec = new uFyData();
                rec.Bh = pNode.GetAttribute("编号");
                rec.Name = pNode.GetAttribute("工程名称");
                rec.Gcl = GetAttributeDouble(pNode, "计算基础");
                rec.Gssm = pNode.GetAttribute("服务内容");
                rec.Fl = GetAttributeDouble(pNode, "费率");
                rec.Je = GetAttributeDouble(pNode, "金额");
                rec.Bz = pNode.GetAttribute("备注");
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                else rec.Deep = 1;
                tbl.Add(rec);
            };
            // The variable is assigned null first so the lambda can call itself for nested
            // categories.
            Action<XmlElement, uFyData> AppendZcbfwflRec=null;
            AppendZcbfwflRec=(XmlElement pNode, uFyData pRec) => 
            {
                uFyData rec = new uFyData();
                rec.Bh = pNode.GetAttribute("编号");
                rec.Name = pNode.GetAttribute("名称");
                rec.Bz = pNode.GetAttribute("备注");
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                else rec.Deep = 1;
                tbl.Add(rec);
                // Categories can nest to any depth. Fee items and subcategories are added
                // depth-first, right after their category row.
                foreach (XmlNode node_gc in pNode.ChildNodes)
                {
                    if (node_gc is XmlElement)
                    {
                        switch (node_gc.Name)
                        {
                            case "总承包服务费分类":
                                AppendZcbfwflRec((XmlElement)node_gc, rec);
                                break;
                            case "总承包服务费费用项":
                                AppendZcbfwFyRec((XmlElement)node_gc, rec);
                                break;
                        }
                    }
                }
            };
            foreach (XmlNode node_gc in node.ChildNodes)
            {
                if (node_gc is XmlElement)
                {
                    switch (node_gc.Name)
                    {
                        case "总承包服务费分类":
                            AppendZcbfwflRec((XmlElement)node_gc, null);
                            break;
                        case "总承包服务费费用项":
                            AppendZcbfwFyRec((XmlElement)node_gc, null);
                            break;
                    }
                }
            }
        }
        /// <summary>解析索赔报价表</summary>        
        private void FormatSpbXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SPB";
            tbl.HeadName = "索赔计价汇总";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList ns = node.SelectNodes("签证索赔计价汇总费用项");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Bh = en.GetAttribute("编号");
                rec.Name = en.GetAttribute("项目名称");
                rec.Dw = en.GetAttribute("计量单位");
                rec.Gcl = GetAttributeDouble(en, "数量");
                rec.Dj = GetAttributeDouble(en, "单价");
                rec.Je = GetAttributeDouble(en, "合价");
                rec.Bz = en.GetAttribute("依据");
                tbl.Add(rec);
            }
        }
        /// <summary>解析索赔签证报价表</summary>        
        private void FormatQzbXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QZB";
            tbl.HeadName = "现场签证计价汇总";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList ns = node.SelectNodes("签证索赔计价汇总费用项");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Bh = en.GetAttribute("编号");
                rec.Name = en.GetAttribute("项目名称");
                rec.Dw = en.GetAttribute("计量单位");
                rec.Gcl = GetAttributeDouble(en, "数量");
                rec.Dj = GetAttributeDouble(en, "单价");
                rec.Je = GetAttributeDouble(en, "合价");
                rec.Bz = en.GetAttribute("依据");
                tbl.Add(rec);
            }
        }

        /// <summary>解析其他费用</summary>        
        private void FormatQtXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTFY";
            tbl.HeadName = "其他";
            doc.Childs.Add(tbl);
            tbl.Hj = GetAttributeDouble(node, "金额");
            XmlNodeList ns = node.SelectNodes("其他列项");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = en.GetAttribute("序号");
                rec.Name = en.GetAttribute("名称");
                rec.Gssm = en.GetAttribute("计算基础");
                rec.Fl = GetAttributeDouble(en, "费率");
                rec.Je = GetAttributeDouble(en, "金额");
                rec.ExtB1 = GetAttributeBoolean(en, "不计入合价标志");
                rec.ExtB2 = GetAttributeBoolean(en, "招标人标志");
                rec.Bz = en.GetAttribute("备注");
                tbl.Add(rec);
            }
        }

        /// <summary>解析规费税金报价表</summary>        
        private void FormatGfsjXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GFB";
            tbl.HeadName = "规费和税金清单";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("费用项");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = en.GetAttribute("序号");
                rec.FyVar = en.GetAttribute("行代号");
                rec.Name = en.GetAttribute("名称"); ;
                rec.Jss = en.GetAttribute("计算基础表达式");
                rec.Gssm = en.GetAttribute("计算基础说明");                          
                rec.Fl = GetAttributeDouble(en, "费率");
                rec.Je = GetAttributeDouble(en, "金额");
                rec.Fylb = en.GetAttribute("费用类别");
                rec.Bz = en.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>解析承包人材料差额法</summary>
        private void FormatzjxxcefXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_ZJXXCEF";
            tbl.HeadName = "承包人材料差额法表";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("承包人材料差额法明细");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Dm = en.GetAttribute("关联材料号");
                rec.Mc = en.GetAttribute("名称");
                rec.Gg = en.GetAttribute("规格");
                rec.Dw = en.GetAttribute("单位");
                rec.Sl = GetAttributeDouble(en, "数量");
                rec.Fxxs = GetAttributeDouble(en, "风险系数");
                rec.Dej = GetAttributeDouble(en, "基准单价");
                rec.Ysj = GetAttributeDouble(en, "投标单价");
                rec.Qrdj = GetAttributeDouble(en, "确认单价");
                rec.Bz = en.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>解析承包人材料指数法</summary>
        private void FormatJgzscefXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_JGZSCEF";
            tbl.HeadName = "承包人材料指数法表";
            doc.Childs.Add(tbl);

            // Fixed weight A is stored as a table-level extension value rather than a row.
            AppendDynRecByXpath(node, "@定值权重A", tbl.Exts);
            XmlNodeList ns = node.SelectNodes("承包人材料指数法明细");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Dm = en.GetAttribute("关联材料号");
                rec.Mc = en.GetAttribute("名称");
                rec.Gg = en.GetAttribute("规格");
                // The index-method values are kept as strings, so they are not parsed as numbers.
                rec.Ext1 = en.GetAttribute("变值权重B");
                rec.Ext2 = en.GetAttribute("基本价格指数");
                rec.Ext3 = en.GetAttribute("现行价格指数");
                rec.Bz = en.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>解析人材机汇总</summary>
        private void FormatrcjhzXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLB";
            tbl.HeadName = "人材机汇总";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("人材机");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Dm = en.GetAttribute("代码");
                rec.Mc = en.GetAttribute("名称");
                rec.Gg = en.GetAttribute("规格");
                rec.Dw = en.GetAttribute("单位");
                rec.Ext1 = en.GetAttribute("配比类别");
                rec.Cllx = GetAttributeInteger(en, "费用类别");
                rec.FlName = en.GetAttribute("主要材料类别");
                rec.Scxs = GetAttributeDouble(en, "主要材料单位系数");
                rec.Ext2 = en.GetAttribute("材料耗用类型");
                rec.Gyfs = en.GetAttribute("供应方式");
                rec.IsZg = GetAttributeBoolean(en, "暂估材料标志");
                rec.IsNojssb = GetAttributeBoolean(en, "不计税设备标志");
                rec.IsCalcbymx = GetAttributeBoolean(en, "单价不从明细汇总标志");
                rec.Dej = GetAttributeDouble(en, "定额价");
                // The quota price adjustment goes into Qrdj, the same field that the
                // difference-method table uses for its confirmed price.
                rec.Qrdj = GetAttributeDouble(en, "定额价调整");
                rec.Ysj = GetAttributeDouble(en, "市场价");
                rec.Jgly = en.GetAttribute("价格来源");
                rec.Sl = GetAttributeDouble(en, "数量");
                rec.Cd = en.GetAttribute("产地");
                rec.Cj = en.GetAttribute("厂家");
                rec.Zldj = en.GetAttribute("质量等级");
                rec.Pp = en.GetAttribute("品牌");
                rec.Bz = en.GetAttribute("备注"); ;
                rec.Ext3 = en.GetAttribute("原始代码"); ;
                tbl.Add(rec);
                // Mix components are attached to the material row they belong to, and their
                // quantity goes into Xhl.
                XmlNodeList ns_clmx = n.SelectNodes("人材机配比");
                foreach(XmlNode n_clmx in ns_clmx)
                {
                    XmlElement en_clmx = (XmlElement)n_clmx;
                    uDeClData rec_clmx = new uDeClData();
                    rec_clmx.Deep = 1;
                    rec_clmx.Dm = en_clmx.GetAttribute("明细材料代码");
                    rec_clmx.Xhl  = GetAttributeDouble(en_clmx, "数量");
                    rec.Clmx.Add(rec_clmx);
                }
            }
        }
        /// <summary>解析暂估价材料表</summary>
        private void FormatZgclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLZGB";
            tbl.HeadName = "暂估价材料表";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("材料明细");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uClData rec = new uClData();
                rec.Deep = 1;                
                rec.Xh = en.GetAttribute("序号");
                rec.Dm = en.GetAttribute("关联材料号");               
                rec.Mc = en.GetAttribute("材料名称");
                rec.Gg = en.GetAttribute("规格型号");
                rec.Dw = en.GetAttribute("计量单位");
                rec.Sl = GetAttributeDouble(en, "数量");
                rec.Ysj = GetAttributeDouble(en, "单价");
                rec.Hj = GetAttributeDouble(en, "合价");
                rec.Cd = en.GetAttribute("产地");
                rec.Cj = en.GetAttribute("厂家");
                rec.Pp = en.GetAttribute("品牌");
                rec.Zldj = en.GetAttribute("质量等级");
                rec.Bz = en.GetAttribute("备注");
                tbl.Add(rec);
            }
        }

        /// <summary>解析评标材料清单</summary>
        private void FormatPsclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "PSCLB";
            tbl.HeadName = "评标材料表";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("材料明细");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Xh = en.GetAttribute("序号");
                rec.Dm = en.GetAttribute("关联材料号");
                rec.Mc = en.GetAttribute("材料名称");
                rec.Gg = en.GetAttribute("规格型号");
                rec.Dw = en.GetAttribute("计量单位");
                rec.Sl = GetAttributeDouble(en, "数量");
                rec.Ysj = GetAttributeDouble(en, "单价");
                rec.Hj = GetAttributeDouble(en, "合价");
                rec.Cd = en.GetAttribute("产地");
                rec.Cj = en.GetAttribute("厂家");
                rec.Pp = en.GetAttribute("品牌");
                rec.Zldj = en.GetAttribute("质量等级");
                rec.Bz = en.GetAttribute("备注");
                tbl.Add(rec);
            }
        }
        /// <summary>解析清单综合单价计算程序</summary>
        private void FormatZhdjjsbXml(XmlElement node, uDataDoc doc)
        {
            uZhdjjsbDataTbl tbl = new uZhdjjsbDataTbl();
            tbl.TableName = "ZHDJJSB";
            tbl.HeadName = "清单综合单价计算程序";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("综合单价计算程序文件");
            foreach (XmlNode n in ns)
            {
                XmlElement en = (XmlElement)n;
                uZhdjjsbData rec = new uZhdjjsbData();
                rec.Deep = 1;
                // The program ID is matched by the quota 单价构成文件ID, which was stored in Djjsbid.
                rec.DjJsbId = en.GetAttribute("ID"); ;
                rec.Mc = en.GetAttribute("名称"); ;
                rec.Bz = en.GetAttribute("备注"); ;
                tbl.Add(rec);
                // Fee lines belong to their program record through Fymx. They are never added to
                // the table itself.
                XmlNodeList fyms = en.SelectNodes("综合单价计算程序费用项");
                foreach (XmlNode fymn in fyms)
                {
                    XmlElement fymen = (XmlElement)fymn;
                    uZhdjjsbFyData fyrec = new uZhdjjsbFyData();
                    fyrec.Deep = 1;
                    fyrec.Xh = fymen.GetAttribute("序号");
                    fyrec.FyVar = fymen.GetAttribute("行代号"); 
                    fyrec.Mc = fymen.GetAttribute("项目名称"); ;
                    fyrec.Gs = fymen.GetAttribute("计算基础表达式"); ;
                    fyrec.Gssm = fymen.GetAttribute("计算基础说明");
                    fyrec.Fl = GetAttributeDouble(fymen, "费率");
                    fyrec.Fylb = fymen.GetAttribute("费用类别"); 
                    fyrec.Bz = fymen.GetAttribute("备注"); ;
                    rec.Fymx.Add(fyrec);
                }
            }
        }
    }
}
