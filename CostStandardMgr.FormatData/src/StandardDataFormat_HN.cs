/*
 * Converts a zipped cost file into a uSjDataDoc tree. FormatStandardFile opens the archive and
 * reads the ConstructionProject element from Projects.xml. FormatMainXml then builds the project
 * doc and walks SectionalWorks and UnitWorks elements recursively, adding one uDataDoc per level
 * in pre-order, each with Deep one more than its parent. Each unit work names a second XML entry
 * in the same archive through RelFileName, and FormatDwgcDataXml splits that entry into named
 * tables on the doc's Childs. Nested XML items become flat table rows whose Deep records their
 * nesting, mostly through self-calling lambdas. The open archive is shared by every level until
 * FormatStandardFile returns, and the bill table reads the fee summary table built before it.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using PengeSoft.Storage;
using System.IO;
using PengeSoft.Data;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// Reader that turns the archive layout handled below into the document model of
    /// StandardDataFormatBase. It declares no fields of its own. It works through the base class's
    /// _sjDoc field, InitOption and attribute helpers such as GetAttributeDouble and
    /// AppendGcxxRecByXpath.
    /// </summary>
    public class StandardDataFormat_HN : StandardDataFormatBase
    {
        /// <summary>
        /// Entry point. Returns null when fn does not exist, when the archive has no Projects.xml
        /// entry, or when that XML has no ConstructionProject element; otherwise it returns the
        /// filled document. Exceptions from opening the archive or from loading malformed XML are
        /// not caught here, so they reach the caller.
        /// </summary>
        public override uSjDataDoc FormatStandardFile(string fn,int option)
        {
            // Called before anything is read, so whatever it sets up from the option value is in
            // place for every helper used during the run.
            this.InitOption(option);
            // Stays null on every path that fails to reach the ConstructionProject branch; null is
            // the only failure signal this method returns.
            uSjDataDoc resultDoc = null;
            if (File.Exists(fn))
            {
                // Computed from the file's bytes and used as PrjID below, so the id follows the
                // content rather than the file name.
                var sMd5 = StandardDataFormatBase.GetMD5HashFromFile(fn);
                using ZipStorageFile stg = new ZipStorageFile();
                stg.Open(fn, StorageFileMode.Open);
                string project;
                // Fixed entry name of the project index inside the archive. A file without this
                // entry yields null.
                project = "Projects.xml";
                if (stg.ElementExists(project))
                {
                    var ff = stg.OpenStream(project, StorageFileMode.Open);
                    XmlDocument xdoc = new XmlDocument();
                    // Loads the whole entry into memory; a malformed document throws out of this
                    // method.
                    xdoc.Load(ff);
                    // The // axis finds the first ConstructionProject at any depth, not only at
                    // the root. Any later matches are ignored.
                    var xmNode = xdoc.SelectSingleNode("//ConstructionProject");
                    if (xmNode != null)
                    {
                        // The result is created only once a project element has been found, so a
                        // non-null return always has at least the project-level doc.
                        resultDoc = new uSjDataDoc();
                        resultDoc.PrjID = sMd5;
                        // Area code is a fixed value for this reader rather than one read from the
                        // file.
                        resultDoc.AreaCode = "410000";
                        // Stored in the base field before the tree is built, so base members
                        // called during formatting can reach the same document.
                        _sjDoc = resultDoc;
                        FormatMainXml(xmNode as XmlElement, resultDoc,stg);
                        // Runs once, after the recursive calls have appended every node, so it
                        // sees the complete tree.
                        resultDoc.ReformParent();
                    }
                }
            }
            return resultDoc;
        }

        /// <summary>
        /// Builds the top-level doc and fills the project-wide tables in a fixed order before
        /// descending into the cost tree. TenderInfo runs before ProjectInfo, so both add rows to
        /// one XMXX table, with the tender rows first. The subtree under Projectfee is walked last,
        /// so the project doc's tables are complete before any child doc is added.
        /// </summary>
        private void FormatMainXml(XmlElement xmNode, uSjDataDoc sjDoc, ZipStorageFile stg)
        {
            //建设项目
            uDataDoc xmDoc = new uDataDoc();
            xmDoc.DocName = xmNode.GetAttribute("Name");
            // Depth 1 marks the root, and each sectional or unit work below takes its parent's
            // Deep plus one. For example, project 1, sectional work 2, unit work inside it 3.
            xmDoc.Deep = 1;
            xmDoc.GcTag = "ZGC";
            // Added before any children, so the document list is in pre-order: a parent always
            // precedes its descendants.
            sjDoc.Add(xmDoc);
            // Name is kept both as DocName and as XmName. XmlElement.GetAttribute returns an empty
            // string, never null, for a missing attribute, so every property set here is non-null.
            sjDoc.XmName = xmNode.GetAttribute("Name");
            sjDoc.Xmbm = xmNode.GetAttribute("Number");
            sjDoc.Bdmc = xmNode.GetAttribute("Segment");
            sjDoc.Xmdd = xmNode.GetAttribute("ProjectAdress");
            sjDoc.Bzmc = xmNode.GetAttribute("StandardName");
            sjDoc.Gcgm = xmNode.GetAttribute("Scale");
            sjDoc.Sjlx = xmNode.GetAttribute("FileKind");
            sjDoc.Bzsm = xmNode.GetAttribute("Explains");
            // Every attribute, including those already mapped to named properties above, is also
            // copied into Exts as a name/value pair. Attributes without a dedicated property are
            // therefore still kept.
            foreach (XmlNode xnode in xmNode.Attributes)
            {
                // One uDynCellData per attribute, in the order XmlAttributeCollection returns
                // them.
                uDynCellData rec = new uDynCellData();
                rec.Mc = xnode.Name;
                rec.Value = xnode.Value;
                sjDoc.Exts.Add(rec);
            }
            //系统信息
            var p = xmNode.SelectSingleNode("SystemInfo");
            if (p != null)
                FormatXtxxXml(p as XmlElement, xmDoc);
            //招标信息
            p = xmNode.SelectSingleNode("TenderInfo");
            if (p != null)
                FormatZtbxxXml(p as XmlElement, xmDoc);
            //工程信息
            p = xmNode.SelectSingleNode("ProjectInfo");
            if (p != null)
                FormatXmxxXml(p as XmlElement, xmDoc);
            //工程特征信息
            p = xmNode.SelectSingleNode("ProjectInfo/AttrInfos");
            if (p != null)
                FormatGctzxxXml(p as XmlElement, xmDoc);
            //附加信息
            p = xmNode.SelectSingleNode("ProjectInfo/AddiInfos");
            if (p != null)
                FormatFjxxXml(p as XmlElement, xmDoc);
            //项目费用汇总
            p = xmNode.SelectSingleNode("TotalCosts");
            if (p != null)
                FormatXmfyhzXml(p as XmlElement, xmDoc);
            //其他费用汇总
            p = xmNode.SelectSingleNode("OtherCostSums");
            if (p != null)
                FormatQtfyhzXml(p as XmlElement, xmDoc);
            //预备费及财务费用汇总
            p = xmNode.SelectSingleNode("SpecifyCostSum");
            if (p != null)
                FormatYbfyhzXml(p as XmlElement, xmDoc);
            //评标主要材料
            p = xmNode.SelectSingleNode("SpecifyMaterial");
            if (p != null)
                FormatPsclXml(p as XmlElement, xmDoc);
            //工程费用汇总
            p = xmNode.SelectSingleNode("Projectfee/ProjectCosts");
            if (p != null)
                FormatGcfyhzXml(p as XmlElement, xmDoc);
            //设备及工器具购置费汇总
            p = xmNode.SelectSingleNode("Projectfee/EquipmentCostSum");
            if (p != null)
                FormatSbgzfhzXml(p as XmlElement, xmDoc);
            //项目
            p = xmNode.SelectSingleNode("Projectfee");
            if (p != null)
            {
                // ChildNodes keeps document order, so sectional and unit works are added in the
                // order they appear. Text, comments and elements with other names, such as
                // ProjectCosts, are skipped by the type check and the switch.
                foreach (XmlNode xnode in p.ChildNodes)
                {
                    if (xnode is XmlElement)
                    {
                        switch (xnode.Name)
                        {
                            // Only these two element names start a child doc; each level below
                            // uses the same pair.
                            case "SectionalWorks":
                                FormatDxgcXml(xnode as XmlElement, sjDoc, xmDoc,stg);
                                break;
                            case "UnitWorks":
                                FormatDwgcXml(xnode as XmlElement, sjDoc, xmDoc,stg);
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Creates a DXGC doc for a SectionalWorks element and recurses into nested SectionalWorks
        /// and UnitWorks, to any depth. For example, Projectfee &gt; SectionalWorks &gt;
        /// SectionalWorks &gt; UnitWorks yields docs with Deep 2, 3 and 4.
        /// </summary>
        private void FormatDxgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc, ZipStorageFile stg)
        {
            uDataDoc xmDoc = new uDataDoc();
            // pDoc is only read for its depth; the child is not added to pDoc but to sjDoc, right
            // after its parent's subtree position.
            xmDoc.Deep = pDoc.Deep + 1;
            xmDoc.DocName = node.GetAttribute("Name");
            xmDoc.GcTag = "DXGC";
            sjDoc.Add(xmDoc);
            xmDoc.Gcmc = node.GetAttribute("Name");
            xmDoc.Gcgm = node.GetAttribute("Scale");
            // Same full attribute copy into Exts as at project level.
            foreach (XmlNode xnode in node.Attributes)
            {
                uDynCellData rec = new uDynCellData();
                rec.Mc = xnode.Name;
                rec.Value = xnode.Value;
                xmDoc.Exts.Add(rec);
            }
            //项目费用汇总
            XmlNode p = node.SelectSingleNode("ProjectCosts");
            if (p != null)
            {
                FormatDxGchzXml(p as XmlElement, xmDoc);
            }
            //项目
            foreach (XmlNode xnode in node.ChildNodes)
            {
                if (xnode is XmlElement)
                {
                    switch (xnode.Name)
                    {
                        case "SectionalWorks":
                            FormatDxgcXml(xnode as XmlElement, sjDoc, xmDoc,stg);
                            break;
                        case "UnitWorks":
                            FormatDwgcXml(xnode as XmlElement, sjDoc, xmDoc,stg);
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Creates a DWGC doc and loads its detail data from another entry of the same archive
        /// named by RelFileName. If that entry is absent, the doc keeps only its attributes in Exts
        /// and has no tables. Unit works are leaves: nested elements of the UnitWorks node itself
        /// are not walked.
        /// </summary>
        private void FormatDwgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc, ZipStorageFile stg)
        {
            uDataDoc xmDoc = new uDataDoc();
            xmDoc.Deep = pDoc.Deep + 1;
            xmDoc.DocName = node.GetAttribute("Name");
            xmDoc.Gcgm = node.GetAttribute("Scale");
            xmDoc.GcTag = "DWGC";
            sjDoc.Add(xmDoc);
            foreach (XmlNode xnode in node.Attributes)
            {
                uDynCellData rec = new uDynCellData();
                rec.Mc = xnode.Name;
                rec.Value = xnode.Value;
                xmDoc.Exts.Add(rec);
            }
            // RelFileName is an entry path inside the archive, not a disk path. GetAttribute
            // yields an empty string when the attribute is missing.
            var fn = node.GetAttribute("RelFileName");
            // Checked first so a missing entry only leaves the doc without tables instead of
            // stopping the whole conversion at this point.
            if (stg.ElementExists(fn))
            {
                var ff = stg.OpenStream(fn, StorageFileMode.Open);
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(ff);
                // DocumentElement is the root of the unit's own XML, so every lookup in
                // FormatDwgcDataXml is relative to that root.
                FormatDwgcDataXml(xdoc.DocumentElement, xmDoc);
            }
        }
        /// <summary>
        /// Dispatches each known section of a unit work's XML to its table builder, each adding a
        /// table to doc.Childs. The call order sets the order of the tables. Summary must be read
        /// before BillTable, because FormatFbfxqdXml looks up the FYB table built from it.
        /// </summary>
        private void FormatDwgcDataXml(XmlElement node, uDataDoc doc)
        {
            XmlNode p;
            //小数位数
            p = node.SelectSingleNode("Configure/Decimal");
            if (p != null)
            {
                FormatXswsXml(p as XmlElement, doc);
            }
            //子目单价计算程序表
            p = node.SelectSingleNode("Configure/ChargeTables");
            if (p != null)
            {
                FormatDjjsbXml(p as XmlElement, doc);
            }
            //工程特征
            p = node.SelectSingleNode("AttrInfos");
            if (p != null)
                FormatDwgctzXml(p as XmlElement, doc);
            //附加信息
            p = node.SelectSingleNode("AddiInfos");
            if (p != null)
                FormatDwfjxxXml(p as XmlElement, doc);
            //单位工程费用汇总
            p = node.SelectSingleNode("Summary");
            if (p != null)
                FormatDwgchzXml(p as XmlElement, doc);
            //分部分项清单
            p = node.SelectSingleNode("BillTable");
            if (p != null)
                FormatFbfxqdXml(p as XmlElement, doc);
            //总价措施项目
            p = node.SelectSingleNode("PreliminariesTable/PreliminariesByTotal");
            if (p != null)
                FormatZjcsqdXml(p as XmlElement, doc);
            //单价措施项目
            p = node.SelectSingleNode("PreliminariesTable/PreliminariesByPrice");
            if (p != null)
                FormatDjcsqdXml(p as XmlElement, doc);
            //其他项目清单汇总
            p = node.SelectSingleNode("ExtraTable");
            if (p != null)
                FormatQtxmqdXml(p as XmlElement, doc);
            //暂列金额
            p = node.SelectSingleNode("ProvisionalSums");
            if (p != null)
                FormatZljeXml(p as XmlElement, doc);
            //材料暂估价
            p = node.SelectSingleNode("MaterialAppraisals");
            if (p != null)
                FormatClzgXml(p as XmlElement, doc);
            //专业工程暂估价
            p = node.SelectSingleNode("SpecialtyAppraisals");
            if (p != null)
                FormatZyzgXml(p as XmlElement, doc);
            //计日工
            p = node.SelectSingleNode("DayWorks");
            if (p != null)
                FormatLxxmXml(p as XmlElement, doc);
            //总承包服务费
            p = node.SelectSingleNode("ServiceCosts");
            if (p != null)
                FormatZcbfwfXml(p as XmlElement, doc);
            //索赔费用
            p = node.SelectSingleNode("ClaimsCosts");
            if (p != null)
                FormatSpbXml(p as XmlElement, doc);
            //现场签证费用
            p = node.SelectSingleNode("SitevisaCosts");
            if (p != null)
                FormatQzbXml(p as XmlElement, doc);
            //工料机
            p = node.SelectSingleNode("Resource");
            if (p != null)
                FormatRcjhzXml(p as XmlElement, doc);
            //规费项目
            p = node.SelectSingleNode("StatutoryFees");
            if (p != null)
                FormatGfxmXml(p as XmlElement, doc);
            //税金项目
            p = node.SelectSingleNode("TaxTable");
            if (p != null)
                FormatSjxmXml(p as XmlElement, doc);
            //发包人材料与设备
            p = node.SelectSingleNode("EmployerMaterials");
            if (p != null)
                FormatFbrclXml(p as XmlElement, doc);
            //承包人提供的材料和工程设备-造价信息调整法
            p = node.SelectSingleNode("ContractorMaterials/CostDataTable");
            if (p != null)
                FormatZjxxcefXml(p as XmlElement, doc);
            //承包人提供的材料和工程设备-价格指数调整法
            p = node.SelectSingleNode("ContractorMaterials/PriceIndexTable");
            if (p != null)
                FormatJgzscefXml(p as XmlElement, doc);
        }

        /// <summary>
        /// Flat table with every row at Deep 1; nested PriceIndexItem elements are not read. The
        /// price and index columns are stored as raw attribute strings in Ext1 to Ext3 rather than
        /// parsed to numbers.
        /// </summary>
        private void FormatJgzscefXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_JGZSCEF";
            tbl.HeadName = "承包人提供材料及设备-价格指数差额法";
            doc.Childs.Add(tbl);
            // SelectNodes with a plain name selects only direct PriceIndexItem children of node.
            XmlNodeList ns = node.SelectNodes("PriceIndexItem");
            foreach (XmlNode xn in ns)
            {
                XmlElement xe = xn as XmlElement;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Dm = xe.GetAttribute("MaterialCode");
                rec.Mc = xe.GetAttribute("Name");
                rec.Gg = xe.GetAttribute("Model");
                rec.Dw = xe.GetAttribute("Unit");
                rec.Ext1 = xe.GetAttribute("BasicPrice");
                // The attribute name is non-ASCII as it stands and is matched exactly.
                rec.Ext2 = xe.GetAttribute("基本价格指数");
                rec.Ext3 = xe.GetAttribute("CurrentPrice");
                rec.Bz = xe.GetAttribute("Remark");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// Flat table like the price-index one, but here quantities, rates and prices are parsed
        /// into numeric fields through GetAttributeDouble.
        /// </summary>
        private void FormatZjxxcefXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB_ZJXXCEF";
            tbl.HeadName = "承包人提供材料及设备-造价信息差额法";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("CostDataItem");
            foreach (XmlNode xn in ns)
            {
                XmlElement xe = xn as XmlElement;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Dm = xe.GetAttribute("MaterialCode");
                rec.Mc = xe.GetAttribute("Name");
                rec.Gg = xe.GetAttribute("Model");
                rec.Dw = xe.GetAttribute("Unit");
                rec.Sl = GetAttributeDouble(xe, "Quantity");
                rec.Fxxs = GetAttributeDouble(xe, "ProviderRate");
                rec.Dej = GetAttributeDouble(xe, "ReferencePrice");
                rec.Ysj = GetAttributeDouble(xe, "BidPrice");
                rec.Qrdj = GetAttributeDouble(xe, "ConfirmPrice");
                rec.Bz = xe.GetAttribute("Remark");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// Employer-supplied materials as a flat Deep 1 list. Numeric columns are parsed, while
        /// Delivery and Location are kept as text in Ext1 and Ext2.
        /// </summary>
        private void FormatFbrclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "FBRCLSB";
            tbl.HeadName = "发包人提供材料和工程设备";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("EmployerMaterialItem");
            foreach (XmlNode xn in ns)
            {
                XmlElement xe = xn as XmlElement;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.Zbbm = xe.GetAttribute("BiddingCoded");
                rec.Dm = xe.GetAttribute("MaterialCode");
                rec.Mc = xe.GetAttribute("Name");
                rec.Gg = xe.GetAttribute("Model");
                rec.Dw = xe.GetAttribute("Unit");
                rec.Sl = GetAttributeDouble(xe, "Quantity");
                rec.Ysj = GetAttributeDouble(xe, "Price");
                rec.Hj = GetAttributeDouble(xe, "Total");
                rec.Ext1 = xe.GetAttribute("Delivery");
                rec.Ext2 = xe.GetAttribute("Location");
                rec.Bz = xe.GetAttribute("Remark");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// Tax rows. The lambda is declared as null first and assigned afterwards so that its body
        /// can call itself; C# rejects a lambda that refers to itself in its own initializer. Each
        /// TaxItem becomes a row followed at once by its nested TaxItem rows, so the flat table is
        /// in pre-order and Deep shows the nesting.
        /// </summary>
        private void FormatSjxmXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SJB";
            tbl.HeadName = "税金";
            doc.Childs.Add(tbl);
            Action<XmlElement, uFyData> AppendSjxmRec = null;
            AppendSjxmRec = (pnode, pRec) =>
            {
                // Only direct TaxItem children of pnode are selected, so each recursion level
                // handles exactly one XML level.
                XmlNodeList ns = pnode.SelectNodes("TaxItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    // Top-level items get Deep 1 and each child gets its parent's Deep plus one.
                    // For example, TaxItem inside TaxItem inside TaxItem gives 1, 2, 3.
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Bh = xe.GetAttribute("OrdCode");
                    rec.FyVar = xe.GetAttribute("CalcVariable");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Fylb = xe.GetAttribute("KindCode");
                    rec.Ext1 = xe.GetAttribute("Content");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("CalcBasis");
                    rec.Jss = xe.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    // Recursion ends at an item with no TaxItem children, because the selected
                    // list is then empty.
                    AppendSjxmRec(xe, rec);
                }
            };
            // Starting with a null parent makes the first level Deep 1; the TaxTable element
            // itself gets no row.
            AppendSjxmRec(node, null);
        }

        /// <summary>
        /// Same recursive shape and column mapping as the tax table, applied to StatutoryFeesItem
        /// elements in a GFB table.
        /// </summary>
        private void FormatGfxmXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GFB";
            tbl.HeadName = "规费项目";
            doc.Childs.Add(tbl);
            Action<XmlElement, uFyData> AppendGfxmRec = null;
            AppendGfxmRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("StatutoryFeesItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Bh = xe.GetAttribute("OrdCode");
                    rec.FyVar = xe.GetAttribute("CalcVariable");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Fylb = xe.GetAttribute("KindCode");
                    rec.Ext1 = xe.GetAttribute("Content");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("CalcBasis");
                    rec.Jss = xe.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendGfxmRec(xe, rec);
                }
            };
            AppendGfxmRec(node, null);
        }

        /// <summary>
        /// Resource summary: one Deep 1 row per ResourceItem. Each row's breakdown items go into
        /// that row's own Clmx list, not into the table.
        /// </summary>
        private void FormatRcjhzXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLB";
            tbl.HeadName = "工料机汇总";
            doc.Childs.Add(tbl);
            //工料机
            XmlNodeList ns = node.SelectNodes("ResourceItem");
            foreach (XmlNode xn in ns)
            {
                XmlElement xe = xn as XmlElement;
                uClData rec = new uClData();
                rec.Deep = 1;
                rec.ClId = xe.GetAttribute("ResID");
                rec.Dm = xe.GetAttribute("ResourceCode");
                rec.Mc = xe.GetAttribute("Name");
                rec.Gg = xe.GetAttribute("Specification");
                rec.Dw = xe.GetAttribute("Unit");
                // Kind is parsed as an integer and the two flags as booleans through base helpers;
                // those helpers decide how empty values are handled.
                rec.Cllx = GetAttributeInteger(xe, "Kind");
                rec.Gyfs = xe.GetAttribute("Provider");
                rec.IsZy = GetAttributeBoolean(xe, "MainMaterial");
                rec.IsZg = GetAttributeBoolean(xe, "MaterialAppraisals");
                rec.Dej = GetAttributeDouble(xe, "OrgPrice");
                rec.Ysj = GetAttributeDouble(xe, "Price");
                rec.Sl = GetAttributeDouble(xe, "Quantity");
                rec.Dehj = GetAttributeDouble(xe, "OrgTotal");
                rec.Hj = GetAttributeDouble(xe, "Total");
                rec.Zzsl = GetAttributeDouble(xe, "TaxRate");
                rec.Cd = xe.GetAttribute("ProducingArea");
                rec.Cj = xe.GetAttribute("Supplier");
                rec.Zldj = xe.GetAttribute("Character");
                rec.Dz = GetAttributeDouble(xe, "Singleweight");
                rec.Zz = GetAttributeDouble(xe, "Totalweight");
                rec.Bz = xe.GetAttribute("Remark");
                // The material breakdown is filled after the row is added. AppendClmxToRec writes
                // into rec.Clmx and starts its own depth count at 1, because no parent is passed.
                tbl.Add(rec);
                //材料
                AppendClmxToRec(xe, rec.Clmx, null);
            }
        }

        /// <summary>
        /// Site-visa costs, using the same recursive pattern over SitevisaCostItem. Unlike the tax
        /// and fee tables, Code goes to Zbbm, and the Formula attribute is stored in Gssm with no
        /// separate Jss.
        /// </summary>
        private void FormatQzbXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QZB";
            tbl.HeadName = "现场签证费用";
            doc.Childs.Add(tbl);
            Action<XmlElement, uFyData> AppendQzbRec = null;
            AppendQzbRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("SitevisaCostItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Zbbm = xe.GetAttribute("Code");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Ext1 = xe.GetAttribute("Content");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Dj = GetAttributeDouble(xe, "Price");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendQzbRec(xe, rec);
                }
            };
            AppendQzbRec(node, null);
        }

        /// <summary>
        /// Claims table with the same column mapping as the site-visa table, over ClaimsCostItem
        /// elements in SPB.
        /// </summary>
        private void FormatSpbXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SPB";
            tbl.HeadName = "索赔费用";
            doc.Childs.Add(tbl);
            Action<XmlElement, uFyData> AppendSpbRec = null;
            AppendSpbRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("ClaimsCostItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Zbbm = xe.GetAttribute("Code");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Ext1 = xe.GetAttribute("Content");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Dj = GetAttributeDouble(xe, "Price");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendSpbRec(xe, rec);
                }
            };
            AppendSpbRec(node, null);
        }

        /// <summary>
        /// Service fees, recursive over ServiceCostItem. Here CalcBasis goes to Gssm and Formula to
        /// Jss, which differs from the claims and visa mapping.
        /// </summary>
        private void FormatZcbfwfXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZCBFWF";
            tbl.HeadName = "总承包服务费";
            doc.Childs.Add(tbl);
            Action<XmlElement, uFyData> AppendZcbfwfRec = null;
            AppendZcbfwfRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("ServiceCostItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Zbbm = xe.GetAttribute("Code");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Ext1 = xe.GetAttribute("Content");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("CalcBasis");
                    rec.Jss = xe.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Dj = GetAttributeDouble(xe, "Price");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendZcbfwfRec(xe, rec);
                }
            };
            AppendZcbfwfRec(node, null);
        }

        /// <summary>
        /// Day-work table built by two lambdas that call each other. One handles DayWorkGroup
        /// elements, which become heading rows and recurse into their children; the other handles
        /// DayWorkItem leaf rows. Both variables are declared before either body is assigned, so
        /// each body can refer to the other.
        /// </summary>
        private void FormatLxxmXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "LXXM";
            tbl.HeadName = "计日工";
            doc.Childs.Add(tbl);
            Action<XmlElement, uFyData> AppendLxxmbtRec = null;
            Action<XmlElement, uFyData> AppendLxxmmxRec = null;
            // Group rows carry only Code, Name, Total and Remark. The group's children follow it
            // in the table at its Deep plus one.
            AppendLxxmbtRec = (pnode, pRec) =>
            {
                uFyData btrec = new uFyData();
                if (pRec != null)
                    btrec.Deep = pRec.Deep + 1;
                else
                    btrec.Deep = 1;
                btrec.Zbbm = pnode.GetAttribute("Code");
                btrec.Name = pnode.GetAttribute("Name");
                btrec.Je = GetAttributeDouble(pnode, "Total");
                btrec.Bz = pnode.GetAttribute("Remark");
                tbl.Add(btrec);
                //分部或明细
                foreach (XmlNode xn in pnode.ChildNodes)
                {
                    if (xn is XmlElement)
                    {
                        switch (xn.Name)
                        {
                            case "DayWorkGroup":
                                AppendLxxmbtRec(xn as XmlElement, btrec);
                                break;
                            case "DayWorkItem":
                                // AppendLxxmmxRec is already assigned by the time any group lambda
                                // runs, because both are set before the final loop starts calling
                                // them.
                                AppendLxxmmxRec(xn as XmlElement, btrec);
                                break;
                        }
                    }
                }
            };
            // Item rows are leaves: there is no recursion, so elements nested inside a DayWorkItem
            // are ignored.
            AppendLxxmmxRec = (pnode, pRec) =>
            {
                uFyData mxrec = new uFyData();
                if (pRec != null)
                    mxrec.Deep = pRec.Deep + 1;
                else
                    mxrec.Deep = 1;
                mxrec.Zbbm = pnode.GetAttribute("Code");
                mxrec.Name = pnode.GetAttribute("Name");
                mxrec.Ext1 = pnode.GetAttribute("Specification");
                mxrec.Dw = pnode.GetAttribute("Unit");
                mxrec.Gcl = GetAttributeDouble(pnode, "Quantity");
                mxrec.Gssm = pnode.GetAttribute("CalcBasis");
                mxrec.Jss = pnode.GetAttribute("Formula");
                mxrec.Fl = GetAttributeDouble(pnode, "Rate");
                mxrec.Dj = GetAttributeDouble(pnode, "Price");
                mxrec.Je = GetAttributeDouble(pnode, "Total");
                mxrec.Bz = pnode.GetAttribute("Remark");
                tbl.Add(mxrec);
            };
            // Top-level groups and items directly under DayWorks start at Deep 1 through the null
            // parent.
            foreach (XmlNode xn in node.ChildNodes)
            {
                if (xn is XmlElement)
                {
                    switch (xn.Name)
                    {
                        case "DayWorkGroup":
                            AppendLxxmbtRec(xn as XmlElement, null);
                            break;
                        case "DayWorkItem":
                            AppendLxxmmxRec(xn as XmlElement, null);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Specialty appraisals with the same mapping as the claims table, recursive over
        /// SpecialtyAppraisalItem.
        /// </summary>
        private void FormatZyzgXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZYZG";
            tbl.HeadName = "专业工程暂估价";
            doc.Childs.Add(tbl);
            Action<XmlElement, uFyData> AppendZyzgRec = null;
            AppendZyzgRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("SpecialtyAppraisalItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Zbbm = xe.GetAttribute("Code");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Ext1 = xe.GetAttribute("Content");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Dj = GetAttributeDouble(xe, "Price");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendZyzgRec(xe, rec);
                }
            };
            AppendZyzgRec(node, null);
        }

        /// <summary>
        /// Material appraisals use uClData rows. ResID goes to ClId and Code to Dm, and nested
        /// MaterialAppraisalItem elements recurse at their parent's Deep plus one.
        /// </summary>
        private void FormatClzgXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLZGB";
            tbl.HeadName = "材料暂估价";
            doc.Childs.Add(tbl);
            Action<XmlElement, uClData> AppendClzgRec = null;
            AppendClzgRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("MaterialAppraisalItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uClData rec = new uClData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.ClId = xe.GetAttribute("ResID");
                    rec.Dm = xe.GetAttribute("Code");
                    rec.Mc = xe.GetAttribute("Name");
                    rec.Gg = xe.GetAttribute("Specification");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Sl = GetAttributeDouble(xe, "Quantity");
                    rec.Ysj = GetAttributeDouble(xe, "Price");
                    rec.Hj = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendClzgRec(xe, rec);
                }
            };
            AppendClzgRec(node, null);
        }

        /// <summary>
        /// Provisional sums with the same mapping as the claims table, recursive over
        /// ProvisionalItem.
        /// </summary>
        private void FormatZljeXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZLJE";
            tbl.HeadName = "暂列金额";
            doc.Childs.Add(tbl);
            Action<XmlElement, uFyData> AppendZljeRec = null;
            AppendZljeRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("ProvisionalItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Zbbm = xe.GetAttribute("Code");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Ext1 = xe.GetAttribute("Content");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Dj = GetAttributeDouble(xe, "Price");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendZljeRec(xe, rec);
                }
            };
            AppendZljeRec(node, null);
        }

        /// <summary>
        /// Summary of other items, recursive over ExtraItem. It is the only fee table here that
        /// stores Kind, in Ext1.
        /// </summary>
        private void FormatQtxmqdXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTXM";
            tbl.HeadName = "其他项目清单汇总";
            doc.Childs.Add(tbl);
            Action<XmlElement, uFyData> AppendQtxmqdRec = null;
            AppendQtxmqdRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("ExtraItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Zbbm = xe.GetAttribute("Code");
                    rec.FyVar = xe.GetAttribute("CalcVariable");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("CalcBasis");
                    rec.Jss = xe.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Dj = GetAttributeDouble(xe, "Price");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    rec.Ext1 = xe.GetAttribute("Kind");
                    tbl.Add(rec);
                    AppendQtxmqdRec(xe, rec);
                }
            };
            AppendQtxmqdRec(node, null);
        }

        /// <summary>
        /// Unit-price measures into CSB2. When a Costs child exists, a heading row named after the
        /// table is added first at Deep 1 and becomes the parent of every top-level group and item,
        /// which then sit at Deep 2. Without Costs, rec1 stays null and those rows start at Deep 1.
        /// </summary>
        private void FormatDjcsqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB2";
            tbl.HeadName = "单价措施项目";
            doc.Childs.Add(tbl);
            //创建一个总计的分部
            uQdDeData rec1 = null;
            // Costs holds the totals of the whole measure table and is the only trigger for the
            // heading row.
            XmlNode p = node.SelectSingleNode("Costs");
            if (p != null)
            {
                rec1 = new uQdDeData();
                rec1.Xmmc = "单价措施项目";
                rec1.Qdtype = (int)_Qdtype.Qdtype_fb;
                rec1.Deep = 1;
                // Fills the heading's total fields from the Costs attributes.
                AppendJbfyToRec(p as XmlElement, rec1);
                tbl.Add(rec1);
            }
            // Only DivisionalWorks and ListProjects are taken here; a Norm directly under this
            // table is not handled, unlike in the bill table. The Costs element is also among the
            // children, but no case matches it.
            foreach (XmlNode xn in node.ChildNodes)
            {
                if (xn is XmlElement)
                {
                    switch (xn.Name)
                    {
                        case "DivisionalWorks":
                            AppendQdfbRec(xn as XmlElement, tbl, rec1);
                            break;
                        case "ListProjects":
                            AppendQdxmRec(xn as XmlElement, tbl, rec1);
                            break;
                    }
                }
            }
            //重编清单序号
            StandardDataFormatBase.ReformQdxh(tbl);
        }

        /// <summary>
        /// Total-price measures into CSB1, built exactly like CSB2 apart from the table name and
        /// the heading text.
        /// </summary>
        private void FormatZjcsqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB1";
            tbl.HeadName = "总价措施项目";
            doc.Childs.Add(tbl);
            //创建一个总计的分部
            uQdDeData rec1 = null;
            XmlNode p = node.SelectSingleNode("Costs");
            if (p != null)
            {
                rec1 = new uQdDeData();
                rec1.Xmmc = "总价措施项目";
                rec1.Qdtype = (int)_Qdtype.Qdtype_fb;
                rec1.Deep = 1;
                AppendJbfyToRec(p as XmlElement, rec1);
                tbl.Add(rec1);
            }
            foreach (XmlNode xn in node.ChildNodes)
            {
                if (xn is XmlElement)
                {
                    switch (xn.Name)
                    {
                        case "DivisionalWorks":
                            AppendQdfbRec(xn as XmlElement, tbl, rec1);
                            break;
                        case "ListProjects":
                            AppendQdxmRec(xn as XmlElement, tbl, rec1);
                            break;
                    }
                }
            }
            //重编清单序号
            StandardDataFormatBase.ReformQdxh(tbl);
        }

        /// <summary>
        /// Bill-of-quantities table JJB. The heading row here is typed Qdtype_Total rather than as
        /// a group. Its Hj is overwritten with the Je of the first FYB row whose Fylb equals
        /// 100201. FYB exists only if FormatDwgchzXml already ran on the same doc; otherwise Hj is
        /// left as the new record had it.
        /// </summary>
        private void FormatFbfxqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "分部分项清单";
            doc.Childs.Add(tbl);
            //创建一个总计的分部
            uQdDeData rec1 = null;
            XmlNode p = node.SelectSingleNode("Costs");
            if (p != null)
            {
                rec1 = new uQdDeData();
                // The text is set directly; it is not read from the XML.
                rec1.Xmmc = "分部分项合计行";
                rec1.Qdtype = (int)_Qdtype.Qdtype_Total;
                rec1.Deep = 1;
                AppendJbfyToRec(p as XmlElement, rec1);
                // Lookup by table name in the same doc. The as cast gives null if the table is
                // missing or of another type, and the check below handles that.
                uFyDataTbl fytbl = (doc.TableByName("FYB")) as uFyDataTbl;
                if (fytbl != null)
                {
                    // FirstOrDefault takes the first match in table order, or null if there is
                    // none, so when a code repeats the earlier row wins.
                    uFyData fy = fytbl.Cast<uFyData>().FirstOrDefault(x => x.Fylb == "100201");
                    //分部分项工程费
                    if (fy != null)
                        rec1.Hj = fy.Je;
                }
                tbl.Add(rec1);
            }
            foreach (XmlNode xn in node.ChildNodes)
            {
                if (xn is XmlElement)
                {
                    switch (xn.Name)
                    {
                        case "DivisionalWorks":
                            AppendQdfbRec(xn as XmlElement, tbl, rec1);
                            break;
                        case "ListProjects":
                            AppendQdxmRec(xn as XmlElement, tbl, rec1);
                            break;
                        // Norm elements directly under the bill table are accepted here; they
                        // attach to the heading row, or sit at Deep 1 when there is none.
                        case "Norm":
                            AppendDexmRec(xn as XmlElement, tbl, rec1);
                            break;
                    }
                }
            }
            //重编清单序号
            StandardDataFormatBase.ReformQdxh(tbl);
        }

        /// <summary>
        /// Adds a group row for a DivisionalWorks element and recurses into nested groups, list
        /// items and Norm rows, each one level deeper. For example, heading 1 &gt; DivisionalWorks
        /// 2 &gt; ListProjects 3 &gt; Norm 4.
        /// </summary>
        private void AppendQdfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null)
                rec.Deep = pRec.Deep + 1;
            else
                rec.Deep = 1;
            rec.Deh = node.GetAttribute("Code");
            rec.Xmmc = node.GetAttribute("Name");
            rec.Xmtz = node.GetAttribute("Attr");
            rec.Dw = node.GetAttribute("Unit");
            // Quantity is stored twice: parsed into Gcl, and as the original attribute text in
            // Gcljss, so the exact text is kept alongside the number.
            rec.Gcl = GetAttributeDouble(node, "Quantity");
            rec.Gcljss = node.GetAttribute("Quantity");
            rec.Hj = GetAttributeDouble(node, "Total");
            rec.Ext1 = node.GetAttribute("CostIndex");
            // TotalCode lands in Fylb, the same field the fee tables fill from KindCode.
            rec.Fylb = node.GetAttribute("TotalCode"); ;
            rec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(rec);
            //每单位费用
            XmlElement xe = node.SelectSingleNode("Costs") as XmlElement;
            if (xe != null)
                AppendJbfyToRec(xe, rec);
            foreach (XmlNode xn in node.ChildNodes)
            {
                if (xn is XmlElement)
                {
                    switch (xn.Name)
                    {
                        case "DivisionalWorks":
                            AppendQdfbRec(xn as XmlElement, tbl, rec);
                            break;
                        case "ListProjects":
                            AppendQdxmRec(xn as XmlElement, tbl, rec);
                            break;
                        case "Norm":
                            AppendDexmRec(xn as XmlElement, tbl, rec);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// List-item row. It reads PriceCost into the unit fields and Costs into the total fields,
        /// then attaches its Norm children. Nested ListProjects or DivisionalWorks under a list
        /// item are not walked.
        /// </summary>
        private void AppendQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null)
                rec.Deep = pRec.Deep + 1;
            else
                rec.Deep = 1;
            rec.Deh = node.GetAttribute("Code");
            rec.Xmmc = node.GetAttribute("Name");
            rec.Xmtz = node.GetAttribute("Attr");
            rec.Gznr = node.GetAttribute("Content");
            rec.Dw = node.GetAttribute("Unit");
            rec.Dj = GetAttributeDouble(node, "Price");
            rec.Gcl = GetAttributeDouble(node, "Quantity");
            rec.Gcljss = node.GetAttribute("Quantity");
            rec.Jsjssm = node.GetAttribute("CalcBasis");
            rec.Jsjsgs = node.GetAttribute("Formula");
            rec.Fl = GetAttributeDouble(node, "Rate");
            rec.Hj = GetAttributeDouble(node, "Total");
            rec.Bz = node.GetAttribute("Remark");
            rec.Fylb = node.GetAttribute("TotalCode"); ;
            // Major is parsed as a boolean through the base helper, the same way the resource
            // flags are.
            rec.IsZy = GetAttributeBoolean(node, "Major");
            rec.Zy = node.GetAttribute("Specialty");
            rec.Klb = node.GetAttribute("ListingIdentity");
            rec.Ext16 = node.GetAttribute("CalcType");  //单价计算方式
            rec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(rec);
            //单价费用
            XmlElement xe = node.SelectSingleNode("PriceCost") as XmlElement;
            if (xe != null)
                AppendJbdjfyToRec(xe, rec);
            //每单位费用
            xe = node.SelectSingleNode("Costs") as XmlElement;
            if (xe != null)
                AppendJbfyToRec(xe, rec);
            foreach (XmlNode xn in node.ChildNodes)
            {
                if (xn is XmlElement)
                {
                    switch (xn.Name)
                    {
                        case "Norm":
                            AppendDexmRec(xn as XmlElement, tbl, rec);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Norm row, a leaf of the bill tree. Besides the price and cost blocks, it loads its
        /// ResElements breakdown into its own Clmx list, with depths counted from 1 inside that
        /// list.
        /// </summary>
        private void AppendDexmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec)
        {
            uQdDeData rec = new uQdDeData();
            if (pRec != null)
                rec.Deep = pRec.Deep + 1;
            else
                rec.Deep = 1;
            rec.Deh = node.GetAttribute("Code");
            rec.Xmmc = node.GetAttribute("Name");
            rec.Dw = node.GetAttribute("Unit");
            rec.Dj = GetAttributeDouble(node, "Price");
            rec.Gcl = GetAttributeDouble(node, "Quantity");
            rec.Gcljss = node.GetAttribute("Quantity");
            rec.Hj = GetAttributeDouble(node, "Total");
            rec.Hssm = node.GetAttribute("Conversion");
            rec.Zy = node.GetAttribute("Specialty");
            rec.Gznr = node.GetAttribute("Content");
            // Stores ChargeID, the same attribute that FormatDjjsbXml stores in DjJsbId on the
            // charge table rows.
            rec.Djjsbid = node.GetAttribute("ChargeID");
            rec.Bz = node.GetAttribute("Remark");
            rec.Klb = node.GetAttribute("NormIdentity");
            rec.Qdtype = (int)_Qdtype.Qdtype_de;
            tbl.Add(rec);
            //单价费用
            XmlElement xe = node.SelectSingleNode("PriceCost") as XmlElement;
            if (xe != null)
                AppendJbdjfyToRec(xe, rec);
            //每单位费用
            xe = node.SelectSingleNode("Costs") as XmlElement;
            if (xe != null)
                AppendJbfyToRec(xe, rec);
            //人材机
            xe = node.SelectSingleNode("ResElements") as XmlElement;
            if (xe != null)
                AppendClmxToRec(xe, rec.Clmx, null);
        }

        /// <summary>
        /// Appends the ResElementItem children of node to list and recurses into each one. The
        /// result is a flat pre-order list in which Deep gives the nesting, for example item 1, its
        /// sub-item 2, next item 1. All levels go into the same list rather than into per-item
        /// child lists.
        /// </summary>
        private void AppendClmxToRec(XmlElement node, DataList list, uDeClData pRec)
        {
            XmlNodeList ns = node.SelectNodes("ResElementItem");
            foreach (XmlNode xn in ns)
            {
                XmlElement xe = xn as XmlElement;
                uDeClData newRec = new uDeClData();
                if (pRec != null)
                    newRec.Deep = pRec.Deep + 1;
                else
                    newRec.Deep = 1;
                newRec.Dm = xe.GetAttribute("ResID");
                // Quantity and Quantitys are two different attributes, stored in Xhl and Sl
                // respectively.
                newRec.Xhl = GetAttributeDouble(xe, "Quantity");
                newRec.Sl = GetAttributeDouble(xe, "Quantitys");
                // QtType, NoCost and LossRate are kept as raw strings in Ext1 to Ext3.
                newRec.Ext1 = xe.GetAttribute("QtType");
                newRec.Ext2 = xe.GetAttribute("NoCost");
                newRec.Ext3 = xe.GetAttribute("LossRate");
                newRec.Bz = xe.GetAttribute("Remark");
                // Conversion is stored as a dynamic ext named hssm instead of a typed field. Every
                // row gets this entry, and its value is an empty string when the attribute is
                // absent.
                string hssm = xe.GetAttribute("Conversion");
                uDynCellData dynext = new uDynCellData();
                dynext.Mc = "hssm";
                dynext.Value = hssm;
                newRec.Exts.Add(dynext);
                list.Add(newRec);

                // Recursion ends at an item with no ResElementItem children; the nested items
                // follow their parent directly in list.
                AppendClmxToRec(xe, list, newRec);
            }
        }

        /// <summary>
        /// Copies the PriceCost attributes into the unit-price fields of a list or Norm row. Each
        /// attribute that is missing gets whatever GetAttributeDouble returns for it, and every
        /// field is assigned on each call.
        /// </summary>
        private void AppendJbdjfyToRec(XmlElement node, uQdDeData rec)
        {
            //人工费
            rec.Rgf = GetAttributeDouble(node, "Labor");
            //材料费
            rec.Clf = GetAttributeDouble(node, "Material");
            //机械费
            rec.Jxf = GetAttributeDouble(node, "Machine");
            //人工基价费
            rec.Dergf = GetAttributeDouble(node, "BaseLabor");
            //材料基价费
            rec.Declf = GetAttributeDouble(node, "BaseMaterial");
            //机械基价费
            rec.Dejxf = GetAttributeDouble(node, "BaseMachine");
            //主材费
            rec.Zcf = GetAttributeDouble(node, "MainMaterial");
            //设备费
            rec.Sbf = GetAttributeDouble(node, "Equipment");
            //主材设备费
            rec.Zcsbf = GetAttributeDouble(node, "MainMaterialEquipment");
            //管理费
            rec.Glf = GetAttributeDouble(node, "Overhead");
            //管理费基价
            rec.Deglf = GetAttributeDouble(node, "BaseOverhead");
            //风险费
            rec.Fxf = GetAttributeDouble(node, "RiskRate");
            //措施费
            rec.Csf = GetAttributeDouble(node, "Preliminaries");
            //安全文明施工费
            rec.Aqwmsgf = GetAttributeDouble(node, "Safe");
            //安全文明施工费基价
            rec.Deaqwmsgf = GetAttributeDouble(node, "BaseSafe");
            //其他措施费
            rec.Qtcsf = GetAttributeDouble(node, "OtherPreliminaries");
            //其他措施费基价
            rec.Deqtcsf = GetAttributeDouble(node, "BaseOtherPreliminaries");
            //规费
            rec.Gf = GetAttributeDouble(node, "StatutoryFees");
            //规费基价
            rec.Degf = GetAttributeDouble(node, "BaseStatutoryFees");
            //税金
            rec.Sj = GetAttributeDouble(node, "Tax");
            //利润
            rec.Lr = GetAttributeDouble(node, "Profit");
            //利润基价
            rec.Delr = GetAttributeDouble(node, "BaseProfit");
            //暂估材料调价
            rec.Zgcldj = GetAttributeDouble(node, "Appraisal");
            //工日数量
            rec.Grsl = GetAttributeDouble(node, "LaborQuantity");
            //工日基价数量
            rec.Degrsl = GetAttributeDouble(node, "BaseLaborQuantity");
        }

        /// <summary>
        /// Copies a Costs element's attributes into the total fields ending in hj. It reads fewer
        /// attributes than the unit-price copier: none of the Base values and no base labor
        /// quantity.
        /// </summary>
        private void AppendJbfyToRec(XmlElement node, uQdDeData rec)
        {
            //人工费
            rec.Rghj = GetAttributeDouble(node, "Labor");
            //材料费
            rec.Clhj = GetAttributeDouble(node, "Material");
            //设备费
            rec.Sbhj = GetAttributeDouble(node, "Equipment");
            //主材费
            rec.Zchj = GetAttributeDouble(node, "MainMaterial");
            //主材设备费
            rec.Zcsbhj = GetAttributeDouble(node, "MainMaterialEquipment");
            //机械费
            rec.Jxhj = GetAttributeDouble(node, "Machine");
            //管理费
            rec.Glfhj = GetAttributeDouble(node, "Overhead");
            //风险费
            rec.Fxfhj = GetAttributeDouble(node, "RiskRate");
            //措施费
            rec.Csfhj = GetAttributeDouble(node, "Preliminaries");
            //安全文明施工费
            rec.Aqwmsgfhj = GetAttributeDouble(node, "Safe");
            //其他措施费
            rec.Qtcsfhj = GetAttributeDouble(node, "OtherPreliminaries");
            //规费
            rec.Gfhj = GetAttributeDouble(node, "StatutoryFees");
            //税金
            rec.Sjhj = GetAttributeDouble(node, "Tax");
            //利润
            rec.Lrhj = GetAttributeDouble(node, "Profit");
            //暂估材料调价
            rec.Zgclhj = GetAttributeDouble(node, "Appraisal");
            //工日数量
            rec.Grslhj = GetAttributeDouble(node, "LaborQuantity");
        }

        /// <summary>
        /// Unit-work fee summary FYB, recursive over SummaryItem. FormatFbfxqdXml searches the Fylb
        /// values taken from KindCode to fill the bill total. OrdCode goes to Xh here rather than
        /// to Bh.
        /// </summary>
        private void FormatDwgchzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "FYB";
            tbl.HeadName = "单位工程费用汇总";
            doc.Childs.Add(tbl);
            // Same null-then-assign pattern as the other fee tables, so the lambda can call itself
            // for nested SummaryItem elements.
            Action<XmlElement, uFyData> AppendDwgchzRec = null;
            AppendDwgchzRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("SummaryItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Xh = xe.GetAttribute("OrdCode");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Gssm = xe.GetAttribute("CalcBasis");
                    rec.Jss = xe.GetAttribute("Formula");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    rec.FyVar = xe.GetAttribute("CalcVariable");
                    rec.Fylb = xe.GetAttribute("KindCode");
                    tbl.Add(rec);
                    AppendDwgchzRec(xe, rec);
                }
            };
            AppendDwgchzRec(node, null);
        }

        /// <summary>
        /// Unit-level additional info. It always creates a new FJXX table on the unit doc, unlike
        /// the project-level reader, which reuses an existing table.
        /// </summary>
        private void FormatDwfjxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "FJXX";
            tbl.HeadName = "附加信息";
            doc.Childs.Add(tbl);
            Action<XmlElement, uPrjInfoData> AppendDwfjxxRec = null;
            AppendDwfjxxRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("AddiInfoItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uPrjInfoData rec = new uPrjInfoData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Bm = xe.GetAttribute("Code");
                    rec.Mc = xe.GetAttribute("Name");
                    rec.DValue = xe.GetAttribute("Value");
                    rec.Sm = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendDwfjxxRec(xe, rec);
                }
            };
            AppendDwfjxxRec(node, null);
        }

        /// <summary>
        /// Unit-level feature info, always a new GCTZ table, recursive over AttrInfoItem with Code,
        /// Name, Value and Remark.
        /// </summary>
        private void FormatDwgctzXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCTZ";
            tbl.HeadName = "工程特征信息";
            doc.Childs.Add(tbl);
            Action<XmlElement, uPrjInfoData> AppendDwgctzRec = null;
            AppendDwgctzRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("AttrInfoItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uPrjInfoData rec = new uPrjInfoData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Bm = xe.GetAttribute("Code");
                    rec.Mc = xe.GetAttribute("Name");
                    rec.DValue = xe.GetAttribute("Value");
                    rec.Sm = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendDwgctzRec(xe, rec);
                }
            };
            AppendDwgctzRec(node, null);
        }

        /// <summary>
        /// Charge program tables. Each Charges element becomes one Deep 1 row in the table, and its
        /// ChargeItem rows, nested to any depth, are stored in that row's Fymx list rather than in
        /// the table.
        /// </summary>
        private void FormatDjjsbXml(XmlElement node, uDataDoc doc)
        {
            uZhdjjsbDataTbl tbl = new uZhdjjsbDataTbl();
            tbl.TableName = "ZHDJJSB";
            tbl.HeadName = "子目单价计算程序表";
            doc.Childs.Add(tbl);
            // Only direct Charges children of ChargeTables are read.
            XmlNodeList ns = node.SelectNodes("Charges");
            foreach (XmlNode xn in ns)
            {
                XmlElement xe = xn as XmlElement;
                uZhdjjsbData rec = new uZhdjjsbData();
                rec.Deep = 1;
                rec.DjJsbId = xe.GetAttribute("ChargeID");
                rec.Mc = xe.GetAttribute("Name");
                rec.Bz = xe.GetAttribute("Remark");
                rec.Ext1 = xe.GetAttribute("CalcBasePrice");
                tbl.Add(rec);
                // Defined inside the loop, so it closes over the current rec and writes into that
                // row's Fymx.
                Action<XmlElement, uZhdjjsbFyData> AppendDjjsbfyRec = null;
                AppendDjjsbfyRec = (pnode, pRec) =>
                {
                    XmlNodeList bns = pnode.SelectNodes("ChargeItem");
                    foreach (XmlNode bxn in bns)
                    {
                        XmlElement bxe = bxn as XmlElement;
                        uZhdjjsbFyData brec = new uZhdjjsbFyData();
                        // Top-level ChargeItem rows start at Deep 1 even though their Charges row
                        // is also Deep 1, because depth is counted within Fymx.
                        if (pRec != null)
                            brec.Deep = pRec.Deep + 1;
                        else
                            brec.Deep = 1;
                        brec.FyVar = bxe.GetAttribute("CalcVariable");
                        brec.Mc = bxe.GetAttribute("Name");
                        brec.Gs = bxe.GetAttribute("Formula");
                        brec.Gssm = bxe.GetAttribute("CalcBasis");
                        brec.Fl = GetAttributeDouble(bxe, "Rate");
                        brec.Dj = GetAttributeDouble(bxe, "Price");
                        brec.Hj = GetAttributeDouble(bxe, "Total");
                        // Decimal is kept as text in Ext1 rather than parsed.
                        brec.Ext1 = bxe.GetAttribute("Decimal");
                        brec.Bz = bxe.GetAttribute("Remark");
                        brec.Fylb = bxe.GetAttribute("KindCode");
                        rec.Fymx.Add(brec);
                        AppendDjjsbfyRec(bxe, brec);
                    }
                };
                AppendDjjsbfyRec(xe, null);
            }
        }

        /// <summary>
        /// Decimal-place settings. Nine fixed attribute paths of the Decimal element are handed to
        /// the base helper one by one, and this call order is the order in which the helper sees
        /// them.
        /// </summary>
        private void FormatXswsXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "XSWS";
            tbl.HeadName = "小数位数";
            doc.Childs.Add(tbl);
            // The @ prefix makes each path select an attribute of node rather than a child
            // element.
            AppendGcxxRecByXpath(node, "@ResourcePrice", tbl);
            AppendGcxxRecByXpath(node, "@ConcretePrice", tbl);
            AppendGcxxRecByXpath(node, "@ResourceQuantity", tbl);
            AppendGcxxRecByXpath(node, "@NormPrice", tbl);
            AppendGcxxRecByXpath(node, "@NormWastage", tbl);
            AppendGcxxRecByXpath(node, "@NormCompositive", tbl);
            AppendGcxxRecByXpath(node, "@Quantity", tbl);
            AppendGcxxRecByXpath(node, "@ListCompositive", tbl);
            AppendGcxxRecByXpath(node, "@Appraisals", tbl);
        }

        /// <summary>
        /// Sectional-work cost summary GCHZB. It passes the same 21 attribute paths as the
        /// project-level FormatGcfyhzXml to the base helper, in the same order.
        /// </summary>
        private void FormatDxGchzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "工程费用汇总";
            doc.Childs.Add(tbl);
            // Each call handles one attribute path of the ProjectCosts element; no child elements
            // are read.
            AppendGchzRecByXpath(node, "@Bill", tbl);
            AppendGchzRecByXpath(node, "@Preliminaries", tbl);
            AppendGchzRecByXpath(node, "@Safe", tbl);
            AppendGchzRecByXpath(node, "@OtherPreliminaries", tbl);
            AppendGchzRecByXpath(node, "@Other", tbl);
            AppendGchzRecByXpath(node, "@ProvisionalSums", tbl);
            AppendGchzRecByXpath(node, "@Appraisal", tbl);
            AppendGchzRecByXpath(node, "@MaterialAppraisals", tbl);
            AppendGchzRecByXpath(node, "@SpecialtyAppraisals", tbl);
            AppendGchzRecByXpath(node, "@DayWorks", tbl);
            AppendGchzRecByXpath(node, "@Service", tbl);
            AppendGchzRecByXpath(node, "@StatutoryFees", tbl);
            AppendGchzRecByXpath(node, "@Tax", tbl);
            AppendGchzRecByXpath(node, "@Labor", tbl);
            AppendGchzRecByXpath(node, "@Material", tbl);
            AppendGchzRecByXpath(node, "@MainMaterial", tbl);
            AppendGchzRecByXpath(node, "@Equipment", tbl);
            AppendGchzRecByXpath(node, "@Machine", tbl);
            AppendGchzRecByXpath(node, "@Overhead", tbl);
            AppendGchzRecByXpath(node, "@RiskRate", tbl);
            AppendGchzRecByXpath(node, "@Profit", tbl);
        }

        /// <summary>
        /// Equipment summary. The EquipmentCostSum element itself becomes a Deep 1 heading row, its
        /// EquipmentCostItem children Deep 2 rows, and each item's Charges/ChargeItem rows Deep 3
        /// and below, all in one flat table.
        /// </summary>
        private void FormatSbgzfhzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "SBJGQJGZFHZ";
            tbl.HeadName = "设备及工器具购置费汇总";
            doc.Childs.Add(tbl);
            // The heading row is added before its items, so the table is in pre-order.
            uFyData rec = new uFyData();
            rec.Deep = 1;
            rec.Bh = node.GetAttribute("Code");
            rec.Name = node.GetAttribute("Name");
            rec.Je = GetAttributeDouble(node, "Total");
            rec.Bz = node.GetAttribute("Remark");
            tbl.Add(rec);
            AppendSbgzfhzRec(node, tbl, rec);
        }

        /// <summary>
        /// Reads only direct EquipmentCostItem children and does not recurse into items nested in
        /// items; charges are the only deeper level.
        /// </summary>
        private void AppendSbgzfhzRec(XmlElement node, uFyDataTbl tbl, uFyData pRec)
        {
            XmlNodeList ns = node.SelectNodes("EquipmentCostItem");
            foreach (XmlNode xn in ns)
            {
                XmlElement xe = xn as XmlElement;
                uFyData rec = new uFyData();
                if (pRec != null)
                    rec.Deep = pRec.Deep + 1;
                else
                    rec.Deep = 1;
                rec.Bh = xe.GetAttribute("Code");
                rec.Name = xe.GetAttribute("Name");
                rec.FyVar = xe.GetAttribute("CalcVariable");
                rec.Dw = xe.GetAttribute("Unit");
                rec.Ext1 = xe.GetAttribute("Specification");
                rec.Gcl = GetAttributeDouble(xe, "Quantity");
                rec.Dj = GetAttributeDouble(xe, "Price");
                rec.Je = GetAttributeDouble(xe, "Total");
                rec.Ext2 = xe.GetAttribute("Kind");
                rec.Bz = xe.GetAttribute("Remark");
                tbl.Add(rec);
                // Only the first Charges child of an item is read. Its ChargeItem rows follow the
                // item in the table, before the next item.
                var charge = xe.SelectSingleNode("Charges");
                if (charge != null)
                {
                    AppendSbgzfChargeRec(charge as XmlElement, tbl, rec);
                }

            }
        }

        /// <summary>
        /// Recursive over ChargeItem, with each nested ChargeItem one level deeper than its parent
        /// row. The recursion ends where an item has no ChargeItem children.
        /// </summary>
        private void AppendSbgzfChargeRec(XmlElement node, uFyDataTbl tbl, uFyData pRec)
        {
            XmlNodeList ns = node.SelectNodes("ChargeItem");
            foreach (XmlNode xn in ns)
            {
                XmlElement xe =  xn as XmlElement;
                uFyData rec = new uFyData();
                if (pRec != null)
                    rec.Deep = pRec.Deep + 1;
                else
                    rec.Deep = 1;
                rec.Bh = xe.GetAttribute("Code");
                rec.Name = xe.GetAttribute("Name");
                rec.Gssm = xe.GetAttribute("CalcBasis");
                rec.Jss = xe.GetAttribute("Formula");
                rec.Dj = GetAttributeDouble(xe, "Price");
                rec.Fl = GetAttributeDouble(xe, "Rate");
                rec.Je = GetAttributeDouble(xe, "Total");
                rec.Bz = xe.GetAttribute("Remark");
                tbl.Add(rec);
                AppendSbgzfChargeRec(xe, tbl, rec);
            }
        }

        /// <summary>
        /// Project-level cost summary GCHZB on the project doc, using the same 21 attribute paths
        /// as the sectional-work version.
        /// </summary>
        private void FormatGcfyhzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "工程费用汇总";
            doc.Childs.Add(tbl);
            AppendGchzRecByXpath(node, "@Bill", tbl);
            AppendGchzRecByXpath(node, "@Preliminaries", tbl);
            AppendGchzRecByXpath(node, "@Safe", tbl);
            AppendGchzRecByXpath(node, "@OtherPreliminaries", tbl);
            AppendGchzRecByXpath(node, "@Other", tbl);
            AppendGchzRecByXpath(node, "@ProvisionalSums", tbl);
            AppendGchzRecByXpath(node, "@Appraisal", tbl);
            AppendGchzRecByXpath(node, "@MaterialAppraisals", tbl);
            AppendGchzRecByXpath(node, "@SpecialtyAppraisals", tbl);
            AppendGchzRecByXpath(node, "@DayWorks", tbl);
            AppendGchzRecByXpath(node, "@Service", tbl);
            AppendGchzRecByXpath(node, "@StatutoryFees", tbl);
            AppendGchzRecByXpath(node, "@Tax", tbl);
            AppendGchzRecByXpath(node, "@Labor", tbl);
            AppendGchzRecByXpath(node, "@Material", tbl);
            AppendGchzRecByXpath(node, "@MainMaterial", tbl);
            AppendGchzRecByXpath(node, "@Equipment", tbl);
            AppendGchzRecByXpath(node, "@Machine", tbl);
            AppendGchzRecByXpath(node, "@Overhead", tbl);
            AppendGchzRecByXpath(node, "@RiskRate", tbl);
            AppendGchzRecByXpath(node, "@Profit", tbl);
        }

        /// <summary>
        /// Bid-evaluation materials as a flat list of SpecifyMaterialItem rows. Code is written to
        /// both Zbbm and Dm. The sequence number comes from an attribute whose non-ASCII name is
        /// matched as it stands.
        /// </summary>
        private void FormatPsclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "PSCLSBHZB";
            tbl.HeadName = "评标主要材料";
            doc.Childs.Add(tbl);
            XmlNodeList ns = node.SelectNodes("SpecifyMaterialItem");
            foreach (XmlNode xn in ns)
            {
                XmlElement xe = xn as XmlElement;
                uClData rec = new uClData();
                rec.Xh = xe.GetAttribute("序号");
                rec.Zbbm = xe.GetAttribute("Code");
                rec.Dm = xe.GetAttribute("Code");
                rec.ClId = xe.GetAttribute("ResID");
                rec.Mc = xe.GetAttribute("Name");
                rec.Gg = xe.GetAttribute("Model");
                rec.Dw = xe.GetAttribute("Unit");
                rec.Ysj = GetAttributeDouble(xe, "Price");
                rec.Qrdj = GetAttributeDouble(xe, "ResClassValue");
                rec.Sl = GetAttributeDouble(xe, "Quantity");
                rec.Hj = GetAttributeDouble(xe, "Total");
                rec.Fxxs = GetAttributeDouble(xe, "ProviderRate");
                rec.Dej = GetAttributeDouble(xe, "ProviderBase");
                rec.Ext1 = xe.GetAttribute("Delivery");
                rec.Ext2 = xe.GetAttribute("DeliPlace");
                rec.Cd = xe.GetAttribute("ProducingArea");
                rec.Cj = xe.GetAttribute("Supplier");
                rec.Pp = xe.GetAttribute("Brand");
                rec.Zldj = xe.GetAttribute("Character");
                rec.Bz = xe.GetAttribute("Remark");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// Reserve and finance cost summary. The SpecifyCostSum element itself becomes the Deep 1
        /// heading row, and its items recurse with that row as parent. Top-level
        /// SpecifyCostCostItem rows are therefore Deep 2 and their children Deep 3.
        /// </summary>
        private void FormatYbfyhzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "YBFJCFHZ";
            tbl.HeadName = "预备费及财务费用汇总";
            doc.Childs.Add(tbl);
            // The heading row is passed as the first parent below, which is why items start one
            // level under it instead of at 1.
            uFyData pRec = new uFyData();
            pRec.Deep = 1;
            pRec.Bh = node.GetAttribute("Code");
            pRec.Name = node.GetAttribute("Name");
            pRec.Je = GetAttributeDouble(node, "Total");
            pRec.Bz = node.GetAttribute("Remark");
            tbl.Add(pRec);
            Action<XmlElement, uFyData> AppendYbfyhzRec = null;
            AppendYbfyhzRec = (pnode, prc) =>
            {
                XmlNodeList ns = pnode.SelectNodes("SpecifyCostCostItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (prc != null)
                        rec.Deep = prc.Deep + 1;
                    else
                        rec.Deep = 1;
                    // Number, not Code, fills Bh here; Code goes to Ext2 and Kind to Fylb.
                    rec.Bh = xe.GetAttribute("Number");
                    rec.FyVar = xe.GetAttribute("CalcVariable");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("CalcBasis");
                    rec.Jss = xe.GetAttribute("Formula");
                    rec.Dj = GetAttributeDouble(xe, "Price");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Ext2 = xe.GetAttribute("Code");
                    rec.Fylb = xe.GetAttribute("Kind");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendYbfyhzRec(xe, rec);
                }
            };
            AppendYbfyhzRec(node, pRec);
        }

        /// <summary>
        /// Construction other-cost summary, with the same heading-row scheme as the reserve
        /// summary: the OtherCostSums element at Deep 1 and OtherCostItem rows from Deep 2, with
        /// Number in Bh.
        /// </summary>
        private void FormatQtfyhzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTFYHZ";
            tbl.HeadName = "工程建设其他费用汇总";
            doc.Childs.Add(tbl);
            uFyData pRec = new uFyData();
            pRec.Deep = 1;
            pRec.Bh = node.GetAttribute("Code");
            pRec.Name = node.GetAttribute("Name");
            pRec.Je = GetAttributeDouble(node, "Total");
            pRec.Bz = node.GetAttribute("Remark");
            tbl.Add(pRec);
            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, prc) =>
            {
                XmlNodeList ns = pnode.SelectNodes("OtherCostItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uFyData rec = new uFyData();
                    if (prc != null)
                        rec.Deep = prc.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Bh = xe.GetAttribute("Number");
                    rec.FyVar = xe.GetAttribute("CalcVariable");
                    rec.Name = xe.GetAttribute("Name");
                    rec.Dw = xe.GetAttribute("Unit");
                    rec.Gcl = GetAttributeDouble(xe, "Quantity");
                    rec.Gssm = xe.GetAttribute("CalcBasis");
                    rec.Jss = xe.GetAttribute("Formula");
                    rec.Dj = GetAttributeDouble(xe, "Price");
                    rec.Fl = GetAttributeDouble(xe, "Rate");
                    rec.Je = GetAttributeDouble(xe, "Total");
                    rec.Bz = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendQtfyhzRec(xe, rec);
                }
            };
            AppendQtfyhzRec(node, pRec);
        }

        /// <summary>
        /// Project cost summary. There is no heading row, so top-level CostItem rows are Deep 1,
        /// and only Code, Name, Total and Remark are kept.
        /// </summary>
        private void FormatXmfyhzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "XMFYHZ";
            tbl.HeadName = "项目费用汇总";
            doc.Childs.Add(tbl);
            // Declared before assignment so the lambda can recurse into nested CostItem elements.
            Action<XmlElement, uFyData> AppendXmfyhzRec = null;
            AppendXmfyhzRec = (pnode, pRec) =>
                {
                    XmlNodeList ns = pnode.SelectNodes("CostItem");
                    foreach (XmlNode xn in ns)
                    {
                        XmlElement xe = xn as XmlElement;
                        uFyData rec = new uFyData();
                        if (pRec != null)
                            rec.Deep = pRec.Deep + 1;
                        else
                            rec.Deep = 1;
                        rec.Bh = xe.GetAttribute("Code");
                        rec.Name = xe.GetAttribute("Name");
                        rec.Je = GetAttributeDouble(xe, "Total");
                        rec.Bz = xe.GetAttribute("Remark");
                        tbl.Add(rec);
                        AppendXmfyhzRec(xe, rec);
                    }
                };
            AppendXmfyhzRec(node, null);
        }

        /// <summary>
        /// Project info rows go into XMXX. The table is reused when FormatZtbxxXml already created
        /// it on this doc, so the tender rows come before these rows in the table.
        /// </summary>
        private void FormatXmxxXml(XmlElement node, uDataDoc doc)
        {
            // TableByName plus the as cast gives null when no XMXX table of this type exists yet,
            // which triggers creation.
            uPrjInfoTbl tbl = (doc.TableByName("XMXX")) as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "XMXX";
                tbl.HeadName = "项目信息";
                doc.Childs.Add(tbl);
            }
            AppendGcxxRecByXpath(node, "@Designer", tbl);
            AppendGcxxRecByXpath(node, "@Contractor", tbl);
            AppendGcxxRecByXpath(node, "@Name", tbl);
            AppendGcxxRecByXpath(node, "@Producer", tbl);
            AppendGcxxRecByXpath(node, "@ProducerCertNo", tbl);
            AppendGcxxRecByXpath(node, "@CompileDate", tbl);
            AppendGcxxRecByXpath(node, "@Estimator", tbl);
            AppendGcxxRecByXpath(node, "@EstimatorCertNo", tbl);
            AppendGcxxRecByXpath(node, "@ExamineDate", tbl);
            AppendGcxxRecByXpath(node, "@Approver", tbl);
            AppendGcxxRecByXpath(node, "@ApproverCertNo", tbl);
            AppendGcxxRecByXpath(node, "@ApproverDate", tbl);
            AppendGcxxRecByXpath(node, "@Total", tbl);
        }

        /// <summary>
        /// Project-level additional info. The FJXX table is reused if present and otherwise
        /// created, then filled recursively from AddiInfoItem elements.
        /// </summary>
        private void FormatFjxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = (doc.TableByName("FJXX")) as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "FJXX";
                tbl.HeadName = "附加信息";
                doc.Childs.Add(tbl);
            }
            Action<XmlElement, uPrjInfoData> AppendFjxxRec = null;
            AppendFjxxRec = (pnode, pRec) =>
                {
                    XmlNodeList ns = pnode.SelectNodes("AddiInfoItem");
                    foreach (XmlNode xn in ns)
                    {
                        XmlElement xe = xn as XmlElement;
                        uPrjInfoData rec = new uPrjInfoData();
                        if (pRec != null)
                            rec.Deep = pRec.Deep + 1;
                        else
                            rec.Deep = 1;
                        rec.Bm = xe.GetAttribute("Code");
                        rec.Mc = xe.GetAttribute("Name");
                        rec.DValue = xe.GetAttribute("Value");
                        rec.Sm = xe.GetAttribute("Remark");
                        tbl.Add(rec);
                        AppendFjxxRec(xe, rec);
                    }
                };
            AppendFjxxRec(node, null);
        }

        /// <summary>
        /// Project-level feature info. The GCTZ table is reused if present and otherwise created,
        /// then filled recursively from AttrInfoItem elements.
        /// </summary>
        private void FormatGctzxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = (doc.TableByName("GCTZ")) as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "GCTZ";
                tbl.HeadName = "工程特征信息";
                doc.Childs.Add(tbl);
            }
            Action<XmlElement, uPrjInfoData> AppendGctzxxRec = null;
            AppendGctzxxRec = (pnode, pRec) =>
            {
                XmlNodeList ns = pnode.SelectNodes("AttrInfoItem");
                foreach (XmlNode xn in ns)
                {
                    XmlElement xe = xn as XmlElement;
                    uPrjInfoData rec = new uPrjInfoData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + 1;
                    else
                        rec.Deep = 1;
                    rec.Bm = xe.GetAttribute("Code");
                    rec.Mc = xe.GetAttribute("Name");
                    rec.DValue = xe.GetAttribute("Value");
                    rec.Sm = xe.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendGctzxxRec(xe, rec);
                }
            };
            AppendGctzxxRec(node, null);
        }

        /// <summary>
        /// Tender info. Each of the four party elements that exists yields a heading row for the
        /// element itself, followed by rows for its listed attributes, with the returned heading
        /// passed as their parent. Parties absent from the XML add nothing.
        /// </summary>
        private void FormatZtbxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = (doc.TableByName("XMXX")) as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "XMXX";
                tbl.HeadName = "项目信息";
                doc.Childs.Add(tbl);
            }
            XmlNode p = node.SelectSingleNode("TendereeInfo");
            if (p != null)
            {
                // Called on the parent node with the element name as the path, so the heading row
                // stands for TendereeInfo itself. The following calls run on p, so their @ paths
                // select its attributes.
                var rec = AppendGcxxRecByXpath(node, "TendereeInfo", tbl);
                AppendGcxxRecByXpath(p as XmlElement, "@Tenderee", tbl, rec);
                AppendGcxxRecByXpath(p as XmlElement, "@Authorizer", tbl, rec);
                AppendGcxxRecByXpath(p as XmlElement, "@DayLimit", tbl, rec);
            }
            p = node.SelectSingleNode("ProxyInfo");
            if (p != null)
            {
                var rec = AppendGcxxRecByXpath(node, "ProxyInfo", tbl);
                AppendGcxxRecByXpath(p as XmlElement, "@Proxy", tbl, rec);
                AppendGcxxRecByXpath(p as XmlElement, "@CertNo", tbl, rec);
                AppendGcxxRecByXpath(p as XmlElement, "@Authorizer", tbl, rec);
            }

            p = node.SelectSingleNode("ConsultantInfo");
            if (p != null)
            {
                var rec = AppendGcxxRecByXpath(node, "ConsultantInfo", tbl);
                AppendGcxxRecByXpath(p as XmlElement, "@Consultant", tbl, rec);
                AppendGcxxRecByXpath(p as XmlElement, "@CertNo", tbl, rec);
                AppendGcxxRecByXpath(p as XmlElement, "@Authorizer", tbl, rec);
            }

            p = node.SelectSingleNode("TendererInfo");
            if (p != null)
            {
                var rec = AppendGcxxRecByXpath(node, "TendererInfo", tbl);
                AppendGcxxRecByXpath(p as XmlElement, "@TendererName", tbl, rec);
                AppendGcxxRecByXpath(p as XmlElement, "@Authorizer", tbl, rec);
                AppendGcxxRecByXpath(p as XmlElement, "@DayLimit", tbl, rec);
            }
        }

        /// <summary>
        /// System info. ID1 and ID2 go through the Base64-decoding variant, while MakeDate goes
        /// through the plain helper.
        /// </summary>
        private void FormatXtxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = (doc.TableByName("XTXX")) as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "XTXX";
                tbl.HeadName = "系统信息";
                doc.Childs.Add(tbl);
            }
            AppendGcxxRecByXpathEx(node, "@ID1", tbl);
            AppendGcxxRecByXpathEx(node, "@ID2", tbl);
            AppendGcxxRecByXpath(node, "@MakeDate", tbl);
        }

        /// <summary>
        /// Returns null and adds nothing when xpath selects no node. Otherwise it adds a row named
        /// after the selected node at the parent's Deep plus one and returns it. Only attribute
        /// values are stored, decoded from Base64 as UTF-8; for an element match, DValue is left
        /// unset.
        /// </summary>
        private uPrjInfoData AppendGcxxRecByXpathEx(XmlElement node, string xpath, DataList list, uPrjInfoData pRec=null)
        {
            uPrjInfoData rec = null;
            XmlNode p = node.SelectSingleNode(xpath);
            if (p != null)
            {
                rec = new uPrjInfoData();
                if (pRec != null)
                    rec.Deep = pRec.Deep + 1;
                else
                    rec.Deep = 1;
                // For an attribute, p.Name is the name without the @, so the path @ID1 gives the
                // row name ID1.
                rec.Mc = p.Name;
                if(p is XmlAttribute)
                    rec.DValue = DecodeBase64(Encoding.UTF8,p.Value);
                list.Add(rec);
            }
            return rec;
        }

        /// <summary>
        /// Decodes Base64 text with the given encoding and returns the input unchanged when
        /// decoding fails. For example, with UTF-8, YWJj decodes to abc, while abc (three
        /// characters, not a whole Base64 block) throws FormatException inside and comes back as
        /// abc.
        /// </summary>
        public static string DecodeBase64(System.Text.Encoding encode, string result)
        {
            string decode = "";
            // The bare catch takes every exception, including ArgumentNullException for null input
            // and a null encode, so null input comes back as null and the method does not throw.
            // Bytes that are invalid in Encoding.UTF8 do not throw; they decode to replacement
            // characters, so only malformed Base64 or null arguments reach the fallback.
            try
            {
                byte[] bytes = Convert.FromBase64String(result);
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
