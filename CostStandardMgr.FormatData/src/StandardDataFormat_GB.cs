/*
 * Reads a construction cost XML file and turns the first ConstructionProject element it finds into
 * a uSjDataDoc that holds a list of uDataDoc entries, each with named tables of rows.
 * FormatStandardFile loads the file, creates the result and stores it in the shared _sjDoc field,
 * then calls FormatMainXml. FormatMainXml builds the top-level doc and calls one builder per
 * optional child section in a fixed order. SectionalWorks elements recurse through FormatDxgcXml,
 * and UnitWorks elements go through FormatDwgcXml and FormatDwgcDataXml; each adds a doc whose
 * Deep is its parent's Deep plus Consts.IntOne. Most builders copy attributes into record fields
 * and use self-calling lambdas to flatten nested Group and Item elements into one table in
 * document order. Some builders read tables that earlier calls filled, so the call order in the
 * dispatching methods matters.
 */
using System;
using System.Linq;
using System.Text;
using PengeSoft.Data;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Security.Cryptography;
using System.Xml.Xsl;
using System.Xml;
using System.Xml.XPath;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// Every method here is private except the public override FormatStandardFile and the public
    /// static DecodeBase64. Results are written into the uSjDataDoc passed down from
    /// FormatStandardFile, into _sjDoc, and into tables found or created on each uDataDoc.
    /// </summary>
    class StandardDataFormat_GB : StandardDataFormatBase
    {
        /// <summary>
        /// Returns null when fn does not exist or the loaded XML has no ConstructionProject
        /// element. Otherwise it returns a filled uSjDataDoc. XmlDocument.Load throws on unreadable
        /// or malformed XML, and nothing here catches that, so the exception reaches the caller.
        /// option goes to InitOption before any parsing, so whatever InitOption sets is in place
        /// before any helper reads it.
        /// </summary>
        public override uSjDataDoc FormatStandardFile(string fn, int option)
        {
            InitOption(option);

            uSjDataDoc rtnValue = null;
            // A missing file is not an error here; the method falls through and returns null.
            if (File.Exists(fn))
            {
                // The value GetMD5HashFromFile returns for fn becomes PrjID. It is read before the
                // XML is parsed, so it is computed even when the file then turns out to hold no
                // ConstructionProject element.
                string fileMD5 = GetMD5HashFromFile(fn);
                var xmldoc = new System.Xml.XmlDocument();
                // With XmlResolver set to null, XmlDocument.Load does not fetch external DTDs or
                // entities that the file refers to. It must be set before Load to have any effect.
                xmldoc.XmlResolver = null;
                xmldoc.Load(fn);
                // The "//" path searches the whole document. The first ConstructionProject element
                // at any depth is used, not only a root element, and any later ones are ignored.
                var xmNode = xmldoc.SelectSingleNode("//ConstructionProject");
                if (xmNode != null)
                {
                    rtnValue = new uSjDataDoc();
                    rtnValue.PrjID = fileMD5;
                    rtnValue.AreaCode = "";
                    // _sjDoc must be set before FormatMainXml runs, because FormatGgyjsxxXml
                    // writes the compile date into _sjDoc.Bzsj rather than into the doc it is
                    // given.
                    _sjDoc = rtnValue;
                    FormatMainXml((XmlElement)xmNode, rtnValue);
                    // ReformParent runs once, after every doc and table has been added, so it sees
                    // the finished structure.
                    rtnValue.ReformParent();
                }
            }

            return rtnValue;
        }

        /// <summary>
        /// Builds the top-level doc (GcTag ZGC, Deep 1) from the ConstructionProject element and
        /// copies its attributes into sjDoc fields. It then sends each known child section to its
        /// builder. Each section is optional: SelectSingleNode returns null for an absent path, and
        /// that builder is skipped. Most builders append a new table to doc.Childs, so the order of
        /// the calls below sets the order of the tables.
        /// </summary>
        private void FormatMainXml(XmlElement xmNode, uSjDataDoc sjDoc)
        {
            var doc = new uDataDoc();
            doc.DocName = xmNode.GetAttribute("Name");
            doc.Deep = 1;
            doc.GcTag = "ZGC";
            // doc is added to sjDoc before any table is built. The SectionalWorks docs are added
            // later by FormatDxgcXml, so the top-level doc comes first in sjDoc.
            sjDoc.Add(doc);
            sjDoc.Xmbm = xmNode.GetAttribute("Number");//ConstructionProjectNumber
            sjDoc.XmName = xmNode.GetAttribute("Name");//ConstructionProjectName
            sjDoc.Sjlx = xmNode.GetAttribute("FileKind");//FileKind
            sjDoc.Zjlx = xmNode.GetAttribute("ValuationMethod");//ValuationMethod
            sjDoc.Jsfs = xmNode.GetAttribute("TaxModel");//TaxModel
            sjDoc.Bzmc = xmNode.GetAttribute("StandardName");//StandardName
            sjDoc.BzVer = xmNode.GetAttribute("StandardNumber");//StandardNumber
            // Scale is the only attribute here that is read through GetAttributeDouble. The others
            // are copied as raw attribute strings.
            sjDoc.Gcgmsj = GetAttributeDouble(xmNode, "Scale");//Scale
            sjDoc.Gmdw = xmNode.GetAttribute("ScaleUnit");//ScaleUnit
            sjDoc.Bzsm = xmNode.GetAttribute("Explains");//Explains
            // MaterialPriceDate has no field of its own on sjDoc, so it is kept as a name/value
            // cell in sjDoc.Exts.
            var extRec = new uDynCellData();
            extRec.Mc = "MaterialPriceDate";
            extRec.Value = xmNode.GetAttribute("MaterialPriceDate");
            sjDoc.Exts.Add(extRec);

            // Unlike the sections below, ZGCXX is built unconditionally, because it reads the
            // attributes of the ConstructionProject element itself rather than a child.
            FormatZgcxxXml(xmNode, doc);
            XmlElement xmlNodeTemp;
            // The same local is reused for every section lookup. Each lookup replaces the previous
            // value before it is tested.
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("SystemInfo");
            if (xmlNodeTemp != null)
                FormatXtxxXml(xmlNodeTemp, doc);
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionInfo/Option");
            if (xmlNodeTemp != null)
                FormatFyjdXml(xmlNodeTemp, doc);
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionInfo/ProjectInfo");
            if (xmlNodeTemp != null)
                FormatGgyjsxxXml(xmlNodeTemp, doc);
            // TendererInfo and BidderInfo both go through FormatZtbxxXml. That method reuses the
            // ZTBXX table when it already exists, so both land in one table, with the tenderer
            // rows first.
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionInfo/TendererInfo");
            if (xmlNodeTemp != null)
                FormatZtbxxXml(xmlNodeTemp, doc);
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionInfo/BidderInfo");
            if (xmlNodeTemp != null)
                FormatZtbxxXml(xmlNodeTemp, doc);
            // FormatGctzxxXml and FormatFjxxXml are also called per unit works in
            // FormatDwgcDataXml. Each call works on its own doc's tables.
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionInfo/AttrInfo");
            if (xmlNodeTemp != null)
                FormatGctzxxXml(xmlNodeTemp, doc);
            //补充信息
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionInfo/AddiInfo");
            if (xmlNodeTemp != null)
                FormatFjxxXml(xmlNodeTemp, doc);
            //工程费用汇总
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("SummaryOfCost");
            if (xmlNodeTemp != null)
                FormatGchzXml(xmlNodeTemp, doc);
            //工程费用表
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionSummary/ConstructionCost");
            if (xmlNodeTemp != null)
                FormatGcfyXml(xmlNodeTemp, doc);
            //工程基他费表
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionSummary/OtherInvestmentOfConstructionProject");
            if (xmlNodeTemp != null)
                FormatQtfyhzXml(xmlNodeTemp, doc);
            //预备费表
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionSummary/ContingencyFee");
            if (xmlNodeTemp != null)
                FormatYbfyhzXml(xmlNodeTemp, doc);
            //建设期利息表
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionSummary/InterestDuringConstructionPeriod");
            if (xmlNodeTemp != null)
                FormatJsqlxXml(xmlNodeTemp, doc);
            //流动资金表
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionSummary/InitialWorkingCapital");
            if (xmlNodeTemp != null)
                FormatLdzjXml(xmlNodeTemp, doc);
            //固定资产投资节省表
            xmlNodeTemp = (XmlElement)xmNode.SelectSingleNode("ConstructionSummary/RegulationTaxOfFixedAssetsInvestment");
            if (xmlNodeTemp != null)
                FormatGdzctztjsXml(xmlNodeTemp, doc);
            //独立工程
            // Every SectionalWorks under this path is passed in turn. Its nested
            // SectionalWorks and UnitWorks are reached through the recursion in FormatDxgcXml.
            foreach (XmlNode dxNode in xmNode.SelectNodes("ConstructionSummary/ConstructionCost/ProjectInstallationWorkCost/SectionalWorks"))
                FormatDxgcXml((XmlElement)dxNode, sjDoc, doc);
        }

        /// <summary>
        /// Always creates a fresh ZGCXX table rather than looking one up by name. It records the
        /// root element's attributes in the order listed, and that order becomes the row order. How
        /// a missing attribute is recorded is decided by AppendGcxxRecByXpath in the base class.
        /// </summary>
        private void FormatZgcxxXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uPrjInfoTbl();
            tbl.HeadName = "工程信息";
            tbl.TableName = "ZGCXX";
            doc.Childs.Add(tbl);
            //衬头工程信息
            AppendGcxxRecByXpath(node, "@Number", tbl);
            AppendGcxxRecByXpath(node, "@Name", tbl);
            AppendGcxxRecByXpath(node, "@FileKind", tbl);
            AppendGcxxRecByXpath(node, "@ValuationMethod", tbl);
            AppendGcxxRecByXpath(node, "@TaxModel", tbl);
            AppendGcxxRecByXpath(node, "@StandardName", tbl);
            AppendGcxxRecByXpath(node, "@StandardNumber", tbl);
            AppendGcxxRecByXpath(node, "@Scale", tbl);
            AppendGcxxRecByXpath(node, "@ScaleUnit", tbl);
            AppendGcxxRecByXpath(node, "@MaterialPriceDate", tbl);
        }
        /// <summary>
        /// Reuses an XTXX table when the doc already has one, so a second call would append to the
        /// same table. ID1 and ID2 go through AppendGcxxRecByXpathEx, which Base64-decodes
        /// attribute values. MakeDate goes through the base helper unchanged.
        /// </summary>
        private void FormatXtxxXml(XmlElement node, uDataDoc doc)
        {
            var tbl = doc.TableByName("XTXX") as uPrjInfoTbl;
            if(tbl == null)
            {
              tbl = new uPrjInfoTbl();
              tbl.TableName = "XTXX";
              tbl.HeadName = "XTXX";
              doc.Childs.Add(tbl);
            } 
            // pRec stays null, so the rows that AppendGcxxRecByXpathEx creates get Deep
            // Consts.IntOne.
            uPrjInfoData pRec = null;
            AppendGcxxRecByXpathEx(node, "@ID1", tbl, pRec);
            AppendGcxxRecByXpathEx(node, "@ID2", tbl, pRec);
            AppendGcxxRecByXpath(node, "@MakeDate", tbl, pRec);
        }

        /// <summary>
        /// Reads the four listed attributes of ConstructionInfo/Option into a new FYJD table, one
        /// row per attribute, through the base helper.
        /// </summary>
        private void FormatFyjdXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uPrjInfoTbl();
            tbl.TableName = "FYJD";
            tbl.HeadName = "费用精度";
            doc.Childs.Add(tbl);
            //衬头工程信息
            AppendGcxxRecByXpath(node, "@ResourcePrice", tbl);
            AppendGcxxRecByXpath(node, "@QuantityPrecision", tbl);
            AppendGcxxRecByXpath(node, "@CostPrecision", tbl);
            AppendGcxxRecByXpath(node, "@RatePrecision", tbl);
        }

        /// <summary>
        /// Adds a fresh GSXX table with one row per listed attribute. It also parses CompileDate
        /// into _sjDoc.Bzsj, which is why FormatStandardFile assigns _sjDoc before formatting
        /// starts.
        /// </summary>
        private void FormatGgyjsxxXml(XmlElement node, uDataDoc doc)
        {
            //估算信息
            var tbl = new uPrjInfoTbl();
            tbl.TableName = "GSXX";
            tbl.HeadName = "估(概、预、结)算信息";//Gng
            doc.Childs.Add(tbl);
            AppendGcxxRecByXpath(node, "@Designer", tbl);
            AppendGcxxRecByXpath(node, "@Contractor", tbl);
            AppendGcxxRecByXpath(node, "@CompileCompany", tbl);
            AppendGcxxRecByXpath(node, "@Authorizer", tbl);
            AppendGcxxRecByXpath(node, "@Compiler", tbl);
            AppendGcxxRecByXpath(node, "@CompilerCertNo", tbl);
            AppendGcxxRecByXpath(node, "@CompileDate", tbl);
            AppendGcxxRecByXpath(node, "@Examiner", tbl);
            AppendGcxxRecByXpath(node, "@ExaminerCertNo", tbl);
            AppendGcxxRecByXpath(node, "@ExamineDate", tbl);
            AppendGcxxRecByXpath(node, "@Approver", tbl);
            AppendGcxxRecByXpath(node, "@ApproverCertNo", tbl);
            AppendGcxxRecByXpath(node, "@ApproverDate", tbl);
            AppendGcxxRecByXpath(node, "@Total", tbl);
            DateTime dt;
            // The result of TryParse is not checked. When CompileDate is absent or cannot be
            // parsed, dt is DateTime.MinValue, and that value is still written to Bzsj. TryParse
            // without a format provider uses the current culture, so the same text can parse
            // differently on machines with different settings.
            DateTime.TryParse(node.GetAttribute("CompileDate"), out dt);
            _sjDoc.Bzsj = dt;
        }
        /// <summary>
        /// Shares one ZTBXX table between the TendererInfo and BidderInfo calls. Each call first
        /// adds a marker row whose Mc is the element name, then passes that row as the parent of
        /// every attribute row. The table therefore reads: marker, its attributes, marker, its
        /// attributes. An element with any other name adds only the table, if it was not there yet.
        /// </summary>
        private void FormatZtbxxXml(XmlElement node, uDataDoc doc)
        {
            var tbl = doc.TableByName("ZTBXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "ZTBXX";
                tbl.HeadName = "招投标信息";
                doc.Childs.Add(tbl);
            }
            // The branch is chosen by node.Name rather than by a parameter, so the same method
            // serves both lookups in FormatMainXml.
            if (node.Name == "TendererInfo")
            {
                var pRec = new uPrjInfoData();
                pRec.Mc = "TendererInfo";
                // The marker row is added before its attribute rows, so it comes before them in
                // the table.
                tbl.Add(pRec);
                AppendGcxxRecByXpath(node, "@Tenderername", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderAuthorizer", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderCompiler", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderCompilerCertNo", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderCompileDate", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderExaminer", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderExaminerCertNo", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderExamineDate", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderApprover", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderApproverCertNo", tbl,pRec);
                AppendGcxxRecByXpath(node, "@TenderApproveDate", tbl,pRec);
                AppendGcxxRecByXpath(node, "@Proxy", tbl,pRec);
                AppendGcxxRecByXpath(node, "@ProxyCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyAuthorizer", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyCompiler", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyCompilerCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyCompileDate", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyExaminer", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyExaminerCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyExamineDate", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyApprover", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyApproverCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ProxyApproveDate", tbl, pRec);
                AppendGcxxRecByXpath(node, "@Consultant", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantCertNo", tbl,pRec);
                AppendGcxxRecByXpath(node, "@ConsultantAuthorizer", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantCompiler", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantCompilerCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantCompileDate", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantExaminer", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantExaminerCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantExamineDate", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantApprover", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantApproverCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@ConsultantApproveDate", tbl, pRec);
                AppendGcxxRecByXpath(node, "@TenderSumLimit", tbl,pRec);

            }
            else if (node.Name == "BidderInfo")
            {
                // The bidder marker row is built the same way as the tenderer one, so readers can
                // find each group by its Mc.
                var pRec = new uPrjInfoData();
                pRec.Mc = "BidderInfo";
                tbl.Add(pRec);
                AppendGcxxRecByXpath(node, "@BidName", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidAuthorizer", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidTotal", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidCompiler", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidCompilerCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidCompileDate", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidExaminer", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidExaminerCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidExamineDate", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidApprover", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidApproverCertNo", tbl, pRec);
                AppendGcxxRecByXpath(node, "@BidApproveDate", tbl, pRec);
            }
        }
        /// <summary>
        /// Builds or reuses the GCTZ table and flattens nested AttrInfoItem elements of any depth
        /// into it in pre-order. Each row is one Consts.IntOne step deeper than the item that
        /// contains it. Only AttrInfoItem children are followed; other child names are ignored at
        /// every level.
        /// </summary>
        private void FormatGctzxxXml(XmlElement node, uDataDoc doc)
        {
            var tbl = doc.TableByName("GCTZ") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "GCTZ";
                tbl.HeadName = "工程特征信息";//Gng
                doc.Childs.Add(tbl);
            }
            // The lambda is first declared as null so that its body can call itself. C# does not
            // allow a local to be used inside its own initializer.
            Action<XmlElement, uPrjInfoData> AppendGctzxxRec = null;
            AppendGctzxxRec = (pnode, pRec) =>
            {
                var nodes = pnode.SelectNodes("AttrInfoItem");
                foreach (XmlNode item in nodes)
                {
                    var xnode = (XmlElement)item;
                    var rec = new uPrjInfoData();
                    // Top-level items get Deep Consts.IntOne. A nested item gets its parent's Deep
                    // plus Consts.IntOne, so an item two levels down ends at Consts.IntOne +
                    // Consts.IntOne.
                    if (pRec != null)
                        rec.Deep = pRec.Deep + Consts.IntOne;
                    else
                        rec.Deep = Consts.IntOne;
                    // Code, Name, Value and Remark are copied as raw strings; none of them is
                    // parsed.
                    rec.Bm = xnode.GetAttribute("Code");
                    rec.Mc = xnode.GetAttribute("Name");
                    rec.DValue = xnode.GetAttribute("Value");
                    rec.Sm = xnode.GetAttribute("Remark");
                    // The row is added before the recursion, so every parent comes before its
                    // children in the flat table.
                    tbl.Add(rec);
                    AppendGctzxxRec(xnode, rec);
                }
            };
            AppendGctzxxRec(node, null);
        }
        /// <summary>
        /// Flattens AddiInfoItem elements the same way FormatGctzxxXml flattens AttrInfoItem. The
        /// FJXX table is created once per doc and reused on later calls.
        /// </summary>
        private void FormatFjxxXml(XmlElement node, uDataDoc doc)
        {
            var tbl = doc.TableByName("FJXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "FJXX";
                tbl.HeadName = "补充信息";//Gng
                doc.Childs.Add(tbl);
            }
            Action<XmlElement, uPrjInfoData> AppendFjxxRec = null;
            AppendFjxxRec = (pnode, pRec) =>
            {
                var nodes = pnode.SelectNodes("AddiInfoItem");
                foreach (XmlNode item in nodes)
                {
                    var xnode = (XmlElement)item;
                    var rec = new uPrjInfoData();
                    // Same depth rule as in FormatGctzxxXml: Consts.IntOne at the top, plus
                    // Consts.IntOne per level of nesting.
                    if (pRec != null)
                        rec.Deep = pRec.Deep + Consts.IntOne;
                    else
                        rec.Deep = Consts.IntOne;
                    rec.Bm = xnode.GetAttribute("Code");
                    rec.Mc = xnode.GetAttribute("Name");
                    rec.DValue = xnode.GetAttribute("Value");
                    rec.Sm = xnode.GetAttribute("Remark");
                    tbl.Add(rec);
                    AppendFjxxRec(xnode, rec);
                }
            };
            AppendFjxxRec(node, null);
        }

        /// <summary>
        /// Builds a GCHZB table from a SummaryOfCost element. It adds one row per listed attribute
        /// through AppendGchzRecByXpath, in the order written, then one row per AddiCost child. It
        /// is called for the root doc, each SectionalWorks doc and each UnitWorks doc.
        /// FormatCsxmXml and FormatFbfxqdXml later search this table for a row named
        /// DivisionalAndElementalWorks, so it must run before them on the same doc.
        /// </summary>
        private void FormatGchzXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uFyDataTbl();
            tbl.TableName = "GCHZB";
            tbl.HeadName = "工程费用汇总";
            doc.Childs.Add(tbl);
            // The order of these calls sets the order of the GCHZB rows that readers of the table
            // see.
            AppendGchzRecByXpath(node, "@Total",tbl);
            AppendGchzRecByXpath(node, "@DivisionalAndElementalWorks", tbl);
        	AppendGchzRecByXpath(node, "@Preliminaries", tbl);
        	AppendGchzRecByXpath(node, "@CostForHSE", tbl);
        	AppendGchzRecByXpath(node, "@OtherPreliminaries",tbl);
        	AppendGchzRecByXpath(node, "@SundryCosts",tbl);
        	AppendGchzRecByXpath(node, "@ProvisionalSums",tbl);
        	AppendGchzRecByXpath(node, "@ProvisionalMaterial",tbl);
        	AppendGchzRecByXpath(node, "@SpecialtyProvisionalPrice",tbl);
        	AppendGchzRecByXpath(node, "@DayWorkRate",tbl);
        	AppendGchzRecByXpath(node, "@MainContractorAttendance",tbl);
        	AppendGchzRecByXpath(node, "@ClaimForLossAndExpenses",tbl);
        	AppendGchzRecByXpath(node, "@SiteInstruction",tbl);
        	AppendGchzRecByXpath(node, "@StatutoryFees",tbl);
        	AppendGchzRecByXpath(node, "@Tax",tbl);
        	AppendGchzRecByXpath(node,"@Labor",tbl);
        	AppendGchzRecByXpath(node,"@Material",tbl);
        	AppendGchzRecByXpath(node,"@MainMaterialEquipment",tbl);
        	AppendGchzRecByXpath(node,"@MainMaterial",tbl);
        	AppendGchzRecByXpath(node,"@Equipment",tbl);
        	AppendGchzRecByXpath(node,"@Machine",tbl);
        	AppendGchzRecByXpath(node,"@Overhead",tbl);
        	AppendGchzRecByXpath(node,"@RiskRate",tbl);
        	AppendGchzRecByXpath(node,"@Profit",tbl);
            // AddiCost children carry their own Code, Name and Total. Each becomes one extra row
            // after the fixed list; with none, the table holds only what the fixed list produced.
            var nodes = node.SelectNodes("AddiCost");
            foreach (XmlNode item in nodes)
            {
                var xnode = (XmlElement)item;
                var rec = new uFyData();
                rec.Fylb = xnode.GetAttribute("Code");
                rec.Name = xnode.GetAttribute("Name");
                // Total is read through GetAttributeDouble into Je. Code is stored in Fylb.
                rec.Je = GetAttributeDouble(xnode, "Total");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// Builds the GCFY table. It holds a row for ConstructionCost, that row's nested OtherCost
        /// rows, and then rows for the ProjectInstallationWorkCost and EquipmentProcurementCost
        /// children when they are present. Each of those two children also opens its own table.
        /// ProjectInstallationWorkCost additionally feeds FormatRcjhzXml and FormatPsclXml for this
        /// doc.
        /// </summary>
        private void FormatGcfyXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uFyDataTbl();
            tbl.TableName = "GCFY";
            tbl.HeadName = "工程费用";
            doc.Childs.Add(tbl);
            // The ConstructionCost row is added before AppendOtherCost runs, so its OtherCost rows
            // follow it in GCFY.
            var rec = new uFyData();
            rec.Name = node.GetAttribute("Name");
            rec.Je = GetAttributeDouble(node, "Total");
            rec.Ext1 = node.GetAttribute("Scale");
            rec.Fylb = node.GetAttribute("Code");
            rec.Bz = node.GetAttribute("Remark");
            tbl.Add(rec);

            // OtherCost rows nest under rec, so the first level gets rec.Deep plus Consts.IntOne
            // and each further level one more step.
            AppendOtherCost(node, rec, tbl);
            var xnode = (XmlElement)node.SelectSingleNode("ProjectInstallationWorkCost");
            if (xnode != null)
            {
                var tbl2 = new uFyDataTbl();
                tbl2.TableName = "JZAZGCF";
                tbl2.HeadName = "建筑安装工程费";
                doc.Childs.Add(tbl2);

                // rec2 sits one Consts.IntOne below the ConstructionCost row and goes into GCFY.
                // Only its OtherCost children go into the new JZAZGCF table.
                var rec2 = new uFyData();
                rec2.Deep = rec.Deep + Consts.IntOne;
                rec2.Name = xnode.GetAttribute("Name");
                rec2.Je = GetAttributeDouble(xnode, "Total");
                rec2.Ext1 = xnode.GetAttribute("Scale");
                // Here Code is stored in FyVar. The ConstructionCost row and the equipment row
                // keep it in Fylb.
                rec2.FyVar = xnode.GetAttribute("Code");
                rec2.Bz = xnode.GetAttribute("Remark");
                tbl.Add(rec2);

                AppendOtherCost(xnode, rec2, tbl2);
                // doc is the root doc with GcTag ZGC at this point, so FormatRcjhzXml names its
                // table CLHZB. Both calls read children of the ProjectInstallationWorkCost
                // element, not of ConstructionCost.
                FormatRcjhzXml(xnode, doc);
                FormatPsclXml(xnode, doc);
            }
            xnode = (XmlElement)node.SelectSingleNode("EquipmentProcurementCost");
            if (xnode != null)
            {
                // SBJGQJGZF is added to doc.Childs, but the equipment rows below are all written
                // to GCFY.
                var tbl2 = new uFyDataTbl();
                tbl2.TableName = "SBJGQJGZF";
                tbl2.HeadName = "设备及工器具购置费";
                doc.Childs.Add(tbl2);

                var rec2 = new uFyData();
                rec2.Name = xnode.GetAttribute("Name");
                rec2.Je = GetAttributeDouble(xnode, "Total");
                rec2.Fylb = xnode.GetAttribute("Code");
                rec2.Bz = xnode.GetAttribute("Remark");
                tbl.Add(rec2);

                // Each EquipmentProcurementCostItem becomes a GCFY row with a fixed Deep of 2,
                // followed directly by its nested UnitPriceCalculationOfItem rows.
                var nodes = xnode.SelectNodes("EquipmentProcurementCostItem");
                foreach (XmlNode item in nodes)
                {
                    var xn2 = (XmlElement)item;
                    var rec3 = new uFyData();
                    rec3.Deep = 2;
                    rec3.Bh = xn2.GetAttribute("Number");
                    rec3.Name = xn2.GetAttribute("Name");
                    rec3.Ext1 = xn2.GetAttribute("Specification");
                    rec3.Dw = xn2.GetAttribute("Unit");
                    rec3.Gcl = GetAttributeDouble(xn2, "Quantity");
                    rec3.Dj = GetAttributeDouble(xn2, "Price");
                    rec3.Je = GetAttributeDouble(xn2, "Total");
                    rec3.Ext2 = xn2.GetAttribute("Kind");
                    rec3.Bz = xn2.GetAttribute("Remark");
                    tbl.Add(rec3);

                    // The recursive lambda is rebuilt for each item. It flattens
                    // UnitPriceCalculationOfItem elements of any depth into GCFY under the item,
                    // each one Consts.IntOne deeper than its parent row. For example, an item row
                    // has Deep 2, so its first-level calculation rows get 2 + Consts.IntOne.
                    Action<XmlElement, uFyData> AppendGbgqjDjjsRec = null;
                    AppendGbgqjDjjsRec = (pnode, pRec) =>
                    {
                        var nodes2 = pnode.SelectNodes("UnitPriceCalculationOfItem");
                        foreach (XmlNode item2 in nodes2)
                        {
                            var xn3 = (XmlElement)item2;
                            var rec4 = new uFyData();
                            if (pRec != null)
                                rec4.Deep = pRec.Deep + Consts.IntOne;
                            rec4.Name = xn3.GetAttribute("Name");
                            rec4.Jss = xn3.GetAttribute("QtyFormula");
                            rec4.Fl = GetAttributeDouble(xn3, "Rate");
                            rec4.Je = GetAttributeDouble(xn3, "Total");
                            rec4.Fylb = xn3.GetAttribute("Code");
                            rec4.Bz = xn3.GetAttribute("Remark");
                            // The row is added before its own nested calculations are read, which
                            // keeps pre-order in GCFY.
                            tbl.Add(rec4);
                            AppendGbgqjDjjsRec(xn3, rec4);
                        }
                    };
                    AppendGbgqjDjjsRec(xn2, rec3);
                }

            }
        }
        /// <summary>
        /// 添加其他费用
        /// </summary>
        /// <param name="pnode"></param>
        /// <param name="pRec"></param>
        /// <param name="tbl"></param>
        private void AppendOtherCost(XmlElement pnode, uFyData pRec, uFyDataTbl tbl)
        {
            // Adds the OtherCost children of pnode to tbl recursively in pre-order; each row is
            // added before its own OtherCost children. Only direct OtherCost children are selected
            // at each level, so an OtherCost element under a differently named element is not
            // reached.
            var nodes = pnode.SelectNodes("OtherCost");
            foreach (XmlNode item in nodes)
            {
                var xn2 = (XmlElement)item;
                var rec3 = new uFyData();
                // A null parent, as FormatDxgcXml passes, gives top-level depth one.
                if (pRec != null)
                    rec3.Deep = pRec.Deep + Consts.IntOne;
                else
                    rec3.Deep = Consts.IntOne;
                rec3.Bh = xn2.GetAttribute("Number");
                rec3.Name = xn2.GetAttribute("Name");
                // Quantity, Rate and Total are read as numbers. QtyFormula and Ratios are kept as
                // raw text in Jss and Ext2.
                rec3.Gcl = GetAttributeDouble(xn2, "Quantity");
                rec3.Jss = xn2.GetAttribute("QtyFormula");
                rec3.Fl = GetAttributeDouble(xn2, "Rate");
                rec3.Je = GetAttributeDouble(xn2, "Total");
                rec3.Ext2 = xn2.GetAttribute("Ratios");
                rec3.Fylb = xn2.GetAttribute("Code");
                rec3.Bz = xn2.GetAttribute("Remark");
                tbl.Add(rec3);
                AppendOtherCost(xn2, rec3, tbl);
            }
        }

        /// <summary>
        /// Builds QTFYHZ: a Deep 1 header row for the OtherInvestmentOfConstructionProject element,
        /// followed by every Group and Item child in document order. A group is followed by its own
        /// children through the recursion; items are leaves. Children with any other name are
        /// skipped.
        /// </summary>
        private void FormatQtfyhzXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uFyDataTbl();
            tbl.TableName = "QTFYHZ";
            tbl.HeadName = "工程建设其他费用";
            doc.Childs.Add(tbl);
            
            var rec = new uFyData();
            rec.Deep = 1;
            rec.Name = node.GetAttribute("Name");
            rec.Fylb = node.GetAttribute("Code");
            rec.Je = GetAttributeDouble(node, "Total");
            rec.Bz = node.GetAttribute("Remark");

            tbl.Add(rec);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                // ChildNodes can include comment and text nodes as well as elements. The
                // is-XmlElement test keeps the cast below from throwing InvalidCastException on
                // them.
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "OtherInvestmentOfConstructionProjectGroup":
                                {
                                    var rec_1 = new uFyData();
                                    rec_1.Bh = xn2.GetAttribute("Number");
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    // The group's children are read with the same pRec argument
                                    // and appended straight after the group row. A group's
                                    // contents therefore follow it directly in the table.
                                    AppendQtfyhzRec(xn2, pRec);
                                }
                                break;
                            // Items carry the full set of numeric fields; Rule is kept as text in
                            // Ext1.
                            case "OtherInvestmentOfConstructionProjectItem":
                                {
                                    var rec2 = new uFyData();
                                    rec2.Bh = xn2.GetAttribute("Number");
                                    rec2.Name = xn2.GetAttribute("Name");
                                    rec2.Dw = xn2.GetAttribute("Unit");
                                    rec2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec2.Je = GetAttributeDouble(xn2, "Total");
                                    rec2.Ext1 = xn2.GetAttribute("Rule");
                                    rec2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec2);                                
                                }
                                break;
                        }
                    }
                }
            };
            AppendQtfyhzRec(node, rec);
        }

        /// <summary>
        /// Same shape as FormatQtfyhzXml, for the ContingencyFee element into a YBF table. Group
        /// rows keep Code in Fylb, and item rows keep Kind in Ext1.
        /// </summary>
        private void FormatYbfyhzXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uFyDataTbl();
            tbl.TableName = "YBF";
            tbl.HeadName = "预备费";
            doc.Childs.Add(tbl);
            var rec = new uFyData();
            rec.Deep = 1;
            rec.Name = node.GetAttribute("Name");
            rec.Je = GetAttributeDouble(node, "Total");
            rec.Fylb = node.GetAttribute("Code");
            rec.Bz = node.GetAttribute("Remark");

            tbl.Add(rec);
            Action<XmlElement, uFyData> AppendYbfyhzRec = null;
            AppendYbfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            // Group rows take Name, Unit, Total, Code and Remark. Their contents
                            // are appended right after them by the recursive call.
                            case "ContingencyFeeGroup":
                                {
                                    var rec_1 = new uFyData();
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Fylb = xn2.GetAttribute("Code");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendYbfyhzRec(xn2, pRec);
                                }
                                break;
                            case "ContingencyFeeItem":
                                {
                                    var rec2 = new uFyData();
                                    rec2.Name = xn2.GetAttribute("Name");
                                    rec2.Dw = xn2.GetAttribute("Unit");
                                    rec2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec2.Je = GetAttributeDouble(xn2, "Total");
                                    rec2.Ext1 = xn2.GetAttribute("Kind");
                                    rec2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec2);
                                }
                                break;
                        }
                    }
                }
            };
            AppendYbfyhzRec(node, rec);
        }

        /// <summary>
        /// Same pattern for InterestDuringConstructionPeriod into a JSQLX table. Group rows read
        /// only Name, Unit, Total and Remark; item rows add quantity, formula, price and rate.
        /// </summary>
        private void FormatJsqlxXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uFyDataTbl();
            tbl.TableName = "JSQLX";
            tbl.HeadName = "建设期利息";
            doc.Childs.Add(tbl);
            var rec = new uFyData();
            rec.Deep = 1;
            rec.Name = node.GetAttribute("Name");
            rec.Je = GetAttributeDouble(node, "Total");
            rec.Fylb = node.GetAttribute("Code");
            rec.Bz = node.GetAttribute("Remark");

            tbl.Add(rec);
            // The self-calling lambda has the same name as in FormatYbfyhzXml, but it is a
            // separate local that matches only InterestDuringConstructionPeriod elements.
            Action<XmlElement, uFyData> AppendYbfyhzRec = null;
            AppendYbfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "InterestDuringConstructionPeriodGroup":
                                {
                                    var rec_1 = new uFyData();
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendYbfyhzRec(xn2, pRec);
                                }
                                break;
                            case "InterestDuringConstructionPeriodItem":
                                {
                                    var rec2 = new uFyData();
                                    rec2.Name = xn2.GetAttribute("Name");
                                    rec2.Dw = xn2.GetAttribute("Unit");
                                    rec2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec2.Je = GetAttributeDouble(xn2, "Total");
                                    rec2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec2);
                                }
                                break;
                        }
                    }
                }
            };
            AppendYbfyhzRec(node, rec);
        }

        /// <summary>
        /// Same pattern for InitialWorkingCapital into an LDZJ table, with
        /// InitialWorkingCapitalGroup and InitialWorkingCapitalItem as the two accepted child
        /// names.
        /// </summary>
        private void FormatLdzjXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uFyDataTbl();
            tbl.TableName = "LDZJ";
            tbl.HeadName = "流动资金";
            doc.Childs.Add(tbl);
            var rec = new uFyData();
            rec.Deep = 1;
            rec.Name = node.GetAttribute("Name");
            rec.Je = GetAttributeDouble(node, "Total");
            rec.Fylb = node.GetAttribute("Code");
            rec.Bz = node.GetAttribute("Remark");

            tbl.Add(rec);
            Action<XmlElement, uFyData> AppendYbfyhzRec = null;
            AppendYbfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "InitialWorkingCapitalGroup":
                                {
                                    var rec_1 = new uFyData();
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendYbfyhzRec(xn2, pRec);
                                }
                                break;
                            case "InitialWorkingCapitalItem":
                                {
                                    var rec2 = new uFyData();
                                    rec2.Name = xn2.GetAttribute("Name");
                                    rec2.Dw = xn2.GetAttribute("Unit");
                                    rec2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec2.Je = GetAttributeDouble(xn2, "Total");
                                    rec2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec2);
                                }
                                break;
                        }
                    }
                }
            };
            AppendYbfyhzRec(node, rec);
        }

        /// <summary>
        /// Same pattern for RegulationTaxOfFixedAssetsInvestment into a GDZCTZFXTJS table, with its
        /// Group and Item child names.
        /// </summary>
        private void FormatGdzctztjsXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uFyDataTbl();
            tbl.TableName = "GDZCTZFXTJS";
            tbl.HeadName = "固定资产投资方向调节税";
            doc.Childs.Add(tbl);
            var rec = new uFyData();
            rec.Deep = 1;
            rec.Name = node.GetAttribute("Name");
            rec.Je = GetAttributeDouble(node, "Total");
            rec.Fylb = node.GetAttribute("Code");
            rec.Bz = node.GetAttribute("Remark");

            tbl.Add(rec);
            Action<XmlElement, uFyData> AppendYbfyhzRec = null;
            AppendYbfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "RegulationTaxOfFixedAssetsInvestmentGroup":
                                {
                                    var rec_1 = new uFyData();
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendYbfyhzRec(xn2, pRec);
                                }
                                break;
                            case "RegulationTaxOfFixedAssetsInvestmentItem":
                                {
                                    var rec2 = new uFyData();
                                    rec2.Name = xn2.GetAttribute("Name");
                                    rec2.Dw = xn2.GetAttribute("Unit");
                                    rec2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec2.Je = GetAttributeDouble(xn2, "Total");
                                    rec2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec2);
                                }
                                break;
                        }
                    }
                }
            };
            AppendYbfyhzRec(node, rec);
        }
        /// <summary>
        /// 格式化评标明细
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatPsclXml(XmlElement node, uDataDoc doc)
        {
            // Always adds a new PSZYCL table, which stays empty when node has no direct
            // BidEvaluationMainMaterial children. It is called with the
            // ProjectInstallationWorkCost element for the root doc and with each UnitWorks
            // element.
            var tbl = new uClDataTbl();
            tbl.TableName = "PSZYCL";
            tbl.HeadName = "评标主要材料";//Gng
            doc.Childs.Add(tbl);

            var nodes = node.SelectNodes("BidEvaluationMainMaterial");
            foreach (XmlNode item in nodes)
            {
                var xnode = (XmlElement)item;
                var rec = new uClData();
                rec.Zbbm = xnode.GetAttribute("Code");
                rec.Dm = xnode.GetAttribute("Number");
                rec.Mc = xnode.GetAttribute("Name");
                rec.Gg = xnode.GetAttribute("Specification");
                rec.Dw = xnode.GetAttribute("Unit");
                // Price, LimitedPrice and ResClassValue land in Ysj, Cedj and Qrdj. FormatRcjhzXml
                // and FormatClzgXml put differently named attributes into the same fields, so what
                // a field holds depends on the table it is in.
                rec.Ysj = GetAttributeDouble(xnode, "Price");
                rec.Cedj = GetAttributeDouble(xnode, "LimitedPrice");
                rec.Qrdj = GetAttributeDouble(xnode, "ResClassValue");
                rec.Sl = GetAttributeDouble(xnode, "Quantity");
                rec.Hj = GetAttributeDouble(xnode, "Total");
                rec.Ext2 = xnode.GetAttribute("ProviderExp");//ProviderExp
                rec.Fxxs = GetAttributeDouble(xnode, "ProviderRate");
                rec.Dej = GetAttributeDouble(xnode, "ProviderBase");
                rec.Gyfs = xnode.GetAttribute("Delivery");
                rec.Pp = xnode.GetAttribute("DeliPlace");
                rec.Cd = xnode.GetAttribute("ProducingArea");
                rec.Cj = xnode.GetAttribute("Supplier");
                rec.Zldj = xnode.GetAttribute("Character");
                rec.Bz = xnode.GetAttribute("Remark");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// Creates a DXGC doc for a SectionalWorks element one Consts.IntOne step below pDoc and
        /// adds it to sjDoc before its children, so docs appear in pre-order. Its tables are, in
        /// order: DXGCXX; GCHZB, from SummaryOfCost or created empty, with OtherCost rows appended;
        /// and CSB when Preliminaries exists. It then recurses into child SectionalWorks and passes
        /// child UnitWorks to FormatDwgcXml, in document order.
        /// </summary>
        private void FormatDxgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc)
        {
            var doc = new uDataDoc();
            doc.Deep = pDoc.Deep + Consts.IntOne;
            doc.GcTag = "DXGC";
            sjDoc.Add(doc);
            doc.DocName = node.GetAttribute("Name");
            doc.Gcmc = node.GetAttribute("Name");
            doc.Gcgm = node.GetAttribute("Scale");
            // Every attribute of the element, known or not, is also copied as a name/value cell
            // into doc.Exts, in the order XmlAttributeCollection holds them.
            foreach (XmlNode item in node.Attributes)
            {
                var rec = new uDynCellData();
                rec.Mc = item.Name;
                rec.Value = item.Value;
                doc.Exts.Add(rec);
            }

            AppendDxgcgkXml(node, doc);
            var xnode = node.SelectSingleNode("SummaryOfCost");
            if (xnode != null)
                FormatGchzXml((XmlElement)xnode, doc);
            // After this block GCHZB exists whether or not SummaryOfCost was present.
            // AppendOtherCost below always has a table, and FormatCsxmXml can search it.
            var tbl = doc.TableByName("GCHZB") as uFyDataTbl;
            if (tbl == null)
            {
                tbl = new uFyDataTbl();
                tbl.HeadName = "工程汇总表";
                tbl.TableName = "GCHZB";
                doc.Childs.Add(tbl);
            }
            // OtherCost rows are appended after any rows FormatGchzXml put into GCHZB.
            AppendOtherCost(node, null, tbl);
            xnode = node.SelectSingleNode("Preliminaries");
            // Preliminaries is read only after GCHZB is filled, because FormatCsxmXml takes its
            // summary total from that table.
            if (xnode != null)
                FormatCsxmXml((XmlElement)xnode, doc);
            // Only direct children are checked. Deeper SectionalWorks are reached by the recursive
            // call on their own parent, so each element is visited once.
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item is XmlElement)
                {
                    var xn2 = (XmlElement)item;
                    switch (xn2.Name)
                    {
                        case "SectionalWorks":
                            FormatDxgcXml(xn2, sjDoc, doc);
                            break;
                        case "UnitWorks":
                            FormatDwgcXml(xn2, sjDoc, doc);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a fresh DXGCXX table with one row per listed attribute of the SectionalWorks
        /// element, in the order of the calls.
        /// </summary>
        private void AppendDxgcgkXml(XmlElement node, uDataDoc doc)
        {
            var tbl = new uPrjInfoTbl();
            tbl.HeadName = "单项工程信息";
            tbl.TableName = "DXGCXX";
            doc.Childs.Add(tbl);
            AppendGcxxRecByXpath(node, "@Number", tbl);
            AppendGcxxRecByXpath(node, "@Name", tbl);
            AppendGcxxRecByXpath(node, "@Segment", tbl);
            AppendGcxxRecByXpath(node, "@Total", tbl);
            AppendGcxxRecByXpath(node, "@Specialty", tbl);
            AppendGcxxRecByXpath(node, "@Scale", tbl);
            AppendGcxxRecByXpath(node, "@ScaleUnit", tbl);
            AppendGcxxRecByXpath(node, "@Ratios", tbl);
            AppendGcxxRecByXpath(node, "@Code", tbl);
            AppendGcxxRecByXpath(node, "@Remark", tbl);
        }

        /// <summary>
        /// Creates the DWGC doc for a UnitWorks element, one Consts.IntOne step below its parent
        /// doc, and adds it to sjDoc before filling it. Unlike FormatDxgcXml, nothing below looks
        /// for nested SectionalWorks or UnitWorks, so a unit works doc is always a leaf.
        /// </summary>
        private void FormatDwgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc)
        {
            var doc = new uDataDoc();
            doc.Deep = pDoc.Deep + Consts.IntOne;
            doc.DocName = node.GetAttribute("Name");
            doc.Gcgm = node.GetAttribute("Scale");
            doc.Gmdw = node.GetAttribute("ScaleUnit");
            doc.Gczy = node.GetAttribute("Specialty");
            doc.GcTag = "DWGC";
            // The doc joins sjDoc before FormatDwgcDataXml adds its tables; the tables are
            // attached to doc, not to sjDoc.
            sjDoc.Add(doc);
            FormatDwgcDataXml(node, doc);
        }

        /// <summary>
        /// Fills a unit works doc section by section in a fixed order. Sections are optional except
        /// DWGCXX, CLB and PSZYCL, which are always added. SummaryOfCost comes before
        /// DivisionalAndElementalWorks and Preliminaries because FormatFbfxqdXml and FormatCsxmXml
        /// read the GCHZB table it builds. Moved later, it would leave their summary rows with Hj
        /// 0.
        /// </summary>
        private void FormatDwgcDataXml(XmlElement node, uDataDoc doc)
        {
            FormatDwgcxxXml(node, doc);
            var xnode = node.SelectSingleNode("AttrInfo");
            if (xnode != null)
                FormatGctzxxXml((XmlElement)xnode, doc);
            // AddiInfo is looked up under ConstructionInfo inside the unit works, while AttrInfo
            // above is a direct child.
            xnode = node.SelectSingleNode("ConstructionInfo/AddiInfo");
            if (xnode != null)
                FormatFjxxXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("SummaryOfCost");
            if (xnode != null)
                FormatGchzXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("UnitWorksSummary");
            if (xnode != null)
                FormatDwgchzXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("DivisionalAndElementalWorks");
            if (xnode != null)
                FormatFbfxqdXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("Preliminaries");
            if (xnode != null)
                FormatCsxmXml((XmlElement)xnode, doc);
            // The Sundry paths select eight sections one by one. When the unit works has no Sundry
            // element, all eight builders are skipped.
            xnode = node.SelectSingleNode("Sundry/SundryCosts");
            if (xnode != null)
                FormatQtxmqdXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("Sundry/ProvisionalSums");
            if (xnode != null)
                FormatZljeXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("Sundry/ProvisionalMaterial");
            if (xnode != null)
                FormatClzgXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("Sundry/SpecialtyProvisionalPrice");
            if (xnode != null)
                FormatZyzgXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("Sundry/DayWorkRate");
            if (xnode != null)
                FormatLxxmXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("Sundry/MainContractorAttendance");
            if (xnode != null)
                FormatZcbfwfXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("Sundry/ClaimsCost");
            if (xnode != null)
                FormatSpbXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("Sundry/SiteInstructionCost");
            if (xnode != null)
                FormatQzbXml((XmlElement)xnode, doc);
            // StatutoryFees and Tax are direct children of the unit works, not of Sundry.
            xnode = node.SelectSingleNode("StatutoryFees");
            if (xnode != null)
                FormatGfxmXml((XmlElement)xnode, doc);
            xnode = node.SelectSingleNode("Tax");
            if (xnode != null)
                FormatSjxmXml((XmlElement)xnode, doc);
            // These two run unconditionally on the UnitWorks element itself. doc.GcTag is DWGC
            // here, so the summary table is named CLB.
            FormatRcjhzXml(node, doc);
            FormatPsclXml(node, doc);
        }

        /// <summary>
        /// Builds or reuses DWGCXX and appends the unit works attributes as rows through the base
        /// helper, in the listed order.
        /// </summary>
        private void FormatDwgcxxXml(XmlElement node, uDataDoc doc)
        {
            var tbl = doc.TableByName("DWGCXX") as uPrjInfoTbl;
            if (tbl == null)
            {
                tbl = new uPrjInfoTbl();
                tbl.TableName = "DWGCXX";
                tbl.HeadName = "单位工程信息";
                doc.Childs.Add(tbl);
            }
            AppendGcxxRecByXpath(node, "@Number", tbl);
            AppendGcxxRecByXpath(node, "@Name", tbl);
            AppendGcxxRecByXpath(node, "@Segment", tbl);
            AppendGcxxRecByXpath(node, "@ValuationMethod", tbl);
            AppendGcxxRecByXpath(node, "@TaxModel", tbl);
            AppendGcxxRecByXpath(node, "@Total", tbl);
            AppendGcxxRecByXpath(node, "@Specialty", tbl);
            AppendGcxxRecByXpath(node, "@Purposes", tbl);
            AppendGcxxRecByXpath(node, "@Scale", tbl);
            AppendGcxxRecByXpath(node, "@ScaleUnit", tbl);
            AppendGcxxRecByXpath(node, "@ValuationMethod", tbl);
            AppendGcxxRecByXpath(node, "@BillDataBase", tbl);
            AppendGcxxRecByXpath(node, "@NormDataBase", tbl);
            AppendGcxxRecByXpath(node, "@Code", tbl);
            AppendGcxxRecByXpath(node, "@Explains", tbl);
            AppendGcxxRecByXpath(node, "@Remark", tbl);
        }
        /// <summary>
        /// 格式化单位工程费用汇总
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatDwgchzXml(XmlElement node, uDataDoc doc)
        {
            // Builds the FYB table from UnitWorksSummary by flattening UnitWorksSummaryGroup and
            // UnitWorksSummaryItem children of any depth in document order. Each group row is
            // followed by its contents. Both kinds store Code in FyVar and Kind in Ext1.
            var tbl = new uFyDataTbl();
            tbl.TableName = "FYB";
            tbl.HeadName = "单位工程费用汇总";//DwgcHz
            doc.Childs.Add(tbl);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "UnitWorksSummaryGroup":
                                {
                                    var rec_1 = new uFyData();
                                    if (pRec != null)
                                        rec_1.Deep = pRec.Deep + Consts.IntOne;
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_1.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.FyVar = xn2.GetAttribute("Code");
                                    rec_1.Ext1 = xn2.GetAttribute("Kind");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    // Recursion reads the group's children right after the group
                                    // row is added, so the flat table keeps each group together
                                    // with its items.
                                    AppendQtfyhzRec(xn2, pRec);

                                }
                                break;
                            case "UnitWorksSummaryItem":
                                {
                                    var rec_2 = new uFyData();
                                    if (pRec != null)
                                        rec_2.Deep = pRec.Deep + Consts.IntOne;
                                    rec_2.Name = xn2.GetAttribute("Name");
                                    rec_2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_2.Je = GetAttributeDouble(xn2, "Total");
                                    rec_2.FyVar = xn2.GetAttribute("Code");
                                    rec_2.Ext1 = xn2.GetAttribute("Kind");
                                    rec_2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_2);
                                }
                                break;
                        }
                        
                    }
                }
            };
            AppendQtfyhzRec(node, null);
        }
        /// <summary>
        /// 税金项目表
        /// </summary>
        /// <param name="node"></param>
        private void FormatSjxmXml(XmlElement node, uDataDoc doc)
        {
            // The Tax element's own Name, Total, Code and Remark are stored as four name/value
            // cells in tbl.Exts rather than as a row. Every element child then becomes one row,
            // whatever its name, and nested elements below those children are not read.
            var tbl = new uFyDataTbl();
            tbl.TableName = "SJB";
            tbl.HeadName = "税金";
            doc.Childs.Add(tbl);

            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Total";
            rec2.Value = node.GetAttribute("Total");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);

            foreach (XmlNode item in node.ChildNodes)
            {
                if (item is XmlElement)
                { 
                    var xn2 = (XmlElement)item;
                    var rec = new uFyData();
                    rec.Name = xn2.GetAttribute("Name");
                    // CalBasis is kept in Gssm and QtyFormula in Jss; Rate and Total are parsed as
                    // numbers.
                    rec.Gssm = xn2.GetAttribute("CalBasis");
                    rec.Jss = xn2.GetAttribute("QtyFormula");
                    rec.Fl = GetAttributeDouble(xn2, "Rate");
                    rec.Je = GetAttributeDouble(xn2, "Total");
                    rec.Fylb = xn2.GetAttribute("Code");
                    rec.Bz = xn2.GetAttribute("Remark");
                    tbl.Add(rec);
                }
            }
        }
        /// <summary>
        /// 规费项目表
        /// </summary>
        /// <param name="node"></param>
        private void FormatGfxmXml(XmlElement node, uDataDoc doc)
        {
            // Uses the same four header cells in tbl.Exts as FormatSjxmXml. Child rows, however,
            // come only from StatutoryFeesGroup and StatutoryFeesItem elements, and groups are
            // opened recursively.
            var tbl = new uFyDataTbl();
            tbl.TableName = "GFB";
            tbl.HeadName = "规费项目";
            doc.Childs.Add(tbl);

            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Total";
            rec2.Value = node.GetAttribute("Total");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            // Groups here carry the same numeric fields as items, including Rate
                            // and the CalBasis text.
                            case "StatutoryFeesGroup":
                                {
                                    var rec_1 = new uFyData();
                                    if (pRec != null)
                                        rec_1.Deep = pRec.Deep + Consts.IntOne;
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Gssm = xn2.GetAttribute("CalBasis");
                                    rec_1.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_1.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Fylb = xn2.GetAttribute("Code");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendQtfyhzRec(xn2, pRec);

                                }
                                break;
                            case "StatutoryFeesItem":
                                {
                                    var rec_2 = new uFyData();
                                    if (pRec != null)
                                        rec_2.Deep = pRec.Deep + Consts.IntOne;
                                    rec_2.Name = xn2.GetAttribute("Name");
                                    rec_2.Gssm = xn2.GetAttribute("CalBasis");
                                    rec_2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_2.Je = GetAttributeDouble(xn2, "Total");
                                    rec_2.Fylb = xn2.GetAttribute("Code");
                                    rec_2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_2);
                                }
                                break;
                        }

                    }
                }
            };
            AppendQtfyhzRec(node, null);
        }
        /// <summary>
        /// 工料机汇总
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatRcjhzXml(XmlElement node, uDataDoc doc)
        {
            // The table name depends on the doc. The root doc (GcTag ZGC) and DXGC docs get CLHZB;
            // any other, such as a DWGC doc, gets CLB. An empty table is still added when node has
            // no LabourMaterialsEquipmentsMachinesSummary children.
            var tbl = new uClDataTbl();
            if(doc.GcTag == "ZGC" || 
                doc.GcTag == "DXGC")
            tbl.TableName = "CLHZB";
            else
                tbl.TableName = "CLB";
            tbl.HeadName = "工料机汇总";
            doc.Childs.Add(tbl);
            var nodes = node.SelectNodes("LabourMaterialsEquipmentsMachinesSummary");
            foreach (XmlNode item in nodes)
            {
                var xnode = (XmlElement)item;
                var rec = new uClData();
                // Every summary row is set to Deep Consts.IntOne; these rows are not nested.
                rec.Deep = Consts.IntOne;
                rec.Dm = xnode.GetAttribute("Number");
                rec.Mc = xnode.GetAttribute("Name");
                rec.Gg = xnode.GetAttribute("Specification");
                rec.Dw = xnode.GetAttribute("Unit");
                rec.Sl = GetAttributeDouble(xnode, "Quantity");
                rec.Fxxs = GetAttributeDouble(xnode, "ProviderRate");
                rec.Qrsl = GetAttributeDouble(xnode, "ProviderBase");
                rec.Csxs = GetAttributeDouble(xnode, "TaxRate");
                // Tax and non-tax prices and totals are spread over Cedj, Qrdj, Dej and Ysj and
                // over Cehj, Qrhj, Dehj and Hj. Code that reads CLB or CLHZB must use this
                // mapping, which differs from the ones in FormatPsclXml and FormatClzgXml.
                rec.Cedj = GetAttributeDouble(xnode, "NoTaxOrgPrice");//NoTaxOrgPrice
                rec.Qrdj = GetAttributeDouble(xnode, "NoTaxPrice");
                rec.Dej = GetAttributeDouble(xnode, "TaxOrgPrice");
                rec.Ysj = GetAttributeDouble(xnode, "TaxPrice");
                rec.Cehj = GetAttributeDouble(xnode, "NoTaxOrgTotal");
                rec.Qrhj = GetAttributeDouble(xnode, "NoTaxTotal");
                rec.Dehj = GetAttributeDouble(xnode, "TaxOrgTotal");
                rec.Hj = GetAttributeDouble(xnode, "TaxTotal");
                rec.Dz = GetAttributeDouble(xnode, "Weight");
                rec.Scxs = GetAttributeDouble(xnode, "BasicPrice");
                rec.Zz = GetAttributeDouble(xnode, "CurrentPrice");
                // Kind is read through GetAttributeInteger. Concrete, MainMaterial and
                // ProvisionalMaterial are read through GetAttributeBoolean.
                rec.Cllx = GetAttributeInteger(xnode, "Kind");
                rec.FlName = xnode.GetAttribute("Class");
                rec.IsNojssb = GetAttributeBoolean(xnode, "Concrete");
                rec.Ext1 = xnode.GetAttribute("ExtKind");
                rec.Ext2 = xnode.GetAttribute("AddiKind");
                rec.IsZy = GetAttributeBoolean(xnode, "MainMaterial");
                rec.IsZg = GetAttributeBoolean(xnode, "ProvisionalMaterial");
                rec.Gyfs = xnode.GetAttribute("Provider");
                rec.Jgly = xnode.GetAttribute("Delivery");
                rec.Pp = xnode.GetAttribute("Location");
                rec.Cd = xnode.GetAttribute("ProducingArea");
                rec.Cj = xnode.GetAttribute("Supplier");
                rec.Zldj = xnode.GetAttribute("Character");
                rec.Bz = xnode.GetAttribute("Remark");
                tbl.Add(rec);
                // Each row's component list goes into rec.Clmx, not into the table.
                AppendClmxToRec(xnode, rec.Clmx);
            }
        }
        /// <summary>
        /// 现场签证项目计价表
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatQzbXml(XmlElement node, uDataDoc doc)
        {
            // Writes site instruction costs into QZB. The header values go into Exts, then groups
            // and items come from the SiteInstructionCostGroup and SiteInstructionCostItem
            // children. Item rows keep Reason in Ext2 and Kind in Ext1.
            var tbl = new uFyDataTbl();
            tbl.TableName = "QZB";
            tbl.HeadName = "现场签证费用";
            doc.Childs.Add(tbl);


            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Total";
            rec2.Value = node.GetAttribute("Total");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "SiteInstructionCostGroup":
                                {
                                    var rec_1 = new uFyData();
                                    if (pRec != null)
                                        rec_1.Deep = pRec.Deep + Consts.IntOne;
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Ext1 = xn2.GetAttribute("Kind");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendQtfyhzRec(xn2, pRec);

                                }
                                break;
                            case "SiteInstructionCostItem":
                                {
                                    var rec_2 = new uFyData();
                                    if (pRec != null)
                                        rec_2.Deep = pRec.Deep + Consts.IntOne;
                                    rec_2.Name = xn2.GetAttribute("Name");
                                    rec_2.Dw = xn2.GetAttribute("Unit");
                                    rec_2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec_2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec_2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_2.Je = GetAttributeDouble(xn2, "Total");
                                    // Reason and Kind are kept as raw text alongside the numeric
                                    // quantity, price, rate and total.
                                    rec_2.Ext2 = xn2.GetAttribute("Reason");
                                    rec_2.Ext1 = xn2.GetAttribute("Kind");
                                    rec_2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_2);

                                }
                                break;
                        }

                    }
                }
            };
            AppendQtfyhzRec(node, null);
        }
        /// <summary>
        /// 索赔项目计价表
        /// </summary>
        /// <param name="node"></param>
        private void FormatSpbXml(XmlElement node, uDataDoc doc)
        {
            // Writes claim costs into SPB, built the same way as QZB from ClaimsCostGroup and
            // ClaimsCostItem children, with Reason in Ext2 and Kind in Ext1 on items.
            var tbl = new uFyDataTbl();
            tbl.TableName = "SPB";
            tbl.HeadName = "索赔费用";
            doc.Childs.Add(tbl);

            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Total";
            rec2.Value = node.GetAttribute("Total");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "ClaimsCostGroup":
                                {
                                    var rec_1 = new uFyData();
                                    if (pRec != null)
                                        rec_1.Deep = pRec.Deep + Consts.IntOne;
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Ext1 = xn2.GetAttribute("Kind");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendQtfyhzRec(xn2, pRec);

                                }
                                break;
                            case "ClaimsCostItem":
                                {
                                    var rec_2 = new uFyData();
                                    if (pRec != null)
                                        rec_2.Deep = pRec.Deep + Consts.IntOne;
                                    rec_2.Name = xn2.GetAttribute("Name");
                                    rec_2.Dw = xn2.GetAttribute("Unit");
                                    rec_2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec_2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec_2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_2.Je = GetAttributeDouble(xn2, "Total");
                                    rec_2.Ext2 = xn2.GetAttribute("Reason");
                                    rec_2.Ext1 = xn2.GetAttribute("Kind");
                                    rec_2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_2);

                                }
                                break;
                        }

                    }
                }
            };
            AppendQtfyhzRec(node, null);
        }
        /// <summary>
        /// 总承包服务费计价表
        /// </summary>
        /// <param name="node"></param>
        private void FormatZcbfwfXml(XmlElement node, uDataDoc doc)
        {
            // Writes main contractor attendance into ZCBFWF. Item rows keep Content in Gssm and
            // carry no unit or price, only quantity, formula, rate and total.
            var tbl = new uFyDataTbl();
            tbl.TableName = "ZCBFWF";
            tbl.HeadName = "总承包服务费";
            doc.Childs.Add(tbl);

            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Total";
            rec2.Value = node.GetAttribute("Total");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "MainContractorAttendanceGroup":
                                {
                                    var rec_1 = new uFyData();
                                    if (pRec != null)
                                        rec_1.Deep = pRec.Deep + Consts.IntOne;
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Ext1 = xn2.GetAttribute("Kind");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendQtfyhzRec(xn2, pRec);

                                }
                                break;
                            case "MainContractorAttendanceItem":
                                {
                                    var rec_2 = new uFyData();
                                    if (pRec != null)
                                        rec_2.Deep = pRec.Deep + Consts.IntOne;
                                    rec_2.Name = xn2.GetAttribute("Name");
                                    rec_2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec_2.Gssm = xn2.GetAttribute("Content");
                                    rec_2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_2.Je = GetAttributeDouble(xn2, "Total");
                                    rec_2.Ext1 = xn2.GetAttribute("Kind");
                                    rec_2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_2);

                                }
                                break;
                        }

                    }
                }
            };
            AppendQtfyhzRec(node, null);
        }
        /// <summary>
        /// 计日工项目表
        /// </summary>
        /// <param name="node"></param>
        private void FormatLxxmXml(XmlElement node, uDataDoc doc)
        {
            // Writes day work into LXXM. The header holds both a ProvisionalTotal and a Total
            // cell. In the rows, the provisional figures are the numeric ones (Je from
            // ProvisionalTotal, Gcl from ProvisionalQuantity), while Total and Quantity are kept
            // as raw text in Ext3 and Ext2.
            var tbl = new uFyDataTbl();
            tbl.TableName = "LXXM";
            tbl.HeadName = "计日工";
            doc.Childs.Add(tbl);

            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "ProvisionalTotal";
            rec2.Value = node.GetAttribute("ProvisionalTotal");
            tbl.Exts.Add(rec2);
            rec2 = new uDynCellData();
            rec2.Mc = "Total";
            rec2.Value = node.GetAttribute("Total");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "DayWorkRateGroup":
                                {
                                    var rec_1 = new uFyData();
                                    if (pRec != null)
                                        rec_1.Deep = pRec.Deep + Consts.IntOne;
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    // For groups, Je is the provisional total and Ext3 holds the
                                    // text of Total.
                                    rec_1.Je = GetAttributeDouble(xn2, "ProvisionalTotal");
                                    rec_1.Ext3 = xn2.GetAttribute("Total");
                                    rec_1.Ext1 = xn2.GetAttribute("Kind");
                                    rec_1.Fylb = xn2.GetAttribute("Code");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendQtfyhzRec(xn2, pRec);

                                }
                                break;
                            case "DayWorkRateItem":
                                {
                                    var rec_2 = new uFyData();
                                    if (pRec != null)
                                        rec_2.Deep = pRec.Deep + Consts.IntOne;
                                    // Only items read Number, into Bh; Specification is stored in
                                    // Gssm.
                                    rec_2.Bh = xn2.GetAttribute("Number");
                                    rec_2.Name = xn2.GetAttribute("Name");
                                    rec_2.Gssm = xn2.GetAttribute("Specification");
                                    rec_2.Dw = xn2.GetAttribute("Unit");
                                    rec_2.Gcl = GetAttributeDouble(xn2, "ProvisionalQuantity");
                                    rec_2.Ext2 = xn2.GetAttribute("Quantity");
                                    rec_2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec_2.Je = GetAttributeDouble(xn2, "ProvisionalTotal");
                                    rec_2.Ext3 = xn2.GetAttribute("Total");
                                    rec_2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_2);

                                }
                                break;
                        }

                    }
                }
            };
            AppendQtfyhzRec(node, null);
        }
        /// <summary>
        /// 专业工程暂估价
        /// </summary>
        /// <param name="node"></param>
        private void FormatZyzgXml(XmlElement node, uDataDoc doc)
        {
            // Writes specialty provisional prices into ZYZG. Je holds ProvisionalTotal, while
            // SettlementTotal, TotalDifference and Kind stay as text in Ext1, Ext2 and Ext3, for
            // both group and item rows.
            var tbl = new uFyDataTbl();
            tbl.TableName = "ZYZG";
            tbl.HeadName = "专业工程暂估价";
            doc.Childs.Add(tbl);

            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "ProvisionalTotal";
            rec2.Value = node.GetAttribute("ProvisionalTotal");
            tbl.Exts.Add(rec2);
            rec2 = new uDynCellData();
            rec2.Mc = "SettlementTotal";
            rec2.Value = node.GetAttribute("SettlementTotal");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "TotalDifference";
            rec2.Value = node.GetAttribute("TotalDifference");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "SpecialtyProvisionalPriceGroup":
                                {
                                    var rec_1 = new uFyData();
                                    if (pRec != null)
                                        rec_1.Deep = pRec.Deep + Consts.IntOne;
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Gssm = xn2.GetAttribute("Content");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "ProvisionalTotal");
                                    rec_1.Ext1 = xn2.GetAttribute("SettlementTotal");
                                    rec_1.Ext2 = xn2.GetAttribute("TotalDifference");
                                    rec_1.Ext3 = xn2.GetAttribute("Kind");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendQtfyhzRec(xn2, pRec);
                                }
                                break;
                            case "SpecialtyProvisionalPriceItem":
                                {
                                    var rec_2 = new uFyData();
                                    if (pRec != null)
                                        rec_2.Deep = pRec.Deep + Consts.IntOne;
                                    rec_2.Name = xn2.GetAttribute("Name");
                                    rec_2.Gssm = xn2.GetAttribute("Content");
                                    rec_2.Dw = xn2.GetAttribute("Unit");
                                    rec_2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec_2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec_2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_2.Je = GetAttributeDouble(xn2, "ProvisionalTotal");
                                    rec_2.Ext1 = xn2.GetAttribute("SettlementTotal");
                                    rec_2.Ext2 = xn2.GetAttribute("TotalDifference");
                                    rec_2.Ext3 = xn2.GetAttribute("Kind");
                                    rec_2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_2);
                                }
                                break;
                        }

                    }
                }
            };
            AppendQtfyhzRec(node, null);
        }
        /// <summary>
        /// 材料暂估价
        /// </summary>
        /// <param name="node"></param>
        private void FormatClzgXml(XmlElement node, uDataDoc doc)
        {
            // Writes provisional materials into a uClDataTbl named CLZGB, with the header values
            // in Exts. Only ProvisionalMaterialItem children are read, but nested items are
            // followed to any depth. Top-level items get Deep Consts.IntOne, and each nested item
            // is one Consts.IntOne deeper than its parent row.
            var tbl = new uClDataTbl();
            tbl.TableName = "CLZGB";
            tbl.HeadName = "材料暂估价";
            doc.Childs.Add(tbl);

            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "ProvisionalTotal";
            rec2.Value = node.GetAttribute("ProvisionalTotal");
            tbl.Exts.Add(rec2);
            rec2 = new uDynCellData();
            rec2.Mc = "Total";
            rec2.Value = node.GetAttribute("Total");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "TotalDifference";
            rec2.Value = node.GetAttribute("TotalDifference");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);


            Action<XmlElement, uClData> AppendClzgRec = null;
            AppendClzgRec = (pnode, pRec) =>
            {

                var nodes = pnode.SelectNodes("ProvisionalMaterialItem");
                foreach (XmlNode item in nodes)
                {
                    var xnode = (XmlElement)item;
                    var rec = new uClData();
                    if (pRec != null)
                        rec.Deep = pRec.Deep + Consts.IntOne;
                    else
                        rec.Deep = Consts.IntOne;
                    rec.Zbbm = xnode.GetAttribute("BiddingMaterialCode");
                    // Number is stored twice, in ClId and in Dm.
                    rec.ClId = xnode.GetAttribute("Number");
                    rec.Dm = xnode.GetAttribute("Number");
                    rec.Mc = xnode.GetAttribute("Name");
                    rec.Gg = xnode.GetAttribute("Specification");
                    rec.Dw = xnode.GetAttribute("Unit");
                    // Provisional and confirmed figures are paired: Sl and Qrsl for quantity, Ysj
                    // and Qrdj for price, Hj and Qrhj for total. The differences go to Cedj and
                    // Cehj.
                    rec.Sl = GetAttributeDouble(xnode, "ProvisionalQuantity");
                    rec.Qrsl = GetAttributeDouble(xnode, "Quantity");
                    rec.Ysj = GetAttributeDouble(xnode, "ProvisionalPrice");
                    rec.Qrdj = GetAttributeDouble(xnode, "Price");
                    rec.Cedj = GetAttributeDouble(xnode, "PriceDifference");
                    rec.Hj = GetAttributeDouble(xnode, "ProvisionalTotal");
                    rec.Qrhj = GetAttributeDouble(xnode, "Total");
                    rec.Cehj = GetAttributeDouble(xnode, "TotalDifference");
                    rec.Bz = xnode.GetAttribute("Remark");
                    tbl.Add(rec);
                    // The row is added before its nested items are read, so the table is in
                    // pre-order.
                    AppendClzgRec(xnode, rec);
                }
            };
            AppendClzgRec(node, null);
        }
        /// <summary>
        /// 格式化暂列金额明细
        /// </summary>
        /// <param name="node"></param>
        private void FormatZljeXml(XmlElement node, uDataDoc doc)
        {
            // Writes provisional sums into ZLJE from ProvisionalSumsGroup and ProvisionalSumsItem
            // children; groups are read recursively, and both kinds keep Kind in Ext1.
            var tbl = new uFyDataTbl();
            tbl.TableName = "ZLJE";
            tbl.HeadName = "暂列金额";
            doc.Childs.Add(tbl);

            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Total";
            rec2.Value = node.GetAttribute("Total");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "ProvisionalSumsGroup":
                                {
                                    var rec_1 = new uFyData();
                                    if (pRec != null)
                                        rec_1.Deep = pRec.Deep + Consts.IntOne;
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Ext1 = xn2.GetAttribute("Kind");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendQtfyhzRec(xn2, pRec);

                                }
                                break;
                            case "ProvisionalSumsItem":
                                {
                                    var rec_2 = new uFyData();
                                    if (pRec != null)
                                        rec_2.Deep = pRec.Deep + Consts.IntOne;
                                    rec_2.Name = xn2.GetAttribute("Name");
                                    rec_2.Dw = xn2.GetAttribute("Unit");
                                    rec_2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec_2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec_2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_2.Je = GetAttributeDouble(xn2, "Total");
                                    rec_2.Ext1 = xn2.GetAttribute("Kind");
                                    rec_2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_2);

                                }
                                break;
                        }

                    }
                }
            };
            AppendQtfyhzRec(node, null);
        }
        /// <summary>
        /// 其他项目清单格式化
        /// </summary>
        /// <param name="node"></param>
        private void FormatQtxmqdXml(XmlElement node, uDataDoc doc)
        {
            // Writes SundryCosts into QTXM. The header cells also include SettlementTotal. Rows
            // keep Code in FyVar, the SettlementTotal text in Ext1 and Kind in Ext2.
            var tbl = new uFyDataTbl();
            tbl.TableName = "QTXM";
            tbl.HeadName = "其他项目清单汇总";
            doc.Childs.Add(tbl);

            var rec2 = new uDynCellData();
            rec2.Mc = "Name";
            rec2.Value = node.GetAttribute("Name");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Total";
            rec2.Value = node.GetAttribute("Total");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "SettlementTotal";
            rec2.Value = node.GetAttribute("SettlementTotal");
            tbl.Exts.Add(rec2);
            rec2 = new uDynCellData();
            rec2.Mc = "Code";
            rec2.Value = node.GetAttribute("Code");
            tbl.Exts.Add(rec2);

            rec2 = new uDynCellData();
            rec2.Mc = "Remark";
            rec2.Value = node.GetAttribute("Remark");
            tbl.Exts.Add(rec2);

            Action<XmlElement, uFyData> AppendQtfyhzRec = null;
            AppendQtfyhzRec = (pnode, pRec) =>
            {
                foreach (XmlNode citem in pnode.ChildNodes)
                {
                    if (citem is XmlElement)
                    {
                        var xn2 = (XmlElement)citem;
                        switch (xn2.Name)
                        {
                            case "SundryCostsGroup":
                                {
                                    var rec_1 = new uFyData();
                                    if (pRec != null)
                                        rec_1.Deep = pRec.Deep + Consts.IntOne;
                                    rec_1.Name = xn2.GetAttribute("Name");
                                    rec_1.Dw = xn2.GetAttribute("Unit");
                                    rec_1.Je = GetAttributeDouble(xn2, "Total");
                                    rec_1.Ext1 = xn2.GetAttribute("SettlementTotal");
                                    rec_1.FyVar = xn2.GetAttribute("Code");
                                    rec_1.Ext2 = xn2.GetAttribute("Kind");
                                    rec_1.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_1);
                                    AppendQtfyhzRec(xn2, pRec);

                                }
                                break;
                            case "SundryCostsItem":
                                {
                                    var rec_2 = new uFyData();
                                    if (pRec != null)
                                        rec_2.Deep = pRec.Deep + Consts.IntOne;
                                    rec_2.Name = xn2.GetAttribute("Name");
                                    rec_2.Dw = xn2.GetAttribute("Unit");
                                    rec_2.Gcl = GetAttributeDouble(xn2, "Quantity");
                                    rec_2.Jss = xn2.GetAttribute("QtyFormula");
                                    rec_2.Dj = GetAttributeDouble(xn2, "Price");
                                    rec_2.Fl = GetAttributeDouble(xn2, "Rate");
                                    rec_2.Je = GetAttributeDouble(xn2, "Total");
                                    rec_2.Ext1 = xn2.GetAttribute("SettlementTotal");
                                    rec_2.FyVar = xn2.GetAttribute("Code");
                                    rec_2.Ext2 = xn2.GetAttribute("Kind");
                                    rec_2.Bz = xn2.GetAttribute("Remark");
                                    tbl.Add(rec_2);                                    
                                }
                                break;
                        }

                    }
                }
            };
            AppendQtfyhzRec(node, null);
        }

        /// <summary>
        /// 格式化措施项目
        /// </summary>
        /// <param name="node"></param>
        private void FormatCsxmXml(XmlElement node, uDataDoc doc)
        {
            // Builds the CSB table for a Preliminaries element. A SummaryOfBasicCost child adds a
            // summary row whose Hj comes from the GCHZB row named DivisionalAndElementalWorks; its
            // other totals come from the element. Later DivisionalWorks and WorkElement children
            // are placed one Consts.IntOne below that row. A Norm directly under Preliminaries is
            // not read. ReformQdxh then runs over the whole table.
            var tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB";
            tbl.HeadName = "措施项目";
            doc.Childs.Add(tbl);
            // dJsbgf stays 0 when GCHZB is missing or has no row with that Name, so the summary
            // row's Hj becomes 0. For example, a GCHZB row named DivisionalAndElementalWorks with
            // Je 1250.5 gives the summary row Hj 1250.5.
            double dJsbgf = 0;
            var tbl2 = doc.TableByName("GCHZB") as uFyDataTbl;
            if (tbl2 != null)
            {
                // string.Equals compares exactly and is case-sensitive. When several rows match,
                // FirstOrDefault takes the first.
                var rec = tbl2.Cast<uFyData>().FirstOrDefault(x => string.Equals(x.Name, "DivisionalAndElementalWorks"));
                if (rec != null)
                    dJsbgf = rec.Je;
            }
            // pRec is set only when a SummaryOfBasicCost child is met. Only rows after it in
            // document order use it; rows before it keep their initial Deep.
            uQdDeData pRec = null;
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item is XmlElement)
                {
                    var xn2 = (XmlElement)item;
                    switch (xn2.Name)
                    {
                        case "SummaryOfBasicCost":
                            {
                                var rec = new uQdDeData();
                                rec.Xmmc = "措施项目";
								rec.Qdtype = Consts.IntFive;
								// Hj is set here, and FormatSummaryOfBasicCost does not touch it;
								// that method fills only the other totals and Exts.
								rec.Hj = dJsbgf;
                                tbl.Add(rec);
                                FormatSummaryOfBasicCost(xn2, rec);
                                pRec = rec;
                            }
                            break;
                        case "DivisionalWorks":
                            {
                                var rec = new uQdDeData();
                                rec.Qdtype = Consts.IntOne;
								if(pRec != null)
									rec.Deep = pRec.Deep + Consts.IntOne;
                                tbl.Add(rec);
                                // The row is added before FormatDivisionalWorks fills it, so its
                                // nested rows land after it in the table.
                                FormatDivisionalWorks(xn2, rec, tbl);
                            }
                            break;
                        case "WorkElement":
                            {
                                var rec = new uQdDeData();
                                rec.Qdtype = Consts.IntTwo;
                                if (pRec != null)
                                    rec.Deep = pRec.Deep + Consts.IntOne;
                                tbl.Add(rec);
                                FormatWorkElement(xn2, rec, tbl);
                            }
                            break;
                    }
                }
            }
            // ReformQdxh runs only after every row, nested ones included, is in tbl.
            StandardDataFormatBase.ReformQdxh(tbl);
        }

        /// <summary>
        /// Copies ten cost totals from a SummaryOfBasicCost element onto rec and adds each AddiCost
        /// child as a Code/Name/Total cell in rec.Exts. It writes to whatever rec it is given. In
        /// FormatDivisionalWorks, that is the same record that already holds the DivisionalWorks
        /// attributes.
        /// </summary>
        private void FormatSummaryOfBasicCost(XmlElement node, uQdDeData rec)
        {
            rec.Rghj = GetAttributeDouble(node, "Labor");
            rec.Clhj = GetAttributeDouble(node, "Material");
            rec.Zcsbhj = GetAttributeDouble(node, "MainMaterialEquipment");
            rec.Jxhj = GetAttributeDouble(node, "Machine");
            rec.Glfhj = GetAttributeDouble(node, "Overhead");
            rec.Fxfhj = GetAttributeDouble(node, "RiskRate");
            rec.Gfhj = GetAttributeDouble(node, "StatutoryFees");
            rec.Sjhj = GetAttributeDouble(node, "Tax");
            rec.Lrhj = GetAttributeDouble(node, "Profit");
            rec.Zgclhj = GetAttributeDouble(node, "Appraisal");
            var nodes = node.SelectNodes("AddiCost");
            foreach (XmlNode item in nodes)
            {
                if (item is XmlElement)
                { 
                    var xn2 = (XmlElement)item;
                    var rec2 = new uDynCellData();
                    rec2.Bm = xn2.GetAttribute("Code");
                    rec2.Mc = xn2.GetAttribute("Name");
                    rec2.Value = xn2.GetAttribute("Total");
                    rec.Exts.Add(rec2);
                }
            }
        }

        /// <summary>
        /// Reads a DivisionalWorks element into rec and walks its direct children in document
        /// order. Nested DivisionalWorks, WorkElement and Norm children each get a new row one
        /// Consts.IntOne below rec, added to tbl before their own contents, so the flat table holds
        /// the tree in pre-order. A SummaryOfBasicCost child adds totals onto rec itself instead of
        /// creating a row.
        /// </summary>
        private void FormatDivisionalWorks(XmlElement node, uQdDeData rec, uQDDeDataTbl tbl)
        {
            rec.Deh = node.GetAttribute("Number");
            rec.Xmmc = node.GetAttribute("Name");
            rec.Xmtz = node.GetAttribute("Attr");
            rec.Dw = node.GetAttribute("Unit");
            rec.Gcl = GetAttributeDouble(node, "Quantity");
            rec.Hj = GetAttributeDouble(node, "Total");
            rec.Fylb = node.GetAttribute("Code");
            rec.Bz = node.GetAttribute("Remark");
            // Example: a DivisionalWorks at Deep d containing one WorkElement with two Norms
            // yields rows at d, d + Consts.IntOne, and then two at d + Consts.IntOne +
            // Consts.IntOne.
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item is XmlElement)
                {
                    var xn2 = (XmlElement)item;
                    switch (xn2.Name)
                    {
                        case "SummaryOfBasicCost":
                            FormatSummaryOfBasicCost(xn2, rec);
                            break;
                        case "DivisionalWorks":
                            {
                                var rec2 = new uQdDeData();
                                rec2.Qdtype = Consts.IntOne;
                                rec2.Deep = rec.Deep + Consts.IntOne;
                                tbl.Add(rec2);
                                FormatDivisionalWorks(xn2, rec2, tbl);
                            }
                            break;
                        case "WorkElement":
                            {
                                var rec2 = new uQdDeData();
                                rec2.Qdtype = Consts.IntTwo;
                                rec2.Deep = rec.Deep + Consts.IntOne;
                                tbl.Add(rec2);
                                FormatWorkElement(xn2, rec2, tbl);
                            }
                            break;
                        // A Norm directly under a DivisionalWorks becomes its own row. FormatNorm
                        // adds nothing to tbl, so this call does not nest further rows.
                        case "Norm":
                            {
                                var rec2 = new uQdDeData();
                                rec2.Qdtype = Consts.IntThree;
                                rec2.Deep = rec.Deep + Consts.IntOne;
                                tbl.Add(rec2);
                                FormatNorm(xn2, rec2);
                            }
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Reads a WorkElement into rec and attaches its summary totals, quantity expressions and
        /// work contents to rec. It then adds one row to tbl per direct Norm child, each one
        /// Consts.IntOne below rec. The caller has already added rec, so the Norm rows follow it in
        /// the table.
        /// </summary>
        private void FormatWorkElement(XmlElement node, uQdDeData rec, uQDDeDataTbl tbl)
        {
            rec.Deh = node.GetAttribute("Number");
        	rec.Xmmc = node.GetAttribute("Name");
        	rec.Xmtz = node.GetAttribute("Attr");
        	rec.Gznr = node.GetAttribute("WorkContent");
        	rec.Dw = node.GetAttribute("Unit");
        	// Quantity is kept both as a number in Gcl and as raw attribute text in Gcljss. The
        	// original price, rate and total are kept only as text in Ext1, Ext2 and Ext3, next to
        	// the numeric Price, Rate and Total.
        	rec.Gcl = GetAttributeDouble(node, "Quantity");
        	rec.Gcljss = node.GetAttribute("Quantity");
        	rec.Jsjssm = node.GetAttribute("QtyFormula");
        	rec.Ext1 = node.GetAttribute("OriginalPrice");
        	rec.Dj = GetAttributeDouble(node, "Price");
        	rec.Zdxj = GetAttributeDouble(node, "PriceLow");
        	rec.Zgxj = GetAttributeDouble(node, "PriceHigh");
        	rec.Ext2 = node.GetAttribute("OriginalRate");
        	rec.Fl = GetAttributeDouble(node, "Rate");
        	rec.Ext3 = node.GetAttribute("OriginalTotal");
        	rec.Hj = GetAttributeDouble(node, "Total");
        	// Major is read through GetAttributeBoolean into IsZy; CalcType stays as text in Ext4.
        	rec.IsZy = GetAttributeBoolean(node, "Major");
        	rec.Ext4 = node.GetAttribute("CalcType");
        	rec.Zy = node.GetAttribute("Specialty");
        	rec.Klb = node.GetAttribute("ListingIdentity");
        	rec.Fylb = node.GetAttribute("Code");
        	rec.Bz = node.GetAttribute("Remark");
            var xnode = node.SelectSingleNode("SummaryOfBasicCost");
            if(xnode != null)
                FormatSummaryOfBasicCost((XmlElement)xnode, rec);
            FormatExpressElement(node, rec);
            FormatWorkContent(node, rec);
            #region 定额
            var nodes = node.SelectNodes("Norm");
            foreach (XmlNode item in nodes)
            {
                var xnode2 = (XmlElement)item;
                var rec2 = new uQdDeData();
                rec2.Qdtype = Consts.IntThree;
                rec2.Deep = rec.Deep + Consts.IntOne;
                // Here the Norm is filled before it is added to tbl. Its nested parts go into
                // rec2's own lists, not into tbl, so the order does not change the table.
                FormatNorm(xnode2, rec2);
                tbl.Add(rec2);
            }
            #endregion
        }
        /// <summary>
        /// 计算式
        /// </summary>
        /// <param name="node"></param>
        /// <param name="rec"></param>
        private void FormatExpressElement(XmlElement node, uQdDeData rec)
        {
            // Adds one uGcljsData per direct ExpressElement child to rec.Gcljsb, in document
            // order. It is used for both WorkElement and Norm records.
            var nodes = node.SelectNodes("ExpressElement");
            foreach (XmlNode item in nodes)
            {
                var xnode2 = (XmlElement)item;
                var rec2 = new uGcljsData();
                rec2.Xh = xnode2.GetAttribute("OrderNumber");
                rec2.Gcljss = xnode2.GetAttribute("Express");
                rec2.Gcl = GetAttributeDouble(xnode2, "Quantity");
                // Kind is read through GetAttributeInteger; OrderNumber stays as text in Xh.
                rec2.Lx = GetAttributeInteger(xnode2, "Kind");
                rec2.Bz = xnode2.GetAttribute("Remark");
                rec.Gcljsb.Add(rec2);
            }
        }
        /// <summary>
        /// 工作内容
        /// </summary>
        /// <param name="node"></param>
        private void FormatWorkContent(XmlElement node, uQdDeData rec)
        {
            // Adds each direct WorkContent child as a Name/Total cell in rec.Gznrs. This is
            // separate from the WorkContent attribute, which FormatWorkElement copies to Gznr.
            var nodes = node.SelectNodes("WorkContent");
            foreach (XmlNode item in nodes)
            {
                var xnode2 = (XmlElement)item;
                var rec2 = new uDynCellData();
                rec2.Mc = xnode2.GetAttribute("Name");
                rec2.Value = xnode2.GetAttribute("Total");
                rec.Gznrs.Add(rec2);
            }
        }

        /// <summary>
        /// Reads a Norm into rec and fills four lists on it: Clmx from
        /// LabourMaterialsEquipmentsMachinesElement children, Gcljsb from ExpressElement, Childs
        /// from CombinedNorm, and Fymx from nested UnitPriceCalculationOfItem elements. None of
        /// these adds a row to a table, so the caller decides where rec goes.
        /// </summary>
        private void FormatNorm(XmlElement node, uQdDeData rec)
        {
            rec.Deh = node.GetAttribute("Number");
            rec.Xmmc = node.GetAttribute("Name");
            rec.Dw = node.GetAttribute("Unit");
            rec.Gcl = GetAttributeDouble(node, "Quantity");
            rec.Dj = GetAttributeDouble(node, "Price");
            rec.Hj = GetAttributeDouble(node, "Total");
            // NormLabor is parsed into Dergf; EfficiencyKind, IncFeeKind and Conversion stay as
            // text.
            rec.Dergf = GetAttributeDouble(node, "NormLabor");
            rec.Ext6 = node.GetAttribute("EfficiencyKind");
            rec.Ext7 = node.GetAttribute("IncFeeKind");
            rec.Hssm = node.GetAttribute("Conversion");
            rec.Zy = node.GetAttribute("Specialty");
            rec.Klb = node.GetAttribute("NormIdentity");
            rec.Ext8 = node.GetAttribute("Volume");
            rec.Ext8 = node.GetAttribute("Chapter");
            rec.Gznr = node.GetAttribute("Content");
            rec.Bz = node.GetAttribute("Remark");
            AppendClmxToRec(node, rec.Clmx);
            FormatExpressElement(node, rec);
            FormatCombinedNorm(node, rec);
            FormatUnitPriceCalculationOfItem(node, rec);
        }

        private void FormatCombinedNorm(XmlElement node, uQdDeData rec)
        {
            // Each direct CombinedNorm child becomes a uQdDeData in rec.Childs holding only the
            // number, name, unit, quantity, specialty, identity and remark. Its own children are
            // not read.
            var nodes = node.SelectNodes("CombinedNorm");
            foreach (XmlNode item in nodes)
            {
                var xnode2 = (XmlElement)item;
                var rec2 = new uQdDeData();
                rec2.Deh = xnode2.GetAttribute("Number");
                rec2.Xmmc = xnode2.GetAttribute("Name");
                rec2.Dw = xnode2.GetAttribute("Unit");
                rec2.Gcl = GetAttributeDouble(xnode2, "Quantity");
                rec2.Zy = xnode2.GetAttribute("Specialty");
                rec2.Klb = xnode2.GetAttribute("NormIdentity");
                rec2.Bz = xnode2.GetAttribute("Remark");
                rec.Childs.Add(rec2);
            }
        }
        /// <summary>
        /// 单价计算式
        /// </summary>
        /// <param name="node"></param>
        /// <param name="rec"></param>
        private void FormatUnitPriceCalculationOfItem(XmlElement node, uQdDeData rec)
        {
            // Flattens nested UnitPriceCalculationOfItem elements into rec.Fymx in pre-order.
            // Top-level entries (prec null) keep their initial Deep, and each nested entry gets
            // its parent's Deep plus Consts.IntOne. Code goes to FyVar and QtyFormula to Gssm.
            Action<XmlElement, uZhdjjsbFyData> AppendUnitPriceCalculationOfItem = null;
            AppendUnitPriceCalculationOfItem = (pnode, prec) =>
            {
                foreach (XmlNode item in pnode.SelectNodes("UnitPriceCalculationOfItem"))
                {
                    var xn2 = (XmlElement)item;
                    var rec2 = new uZhdjjsbFyData();
                    if (prec != null)
                        rec2.Deep = prec.Deep + Consts.IntOne;
                    rec2.Mc = xn2.GetAttribute("Name");
                    rec2.Gssm = xn2.GetAttribute("QtyFormula");
                    rec2.Fl = GetAttributeDouble(xn2, "Rate");
                    rec2.Hj = GetAttributeDouble(xn2, "Total");
                    rec2.FyVar = xn2.GetAttribute("Code");
                    rec2.Bz = xn2.GetAttribute("Remark");
                    // The entry is added before its nested ones are read, so a parent always comes
                    // before its children in Fymx.
                    rec.Fymx.Add(rec2);
                    AppendUnitPriceCalculationOfItem( xn2, rec2);
                }
            };
            AppendUnitPriceCalculationOfItem(node, null);
        }
        /// <summary>
        /// 格式化分部分项清单
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        private void FormatFbfxqdXml(XmlElement node, uDataDoc doc)
        {
            // Works like FormatCsxmXml, but for DivisionalAndElementalWorks into a JJB table, and
            // a Norm directly under the section is also accepted as a row. The summary row again
            // takes Hj from the GCHZB row named DivisionalAndElementalWorks, so FormatGchzXml must
            // already have run for this doc.
            var tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "分部分项清单";
            doc.Childs.Add(tbl);
            double dJsbgf = 0;
            var tbl2 = doc.TableByName("GCHZB") as uFyDataTbl;
            if (tbl2 != null)
            {
                var rec = tbl2.Cast<uFyData>().FirstOrDefault(x => string.Equals(x.Name, "DivisionalAndElementalWorks"));
                if (rec != null)
                    dJsbgf = rec.Je;
            }
            // Rows that come before the SummaryOfBasicCost child keep their initial Deep, because
            // pRec is still null.
            uQdDeData pRec = null;
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item is XmlElement)
                {
                    var xn2 = (XmlElement)item;
                    switch (xn2.Name)
                    {
                        case "SummaryOfBasicCost":
                            {
                                var rec = new uQdDeData();
                                rec.Xmmc = "分部分项清单";
								rec.Qdtype = Consts.IntFive;
								rec.Hj = dJsbgf;
                                tbl.Add(rec);
                                FormatSummaryOfBasicCost(xn2, rec);
                                pRec = rec;
                            }
                            break;
                        case "DivisionalWorks":
                            {
                                var rec = new uQdDeData();
                                rec.Qdtype = Consts.IntOne;
                                if (pRec != null)
                                    rec.Deep = pRec.Deep + Consts.IntOne;
                                tbl.Add(rec);
                                FormatDivisionalWorks(xn2, rec, tbl);
                            }
                            break;
                        case "WorkElement":
                            {
                                var rec = new uQdDeData();
                                rec.Qdtype = Consts.IntTwo;
                                if (pRec != null)
                                    rec.Deep = pRec.Deep + Consts.IntOne;
                                tbl.Add(rec);
                                FormatWorkElement(xn2, rec, tbl);
                            }
                            break;
                        case "Norm":
                            {
                                var rec = new uQdDeData();
                                rec.Qdtype = Consts.IntThree;
                                if (pRec != null)
                                    rec.Deep = pRec.Deep + Consts.IntOne;
                                tbl.Add(rec);
                                // A top-level Norm is added before it is filled. FormatNorm adds
                                // nothing to tbl, so the row position is the same either way.
                                FormatNorm(xn2, rec);
                            }
                            break;

                    }
                }
            }
            // Numbering is left to ReformQdxh, which runs once over the finished table.
            StandardDataFormatBase.ReformQdxh(tbl);
        }

        #region 工具
        /// <summary>
        /// Appends one uDeClData per direct LabourMaterialsEquipmentsMachinesElement child of node
        /// to list, keeping Number, Quantity, NOCost and Remark. It is used for summary rows in
        /// FormatRcjhzXml and for norms in FormatNorm. The list is filled in place and nothing is
        /// returned.
        /// </summary>
        private void AppendClmxToRec(XmlElement node, PengeSoft.Data.DataList list)
        { 
            var nodes = node.SelectNodes("LabourMaterialsEquipmentsMachinesElement");
            foreach (XmlNode item in nodes)
            {
                var xnode2 = (XmlElement)item;
                var rec2 = new uDeClData();
                rec2.Dm = xnode2.GetAttribute("Number");
                rec2.Xhl = GetAttributeDouble(xnode2, "Quantity");
                rec2.Ext1 = xnode2.GetAttribute("NOCost");
                rec2.Bz = xnode2.GetAttribute("Remark");
                list.Add(rec2);
            }
        }
        private uPrjInfoData AppendGcxxRecByXpathEx(XmlElement node, string xpath, DataList list, uPrjInfoData pRec)
        {
            uPrjInfoData rec = null;
            var cnode = node.SelectSingleNode(xpath);
            if (cnode != null)
            {
                rec = new uPrjInfoData();
                // Deep is Consts.IntOne with no parent, or the parent's Deep plus Consts.IntOne.
                if (pRec != null)
                    rec.Deep = pRec.Deep + Consts.IntOne;
                else
                    rec.Deep = Consts.IntOne;
                rec.Mc = cnode.Name;
                if (cnode is XmlAttribute)
                    rec.DValue = DecodeBase64(Encoding.UTF8, cnode.Value);
                list.Add(rec);
            }
            return rec;
        }

        /// <summary>
        /// Returns the text of the Base64 bytes decoded with encode, or the input unchanged when
        /// decoding fails. Convert.FromBase64String throws on text that is not valid Base64, such
        /// as "abc", whose length is not a multiple of four; the catch then returns "abc" itself.
        /// It also throws on null, so null comes back as null.
        /// </summary>
        public static string DecodeBase64(Encoding encode, string result)
        {
            string decode = "";
            try
            {
                byte[] bytes = Convert.FromBase64String(result);
                // Encoding.UTF8.GetString does not throw on invalid byte sequences; it puts
                // replacement characters in their place, so such input still counts as decoded.
                decode = encode.GetString(bytes);
            }
            catch
            {
                decode = result;
            }
            return decode;
        }
        #endregion
    }
}
