/*
 * Converts a zipped construction-project cost file into a uSjDataDoc. The result is a flat list of
 * uDataDoc documents: one for the whole project, one per sectional work and one per unit work,
 * each holding named tables of records. FormatStandardFile opens the archive, loads Projects.xml
 * and passes its ConstructionProject element to FormatMainXml. That method fills the project-level
 * tables, then walks EngineeringCosts, recursing through sectional works and reading each unit
 * work's own XML file from the same archive. Each table builder creates or looks up a table on the
 * current document and appends records; Deep encodes nesting, with a child getting its parent's
 * Deep plus one. Call order matters in places, for example the bill table reads the FYB summary
 * table, so Summary must be handled before BillTable.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using PengeSoft.Storage;
using System.IO;
using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// 标准文件北京建设项目文件格式处理
    /// </summary>
    public class StandardDataFormat_BJ : StandardDataFormatBase
    {
        /// <summary>
        /// Returns null rather than throwing when the path does not exist, when the archive has no
        /// Projects.xml entry, or when that file has no ConstructionProject element. XML or archive
        /// errors are not caught here. They propagate to the caller after the finally block has
        /// closed the archive.
        /// </summary>
        public override uSjDataDoc FormatStandardFile(string fn, int option)
        {
            // InitOption receives the caller's option before any file access. Whatever it sets up
            // is therefore in place for every builder that runs below.
            InitOption(option);
            uSjDataDoc retDoc = null;
            if (File.Exists(fn))
            {
                //1获取文件的md5值
                string prjId = GetMD5HashFromFile(fn);

                // The archive object is created outside the try so the finally block can always
                // reach it. It must stay open until FormatMainXml returns, because FormatDwgcXml
                // opens each unit work's related file from it during the recursive walk.
                ZipStorageFile stgFile = new ZipStorageFile();
                try
                {
                    stgFile.Open(fn, StorageFileMode.Open);
                    // Projects.xml is the fixed entry name of the project-level file. An archive
                    // without that entry gives a null result rather than a partial document.
                    string mainFn = "Projects.xml";
                    if (stgFile.ElementExists(mainFn))
                    {
                        Stream mainFileStream = stgFile.OpenStream(mainFn, StorageFileMode.Open);
                        XmlDocument dataFileDoc = new XmlDocument();
                        dataFileDoc.Load(mainFileStream);
                        // The // axis searches the whole document, so ConstructionProject is found
                        // at any depth. If several exist, only the first in document order is
                        // used.
                        XmlNode prjDocNode = dataFileDoc.SelectSingleNode("//ConstructionProject");
                        if (prjDocNode != null)
                        {
                            //数据文件类型默认为工程建设文件 type=11
                            retDoc = new uSjDataDoc();
                            retDoc.PrjID = prjId;
                            // This AreaCode is only a starting value. FormatMainXml overwrites it
                            // with the ProjectAddressCode attribute. XmlElement.GetAttribute
                            // returns an empty string for a missing attribute, so a file without
                            // that attribute ends with an empty AreaCode, not this code.
                            retDoc.AreaCode = "100000";
                            FormatMainXml(prjDocNode as XmlElement, retDoc, stgFile);
                            // ReformParent runs once, after the recursive walk has added every
                            // project, sectional and unit document, so it operates on the complete
                            // list.
                            retDoc.ReformParent();
                        }
                    }
                }
                finally
                {
                    // Close runs whether parsing succeeded or threw, so the archive is released on
                    // every path out of the method.
                    stgFile.Close();
                    stgFile = null;
                }
            }
            return retDoc;
        }

        /// <summary>
        /// Builds the project document and copies the header fields onto sjDoc. Each optional
        /// section is then dispatched to its builder. A section whose XPath selects nothing is
        /// skipped, so the matching table simply does not exist on the document.
        /// </summary>
        private void FormatMainXml(XmlElement xmNode, uSjDataDoc sjDoc,
            ZipStorageFile stg)
        {
            // The project document always gets Deep 1 and tag ZGC. Sectional and unit documents
            // derive their Deep from it.
            uDataDoc datDoc = new uDataDoc();
            datDoc.DocName = xmNode.GetAttribute("Name");
            datDoc.Deep = 1;
            datDoc.GcTag = "ZGC";
            // The project document is added to sjDoc before any sectional or unit document. sjDoc
            // therefore lists documents parent first, in depth-first order.
            sjDoc.Add(datDoc);

            // The header fields are copied directly from ConstructionProject attributes.
            // GetAttribute yields an empty string for any missing attribute, so none of these
            // fields is set to null here.
            sjDoc.Xmbm = xmNode.GetAttribute("Number");
            sjDoc.XmName = xmNode.GetAttribute("Name");
            sjDoc.Bdmc = xmNode.GetAttribute("Segment");
            sjDoc.Bdbm = xmNode.GetAttribute("SegmentNumber");
            sjDoc.Xmdd = xmNode.GetAttribute("ProjectAddress");
            // Replaces the placeholder AreaCode set by FormatStandardFile with the value from the
            // file, even when that value is empty.
            sjDoc.AreaCode = xmNode.GetAttribute("ProjectAddressCode");
            sjDoc.Bzmc = xmNode.GetAttribute("StandardName");
            sjDoc.BzVer = xmNode.GetAttribute("StandardNumber");
            sjDoc.Gcgm = xmNode.GetAttribute("Scale");
            sjDoc.Sjlx = xmNode.GetAttribute("FileKind");
            sjDoc.Bzsm = xmNode.GetAttribute("Explains");

            // FormatZgcxxXml must run before FormatXmxxXml and FormatZtbxxXml. It adds ZGCXX
            // without a lookup, and those two builders find it by name and append their rows to
            // it.
            FormatZgcxxXml(xmNode, datDoc);
            //软件系统设置信息
            XmlNode xNode = xmNode.SelectSingleNode("SoftSystemInfo");
            // SelectSingleNode with a bare child name can only return an element, so the as-cast
            // yields an XmlElement whenever the node exists.
            if (xNode != null) FormatXtxxXml(xNode as XmlElement, datDoc);

            //工程信息
            xNode = xmNode.SelectSingleNode("ProjectInfo");
            if (xNode != null) FormatXmxxXml(xNode as XmlElement, datDoc);
            xNode = xmNode.SelectSingleNode("TenderInfo");
            // TenderInfo rows are appended to the same ZGCXX table as the project info rows, after
            // them.
            if (xNode != null) FormatZtbxxXml(xNode as XmlElement, datDoc);

            //评标主要材料
            xNode = xmNode.SelectSingleNode("TenderInfo/BiddingMainMaterial");
            // BiddingMainMaterial is read only when it is nested under TenderInfo. It goes to its
            // own table, whether or not FormatZtbxxXml found any party sections.
            if (xNode != null) FormatPsclXml(xNode as XmlElement, datDoc);

            //项目费用汇总
            xNode = xmNode.SelectSingleNode("TotalCosts/TotalCostsSum");
            // The TotalCosts children are independent: each present one adds its own table to the
            // project document, in the order of these calls.
            if (xNode != null) FormatXmfyhzXml(xNode as XmlElement, datDoc);
            xNode = xmNode.SelectSingleNode("TotalCosts/ProjectCost/ProjectCostSum");
            if (xNode != null) FormatGcfyhzXml(xNode as XmlElement, datDoc);
            xNode = xmNode.SelectSingleNode("TotalCosts/ProjectCost/EngineeringCosts");
            // EngineeringCosts is used three ways. FormatGcfyXml stores its attributes and its
            // total child, FormatSbgzfhzXml reads its equipment subtotal, and the loop below walks
            // its SectionalWorks and UnitWorksRelFileName children into separate documents.
            if (xNode != null) FormatGcfyXml(xNode as XmlElement, datDoc);
            xNode = xmNode.SelectSingleNode("TotalCosts/ProjectCost/EngineeringCosts/EquipmentFurnitureCostsTotal");
            if (xNode != null) FormatSbgzfhzXml(xNode as XmlElement, datDoc);
            xNode = xmNode.SelectSingleNode("TotalCosts/ProjectCost/AssociatedCosts");
            if (xNode != null) FormatQtfyhzXml(xNode as XmlElement, datDoc);
            xNode = xmNode.SelectSingleNode("TotalCosts/ProjectCost/Contingencyfees");
            if (xNode != null) FormatYbfyhzXml(xNode as XmlElement, datDoc);
            xNode = xmNode.SelectSingleNode("TotalCosts/Interest");
            // Interest and CirculatingFund sit directly under TotalCosts, not under ProjectCost
            // like the preceding sections.
            if (xNode != null) FormatJsqlxXml(xNode as XmlElement, datDoc);
            xNode = xmNode.SelectSingleNode("TotalCosts/CirculatingFund");
            if (xNode != null) FormatLdzjXml(xNode as XmlElement, datDoc);

            //处理工程
            xNode = xmNode.SelectSingleNode("TotalCosts/ProjectCost/EngineeringCosts");
            // Only direct children are inspected, in document order. The XmlElement test skips
            // text and comment nodes, and any element with another name is ignored.
            if (xNode != null)
            {
                foreach (XmlNode cNode in xNode.ChildNodes)
                {
                    if (cNode is XmlElement)
                    {
                        // Sectional and unit works may be interleaved. Each gets its own data
                        // document one level below the project document: Deep 2 under the
                        // project's Deep 1.
                        switch (cNode.Name)
                        {
                            case "SectionalWorks":
                                FormatDxgcXml(cNode as XmlElement, sjDoc, datDoc, stg);
                                break;
                            case "UnitWorksRelFileName":
                                FormatDwgcXml(cNode as XmlElement, sjDoc, datDoc, stg);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 建设期利息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatJsqlxXml(XmlElement node, uDataDoc doc)
        {
            // The Interest element becomes a Deep 1 header row holding only code, name, total and
            // remark. Its InterestItem descendants follow at Deep 2 and below in the JSQLX table.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "JSQLX";
            tbl.HeadName = "建设期利息";
            doc.Childs.Add(tbl);

            uFyData rec1 = new uFyData();
            rec1.Deep = 1;
            rec1.Bh = node.GetAttribute("Code");
            rec1.Name = node.GetAttribute("Name");
            rec1.Je = GetAttributeDouble(node, "Total");
            rec1.Bz = node.GetAttribute("Remark");
            tbl.Add(rec1);

            // The delegate variable is declared as null and assigned afterwards so the anonymous
            // method can call itself through the captured variable. Assigning it in the
            // declaration would not compile, because the variable would be used before it is
            // definitely assigned.
            Action<XmlElement, uFyData> AppendYbfyhzRec = null;
            AppendYbfyhzRec = delegate(XmlElement pnode, uFyData pRec)
            {
                // SelectNodes with a bare name returns only direct InterestItem children, so each
                // recursion level reads exactly one level of nesting.
                XmlNodeList xlist = pnode.SelectNodes("InterestItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    // Depth example: rec1 has Deep 1, so an InterestItem directly under Interest
                    // gets 2, and an InterestItem nested inside that one gets 3.
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bh = ele.GetAttribute("Code");
                    rec.FyVar = ele.GetAttribute("CalcVariable");
                    rec.Name = ele.GetAttribute("Name");
                    rec.Dw = ele.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(ele, "Quantity");
                    rec.Gssm = ele.GetAttribute("CalcBasis");
                    rec.Jss = ele.GetAttribute("Formula");
                    rec.Dj = GetAttributeDouble(ele, "Price");
                    rec.Fl = GetAttributeDouble(ele, "Rate");
                    rec.Je = GetAttributeDouble(ele, "Total");
                    rec.Fylb = ele.GetAttribute("Kind");
                    rec.Bz = ele.GetAttribute("Remark");
                    // Each row is added before its children are visited, so the table holds the
                    // tree in pre-order. A row's descendants are the rows that follow it until
                    // Deep drops back to its own level or below.
                    tbl.Add(rec);

                    AppendYbfyhzRec(ele, rec);
                }
            };

            // Passing rec1 rather than null is what makes the items start at Deep 2. Builders such
            // as FormatSjxmXml pass null, so their items start at Deep 1.
            AppendYbfyhzRec(node, rec1);
        }

        /// <summary>
        /// 流动资金
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatLdzjXml(XmlElement node, uDataDoc doc)
        {
            // Has the same shape as the interest table, written to LDZJ. The CirculatingFund
            // element is the Deep 1 header row, and its CirculatingFundItem descendants are
            // appended below it with increasing Deep.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "LDZJ";
            tbl.HeadName = "流动资金";
            doc.Childs.Add(tbl);

            uFyData rec1 = new uFyData();
            rec1.Deep = 1;
            rec1.Bh = node.GetAttribute("Code");
            rec1.Name = node.GetAttribute("Name");
            rec1.Je = GetAttributeDouble(node, "Total");
            rec1.Bz = node.GetAttribute("Remark");
            tbl.Add(rec1);

            // The delegate reuses a name seen in other builders. This one reads
            // CirculatingFundItem elements and writes to the LDZJ table captured from this method.
            Action<XmlElement, uFyData> AppendYbfyhzRec = null;
            AppendYbfyhzRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("CirculatingFundItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bh = ele.GetAttribute("Code");
                    rec.FyVar = ele.GetAttribute("CalcVariable");
                    rec.Name = ele.GetAttribute("Name");
                    rec.Dw = ele.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(ele, "Quantity");
                    rec.Gssm = ele.GetAttribute("CalcBasis");
                    rec.Jss = ele.GetAttribute("Formula");
                    rec.Dj = GetAttributeDouble(ele, "Price");
                    rec.Fl = GetAttributeDouble(ele, "Rate");
                    rec.Je = GetAttributeDouble(ele, "Total");
                    rec.Fylb = ele.GetAttribute("Kind");
                    rec.Bz = ele.GetAttribute("Remark");
                    tbl.Add(rec);

                    AppendYbfyhzRec(ele, rec);
                }
            };

            AppendYbfyhzRec(node, rec1);
        }

        /// <summary>
        /// 工程信息xml格式化
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatZgcxxXml(XmlElement node, uDataDoc doc)
        {
            // Creates ZGCXX without first calling TableByName. The later project-level builders
            // rely on finding this instance by name.
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.HeadName = "工程信息";
            tbl.TableName = "ZGCXX";
            doc.Childs.Add(tbl);

            //工程信息
            AppendGcxxRecByXpath(node, "@Number", tbl, null);
            // Each call reads one attribute of ConstructionProject through the base helper with a
            // null parent. These rows are therefore top-level entries in ZGCXX, in the order
            // written here.
            AppendGcxxRecByXpath(node, "@Name", tbl, null);
            AppendGcxxRecByXpath(node, "@Segment", tbl, null);
            AppendGcxxRecByXpath(node, "@SegmentNumber", tbl, null);
            AppendGcxxRecByXpath(node, "@ProjectAdress", tbl, null);
            AppendGcxxRecByXpath(node, "@ProjectAddressCode", tbl, null);
            AppendGcxxRecByXpath(node, "@FileKind", tbl, null);
            AppendGcxxRecByXpath(node, "@StandardName", tbl, null);
            AppendGcxxRecByXpath(node, "@StandardNumber", tbl, null);
            AppendGcxxRecByXpath(node, "@Scale", tbl, null);

            // Mode goes into the same table at the same top level, after the attributes above.
            AppendGcxxRecByXpath(node, "@Mode", tbl, null);
        }

        /// <summary>
        /// 处理单项工程
        /// </summary>
        /// <param name="node"></param>
        /// <param name="sjDoc"></param>
        /// <param name="pDoc"></param>
        /// <param name="stg"></param>
        private void FormatDxgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc,
            ZipStorageFile stg)
        {
            //创建单项工程数据文档信息
            uDataDoc datDoc = new uDataDoc();
            // Deep is derived from the parent document, so nested SectionalWorks produce
            // increasing levels. Example: project 1, sectional work 2, a sectional work inside it
            // 3, and a unit work inside that 4.
            datDoc.Deep = pDoc.Deep + 1;
            datDoc.GcTag = "DXGC";
            // The document is added before its children are processed, which keeps sjDoc in
            // parent-first order.
            sjDoc.Add(datDoc);

            // SectionalInfo supplies the document name and scale. It is read without a null check,
            // so a SectionalWorks element lacking it makes xNode null, and the next GetAttribute
            // throws NullReferenceException.
            XmlElement xNode = node.SelectSingleNode("SectionalInfo") as XmlElement;
            datDoc.DocName = xNode.GetAttribute("Name");
            datDoc.Gcmc = xNode.GetAttribute("Name");
            datDoc.Gcgm = xNode.GetAttribute("Scale");

            // Every attribute of SectionalInfo, including Name and Scale already copied above, is
            // also kept as a name/value cell in Exts. Attributes without a dedicated field are
            // therefore still carried on the document.
            foreach (XmlNode aNode in xNode.Attributes)
            {
                uDynCellData dyCell = new uDynCellData();
                dyCell.Mc = aNode.Name;
                dyCell.Value = aNode.Value;
                datDoc.Exts.Add(dyCell);
            }
            // The overview table reads attributes from the SectionalWorks element itself, not from
            // SectionalInfo.
            AppendDxgcgkXml(node, datDoc);

            //单项工程费用信息
            XmlNode sNode = node.SelectSingleNode("SectionalCostsTotal");
            // The cost summary becomes a GCHZB table on this sectional document. It is separate
            // from any project-level table of the same name.
            if (sNode != null) FormatDxGchzXml(sNode as XmlElement, datDoc);

            //遍历相关单位工程
            foreach (XmlNode cNode in node.ChildNodes)
            {
                // This child loop mirrors the one in FormatMainXml but uses this sectional
                // document as parent, which is what lets sectional works nest to any depth.
                if (cNode is XmlElement)
                {
                    switch (cNode.Name)
                    {
                        case "SectionalWorks":
                            FormatDxgcXml(cNode as XmlElement, sjDoc, datDoc, stg);
                            break;
                        case "UnitWorksRelFileName":
                            FormatDwgcXml(cNode as XmlElement, sjDoc, datDoc, stg);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 格式化单项工程概况
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void AppendDxgcgkXml(XmlElement node, uDataDoc doc)
        {
            // Creates DXGCXX directly on this sectional document. Each sectional document gets its
            // own instance through its own Childs list.
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.HeadName = "单项工程信息";
            tbl.TableName = "DXGCXX";
            doc.Childs.Add(tbl);

            // These rows come from the SectionalWorks element, with a null parent, in the order
            // listed.
            AppendGcxxRecByXpath(node, "@Number", tbl, null);
            AppendGcxxRecByXpath(node, "@Name", tbl, null);
            AppendGcxxRecByXpath(node, "@Segment", tbl, null);
            AppendGcxxRecByXpath(node, "@Total", tbl, null);
            AppendGcxxRecByXpath(node, "@Scale", tbl, null);
            AppendGcxxRecByXpath(node, "@TotalCode", tbl, null);
            AppendGcxxRecByXpath(node, "@Ratios", tbl, null);
            AppendGcxxRecByXpath(node, "@Remark", tbl, null);

            // An IndexInfo child adds a grouping row named IndexInfo, and its two attributes are
            // stored as children of that row. The IndexItem list goes to a separate ZBXX table on
            // the same document.
            XmlElement indexNode = node.SelectSingleNode("IndexInfo") as XmlElement;
            if (indexNode != null)
            {
                uPrjInfoData rec = new uPrjInfoData();
                rec.Mc = "IndexInfo";
                tbl.Add(rec);
                AppendGcxxRecByXpath(indexNode, "@IndexKindCode", tbl, rec);
                AppendGcxxRecByXpath(indexNode, "@Remark", tbl, rec);
                AppendIndexXml(indexNode, doc);
            }
        }

        /// <summary>
        /// 格式化单位工程数据文件
        /// </summary>
        /// <param name="node"></param>
        /// <param name="sjDoc"></param>
        /// <param name="pDoc"></param>
        /// <param name="stg"></param>
        private void FormatDwgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc,
            ZipStorageFile stg)
        {
            //创建单位工程数据文档信息
            uDataDoc datDoc = new uDataDoc();
            // The unit document is registered and given its level before the related file is
            // checked. A missing file therefore still leaves an entry in sjDoc, with only Deep and
            // GcTag set and no name.
            datDoc.Deep = pDoc.Deep + 1;
            datDoc.GcTag = "DWGC";
            sjDoc.Add(datDoc);

            // RelFileName names an entry inside the same archive, resolved through the stg passed
            // down from FormatStandardFile. A missing attribute yields an empty string.
            string relFileName = node.GetAttribute("RelFileName");
            //N：工程文件V1.0时代无关联文件
            if (stg.ElementExists(relFileName))
            {
                Stream dwgcFileStream = stg.OpenStream(relFileName, StorageFileMode.Open);
                XmlDocument dwgcFileDoc = new XmlDocument();
                dwgcFileDoc.Load(dwgcFileStream);

                // DocumentElement is the unit file's root element, whatever its name. All lookups
                // in FormatDwgcDataXml are relative to it.
                FormatDwgcDataXml(dwgcFileDoc.DocumentElement, datDoc);
            }
        }

        /// <summary>
        /// Fills one unit document from its own XML root. Order matters in two places.
        /// FormatDwgcxxXml runs first so that FormatJspzXml and FormatDwgcIndexXml find DWGCXX.
        /// Summary is handled before BillTable because FormatFbfxqdXml reads the FYB table that
        /// FormatDwgchzXml creates.
        /// </summary>
        private void FormatDwgcDataXml(XmlElement node, uDataDoc doc)
        {
            doc.DocName = node.GetAttribute("Name");
            doc.Gcgm = node.GetAttribute("Scale");

            // This must come before the Configure and InforIndex/IndexInfo handling, which append
            // their grouping rows to the DWGCXX table it creates.
            FormatDwgcxxXml(node, doc);

            //计算配置
            XmlNode cNode = node.SelectSingleNode("Configure");
            // FormatJspzXml stores only the attributes of Configure. The Decimal and ChargeTables
            // children of the same element are handled separately below, each into its own table.
            if (cNode != null) FormatJspzXml(cNode as XmlElement, doc);

            //小数位数
            XmlNode xNode = node.SelectSingleNode("Configure/Decimal");
            if (xNode != null)
            {
                FormatXswsXml(xNode as XmlElement, doc);
            }

            //单价计算表
            xNode = node.SelectSingleNode("Configure/ChargeTables");
            if (xNode != null)
            {
                // ChargeTables must be read from the same unit file as the bill, because quota
                // rows refer to its entries by ChargeID.
                FormatDjjsbXml(xNode as XmlElement, doc);
            }

            //附加信息
            xNode = node.SelectSingleNode("InforIndex/Infor");
            // Infor and IndexInfo are both optional children of InforIndex and are read
            // independently.
            if (xNode != null) FormatDwfjxxXml(xNode as XmlElement, doc);
            xNode = node.SelectSingleNode("InforIndex/IndexInfo");
            if (xNode != null) FormatDwgcIndexXml(xNode as XmlElement, doc);
            //单位工程费用汇总
            xNode = node.SelectSingleNode("Summary");
            // This must stay before BillTable: FYB is created here, and FormatFbfxqdXml looks it
            // up to set its total row.
            if (xNode != null) FormatDwgchzXml(xNode as XmlElement, doc);

            //分部分项清单
            xNode = node.SelectSingleNode("BillTable");
            if (xNode != null) FormatFbfxqdXml(xNode as XmlElement, doc);
            //措施项目清单
            xNode = node.SelectSingleNode("PreliminariesTable/PreliminariesByTotal");
            // Measures come in two groups that go to separate tables: CSB1 for
            // PreliminariesByTotal and CSB2 for PreliminariesByPrice.
            if (xNode != null) FormatZjcsqdXml(xNode as XmlElement, doc);
            xNode = node.SelectSingleNode("PreliminariesTable/PreliminariesByPrice");
            if (xNode != null) FormatDjcsqdXml(xNode as XmlElement, doc);
            //其它项目清单
            xNode = node.SelectSingleNode("ExtraTable/ExtraSums");
            // Each ExtraTable child is optional and becomes its own table. The builders do not
            // depend on one another, so their order only sets the order of tables in Childs.
            if (xNode != null) FormatQtxmqdXml(xNode as XmlElement, doc);
            xNode = node.SelectSingleNode("ExtraTable/ProvisionalCosts");
            if (xNode != null) FormatZljeXml(xNode as XmlElement, doc);
            xNode = node.SelectSingleNode("ExtraTable/MaterialPrimeCosts");
            if (xNode != null) FormatClzgXml(xNode as XmlElement, doc);
            xNode = node.SelectSingleNode("ExtraTable/SpecialtyPrimeCosts");
            if (xNode != null) FormatZyzgXml(xNode as XmlElement, doc);
            xNode = node.SelectSingleNode("ExtraTable/DayWorks");
            if (xNode != null) FormatLxxmXml(xNode as XmlElement, doc);
            xNode = node.SelectSingleNode("ExtraTable/ServiceCosts");
            if (xNode != null) FormatZcbfwfXml(xNode as XmlElement, doc);
            xNode = node.SelectSingleNode("ExtraTable/ClaimsCosts");
            if (xNode != null) FormatSpbXml(xNode as XmlElement, doc);
            xNode = node.SelectSingleNode("ExtraTable/SiteCertificationCosts");
            if (xNode != null) FormatQzbXml(xNode as XmlElement, doc);

            //工料机汇总
            xNode = node.SelectSingleNode("Resource");
            // The resource summary is a flat list, but each resource can carry its own nested
            // breakdown in its record.
            if (xNode != null) FormatRcjhzXml(xNode as XmlElement, doc);
            //规费项目
            xNode = node.SelectSingleNode("StatutoryFees");
            if (xNode != null) FormatGfxmXml(xNode as XmlElement, doc);
            //税金项目
            xNode = node.SelectSingleNode("Taxes");
            if (xNode != null) FormatSjxmXml(xNode as XmlElement, doc);

            //工程主要材料（发包人材料）
            xNode = node.SelectSingleNode("MainMaterialEquipment/EmployerMaterials");
            // The three material sections map to three separate tables, keyed by how the
            // contractor or employer supplies the material.
            if (xNode != null) FormatFbrclXml(xNode as XmlElement, doc);
            //工程主要材料（承包人材料 造价信息差额法）
            xNode = node.SelectSingleNode("MainMaterialEquipment/ContractorMaterials/CostDataTable");
            if (xNode != null) FormatZjxxcefXml(xNode as XmlElement, doc);
            //工程主要材料（承包人材料 价格指数差额法）
            xNode = node.SelectSingleNode("MainMaterialEquipment/ContractorMaterials/PriceIndexTable");
            if (xNode != null) FormatJgzscefXml(xNode as XmlElement, doc);
        }

        /// <summary>
        /// 计算配置
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatJspzXml(XmlElement node, uDataDoc doc)
        {
            // Looks up DWGCXX instead of creating it, because FormatDwgcxxXml has already added
            // it. The fallback creation only takes effect if that call order changes.
            uPrjInfoTbl tbl = doc.TableByName("DWGCXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "DWGCXX";
                tbl.HeadName = "单位工程信息";
                doc.Childs.Add(tbl);
            }

            // A grouping row named Configure is added first and passed as the parent. The four
            // attribute rows therefore sit one level below it.
            uPrjInfoData rec = new uPrjInfoData();
            rec.Mc = "Configure";
            tbl.Add(rec);

            AppendGcxxRecByXpath(node, "@PriceCalcModel", tbl, rec);
            AppendGcxxRecByXpath(node, "@TotalCalcModel", tbl, rec);
            AppendGcxxRecByXpath(node, "@TotalModel", tbl, rec);
            AppendGcxxRecByXpath(node, "@Remark", tbl, rec);
        }

        /// <summary>
        /// 单位工程概况
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatDwgcxxXml(XmlElement node, uDataDoc doc)
        {
            // Uses a lookup-or-create pattern, so running it after another DWGCXX builder appends
            // to the existing table instead of adding a second one.
            uPrjInfoTbl tbl = doc.TableByName("DWGCXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "DWGCXX";
                tbl.HeadName = "单位工程信息";
                doc.Childs.Add(tbl);
            }

            // These are top-level rows (null parent) taken from the unit file's root element.
            AppendGcxxRecByXpath(node, "@Number", tbl, null);
            AppendGcxxRecByXpath(node, "@Name", tbl, null);
            AppendGcxxRecByXpath(node, "@Total", tbl, null);
            AppendGcxxRecByXpath(node, "@Specialty", tbl, null);
            AppendGcxxRecByXpath(node, "@Purposes", tbl, null);
            AppendGcxxRecByXpath(node, "@Scale", tbl, null);
            AppendGcxxRecByXpath(node, "@ValuationMethod", tbl, null);
            AppendGcxxRecByXpath(node, "@TaxModel", tbl, null);
            AppendGcxxRecByXpath(node, "@ListingIdentity", tbl, null);
            AppendGcxxRecByXpath(node, "@NormIdentity", tbl, null);
            AppendGcxxRecByXpath(node, "@Remark", tbl, null);
        }

        /// <summary>
        /// 承包人提供材料及设备-价格指数差额法
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatJgzscefXml(XmlElement node, uDataDoc doc)
        {
            // Each PriceIndexItem becomes a flat Deep 1 row. Nested items are not read.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_JGZSCEF";
            tbl.HeadName = "承包人提供材料及设备-价格指数差额法";
            doc.Childs.Add(tbl);

            XmlNodeList xlist = node.SelectNodes("PriceIndexItem");
            foreach (XmlNode xNode in xlist)
            {
                XmlElement ele = xNode as XmlElement;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Dm = ele.GetAttribute("ResID");
                rec.Mc = ele.GetAttribute("Name");
                rec.Gg = ele.GetAttribute("Model");
                rec.Dw = ele.GetAttribute("Unit");
                // Weight, base price and current price are kept as raw attribute strings in Ext1
                // to Ext3 rather than parsed. A missing attribute becomes an empty string, not
                // zero.
                rec.Ext1 = ele.GetAttribute("Weight");
                rec.Ext2 = ele.GetAttribute("BasicPrice");
                rec.Ext3 = ele.GetAttribute("CurrentPrice");
                rec.Bz = ele.GetAttribute("Remark");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// 承包人提供材料及设备-造价信息差额法
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatZjxxcefXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_ZJXXCEF";
            tbl.HeadName = "承包人提供材料及设备-造价信息差额法";
            doc.Childs.Add(tbl);

            // Unlike the price index table, this table parses quantity, rate, prices and tax rate
            // into numeric fields.
            XmlNodeList xlist = node.SelectNodes("CostDataItem");
            foreach (XmlNode xNode in xlist)
            {
                XmlElement ele = xNode as XmlElement;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Dm = ele.GetAttribute("ResID");
                rec.Mc = ele.GetAttribute("Name");
                rec.Gg = ele.GetAttribute("Model");
                rec.Dw = ele.GetAttribute("Unit");
                rec.Sl = GetAttributeDouble(ele, "Quantity");
                rec.Fxxs = GetAttributeDouble(ele, "ProviderRate");
                rec.Dej = GetAttributeDouble(ele, "ReferencePrice");
                rec.Ysj = GetAttributeDouble(ele, "BidPrice");
                rec.Qrdj = GetAttributeDouble(ele, "ConfirmPrice");
                rec.Zzsl = GetAttributeDouble(ele, "TaxRate");
                rec.Bz = ele.GetAttribute("Remark");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// 发包人材料
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatFbrclXml(XmlElement node, uDataDoc doc)
        {
            // Each EmployerMaterialItem becomes a flat Deep 1 row in FBRCLSB. Nested items are not
            // read.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "FBRCLSB";
            tbl.HeadName = "发包人提供材料和工程设备";
            doc.Childs.Add(tbl);

            XmlNodeList xlist = node.SelectNodes("EmployerMaterialItem");
            foreach (XmlNode xNode in xlist)
            {
                XmlElement ele = xNode as XmlElement;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Zbbm = ele.GetAttribute("BiddingMaterialCode");
                // ResID is written to both ClId and Dm, so either field identifies the resource
                // for this row.
                rec.ClId = ele.GetAttribute("ResID");
                rec.Dm = ele.GetAttribute("ResID");
                rec.Mc = ele.GetAttribute("Name");
                rec.Gg = ele.GetAttribute("Model");
                rec.Dw = ele.GetAttribute("Unit");
                rec.Sl = GetAttributeDouble(ele, "Quantity");
                rec.Ysj = GetAttributeDouble(ele, "Price");
                rec.Hj = GetAttributeDouble(ele, "Total");
                rec.Gyfs = ele.GetAttribute("Delivery");
                // Location has no dedicated field on the record, so it is stored as text in Ext1.
                rec.Ext1 = ele.GetAttribute("Location");
                rec.Bz = ele.GetAttribute("Remark");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// 税金项目
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatSjxmXml(XmlElement node, uDataDoc doc)
        {
            // Unlike the project-level interest table, there is no header row. Top-level TaxItem
            // elements receive a null parent and start at Deep 1.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SJB";
            tbl.HeadName = "税金";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendSjxmRec = null;
            AppendSjxmRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("TaxItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bh = ele.GetAttribute("OrdCode");//税金费用序号编码
                    rec.FyVar = ele.GetAttribute("CalcVariable");//计算变量
                    rec.Name = ele.GetAttribute("Name");//名称
                    rec.Fylb = ele.GetAttribute("KindCode");//费用类别
                    rec.Dw = ele.GetAttribute("Unit");//计量单位
                    rec.Gssm = ele.GetAttribute("CalcBasis");//计算基数
                    rec.Jss = ele.GetAttribute("Formula");//计算公式
                    rec.Fl = GetAttributeDouble(ele, "Rate");//费率
                    rec.Je = GetAttributeDouble(ele, "Total");//合计
                    rec.Bz = ele.GetAttribute("Remark");//备注

                    tbl.Add(rec);

                    AppendSjxmRec(ele, rec);
                }
            };

            //追加项目
            AppendSjxmRec(node, null);
        }

        /// <summary>
        /// 规费项目
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatGfxmXml(XmlElement node, uDataDoc doc)
        {
            // StatutoryFeesItem rows are read recursively into GFB, with the same
            // attribute-to-field mapping as the tax rows.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GFB";
            tbl.HeadName = "规费项目";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendGfxmRec = null;
            AppendGfxmRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("StatutoryFeesItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bh = ele.GetAttribute("OrdCode");//规费费用序号编码
                    rec.FyVar = ele.GetAttribute("CalcVariable");//计算变量
                    rec.Name = ele.GetAttribute("Name");//名称
                    rec.Fylb = ele.GetAttribute("KindCode");//费用类别
                    rec.Dw = ele.GetAttribute("Unit");//计量单位
                    rec.Gssm = ele.GetAttribute("CalcBasis");//计算基数
                    rec.Jss = ele.GetAttribute("Formula");//计算公式
                    rec.Fl = GetAttributeDouble(ele, "Rate");//费率
                    rec.Je = GetAttributeDouble(ele, "Total");//合计
                    rec.Bz = ele.GetAttribute("Remark");//备注

                    tbl.Add(rec);

                    AppendGfxmRec(ele, rec);
                }
            };

            //递归追加规费项目
            AppendGfxmRec(node, null);
        }

        /// <summary>
        /// 工料机汇总
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatRcjhzXml(XmlElement node, uDataDoc doc)
        {
            // Resources form a flat Deep 1 list. Each resource's ResElementItem children go into
            // that record's Clmx list, not into the CLB table.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLB";
            tbl.HeadName = "工料机汇总";
            doc.Childs.Add(tbl);

            XmlNodeList xlist = node.SelectNodes("ResourceItem");

            foreach (XmlNode xNode in xlist)
            {
                XmlElement ele = xNode as XmlElement;
                uClData rec = new uClData();
                rec.Deep = 1;

                // ClId takes ResID while Dm takes ResourceCode. This differs from the employer
                // materials table, where both fields take ResID.
                rec.ClId = ele.GetAttribute("ResID");
                rec.Dm = ele.GetAttribute("ResourceCode");
                rec.Mc = ele.GetAttribute("Name");
                rec.Gg = ele.GetAttribute("Specification");
                rec.Dw = ele.GetAttribute("Unit");
                rec.Dej = GetAttributeDouble(ele, "OrgPrice");
                rec.Ysj = GetAttributeDouble(ele, "Price");
                rec.Zzsl = GetAttributeDouble(ele, "TaxRate");
                rec.Sl = GetAttributeDouble(ele, "Quantity");
                rec.Dehj = GetAttributeDouble(ele, "OrgTotal");
                rec.Hj = GetAttributeDouble(ele, "Total");
                // Kind is read as an integer, and MainMaterial, MaterialPrimeCosts and
                // NonTaxEquipment as booleans, through the base helpers. The other text attributes
                // are stored as written.
                rec.Cllx = GetAttributeInteger(ele, "Kind");
                rec.FlName = ele.GetAttribute("ClassifyCode");
                rec.IsZy = GetAttributeBoolean(ele, "MainMaterial");
                rec.IsZg = GetAttributeBoolean(ele, "MaterialPrimeCosts");
                rec.IsNojssb = GetAttributeBoolean(ele, "NonTaxEquipment");
                rec.Gyfs = ele.GetAttribute("Provider");
                rec.Cd = ele.GetAttribute("ProducingArea");
                rec.Cj = ele.GetAttribute("Supplier");
                rec.Zldj = ele.GetAttribute("Character");
                rec.Dz = GetAttributeDouble(ele, "Singleweight");
                rec.Zz = GetAttributeDouble(ele, "Totalweight");

                rec.Bz = ele.GetAttribute("Remark");
                tbl.Add(rec);

                // A null parent gives the first level of the breakdown Deep 1. Nested
                // ResElementItem elements add further levels in the same Clmx list.
                AppendClmxToRec(ele, rec.Clmx, null);
            }
        }

        /// <summary>
        /// 工程量清单-现场签证
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatQzbXml(XmlElement node, uDataDoc doc)
        {
            // Reads SitevisaCostItem trees into QZB. Each row is added before its nested items,
            // and Deep grows by one per level from 1.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QZB";
            tbl.HeadName = "现场签证费用";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendQzbRec = null;
            AppendQzbRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("SitevisaCostItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    // The site visa, claim, provisional and specialty tables store Code in Zbbm.
                    // The interest, tax and summary builders store their codes in Bh or Xh, so a
                    // consumer must read the field each table uses.
                    rec.Zbbm = ele.GetAttribute("Code");//序号编码
                    rec.Name = ele.GetAttribute("Name");//名称
                    rec.Ext1 = ele.GetAttribute("Content");//工作内容
                    rec.Dw = ele.GetAttribute("Unit");//计量单位
                    rec.Gcl = GetAttributeDouble(ele, "Quantity");//工程量
                    rec.Gssm = ele.GetAttribute("Formula");//计算公式
                    rec.Dj = GetAttributeDouble(ele, "Price");//单价
                    rec.Fl = GetAttributeDouble(ele, "Rate");//费率
                    rec.Je = GetAttributeDouble(ele, "Total");//合计
                    rec.Bz = ele.GetAttribute("Remark");//备注

                    tbl.Add(rec);

                    AppendQzbRec(ele, rec);
                }
            };
            //递归追加
            AppendQzbRec(node, null);
        }

        /// <summary>
        /// 工程量清单-索赔项目
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatSpbXml(XmlElement node, uDataDoc doc)
        {
            // Claims use exactly the same mapping as site visas, but read ClaimsCostItem elements
            // and write to SPB.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SPB";
            tbl.HeadName = "索赔费用";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendSpbRec = null;
            AppendSpbRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("ClaimsCostItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Zbbm = ele.GetAttribute("Code");//序号编码
                    rec.Name = ele.GetAttribute("Name");//名称
                    rec.Ext1 = ele.GetAttribute("Content");//工作内容
                    rec.Dw = ele.GetAttribute("Unit");//计量单位
                    rec.Gcl = GetAttributeDouble(ele, "Quantity");//工程量
                    rec.Gssm = ele.GetAttribute("Formula");//计算公式
                    rec.Dj = GetAttributeDouble(ele, "Price");//单价
                    rec.Fl = GetAttributeDouble(ele, "Rate");//费率
                    rec.Je = GetAttributeDouble(ele, "Total");//合计
                    rec.Bz = ele.GetAttribute("Remark");//备注

                    tbl.Add(rec);

                    AppendSpbRec(ele, rec);
                }
            };
            //递归追加
            AppendSpbRec(node, null);
        }

        /// <summary>
        /// 工程量清单-总包服务费项目
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatZcbfwfXml(XmlElement node, uDataDoc doc)
        {
            // Reads ServiceCostItem trees into ZCBFWF, with Deep growing from 1 per nesting level.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZCBFWF";
            tbl.HeadName = "总承包服务费";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendZcbfwfRec = null;
            AppendZcbfwfRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("ServiceCostItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Zbbm = ele.GetAttribute("Code");//序号编码
                    rec.Name = ele.GetAttribute("Name");//名称
                    rec.Ext1 = ele.GetAttribute("Content");//工作内容
                    rec.Dw = ele.GetAttribute("Unit");//计量单位
                    // The Value attribute goes into Gcl, the field the other item tables use for
                    // quantity.
                    rec.Gcl = GetAttributeDouble(ele, "Value");//值
                    rec.Gssm = ele.GetAttribute("CalcBasis");//计算基数
                    rec.Jss = ele.GetAttribute("Formula");//计算公式
                    rec.Fl = GetAttributeDouble(ele, "Rate");//费率
                    rec.Je = GetAttributeDouble(ele, "Total");//合计
                    rec.Bz = ele.GetAttribute("Remark");//备注

                    tbl.Add(rec);

                    AppendZcbfwfRec(ele, rec);
                }
            };
            //递归追加
            AppendZcbfwfRec(node, null);
        }

        /// <summary>
        /// 计日工项目
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatLxxmXml(XmlElement node, uDataDoc doc)
        {
            // Day work groups and items are two element kinds handled by two delegates. A group
            // becomes a row and recurses into its children; an item becomes a leaf row.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "LXXM";
            tbl.HeadName = "计日工";
            doc.Childs.Add(tbl);

            // Both delegate variables are declared before either is assigned, so the group
            // delegate can refer to the item delegate. Both are assigned before the final loop
            // invokes them. Invoking a delegate that is still null would throw
            // NullReferenceException.
            Action<XmlElement, uFyData> AppendLxxmbtRec = null;
            Action<XmlElement, uFyData> AppendLxxmmxRec = null;

            AppendLxxmbtRec = delegate(XmlElement pnode, uFyData pRec)
            {
                uFyData rec = new uFyData();
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                else rec.Deep = 1;
                rec.Zbbm = pnode.GetAttribute("Code");//序号
                rec.Name = pnode.GetAttribute("Name");//名称
                rec.Je = GetAttributeDouble(pnode, "Total");//合计
                rec.Bz = pnode.GetAttribute("Remark");//备注
                // The group row is added before its children, so it always precedes its members in
                // LXXM.
                tbl.Add(rec);

                // ChildNodes is walked rather than SelectNodes, so groups and items keep their
                // relative order when interleaved. Other child names are ignored.
                foreach (XmlNode xNode in pnode.ChildNodes)
                {
                    if (xNode is XmlElement)
                    {
                        switch (xNode.Name)
                        {
                            case "DayWorkGroup":
                                AppendLxxmbtRec(xNode as XmlElement, rec);
                                break;
                            case "DayWorkItem":
                                AppendLxxmmxRec(xNode as XmlElement, rec);
                                break;
                        }
                    }
                }
            };

            // Items have no child rows in this format: the delegate adds one row and returns
            // without recursing.
            AppendLxxmmxRec = delegate(XmlElement pnode, uFyData pRec)
            {
                uFyData rec = new uFyData();
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                else rec.Deep = 1;
                rec.Zbbm = pnode.GetAttribute("Code");//序号
                rec.Name = pnode.GetAttribute("Name");//名称
                rec.Ext1 = pnode.GetAttribute("Specification");//规格
                rec.Dw = pnode.GetAttribute("Unit");//计量单位
                rec.Gcl = GetAttributeDouble(pnode, "Quantity");//工程量
                rec.Gssm = pnode.GetAttribute("CalcBasis");//计算基数
                rec.Jss = pnode.GetAttribute("Formula");//计算公式
                rec.Fl = GetAttributeDouble(pnode, "Rate");//费率
                rec.Dj = GetAttributeDouble(pnode, "Price");//单价
                rec.Je = GetAttributeDouble(pnode, "Total");//合计
                rec.Bz = pnode.GetAttribute("Remark");//备注
                tbl.Add(rec);
            };

            // Top-level groups and items get a null parent and start at Deep 1. Example: a group
            // containing one subgroup with two items yields four rows with Deep 1, 2, 3, 3.
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode is XmlElement)
                {
                    switch (xNode.Name)
                    {
                        case "DayWorkGroup":
                            AppendLxxmbtRec(xNode as XmlElement, null);
                            break;
                        case "DayWorkItem":
                            AppendLxxmmxRec(xNode as XmlElement, null);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 工程量清单-专业工程暂估价
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatZyzgXml(XmlElement node, uDataDoc doc)
        {
            // Reads SpecialtyPrimeItem trees into ZYZG recursively, with Deep taken from nesting.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZYZG";
            tbl.HeadName = "专业工程暂估价";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendZyzgRec = null;
            AppendZyzgRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("SpecialtyPrimeItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Zbbm = ele.GetAttribute("Code");//序号编码
                    rec.Name = ele.GetAttribute("Name");//名称
                    rec.Ext1 = ele.GetAttribute("Content");//工作内容
                    rec.Dw = ele.GetAttribute("Unit");//计量单位
                    rec.Gcl = GetAttributeDouble(ele, "Quantity");//工程量
                    rec.Gssm = ele.GetAttribute("Formula");//计算公式
                    rec.Fl = GetAttributeDouble(ele, "Rate");//费率
                    rec.Dj = GetAttributeDouble(ele, "Price");//单价
                    rec.Je = GetAttributeDouble(ele, "Total");//合计
                    rec.Bz = ele.GetAttribute("Remark");//备注

                    tbl.Add(rec);

                    AppendZyzgRec(ele, rec);
                }
            };
            //递归追加
            AppendZyzgRec(node, null);
        }

        /// <summary>
        /// 工程量清单-材料暂估价
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatClzgXml(XmlElement node, uDataDoc doc)
        {
            // Material prime costs use the material record type uClData, but are still read
            // recursively with Deep like the fee tables.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLZGB";
            tbl.HeadName = "材料暂估价";
            doc.Childs.Add(tbl);

            Action<XmlElement, uClData> AppendClzgRec = null;
            AppendClzgRec = delegate(XmlElement pnode, uClData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("MaterialPrimeItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uClData rec = new uClData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    // BiddingMaterialCode goes to Zbbm and ResID to both ClId and Dm, matching the
                    // employer materials mapping.
                    rec.Zbbm = ele.GetAttribute("BiddingMaterialCode");
                    rec.ClId = ele.GetAttribute("ResID");
                    rec.Dm = ele.GetAttribute("ResID");
                    rec.Mc = ele.GetAttribute("Name");//名称
                    rec.Gg = ele.GetAttribute("Specification");//规格
                    rec.Dw = ele.GetAttribute("Unit");//计量单位
                    rec.Sl = GetAttributeDouble(ele, "Quantity");//工程量
                    rec.Ysj = GetAttributeDouble(ele, "Price");//单价
                    rec.Hj = GetAttributeDouble(ele, "Total");//合计
                    rec.Bz = ele.GetAttribute("Remark");//备注

                    tbl.Add(rec);

                    AppendClzgRec(ele, rec);
                }
            };

            //递归追加
            AppendClzgRec(node, null);
        }

        /// <summary>
        /// 暂列金额项目计算
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatZljeXml(XmlElement node, uDataDoc doc)
        {
            // Reads ProvisionalItem trees into ZLJE, adding each row before its nested items.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZLJE";
            tbl.HeadName = "暂列金额";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendZljeRec = null;
            AppendZljeRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("ProvisionalItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Zbbm = ele.GetAttribute("Code");//序号编码
                    rec.Name = ele.GetAttribute("Name");//名称
                    rec.Ext1 = ele.GetAttribute("Content");//工作内容
                    rec.Dw = ele.GetAttribute("Unit");//计量单位
                    rec.Gcl = GetAttributeDouble(ele, "Quantity");//工程量
                    rec.Gssm = ele.GetAttribute("Formula");//计算公式
                    rec.Dj = GetAttributeDouble(ele, "Price");//单价
                    rec.Fl = GetAttributeDouble(ele, "Rate");//费率
                    rec.Je = GetAttributeDouble(ele, "Total");//合计
                    rec.Bz = ele.GetAttribute("Remark");//备注

                    tbl.Add(rec);

                    AppendZljeRec(ele, rec);
                }
            };

            //递归追加各种暂列金额项目
            AppendZljeRec(node, null);
        }

        /// <summary>
        /// 其它项目清单计算
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatQtxmqdXml(XmlElement node, uDataDoc doc)
        {
            // Reads ExtraItem trees, which summarise the other-items section, into QTXM.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTXM";
            tbl.HeadName = "其他项目清单汇总";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendQtxmqdRec = null;
            AppendQtxmqdRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("ExtraItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Zbbm = ele.GetAttribute("Code");//序号编码
                    rec.FyVar = ele.GetAttribute("CalcVariable");//计算变量
                    rec.Name = ele.GetAttribute("Name");//项目名称
                    rec.Dw = ele.GetAttribute("Unit");//计量单位
                    rec.Gcl = GetAttributeDouble(ele, "Quantity");//工程量
                    rec.Gssm = ele.GetAttribute("CalcBasis");//计算基数
                    rec.Jss = ele.GetAttribute("Formula");//计算公式
                    rec.Dj = GetAttributeDouble(ele, "Price");//单价
                    rec.Fl = GetAttributeDouble(ele, "Rate");//费率
                    // Kind goes to Ext1 in this table, while the interest and contingency builders
                    // put Kind into Fylb.
                    rec.Ext1 = ele.GetAttribute("Kind");//类型
                    rec.Je = GetAttributeDouble(ele, "Total");//合计
                    rec.Bz = ele.GetAttribute("Remark");//备注

                    tbl.Add(rec);

                    AppendQtxmqdRec(ele, rec);
                }
            };

            //递归各种其他项目费用
            AppendQtxmqdRec(node, null);
        }

        /// <summary>
        /// 单价措施项目计算
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatDjcsqdXml(XmlElement node, uDataDoc doc)
        {
            // All rows form a single tree in one table. When a Costs child exists, it becomes a
            // synthetic Deep 1 section row holding the totals, and every top-level DivisionalWorks
            // or ListProjects hangs below it at Deep 2. Without Costs, pRec stays null and they
            // start at Deep 1.
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB2";
            tbl.HeadName = "单价措施项目";
            doc.Childs.Add(tbl);

            uQdDeData pRec = null;
            XmlNode xNode = node.SelectSingleNode("Costs");
            if (xNode != null)
            {
                pRec = new uQdDeData();
                pRec.Xmmc = "单价措施项目";
                pRec.Qdtype = (int)_Qdtype.Qdtype_fb;
                pRec.Deep = 1;

                // The totals are filled before the row is added, so the row enters the table
                // complete.
                AppendJbfyToRec(xNode as XmlElement, pRec);
                tbl.Add(pRec);
            }

            //添加单价措施项目【分部项目】
            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode is XmlElement)
                {
                    // Only DivisionalWorks and ListProjects are read at this level. Costs was
                    // consumed above, and any other child name, including Norm, is ignored.
                    switch (cNode.Name)
                    {
                        case "DivisionalWorks":
                            AppendQdfbRec(cNode as XmlElement, tbl, pRec);
                            break;
                        case "ListProjects":
                            AppendQdxmRec(cNode as XmlElement, tbl, pRec);
                            break;
                    }
                }
            }

            // ReformQdxh, a static helper of the base class, runs only after every row is in the
            // table, so it works on the full tree.
            StandardDataFormatBase.ReformQdxh(tbl);
        }

        /// <summary>
        /// 总价措施项目计算
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatZjcsqdXml(XmlElement node, uDataDoc doc)
        {
            // Has the same structure as the unit-price measures, written to CSB1 with a different
            // label on the synthetic section row.
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB1";
            tbl.HeadName = "总价措施项目";
            doc.Childs.Add(tbl);

            uQdDeData pRec = null;
            XmlNode xNode = node.SelectSingleNode("Costs");
            if (xNode != null)
            {
                pRec = new uQdDeData();
                pRec.Xmmc = "总价措施项目";
                pRec.Qdtype = (int)_Qdtype.Qdtype_fb;
                pRec.Deep = 1;

                AppendJbfyToRec(xNode as XmlElement, pRec);
                tbl.Add(pRec);
            }

            //添加总价措施项目【分部项目】
            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode is XmlElement)
                {
                    switch (cNode.Name)
                    {
                        case "DivisionalWorks":
                            AppendQdfbRec(cNode as XmlElement, tbl, pRec);
                            break;
                        case "ListProjects":
                            AppendQdxmRec(cNode as XmlElement, tbl, pRec);
                            break;
                    }
                }
            }

            StandardDataFormatBase.ReformQdxh(tbl);
        }

        /// <summary>
        /// 分部分项清单汇总
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatFbfxqdXml(XmlElement node, uDataDoc doc)
        {
            // Here the synthetic total row is typed Qdtype_Total, while the measures tables type
            // it as a division row.
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "分部分项清单";
            doc.Childs.Add(tbl);

            uQdDeData pRec = null;
            XmlNode xNode = node.SelectSingleNode("Costs");
            if (xNode != null)
            {
                pRec = new uQdDeData();
                pRec.Xmmc = "分部分项合计行";
                pRec.Qdtype = (int)_Qdtype.Qdtype_Total;
                pRec.Deep = 1;

                // AppendJbfyToRec fills the per-type totals but not Hj. Hj is set only from the
                // FYB summary below, so without a matching FYB row the total row keeps the Hj it
                // was created with.
                AppendJbfyToRec(xNode as XmlElement, pRec);
                //将分部分项费的费用更新计算基础
                uFyDataTbl fyTbl = doc.TableByName("FYB") as uFyDataTbl;
                // FYB exists only if the unit file had a Summary element and FormatDwgchzXml ran
                // earlier. The null check means a missing summary just leaves Hj unset.
                if (fyTbl != null)
                {
                    // The first FYB row in table order whose Fylb, filled from KindCode, equals
                    // this code supplies the amount. Nested summary rows are searched too, because
                    // they sit in the same flat table.
                    uFyData fyRec = fyTbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "100201");

                    if (fyRec != null)
                        pRec.Hj = fyRec.Je;
                }
                // The total row is added before any bill rows, so it is always the table's first
                // row when Costs exists.
                tbl.Add(pRec);
            }


            //添加分部分项项目【分部项目】
            foreach (XmlNode cNode in node.ChildNodes)
            {
                if (cNode is XmlElement)
                {
                    switch (cNode.Name)
                    {
                        case "DivisionalWorks":
                            AppendQdfbRec(cNode as XmlElement, tbl, pRec);
                            break;
                        case "ListProjects":
                            AppendQdxmRec(cNode as XmlElement, tbl, pRec);
                            break;
                        // Unlike the measures tables, the bill table also accepts Norm elements
                        // directly under BillTable.
                        case "Norm":
                            AppendDexmRec(cNode as XmlElement, tbl, pRec);
                            break;
                    }
                }
            }

            //重新构造清单项目序号
            StandardDataFormatBase.ReformQdxh(tbl);
        }

        /// <summary>
        /// 添加清单分部
        /// </summary>
        /// <param name="node"></param>
        /// <param name="tbl"></param>
        /// <param name="pRec"></param>
        private void AppendQdfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            // A division row is added before its contents, so the table lists the tree in
            // pre-order, and nested divisions gain one Deep per level.
            uQdDeData rec = new uQdDeData();

            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;

            rec.Deh = node.GetAttribute("Code");//序号编码
            rec.Xmmc = node.GetAttribute("Name");//项目名称
            rec.Xmtz = node.GetAttribute("Attr");//项目特征
            rec.Dw = node.GetAttribute("Unit");//计量单位
            // Quantity is stored twice: parsed into Gcl, and kept as the original attribute text
            // in Gcljss.
            rec.Gcl = GetAttributeDouble(node, "Quantity");//工程量
            rec.Gcljss = node.GetAttribute("Quantity");//工程量表达式
            rec.Hj = GetAttributeDouble(node, "Total");//合计
            rec.Fylb = node.GetAttribute("TotalCode");//总价措施项目合计行费用类型编码
            rec.Bz = node.GetAttribute("Remark");//备注
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);

            //【分部项目】分部下面的费用项
            XmlElement fbfyNode = node.SelectSingleNode("Costs") as XmlElement;
            // A division's own Costs child sets its totals. Unlike list and quota rows, a division
            // reads no PriceCost.
            if (fbfyNode != null) AppendJbfyToRec(fbfyNode, rec);
            //递归子项目
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode is XmlElement)
                {
                    // A division may contain further divisions, list items or quota items
                    // directly. All three recurse with this row as parent.
                    switch (xNode.Name)
                    {
                        case "DivisionalWorks":
                            AppendQdfbRec(xNode as XmlElement, tbl, rec);
                            break;
                        case "ListProjects":
                            AppendQdxmRec(xNode as XmlElement, tbl, rec);
                            break;
                        case "Norm":
                            AppendDexmRec(xNode as XmlElement, tbl, rec);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 添加清单项目
        /// </summary>
        /// <param name="node"></param>
        /// <param name="tbl"></param>
        /// <param name="pRec"></param>
        private void AppendQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            // A list item row is typed Qdtype_qd and placed one level below its parent, or at Deep
            // 1 when the parent is null.
            uQdDeData rec = new uQdDeData();

            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;

            rec.Deh = node.GetAttribute("Code");//序号编码
            rec.Xmmc = node.GetAttribute("Name");//项目名称
            rec.Xmtz = node.GetAttribute("Attr");//项目特征
            rec.Gznr = node.GetAttribute("Content");//工作内容
            rec.Dw = node.GetAttribute("Unit");//计量单位
            rec.Gcl = GetAttributeDouble(node, "Quantity");//工程量
            rec.Gcljss = node.GetAttribute("Quantity");//工程量表达式
            rec.Dj = GetAttributeDouble(node, "Price");//单价
            rec.Ext16 = node.GetAttribute("CalcType");//计算类型（费用('0','1')、单价('2')）
            rec.Jsjssm = node.GetAttribute("CalcBasis");//计算基数说明
            rec.Jsjsgs = node.GetAttribute("Formula");//计算基数公式
            rec.Fl = GetAttributeDouble(node, "Rate");//费率
            rec.Hj = GetAttributeDouble(node, "Total");//合计
            rec.Bz = node.GetAttribute("Remark");//备注
            rec.Fylb = node.GetAttribute("TotalCode");//总价措施项目合计行费用类型编码
            rec.IsZy = GetAttributeBoolean(node, "Major");//是否专业工程
            rec.Zy = node.GetAttribute("Specialty");//专业编码
            rec.Klb = node.GetAttribute("ListingIdentity");//可打分标识码

            rec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(rec);

            //计价清单项目的单价费用
            XmlElement djfyNode = node.SelectSingleNode("PriceCost") as XmlElement;
            // PriceCost carries per-unit components and Costs carries totals. Both may be present,
            // and they fill different fields of the same record.
            if (djfyNode != null) AppendJbdjfyToRec(djfyNode, rec);

            XmlElement fbfyNode = node.SelectSingleNode("Costs") as XmlElement;
            if (fbfyNode != null) AppendJbfyToRec(fbfyNode, rec);

            //递归添加定额
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode is XmlElement)
                {
                    // A list item only takes Norm children. Nested list items or divisions under
                    // it are not read.
                    switch (xNode.Name)
                    {
                        case "Norm":
                            AppendDexmRec(xNode as XmlElement, tbl, rec);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 添加定额项目
        /// </summary>
        /// <param name="node"></param>
        /// <param name="tbl"></param>
        /// <param name="pRec"></param>
        private void AppendDexmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            // Quota rows are leaves of the bill tree. They take unit costs, totals and a resource
            // breakdown, but add no child rows to the table.
            uQdDeData rec = new uQdDeData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            else rec.Deep = 1;

            rec.Deh = node.GetAttribute("Code");//序号编码
            rec.Xmmc = node.GetAttribute("Name");//名称
            rec.Dw = node.GetAttribute("Unit");//单位
            rec.Gcl = GetAttributeDouble(node, "Quantity");//工程量
            rec.Gcljss = node.GetAttribute("Quantity");//工程量表达式
            rec.Dj = GetAttributeDouble(node, "Price");//单价
            rec.Hj = GetAttributeDouble(node, "Total");//合价
            rec.Hssm = node.GetAttribute("Conversion");//含税说明
            rec.Zy = node.GetAttribute("Specialty");//专业代码
            rec.Klb = node.GetAttribute("NormIdentity");//可打分标识码
            rec.Gznr = node.GetAttribute("Content");//工作内容
            // ChargeID links the quota to a ZHDJJSB row with the same DjJsbId, built by
            // FormatDjjsbXml from the same unit file's Configure/ChargeTables.
            rec.Djjsbid = node.GetAttribute("ChargeID");//单价计算表id
            rec.Bz = node.GetAttribute("Remark");//备注

            rec.Qdtype = (int)_Qdtype.Qdtype_de;
            tbl.Add(rec);

            //定额的单价费用
            XmlElement djfyNode = node.SelectSingleNode("PriceCost") as XmlElement;
            if (djfyNode != null) AppendJbdjfyToRec(djfyNode, rec);

            //费用整和
            XmlElement fbfyNode = node.SelectSingleNode("Costs") as XmlElement;
            if (fbfyNode != null) AppendJbfyToRec(fbfyNode, rec);

            //资源明细
            XmlElement resNode = node.SelectSingleNode("ResElements") as XmlElement;
            // Resources go into the record's own Clmx list, not into the bill table, so they do
            // not affect the bill's Deep numbering or the row order ReformQdxh sees.
            if (resNode != null) AppendClmxToRec(resNode, rec.Clmx, null);
        }

        /// <summary>
        /// 资源明细
        /// </summary>
        /// <param name="node"></param>
        /// <param name="list"></param>
        /// <param name="pRec"></param>
        private void AppendClmxToRec(XmlElement node, DataList list, uDeClData pRec)
        {
            // All levels are appended to the same flat list, and nesting is expressed only through
            // Deep. Example: an item at Deep 1 with two nested items gives Deep 1, 2, 2, in that
            // order.
            XmlNodeList xlist = node.SelectNodes("ResElementItem");
            foreach (XmlNode xNode in xlist)
            {
                XmlElement ele = xNode as XmlElement;
                uDeClData rec = new uDeClData();
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                else rec.Deep = 1;

                rec.Dm = ele.GetAttribute("ResID");
                rec.Xhl = GetAttributeDouble(ele, "Quantity");
                // Quantity goes to Xhl and Quantitys to Sl. The two attribute names differ only by
                // a trailing s.
                rec.Sl = GetAttributeDouble(ele, "Quantitys");
                ///QtType("离"0"，离散"1"，非离散）"
                rec.Ext1 = ele.GetAttribute("QtType");
                /// NoCost计价计算（true（不参与计价），false（参与计价）,默认 false）
                rec.Ext2 = ele.GetAttribute("NoCost");
                /// LossRate 损耗率
                rec.Ext3 = ele.GetAttribute("LossRate");

                /// Remark
                rec.Bz = ele.GetAttribute("Remark");

                // Conversion is kept as a dynamic cell named hssm in Exts. On quota rows, the same
                // attribute goes to the Hssm field instead.
                uDynCellData dRec = new uDynCellData();
                dRec.Mc = "hssm";
                dRec.Value = ele.GetAttribute("Conversion");//含税说明
                rec.Exts.Add(dRec);

                list.Add(rec);

                // Recursing with the same list and this record as parent places nested items
                // directly after their parent.
                AppendClmxToRec(ele, list, rec);
            }
        }

        /// <summary>
        /// 计价清单项目的单价费用
        /// </summary>
        /// <param name="node">计价清单项目的单价费用节点</param>
        /// <param name="rec"></param>
        private void AppendJbdjfyToRec(XmlElement node, uQdDeData rec)
        {
            // Maps the per-unit cost components. The Base* attributes go into the De* fields, and
            // the two preliminaries breakdown attributes are kept as strings in Ext6 and Ext8.
            rec.Rgf = GetAttributeDouble(node, "LaboursCost");
            rec.Dergf = GetAttributeDouble(node, "BaseLaboursCost");
            rec.Clf = GetAttributeDouble(node, "MaterialCost");
            rec.Declf = GetAttributeDouble(node, "BaseMaterialCost");
            rec.Zcf = GetAttributeDouble(node, "MainMaterialCost");
            rec.Sbf = GetAttributeDouble(node, "EquipmentCost");
            rec.Zcsbf = GetAttributeDouble(node, "MainMaterialEquipmentCost");
            rec.Jxf = GetAttributeDouble(node, "ConstructionMachineryCost");
            rec.Dejxf = GetAttributeDouble(node, "BaseConstructionMachineryCost");
            rec.Glf = GetAttributeDouble(node, "Overheads");
            rec.Deglf = GetAttributeDouble(node, "BaseOverheads");
            rec.Fxf = GetAttributeDouble(node, "Risks");
            rec.Csf = GetAttributeDouble(node, "Preliminaries");
            rec.Ext6 = node.GetAttribute("PreliminariesByTotal");
            rec.Aqwmsgf = GetAttributeDouble(node, "Safe");
            rec.Qtcsf = GetAttributeDouble(node, "OtherPreliminaries");
            rec.Ext8 = node.GetAttribute("PreliminariesByPrice");
            rec.Gf = GetAttributeDouble(node, "StatutoryFees");
            rec.Sj = GetAttributeDouble(node, "Taxes");
            rec.Lr = GetAttributeDouble(node, "Profit");
            rec.Delr = GetAttributeDouble(node, "BaseProfit");
            rec.Zgcldj = GetAttributeDouble(node, "PrimeCosts");
            rec.Grsl = GetAttributeDouble(node, "LaborQuantity");
            rec.Degrsl = GetAttributeDouble(node, "BaseLaborQuantity");
        }

        /// <summary>
        /// 计价、清单定额项目的费用
        /// </summary>
        /// <param name="node">费用节点</param>
        /// <param name="rec"></param>
        private void AppendJbfyToRec(XmlElement node, uQdDeData rec)
        {
            // Reads the same attribute names as AppendJbdjfyToRec but writes the total fields. The
            // preliminaries breakdown strings go to Ext7 and Ext9, and no Base* values are read.
            rec.Rghj = GetAttributeDouble(node, "LaboursCost");
            rec.Clhj = GetAttributeDouble(node, "MaterialCost");
            rec.Zchj = GetAttributeDouble(node, "MainMaterialCost");
            rec.Sbhj = GetAttributeDouble(node, "EquipmentCost");
            rec.Zcsbhj = GetAttributeDouble(node, "MainMaterialEquipmentCost");
            rec.Jxhj = GetAttributeDouble(node, "ConstructionMachineryCost");
            rec.Glfhj = GetAttributeDouble(node, "Overheads");
            rec.Fxfhj = GetAttributeDouble(node, "Risks");
            rec.Csfhj = GetAttributeDouble(node, "Preliminaries");
            rec.Ext7 = node.GetAttribute("PreliminariesByTotal");
            rec.Aqwmsgfhj = GetAttributeDouble(node, "Safe");
            rec.Qtcsfhj = GetAttributeDouble(node, "OtherPreliminaries");
            rec.Ext9 = node.GetAttribute("PreliminariesByPrice");
            rec.Gfhj = GetAttributeDouble(node, "StatutoryFees");
            rec.Sjhj = GetAttributeDouble(node, "Taxes");
            rec.Lrhj = GetAttributeDouble(node, "Profit");
            rec.Zgclhj = GetAttributeDouble(node, "PrimeCosts");
            rec.Grslhj = GetAttributeDouble(node, "LaborQuantity");
        }

        /// <summary>
        /// 单位工程费用汇总
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatDwgchzXml(XmlElement node, uDataDoc doc)
        {
            // Builds FYB, the table FormatFbfxqdXml later searches by Fylb, which is filled here
            // from KindCode.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "FYB";
            tbl.HeadName = "单位工程费用汇总";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendDwgchzRec = null;

            AppendDwgchzRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("SummaryItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    // OrdCode goes to Xh in this table, while the tax and statutory fee tables put
                    // OrdCode into Bh.
                    rec.Xh = ele.GetAttribute("OrdCode");
                    rec.FyVar = ele.GetAttribute("CalcVariable");
                    rec.Name = ele.GetAttribute("Name");
                    rec.Fylb = ele.GetAttribute("KindCode");
                    rec.Gssm = ele.GetAttribute("CalcBasis");
                    rec.Jss = ele.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(ele, "Rate");
                    rec.Je = GetAttributeDouble(ele, "Total");
                    rec.Ext1 = ele.GetAttribute("PrimeCostsFormula");//暂估材料单价计算方法
                    rec.Ext2 = ele.GetAttribute("PrimeCosts");//暂估材料单价
                    rec.Bz = ele.GetAttribute("Remark");

                    tbl.Add(rec);

                    // Nested SummaryItem elements follow their parent row with Deep one higher.
                    AppendDwgchzRec(ele, rec);
                }
            };

            //递归子项目
            AppendDwgchzRec(node, null);
        }

        /// <summary>
        /// 附加信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatDwfjxxXml(XmlElement node, uDataDoc doc)
        {
            // Uses lookup-or-create, so every caller working on this document appends to one FJXX
            // table.
            uPrjInfoTbl tbl = doc.TableByName("FJXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "FJXX";
                tbl.HeadName = "附加信息";
                doc.Childs.Add(tbl);
            }

            Action<XmlElement, uPrjInfoData> AppendDwfjxxRec = null;

            AppendDwfjxxRec = delegate(XmlElement pnode, uPrjInfoData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("InforItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;

                    uPrjInfoData rec = new uPrjInfoData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;

                    // InforItem rows map Code, Name, Value and Remark onto Bm, Mc, DValue and Sm.
                    // Nested InforItem elements become deeper rows.
                    rec.Bm = ele.GetAttribute("Code");
                    rec.Mc = ele.GetAttribute("Name");
                    rec.DValue = ele.GetAttribute("Value");
                    rec.Sm = ele.GetAttribute("Remark");
                    tbl.Add(rec);
                    //递归子项
                    AppendDwfjxxRec(ele, rec);
                }
            };

            AppendDwfjxxRec(node, null);
        }

        /// <summary>
        /// Adds an IndexInfo grouping row to DWGCXX and stores IndexKindCode and Remark under it.
        /// The IndexItem list is passed to AppendIndexXml, which creates ZBXX only when items
        /// exist.
        /// </summary>
        private void FormatDwgcIndexXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = doc.TableByName("DWGCXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "DWGCXX";
                tbl.HeadName = "单位工程信息";
                doc.Childs.Add(tbl);
            }

            uPrjInfoData xrec = new uPrjInfoData();
            xrec.Mc = "IndexInfo";
            tbl.Add(xrec);

            AppendGcxxRecByXpath(node, "@IndexKindCode", tbl, xrec);
            AppendGcxxRecByXpath(node, "@Remark", tbl, xrec);
            AppendIndexXml(node, doc);
        }

        /// <summary>
        /// 格式化子目单价计算表
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatDjjsbXml(XmlElement node, uDataDoc doc)
        {
            // Each Charges element becomes one Deep 1 row identified by ChargeID. Its ChargeItem
            // tree is stored in that row's Fymx list, not in the table itself.
            uZhdjjsbDataTbl tbl = new uZhdjjsbDataTbl();
            tbl.TableName = "ZHDJJSB";
            tbl.HeadName = "子目单价计算程序表";
            doc.Childs.Add(tbl);

            XmlNodeList djjsbList = node.SelectNodes("Charges");

            foreach (XmlNode xNode in djjsbList)
            {
                XmlElement ele = xNode as XmlElement;
                uZhdjjsbData rec = new uZhdjjsbData();
                rec.Deep = 1;
                rec.DjJsbId = ele.GetAttribute("ChargeID");
                rec.Mc = ele.GetAttribute("Name");
                rec.Bz = ele.GetAttribute("Remark");
                tbl.Add(rec);

                // The recursive delegate is created inside the loop, so it captures the current
                // rec. Every ChargeItem of this Charges element, at any depth, is added to
                // rec.Fymx.
                Action<XmlElement, uZhdjjsbFyData> AppendDjjsbfyRec = null;

                AppendDjjsbfyRec = delegate(XmlElement pnode, uZhdjjsbFyData pRec)
                {
                    XmlNodeList xlist = pnode.SelectNodes("ChargeItem");
                    foreach (XmlNode xNode2 in xlist)
                    {
                        XmlElement ele2 = xNode2 as XmlElement;

                        uZhdjjsbFyData rec2 = new uZhdjjsbFyData();
                        if (pRec != null) rec2.Deep = pRec.Deep + 1;
                        else rec2.Deep = 1;

                        rec2.FyVar = ele2.GetAttribute("CalcVariable");
                        rec2.Mc = ele2.GetAttribute("Name");
                        rec2.Gs = ele2.GetAttribute("Formula");
                        rec2.Gssm = ele2.GetAttribute("CalcBasis");
                        rec2.Fl = GetAttributeDouble(ele2, "Rate");
                        // Decimal is kept as the raw attribute string in Ext1.
                        rec2.Ext1 = ele2.GetAttribute("Decimal");
                        rec2.Bz = ele2.GetAttribute("Remark");
                        rec2.Fylb = ele2.GetAttribute("KindCode");
                        rec.Fymx.Add(rec2);

                        AppendDjjsbfyRec(ele2, rec2);
                    }
                };

                // Top-level ChargeItem rows start at Deep 1 because the parent passed is null.
                AppendDjjsbfyRec(ele, null);
            }
        }

        /// <summary>
        /// Each decimal-places attribute of Configure/Decimal becomes one top-level row of XSWS, in
        /// the order listed.
        /// </summary>
        private void FormatXswsXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "XSWS";
            tbl.HeadName = "小数位数";
            doc.Childs.Add(tbl);
            AppendGcxxRecByXpath(node, "@ResourcePrice", tbl, null);
            AppendGcxxRecByXpath(node, "@ConcretePrice", tbl, null);
            AppendGcxxRecByXpath(node, "@ResourceQuantity", tbl, null);
            AppendGcxxRecByXpath(node, "@NormPrice", tbl, null);
            AppendGcxxRecByXpath(node, "@NormWastage", tbl, null);
            AppendGcxxRecByXpath(node, "@NormCompositive", tbl, null);
            AppendGcxxRecByXpath(node, "@Quantity", tbl, null);
            AppendGcxxRecByXpath(node, "@ListCompositive", tbl, null);
            AppendGcxxRecByXpath(node, "@ListTotal", tbl, null);
            AppendGcxxRecByXpath(node, "@MaterialPrimeCosts", tbl, null);
        }

        /// <summary>
        /// 单项工程的各项费用汇总表
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatDxGchzXml(XmlElement node, uDataDoc doc)
        {
            // Each listed attribute of SectionalCostsTotal becomes a GCHZB row through the base
            // helper AppendGchzRecByXpath, in this fixed order. This table belongs to the
            // sectional document.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "工程费用汇总";
            doc.Childs.Add(tbl);

            AppendGchzRecByXpath(node, "@WorkSectionsTrades", tbl, null);
            AppendGchzRecByXpath(node, "@Preliminaries", tbl, null);
            AppendGchzRecByXpath(node, "@PreliminariesByTotal", tbl, null);
            AppendGchzRecByXpath(node, "@Safe", tbl, null);
            AppendGchzRecByXpath(node, "@OtherPreliminaries", tbl, null);
            AppendGchzRecByXpath(node, "@PreliminariesByPrice", tbl, null);
            AppendGchzRecByXpath(node, "@OtherItems", tbl, null);
            AppendGchzRecByXpath(node, "@ProvisionalCosts", tbl, null);
            AppendGchzRecByXpath(node, "@MaterialAppraisals", tbl, null);
            AppendGchzRecByXpath(node, "@SpecialtyAppraisals", tbl, null);
            AppendGchzRecByXpath(node, "@DayWorks", tbl, null);
            AppendGchzRecByXpath(node, "@Service", tbl, null);
            AppendGchzRecByXpath(node, "@StatutoryFees", tbl, null);
            AppendGchzRecByXpath(node, "@Tax", tbl, null);
            AppendGchzRecByXpath(node, "@LaboursCost", tbl, null);
            AppendGchzRecByXpath(node, "@MaterialCost", tbl, null);
            AppendGchzRecByXpath(node, "@MainMaterialCost", tbl, null);
            AppendGchzRecByXpath(node, "@EquipmentCost", tbl, null);
            AppendGchzRecByXpath(node, "@MainMaterialEquipmentCost", tbl, null);
            AppendGchzRecByXpath(node, "@ConstructionMachineryCost", tbl, null);
            AppendGchzRecByXpath(node, "@Overheads", tbl, null);
            AppendGchzRecByXpath(node, "@RiskRate", tbl, null);
            AppendGchzRecByXpath(node, "@Profit", tbl, null);
        }

        /// <summary>
        /// 格式化设备及工器具购置费汇总表
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatSbgzfhzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SBJGQJGZFHZ";
            tbl.HeadName = "设备及工器具购置费汇总";
            doc.Childs.Add(tbl);

            // The subtotal element itself becomes the Deep 1 header row, and AppendSbgzfhzRec
            // places its items at Deep 2.
            uFyData pRec = new uFyData();
            pRec.Deep = 1;
            pRec.Bh = node.GetAttribute("Code");
            pRec.Name = node.GetAttribute("Name");
            pRec.Je = GetAttributeDouble(node, "Total");
            pRec.Bz = node.GetAttribute("Remark");
            tbl.Add(pRec);

            AppendSbgzfhzRec(node, doc, tbl, pRec);
        }

        private void AppendSbgzfhzRec(XmlElement node, uDataDoc doc, uFyDataTbl tbl, uFyData pRec)
        {
            // Only direct EquipmentFurnitureCostsItem children are read; the method does not
            // recurse into nested items.
            XmlNodeList xlist = node.SelectNodes("EquipmentFurnitureCostsItem");
            foreach (XmlNode xNode in xlist)
            {
                XmlElement ele = xNode as XmlElement;
                uFyData rec = new uFyData();
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                else rec.Deep = 1;
                rec.Bh = ele.GetAttribute("Code");
                rec.Name = ele.GetAttribute("Name");
                rec.Ext1 = ele.GetAttribute("Specification");
                rec.Dw = ele.GetAttribute("Unit");
                rec.Gcl = GetAttributeDouble(ele, "Quantity");
                rec.Dj = GetAttributeDouble(ele, "Price");
                rec.Je = GetAttributeDouble(ele, "Total");
                rec.Ext2 = ele.GetAttribute("Kind");
                rec.Bz = ele.GetAttribute("Remark");
                tbl.Add(rec);

                // An item's Charges child links it to a price calculation. ChargeID is stored in
                // Ext3, and the calculation is added to SBGQJDJJSB, where its row carries the same
                // ChargeID in DjJsbId.
                XmlNode djjsbRef = ele.SelectSingleNode("Charges");
                if (djjsbRef != null)
                {
                    XmlElement eDjjsbRef = djjsbRef as XmlElement;
                    rec.Ext3 = eDjjsbRef.GetAttribute("ChargeID");
                    AppendSbgzfChargeRec(eDjjsbRef, doc);
                }
            }
        }

        private void AppendSbgzfChargeRec(XmlElement node, uDataDoc doc)
        {
            // Uses lookup-or-create: the first item with Charges creates SBGQJDJJSB on the
            // document, and later items append to the same table.
            uZhdjjsbDataTbl djjsbTbl = doc.TableByName("SBGQJDJJSB") as uZhdjjsbDataTbl;
            if (djjsbTbl == null)
            {
                djjsbTbl = new uZhdjjsbDataTbl();
                djjsbTbl.TableName = "SBGQJDJJSB";
                djjsbTbl.HeadName = "设备及工器具购置费单价计算表";
                doc.Childs.Add(djjsbTbl);
            }

            uZhdjjsbData rec1 = new uZhdjjsbData();
            rec1.DjJsbId = node.GetAttribute("ChargeID");
            rec1.Mc = node.GetAttribute("Name");
            rec1.Bz = node.GetAttribute("Remark");
            djjsbTbl.Add(rec1);

            // Follows the same recursive pattern as the charge items in FormatDjjsbXml: all
            // ChargeItem descendants go into rec1.Fymx, with Deep taken from their nesting.
            Action<XmlElement, uZhdjjsbFyData> AppendZhdjjsbFyRec = null;
            AppendZhdjjsbFyRec = delegate(XmlElement pnode, uZhdjjsbFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("ChargeItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uZhdjjsbFyData rec = new uZhdjjsbFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.FyVar = ele.GetAttribute("CalcVariable");
                    rec.Mc = ele.GetAttribute("Name");
                    rec.Gssm = ele.GetAttribute("CalcBasis");
                    rec.Gs = ele.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(ele, "Rate");
                    rec.Fylb = ele.GetAttribute("KindCode");
                    rec.Ext1 = ele.GetAttribute("Decimal");
                    rec.Bz = ele.GetAttribute("Remark");
                    rec1.Fymx.Add(rec);

                    AppendZhdjjsbFyRec(ele, rec);
                }
            };

            AppendZhdjjsbFyRec(node, null);
        }

        /// <summary>
        /// 格式化工程费用
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatGcfyhzXml(XmlElement node, uDataDoc doc)
        {
            // Reads ProjectCostItem trees into the project-level GCHZB table. Top-level items
            // start at Deep 1.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "建设投资汇总";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendXmfyhzRec = null;
            AppendXmfyhzRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("ProjectCostItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bh = ele.GetAttribute("Code");
                    rec.Name = ele.GetAttribute("Name");
                    rec.Je = GetAttributeDouble(ele, "Total");
                    rec.Bz = ele.GetAttribute("Remark");
                    tbl.Add(rec);

                    AppendXmfyhzRec(ele, rec);
                }
            };

            AppendXmfyhzRec(node, null);
        }

        /// <summary>
        /// Stores every attribute of EngineeringCosts as a name/value row in GCFY, in attribute
        /// order. It then adds JZAZGCFHZ, which stays empty if there is no EngineeringCostsTotal
        /// child.
        /// </summary>
        private void FormatGcfyXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCFY";
            tbl.HeadName = "工程费用";
            doc.Childs.Add(tbl);

            foreach (XmlAttribute attr in node.Attributes)
            {
                uPrjInfoData rec = new uPrjInfoData();
                rec.Mc = attr.Name;
                rec.DValue = attr.Value;
                tbl.Add(rec);
            }

            uFyDataTbl tbl2 = new uFyDataTbl();
            tbl2.TableName = "JZAZGCFHZ";
            tbl2.HeadName = "建筑安装工程费汇总";
            doc.Childs.Add(tbl2);

            XmlNode xNode = node.SelectSingleNode("EngineeringCostsTotal");
            if (xNode != null)
            {
                // Each attribute of EngineeringCostsTotal becomes one row, with the attribute name
                // as its Name and its value as the amount.
                foreach (XmlAttribute xAtt in xNode.Attributes)
                {
                    uFyData fy = new uFyData();
                    fy.Name = xAtt.Name;
                    // double.Parse uses the current culture and throws FormatException for an
                    // empty or non-numeric value. Nothing in this class catches it, so it leaves
                    // FormatStandardFile after the finally block closes the archive.
                    fy.Je = double.Parse(xAtt.Value);
                    tbl2.Add(fy);
                }
            }
        }

        private void FormatPsclXml(XmlElement node, uDataDoc doc)
        {
            // Each BiddingMainMaterialItem becomes one row of PSCLSBHZB. Nested items are not
            // read.
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "PSCLSBHZB";
            tbl.HeadName = "评标主要材料";
            doc.Childs.Add(tbl);

            XmlNodeList xlist = node.SelectNodes("BiddingMainMaterialItem");
            foreach (XmlNode xNode in xlist)
            {
                XmlElement ele = xNode as XmlElement;
                uClData rec = new uClData();

                rec.Zbbm = ele.GetAttribute("BiddingMaterialCode");
                rec.Dm = ele.GetAttribute("ResID");
                rec.Mc = ele.GetAttribute("Name");
                rec.Gg = ele.GetAttribute("Model");
                rec.Dw = ele.GetAttribute("Unit");
                rec.Ysj = GetAttributeDouble(ele, "Price");
                // The ceiling price is stored in Qrdj and the provider base in Dej, fields other
                // tables use for confirmed and reference prices.
                rec.Qrdj = GetAttributeDouble(ele, "CeilingPrice");
                rec.Sl = GetAttributeDouble(ele, "Quantity");
                rec.Hj = GetAttributeDouble(ele, "Total");
                rec.Fxxs = GetAttributeDouble(ele, "ProviderRate");
                rec.Dej = GetAttributeDouble(ele, "ProviderBase");
                rec.Gyfs = ele.GetAttribute("Delivery");
                rec.Ext1 = ele.GetAttribute("DeliPlace");
                rec.Cd = ele.GetAttribute("ProducingArea");
                rec.Cj = ele.GetAttribute("Supplier");
                rec.Pp = ele.GetAttribute("Brand");
                rec.Zldj = ele.GetAttribute("Character");
                rec.Bz = ele.GetAttribute("Remark");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// 格式化预备费项目
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatYbfyhzXml(XmlElement node, uDataDoc doc)
        {
            // The Contingencyfees element becomes the Deep 1 header row of YBFHZ, and its
            // ContingencyfeesItem descendants follow starting at Deep 2.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "YBFHZ";
            tbl.HeadName = "预备费";
            doc.Childs.Add(tbl);

            uFyData xrec = new uFyData();
            xrec.Deep = 1;
            xrec.Bh = node.GetAttribute("Code");
            xrec.Name = node.GetAttribute("Name");
            xrec.Je = GetAttributeDouble(node, "Total");
            xrec.Bz = node.GetAttribute("Remark");
            tbl.Add(xrec);

            Action<XmlElement, uFyData> AppendYbfyhzRec = null;
            AppendYbfyhzRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("ContingencyfeesItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bh = ele.GetAttribute("Code");
                    rec.FyVar = ele.GetAttribute("CalcVariable");
                    rec.Name = ele.GetAttribute("Name");
                    rec.Dw = ele.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(ele, "Quantity");
                    rec.Gssm = ele.GetAttribute("CalcBasis");
                    rec.Jss = ele.GetAttribute("Formula");
                    rec.Dj = GetAttributeDouble(ele, "Price");
                    rec.Fl = GetAttributeDouble(ele, "Rate");
                    rec.Je = GetAttributeDouble(ele, "Total");
                    rec.Fylb = ele.GetAttribute("Kind");
                    rec.Bz = ele.GetAttribute("Remark");
                    tbl.Add(rec);

                    AppendYbfyhzRec(ele, rec);
                }
            };

            // Passing the header row as parent is what starts the items at Deep 2.
            AppendYbfyhzRec(node, xrec);
        }

        /// <summary>
        /// 格式化工程建设其它项目
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatQtfyhzXml(XmlElement node, uDataDoc doc)
        {
            // The AssociatedCosts element becomes the header row. Its items read Bh from the
            // Number attribute, whereas the header row reads Code.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTFYHZ";
            tbl.HeadName = "工程建设其他费用";
            doc.Childs.Add(tbl);

            uFyData xrec = new uFyData();
            xrec.Deep = 1;
            xrec.Bh = node.GetAttribute("Code");
            xrec.Name = node.GetAttribute("Name");
            xrec.Je = GetAttributeDouble(node, "Total");
            xrec.Bz = node.GetAttribute("Remark");
            tbl.Add(xrec);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("AssociatedCostsItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bh = ele.GetAttribute("Number");
                    rec.FyVar = ele.GetAttribute("CalcVariable");
                    rec.Name = ele.GetAttribute("Name");
                    rec.Dw = ele.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(ele, "Quantity");
                    rec.Gssm = ele.GetAttribute("CalcBasis");
                    rec.Jss = ele.GetAttribute("Formula");
                    rec.Dj = GetAttributeDouble(ele, "Price");
                    rec.Fl = GetAttributeDouble(ele, "Rate");
                    rec.Je = GetAttributeDouble(ele, "Total");
                    rec.Bz = ele.GetAttribute("Remark");
                    tbl.Add(rec);

                    AppendQtfyhzRec(ele, rec);
                }
            };

            AppendQtfyhzRec(node, xrec);
        }

        /// <summary>
        /// 格式化项目费用汇总
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatXmfyhzXml(XmlElement node, uDataDoc doc)
        {
            // Reads TotalCostsItem trees into XMFYHZ. There is no header row, so top-level items
            // start at Deep 1.
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "XMFYHZ";
            tbl.HeadName = "建设项目总投资汇总";
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendXmfyhzRec = null;
            AppendXmfyhzRec = delegate(XmlElement pnode, uFyData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("TotalCostsItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bh = ele.GetAttribute("Code");
                    rec.Name = ele.GetAttribute("Name");
                    rec.Je = GetAttributeDouble(ele, "Total");
                    rec.Bz = ele.GetAttribute("Remark");
                    tbl.Add(rec);

                    AppendXmfyhzRec(ele, rec);
                }
            };

            AppendXmfyhzRec(node, null);
        }

        /// <summary>
        /// 格式化项目信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatXmxxXml(XmlElement node, uDataDoc doc)
        {
            // Normally finds the ZGCXX table created by FormatZgcxxXml; it creates one only if
            // that table is absent.
            uPrjInfoTbl tbl = doc.TableByName("ZGCXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "ZGCXX";
                tbl.HeadName = "工程信息";
                doc.Childs.Add(tbl);
            }

            // A grouping row named ProjectInfo is added, and every attribute row below is attached
            // to it as a child.
            uPrjInfoData xRec = new uPrjInfoData();
            xRec.Mc = "ProjectInfo";
            tbl.Add(xRec);

            AppendGcxxRecByXpath(node, "@Owner", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Substitute", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Exploration", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Designer", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Contractor", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Management", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Name", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Producer", tbl, xRec);
            AppendGcxxRecByXpath(node, "@ProducerCertNo", tbl, xRec);
            AppendGcxxRecByXpath(node, "@CompileDate", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Estimator", tbl, xRec);
            AppendGcxxRecByXpath(node, "@EstimatorCertNo", tbl, xRec);
            AppendGcxxRecByXpath(node, "@ExamineDate", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Approver", tbl, xRec);
            AppendGcxxRecByXpath(node, "@ApproverCertNo", tbl, xRec);
            AppendGcxxRecByXpath(node, "@ApproverDate", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Total", tbl, xRec);
            AppendGcxxRecByXpath(node, "@Remark", tbl, xRec);

            // IndexInfo gets its own grouping row with Deep set explicitly to one more than the
            // ProjectInfo row. Its IndexItem list goes to ZBXX.
            XmlElement indexNode = node.SelectSingleNode("IndexInfo") as XmlElement;
            if (indexNode != null)
            {
                uPrjInfoData rec = new uPrjInfoData();
                rec.Mc = "IndexInfo";
                rec.Deep = xRec.Deep + 1;
                tbl.Add(rec);
                AppendGcxxRecByXpath(indexNode, "@IndexKindCode", tbl, rec);
                AppendGcxxRecByXpath(indexNode, "@Remark", tbl, rec);
                AppendIndexXml(indexNode, doc);
            }
        }

        /// <summary>
        /// 格式化指标信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void AppendIndexXml(XmlElement node, uDataDoc doc)
        {
            // Creates ZBXX only when at least one IndexItem exists, so an empty IndexInfo adds no
            // table. The table is created anew on each call rather than looked up.
            XmlNodeList xlist =
                node.SelectNodes("IndexItem");
            if (xlist.Count > 0)
            {
                uPrjInfoTbl tbl = new uPrjInfoTbl();
                tbl.TableName = "ZBXX";
                tbl.HeadName = "指标信息";
                doc.Childs.Add(tbl);

                foreach (XmlNode cNode in xlist)
                {
                    XmlElement iNode = cNode as XmlElement;
                    uPrjInfoData rec = new uPrjInfoData();
                    rec.Deep = 1;
                    // Code fills both Bm and Mc, so the row's name is its code.
                    rec.Bm = iNode.GetAttribute("Code");
                    rec.Mc = iNode.GetAttribute("Code");
                    rec.DValue = iNode.GetAttribute("Value");
                    rec.Sm = iNode.GetAttribute("Remark");

                    tbl.Add(rec);
                }
            }
        }

        /// <summary>
        /// 格式化附加信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatFjxxXml(XmlElement node, uDataDoc doc)
        {
            // Reads AddiInfoItem trees into FJXX, the same table name FormatDwfjxxXml uses. On one
            // document, both would append to the same table.
            uPrjInfoTbl tbl = doc.TableByName("FJXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "FJXX";
                tbl.HeadName = "附加信息";
                doc.Childs.Add(tbl);
            }

            Action<XmlElement, uPrjInfoData> AppendFjxxRec = null;
            AppendFjxxRec = delegate(XmlElement pnode, uPrjInfoData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("AddiInfoItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uPrjInfoData rec = new uPrjInfoData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bm = ele.GetAttribute("Code");
                    rec.Mc = ele.GetAttribute("Name");
                    rec.DValue = ele.GetAttribute("Value");
                    rec.Sm = ele.GetAttribute("Remark");
                    tbl.Add(rec);

                    AppendFjxxRec(ele, rec);
                }
            };

            AppendFjxxRec(node, null);
        }

        /// <summary>
        /// 格式化工程特征信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatGctzxxXml(XmlElement node, uDataDoc doc)
        {
            // Reads AttrInfoItem trees into GCTZ, creating the table only if the document has none
            // yet.
            uPrjInfoTbl tbl = doc.TableByName("GCTZ") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "GCTZ";
                tbl.HeadName = "工程特征信息";
                doc.Childs.Add(tbl);
            }

            Action<XmlElement, uPrjInfoData> AppendGctzxxRec = null;

            AppendGctzxxRec = delegate(XmlElement pnode, uPrjInfoData pRec)
            {
                XmlNodeList xlist = pnode.SelectNodes("AttrInfoItem");
                foreach (XmlNode xNode in xlist)
                {
                    XmlElement ele = xNode as XmlElement;
                    uPrjInfoData rec = new uPrjInfoData();
                    if (pRec != null) rec.Deep = pRec.Deep + 1;
                    else rec.Deep = 1;
                    rec.Bm = ele.GetAttribute("Code");
                    rec.Mc = ele.GetAttribute("Name");
                    rec.DValue = ele.GetAttribute("Value");
                    rec.Sm = ele.GetAttribute("Remark");
                    tbl.Add(rec);

                    AppendGctzxxRec(ele, rec);
                }
            };

            AppendGctzxxRec(node, null);
        }

        /// <summary>
        /// 格式化招投标信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatZtbxxXml(XmlElement node, uDataDoc doc)
        {
            // Each of the four party sections (tenderee, proxy, consultant, tenderer) is optional
            // and read independently. Each one's presence is checked before its header row is
            // made.
            uPrjInfoTbl tbl = doc.TableByName("ZGCXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "ZGCXX";
                tbl.HeadName = "工程信息";
                doc.Childs.Add(tbl);
            }

            //招标人信息
            XmlNode SNode = node.SelectSingleNode("TendereeInfo");
            if (SNode != null)
            {
                // The header row is created by selecting the child element through the same
                // relative path. The returned row becomes the parent of the attribute rows, so
                // they sit one level below it.
                uPrjInfoData xRec = AppendGcxxRecByXpath(node, "TendereeInfo", tbl, null);
                AppendGcxxRecByXpath(SNode as XmlElement, "@Tenderee", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@CreditCode", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@Authorizer", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@DayLimit", tbl, xRec);
            }

            //代理人信息
            SNode = node.SelectSingleNode("ProxyInfo");
            if (SNode != null)
            {
                uPrjInfoData xRec = AppendGcxxRecByXpath(node, "ProxyInfo", tbl, null);
                AppendGcxxRecByXpath(SNode as XmlElement, "@Proxy", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@CreditCode", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@Authorizer", tbl, xRec);
            }

            //招标造价咨询人信息
            SNode = node.SelectSingleNode("ConsultantInfo");
            if (SNode != null)
            {
                uPrjInfoData xRec = AppendGcxxRecByXpath(node, "ConsultantInfo", tbl, null);
                AppendGcxxRecByXpath(SNode as XmlElement, "@Consultant", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@CreditCode", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@CertNo", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@Authorizer", tbl, xRec);
            }

            //投标人信息
            SNode = node.SelectSingleNode("TendererInfo");
            if (SNode != null)
            {
                uPrjInfoData xRec = AppendGcxxRecByXpath(node, "TendererInfo", tbl, null);
                AppendGcxxRecByXpath(SNode as XmlElement, "@TendererName", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@CreditCode", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@Authorizer", tbl, xRec);
                AppendGcxxRecByXpath(SNode as XmlElement, "@DayLimit", tbl, xRec);
            }
        }

        /// <summary>
        /// 格式化系统信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatXtxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = doc.TableByName("XTXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "XTXX";
                tbl.HeadName = "XTXX";
                doc.Childs.Add(tbl);
            }

            // xRec stays null, so ID1, ID2 and MakeDate are all top-level rows of XTXX.
            uPrjInfoData xRec = null;
            // ID1 and ID2 go through the Ex variant, which base64-decodes attribute values.
            // MakeDate is stored as written.
            AppendGcxxRecByXpathEx(node, "@ID1", tbl, xRec);
            AppendGcxxRecByXpathEx(node, "@ID2", tbl, xRec);
            AppendGcxxRecByXpath(node, "@MakeDate", tbl, xRec);
        }

        /// <summary>
        /// 追加记录数据
        /// </summary>
        /// <param name="node"></param>
        /// <param name="xpath"></param>
        /// <param name="list"></param>
        /// <param name="pRec"></param>
        /// <returns></returns>
        private uPrjInfoData AppendGcxxRecByXpathEx(XmlElement node, string xpath, DataList list, uPrjInfoData pRec)
        {
            // Returns null and adds nothing when the XPath selects no node. Otherwise it returns
            // the new row, so callers can use it as a parent.
            uPrjInfoData rec = null;
            XmlNode xNode = node.SelectSingleNode(xpath);
            if (xNode != null)
            {
                rec = new uPrjInfoData();
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                else rec.Deep = 1;
                // Mc takes the node's Name. For an attribute selected by @ID1 that is ID1, without
                // the @.
                rec.Mc = xNode.Name;

                // Only attribute values are decoded. If the XPath selects an element, the row is
                // added with its name but DValue is left unset.
                if (xNode is XmlAttribute)
                    rec.DValue = DecodeBase64(Encoding.UTF8, xNode.Value);

                list.Add(rec);
            }
            return rec;
        }

        /// <summary>
        /// 对base64加密的字符串进行解密
        /// </summary>
        /// <param name="encode">base64解码采用的字符集编码</param>
        /// <param name="result">需要解码的字符串</param>
        /// <returns></returns>
        public static string DecodeBase64(Encoding encode, string result)
        {
            // The catch handles every exception, so any decoding failure returns the input
            // unchanged. Example: abc has three characters, not a multiple of four, so
            // FromBase64String throws and abc is returned. Null makes it throw
            // ArgumentNullException, and null is returned.
            string decode = "";
            try
            {
                byte[] bytes = Convert.FromBase64String(result);
                // A plain value that happens to be valid base64, such as any four letters, is
                // decoded rather than returned as is. Encoding.UTF8 replaces invalid byte
                // sequences instead of throwing, so such input still yields a string.
                decode = encode.GetString(bytes);
            }
            catch
            {
                decode = result;
            }
            return decode;
        }
    }
}
