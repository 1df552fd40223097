/*
 * Turns a cost-data package in the 北京交易中心 format into a uSjDataDoc tree of project documents and
 * their tables. The package is a zip that may hold its content in an inner BJEFile.ZIP.
 * FormatStandardFile opens the archive, picks the storage that holds 工程量清单.xml and passes its
 * 工程造价数据文件 element to FormatMainXml. FormatMainXml fills the header fields and the compile time,
 * reads the bid details, then builds the 总工程 document and recurses through 单项工程 and 单位工程 elements;
 * each level becomes a uDataDoc whose Deep is one more than its parent's, added to _sjDoc in
 * document order. Unit documents get the bill, measure, other-item, fee and material tables. The
 * fields filename, efilename and rootXmNode are set during FormatStandardFile and read by the
 * methods it calls, so those methods depend on it running first.
 */
using PengeSoft.Data;
using PengeSoft.Storage;
using System;
using System.Xml;
using System.Linq;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// 北京交易中心标准
    /// </summary>
    public class StandardDataFormat_BJJYZX:StandardDataFormatBase
    {
        /// <summary>
        /// Path of the outer archive passed to FormatStandardFile; FormatMainXml opens it again
        /// with SharpZipLib to read entry timestamps when there is no CAInfo.xml.
        /// </summary>
        private string filename;
        /// <summary>
        /// Temp path of the extracted inner BJEFile.ZIP. It is assigned only when the outer archive
        /// contains that entry. FormatMainXml checks File.Exists on it before using it as a second
        /// source of timestamps.
        /// </summary>
        private string efilename;
        /// <summary>
        /// The 工程造价数据文件 element of the loaded bill. FormatDwgcXml uses it to reach the
        /// project-level 总工程/费用表 when a unit project has no fee table of its own.
        /// </summary>
        private XmlNode rootXmNode;

        /// <summary>
        /// 格式化标准数据文件
        /// </summary>
        public override uSjDataDoc FormatStandardFile(string fn, int option)
        {
            InitOption(option);
            // Clearing the result first means every early exit below (a missing file, a missing
            // 工程量清单.xml or a missing root element) returns null rather than a document built by an
            // earlier call on this instance.
            _sjDoc = null;
            filename = fn;
            if (File.Exists(fn) == false) return null;
            // The MD5 of the outer file becomes the project ID unless an inner archive is found,
            // in which case the inner archive's hash replaces it.
            string md5hash = StandardDataFormatBase.GetMD5HashFromFile(fn);

            ZipStorageFile stg0 = new ZipStorageFile();
            stg0.Open(fn, StorageFileMode.Open);
            try
            {
                // Stays null if the inner archive could not be written to disk, and then nothing
                // is parsed.
                ZipStorageFile stg = null;
                // When the package wraps its content in BJEFile.ZIP, that entry is copied to a
                // temp file and opened as separate storage. stg0 stays open, because CAInfo.xml is
                // looked up in the outer storage.
                if (stg0.ElementExists("BJEFile.ZIP") == true)
                {
                    // A fixed file name under the temp directory, so each call writes over the
                    // same file.
                    string tf = System.IO.Path.GetTempPath() + "BJEFile.ZIP";
                    efilename = tf;
                    FileStream fs = new FileStream(tf, FileMode.Create);
                    stg0.LoadStream("BJEFile.ZIP", fs);
                    fs.Close();
                    if (File.Exists(tf) == true)
                    {
                        // The project ID then follows the content of the inner archive, not the
                        // outer wrapper.
                        md5hash = StandardDataFormatBase.GetMD5HashFromFile(tf);
                        stg = new ZipStorageFile();
                        stg.Open(tf, StorageFileMode.Open);
                    }
                }
                else
                {
                    // Without an inner archive the outer storage is also the content storage, so
                    // stg and stg0 refer to the same object from here on.
                    stg = stg0;
                }

                if (stg != null)
                {
                    // Without 工程量清单.xml no document is built and the method returns null.
                    if (stg.ElementExists("工程量清单.xml"))
                    {
                       System.IO.Stream mainStream= stg.OpenStream("工程量清单.xml", StorageFileMode.Open);
                       XmlDocument xmDoc = new XmlDocument();
                       // With no resolver, external DTDs and entities referenced by the XML are
                       // not fetched while loading.
                       xmDoc.XmlResolver = null;
                       xmDoc.Load(mainStream);
                       // The leading "//" finds the root element at any depth; if it is absent,
                       // _sjDoc stays null.
                       rootXmNode = xmDoc.SelectSingleNode("//工程造价数据文件");
                       if (rootXmNode != null)
                       {
                           _sjDoc = new uSjDataDoc();
                           _sjDoc.PrjID = md5hash;
                           // Every file of this format gets the same fixed area code.
                           _sjDoc.AreaCode = "100000";
                           // Both storages are passed: the content storage for 招标项目.xml and the
                           // outer storage for CAInfo.xml.
                           FormatMainXml((XmlElement)rootXmNode, _sjDoc, stg,stg0);

                           // Runs once, after every document of the tree has been added by
                           // FormatMainXml.
                           _sjDoc.ReformParent();
                       }

                    }
                    // The content storage is closed here; the outer storage is closed in the
                    // finally block, even when parsing throws.
                    stg.Close();
                }


            }
            finally
            {
                stg0.Close();
            }
            // Null whenever the root element was not found; otherwise the tree built from the
            // bill.
            return _sjDoc;
        }

        /// <summary>
        /// Fills the header of sjDoc and builds the whole document tree. The root document (Deep 1,
        /// tag ZGC) is added before anything else, so it is the first entry of _sjDoc; GetDocPath
        /// relies on parents coming before their children in that list.
        /// </summary>
        private void FormatMainXml(XmlElement xmNode, uSjDataDoc sjDoc, ZipStorageFile stg,ZipStorageFile mainStg)
        {
            uDataDoc dataDoc = new uDataDoc();
            dataDoc.Deep = 1;
            dataDoc.GcTag = "ZGC";
            sjDoc.Add(dataDoc);
            
            sjDoc.Bzmc = "北京交易中心标准";
            sjDoc.BzVer = xmNode.GetAttribute("文件版本");
            // TransSjlx maps the file category text to a numeric type code.
            sjDoc.Sjlx = TransSjlx(xmNode.GetAttribute("文件类别"));

            
            // Every root attribute is kept in Exts by name and value, including those already
            // mapped to fields above.
            foreach (XmlNode xmb in xmNode.Attributes)
            {
                uDynCellData dataRec = new uDynCellData();
                dataRec.Mc = xmb.Name;
                dataRec.Value = xmb.Value;
                sjDoc.Exts.Add(dataRec);
            }

            // The compile time is taken from the first source that has it: 创建时间 in CAInfo.xml of
            // the outer storage, then the zip timestamp of 工程量清单.xml or 招标项目.xml in the outer
            // archive, then the same two entries in the extracted inner archive. If none is found,
            // Bzsj is left unchanged.
            if (mainStg.ElementExists("CAInfo.xml") == true)
            {
                System.IO.Stream casStream = mainStg.OpenStream("CAInfo.xml", StorageFileMode.Open);
                XmlDocument casXmDoc = new XmlDocument();
                casXmDoc.XmlResolver = null;
                casXmDoc.Load(casStream);
                XmlElement cstiEle = casXmDoc.SelectSingleNode("//CAInfo/创建时间") as XmlElement;
                if (cstiEle !=null)
                {
                    // DateTime.Parse reads the text with the current culture and throws on text it
                    // cannot parse; the exception leaves FormatStandardFile, whose finally block
                    // still closes the outer storage.
                    sjDoc.Bzsj = DateTime.Parse(cstiEle.InnerText);
                }
            }
            else
            {
                bool hasstime = false;
                // The outer archive is opened a second time with SharpZipLib, because the entry
                // timestamp is read from the ZipEntry.
                using (ZipFile zf = new ZipFile(filename))
                {
                    ZipEntry zipEntry = zf.GetEntry("工程量清单.xml");
                    if (zipEntry != null)
                    {
                        sjDoc.Bzsj = zipEntry.DateTime;
                        hasstime = true;
                    }
                    else
                    {
                        zipEntry = zf.GetEntry("招标项目.xml");
                        if (zipEntry != null)
                        {
                            sjDoc.Bzsj = zipEntry.DateTime;
                            hasstime = true;
                        }
                    }
                }
                // The inner archive is consulted only when the outer archive has neither entry;
                // File.Exists returns false for a null path, so this also covers packages without
                // an inner archive.
                if ((hasstime == false)&&(File.Exists(efilename)==true))
                {
                    using (ZipFile zf = new ZipFile(efilename))
                    {
                        ZipEntry zipEntry = zf.GetEntry("工程量清单.xml");
                        if (zipEntry != null)
                        {
                            sjDoc.Bzsj = zipEntry.DateTime;
                            hasstime = true;
                        }
                        else
                        {
                            zipEntry = zf.GetEntry("招标项目.xml");
                            if (zipEntry != null)
                            {
                                sjDoc.Bzsj = zipEntry.DateTime;
                                hasstime = true;
                            }
                        }
                    }
                }
            }

            // The bid details come from 招标项目.xml in the content storage, and they are set before
            // FormatMainSysGcxxXml copies them into the system information table.
            if (stg.ElementExists("招标项目.xml"))
            {
                System.IO.Stream zbxmStream = stg.OpenStream("招标项目.xml", StorageFileMode.Open);
                XmlDocument zbxmXmDoc = new XmlDocument();
                zbxmXmDoc.XmlResolver = null;
                zbxmXmDoc.Load(zbxmStream);
                XmlElement zbxmEle = zbxmXmDoc.SelectSingleNode("//招标项目") as XmlElement;
                if (zbxmEle != null)
                {
                    sjDoc.Gclx = zbxmEle.GetAttribute("行业归属");
                    sjDoc.Zbdldw = zbxmEle.GetAttribute("招标代理");
                    sjDoc.Jsdw = zbxmEle.GetAttribute("建设单位");
                    sjDoc.Tbdw = zbxmEle.GetAttribute("投标单位");

                    // The "//" path searches the whole 招标项目 document rather than only the children
                    // of 招标项目. The 标段 values are then read from the 标段信息 element's attributes.
                    XmlElement bdxxEle = zbxmEle.SelectSingleNode("//标段信息") as XmlElement;
                    if (bdxxEle != null)
                    {
                        sjDoc.Bdbm = bdxxEle.GetAttribute("标段编号");
                        sjDoc.Bdmc = bdxxEle.GetAttribute("标段名称");
                    }
                }
            }

            // The "//" path searches from the document root, so the first unit project's 基本属性
            // supplies the pricing rules for the whole file.
            XmlElement dwgcEle0 = xmNode.SelectSingleNode("//单位工程/工程属性/基本属性") as XmlElement;
            if (dwgcEle0 != null)
            {
                sjDoc.Qdjjgz = dwgcEle0.GetAttribute("清单计价规则");
                sjDoc.Dejjgz = dwgcEle0.GetAttribute("定额计价规则");
            }


            // The first 总工程 anywhere in the document is used. Without it, sjDoc keeps only its
            // header fields and the empty root document.
            XmlElement zgcEle = xmNode.SelectSingleNode("//总工程") as XmlElement;
            if (zgcEle != null)
            {
                // The order matters: FormatSjDocData sets Xmbm and XmName before
                // FormatMainSysGcxxXml copies them into SYSGCXX.
                FormatSjDocData(zgcEle, sjDoc, dataDoc);
                FormatGczxxXml(zgcEle, dataDoc);
                FormatMainSysGcxxXml(zgcEle, sjDoc, dataDoc);

                FormatMainSysGchzbXml(zgcEle, dataDoc);

                // Only direct children are handled here; nested sections and units are reached by
                // recursion in FormatDxgcXml. Child elements with other names are ignored.
                foreach (XmlNode ixm in zgcEle.ChildNodes)
                {
                    if (ixm is XmlElement)
                    {
                        switch (ixm.Name)
                        {
                            case "单项工程": FormatDxgcXml((XmlElement)ixm, sjDoc, dataDoc, stg); break;
                            case "单位工程": FormatDwgcXml((XmlElement)ixm, sjDoc, dataDoc, stg); break;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Copies the project code, name and compile note into the header and names the root
        /// document after the project. GetDocPath stops at depth 2, so this name never appears in a
        /// fee-table path.
        /// </summary>
        private void FormatSjDocData(XmlElement node, uSjDataDoc sjDoc, uDataDoc doc)
        {
            sjDoc.Xmbm = node.GetAttribute("项目编码");
            sjDoc.XmName = node.GetAttribute("项目名称");
            sjDoc.Bzsm = node.GetAttribute("编制说明");
            doc.DocName = node.GetAttribute("项目名称");
        }

        /// <summary>
        /// Maps the file category to a type code. For example, "投标价" gives "6", "控制价" gives "4" and
        /// "招标文件" gives "3"; any other text, including an empty attribute, gives "8".
        /// </summary>
        private string TransSjlx(string v)
        {
            string r = "";
            switch (v)
            {
                case "投标文件": case "投标价": r = "6"; break;
                case "招标控制价文件": case "控制价": r = "4"; break;
                case "招标文件": r = "3"; break;
                default: r = "8"; break;
            }
            return r;
        }

        /// <summary>
        /// Adds a GCZXX table holding three attributes of 总工程 (code, name and amount), one row
        /// each, through the base helper.
        /// </summary>
        private void FormatGczxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "GCZXX";
            tbl.HeadName = "工程总信息";
            doc.Childs.Add(tbl);

            AppendGcxxRecByXpath(node, "@项目编码", tbl);
            AppendGcxxRecByXpath(node, "@项目名称", tbl);
            AppendGcxxRecByXpath(node, "@金额", tbl);
        }

        /// <summary>
        /// The values come from sjDoc fields rather than from the XML, so this must run after
        /// FormatSjDocData and after the 招标项目.xml read in FormatMainXml.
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
            AppendGcxxRec("", "咨询单位", sjDoc.Zxdw, tbl);
        }

        /// <summary>
        /// The first row is the total from 总工程's own 金额 attribute. Each following row is added only
        /// if 总工程/费用表 holds a matching category, so the number of rows varies by file.
        /// </summary>
        private void FormatMainSysGchzbXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tb = new uFyDataTbl();
            tb.TableName = "SYSGCHZB";
            tb.HeadName = "系统工程汇总表";
            doc.Childs.Add(tb);
            uFyData hzRec;

            hzRec = new uFyData();
            hzRec.Name = "工程费合计";
            hzRec.Je = GetAttributeDouble(node, "金额");
            tb.Add(hzRec);

            // The path is relative to 总工程 and takes the first matching 项目费用子目 directly under 费用表;
            // entries nested deeper are not considered.
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='分部分项工程费']", "分部分项清单合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='措施项目费']", "措施项目合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='总价措施项目费']", "总价措施项目合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='单价措施项目费']", "单价措施项目合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='安全文明施工费']", "其中安全文明施工费合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='其他项目费']", "其他项目清单合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='暂列金额']", "其中暂列金额合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='专业工程暂估价']", "其中专业工程暂估价合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='计日工']", "其中计日工合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='总承包服务费']", "其中总承包服务费合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='规费']", "规费合计", tb);
            AppendFyhzbRecByXPath(node, "费用表/项目费用子目[@费用类别='税金']", "税金合计", tb);
        }

        /// <summary>
        /// Appends one summary row named by the caller, with the 金额 of the first node matching the
        /// path. Nothing is added when no node matches or the match is not an element.
        /// </summary>
        private void AppendFyhzbRecByXPath(XmlElement node, string xpath, string name, DataList tbl)
        {
            XmlNode jlNode = node.SelectSingleNode(xpath);
            if (jlNode != null && jlNode is XmlElement)
            {
                uFyData hzRec = new uFyData();
                hzRec.Name = name;
                hzRec.Je = GetAttributeDouble((XmlElement)jlNode, "金额");
                tbl.Add(hzRec);
            }
        }

        /// <summary>
        /// Creates a section document one level below its parent and adds it to _sjDoc before its
        /// children, which keeps the parent-before-child order that GetDocPath needs. Sections may
        /// nest, and units may sit at any level.
        /// </summary>
        private void FormatDxgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc, ZipStorageFile stg)
        {
            uDataDoc dataDoc = new uDataDoc();
            dataDoc.Deep = pDoc.Deep + 1;
            dataDoc.DocName = node.GetAttribute("名称");
            dataDoc.GcTag = "DXGC";
            sjDoc.Add(dataDoc);

            // A section gets three tables: its information, its system information and a summary
            // containing only its total.
            FormatDxGcxxXml(node, dataDoc);
            FormatDxSysGcxxXml(node, dataDoc);
            FormatDxSysGchzb(node, dataDoc);

            foreach (XmlNode ixm in node.ChildNodes)
            {
                if (ixm is XmlElement)
                {
                    switch (ixm.Name)
                    {
                        case "单项工程": FormatDxgcXml((XmlElement)ixm, sjDoc, dataDoc, stg); break;
                        case "单位工程": FormatDwgcXml((XmlElement)ixm, sjDoc, dataDoc, stg); break;
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the project-level summary, a section's summary has a single total row from its 金额
        /// attribute.
        /// </summary>
        private void FormatDxSysGchzb(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tb = new uFyDataTbl();
            tb.TableName = "SYSGCHZB";
            tb.HeadName = "系统工程汇总表";
            doc.Childs.Add(tb);
            uFyData hzRec;

            hzRec = new uFyData();
            hzRec.Name = "工程费合计";
            hzRec.Je = GetAttributeDouble(node, "金额");
            tb.Add(hzRec);
        }

        private void FormatDxGcxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "DXGCXX";
            tbl.HeadName = "单项工程信息";
            doc.Childs.Add(tbl);

            AppendGcxxRecByXpath(node, "@编码", tbl);
            AppendGcxxRecByXpath(node, "@名称", tbl);
            AppendGcxxRecByXpath(node, "@金额", tbl);
        }

        /// <summary>
        /// Uses the overload that takes a display name, so the rows are labelled 工程编号 and 工程名称
        /// instead of the attribute names.
        /// </summary>
        private void FormatDxSysGcxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "SYSGCXX";
            tbl.HeadName = "系统工程信息";
            doc.Childs.Add(tbl);

            AppendGcxxRecByXpath(node, "@编码", "工程编号", tbl);
            AppendGcxxRecByXpath(node, "@名称", "工程名称", tbl);
        }

        /// <summary>
        /// Builds a unit-project document and its tables in a fixed order. The bill
        /// (FormatFbfxqdXml) runs before the measures (FormatCsxmXml), so the measures reuse the
        /// CLB material table that the bill created and add their quota materials to it.
        /// </summary>
        private void FormatDwgcXml(XmlElement node, uSjDataDoc sjDoc, uDataDoc pDoc, ZipStorageFile stg)
        {
            uDataDoc dataDoc = new uDataDoc();
            dataDoc.Deep = pDoc.Deep + 1;
            dataDoc.DocName = node.GetAttribute("名称");
            dataDoc.GcTag = "DWGC";

            sjDoc.Add(dataDoc);

            FormatDwGcxxXml(node, dataDoc);

            // A plain element name selects only a direct child of the unit element.
            XmlNode qdNode = node.SelectSingleNode("分部分项工程");
            if (qdNode != null) FormatFbfxqdXml((XmlElement)qdNode, dataDoc);

            XmlNode csqdNode = node.SelectSingleNode("措施项目");
            if (csqdNode != null) FormatCsxmXml((XmlElement)csqdNode, dataDoc);

            // The QTXMHZ table is added even when the unit has no 其他项目, in which case it stays
            // empty.
            FormatQtxmhzXml(node, dataDoc);

            XmlNode zljeNode = node.SelectSingleNode("其他项目/暂列金额");
            if (zljeNode != null) FormatZljeXml((XmlElement)zljeNode, dataDoc);

            XmlNode zgNode = node.SelectSingleNode("其他项目/暂估价/材料暂估价");
            if (zgNode != null) FormatClzgXml((XmlElement)zgNode, dataDoc);

            zgNode = node.SelectSingleNode("其他项目/暂估价/专业工程暂估价");
            if (zgNode != null) FormatGczgXml((XmlElement)zgNode, dataDoc);

            zgNode = node.SelectSingleNode("其他项目/暂估价/工程设备暂估单价");
            if (zgNode != null) FormatSbzgXml((XmlElement)zgNode, dataDoc);

            XmlNode jrgNode = node.SelectSingleNode("其他项目/计日工");
            if (jrgNode != null) FormatLxxmXml((XmlElement)jrgNode, dataDoc);

            XmlNode zcbNode = node.SelectSingleNode("其他项目/总承包服务费");
            if (zcbNode != null) FormatZcbfwfXml((XmlElement)zcbNode, dataDoc);

            // A unit's own 费用表 is copied as a flat list. Otherwise the project-level fee table is
            // searched for entries that belong to this unit by name path.
            XmlNode fybNode = node.SelectSingleNode("费用表");
            if (fybNode != null) FormatFybXml((XmlElement)fybNode, dataDoc); 
            else
            {
                // Uses the root element stored by FormatStandardFile, because the unit element
                // alone cannot reach 总工程's fee table through a relative path.
                fybNode = rootXmNode.SelectSingleNode("//总工程/费用表");
                if (fybNode != null) FormatFybXmlEx((XmlElement)fybNode, dataDoc,node);
            }


            XmlNode fbclNode = node.SelectSingleNode("发包人材料和设备一览表");
            if (fbclNode != null) FormatFbrclXml((XmlElement)fbclNode, dataDoc);

            XmlNode zbclNode = node.SelectSingleNode("承包人提供主要材料和工程设备一览表");
            if (zbclNode != null) FormatCbrclXml((XmlElement)zbclNode, dataDoc);
        }

        /// <summary>
        /// Flattens the whole 其他项目 subtree into one table, one row per element at any depth, with
        /// Deep 1 for direct children and one more for each level of nesting.
        /// </summary>
        private void FormatQtxmhzXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "QTXMHZ";
            tbl.HeadName = "其他项目";
            doc.Childs.Add(tbl);

            XmlNode jlNode = node.SelectSingleNode("其他项目");
            if (jlNode != null)
            {
                // Declared as null first so that the lambda can call itself for nested elements.
                Action<XmlNode, uFyData> AddChildNode = null;
                AddChildNode = (pNode, prec) =>
                {
                    foreach (XmlNode xnode in pNode.ChildNodes)
                    {
                        // Every child node here is expected to be an element, since each one is
                        // cast directly.
                        XmlElement ele = (XmlElement)xnode;
                        uFyData tzRec = new uFyData();
                        if (prec == null) tzRec.Deep = 1; else tzRec.Deep = prec.Deep + 1;
                        tzRec.Xh = ele.GetAttribute("序号");
                        // The code is read from 编号, or from 编码 when 编号 is absent.
                        if (ele.HasAttribute("编号"))
                            tzRec.Bh = ele.GetAttribute("编号");
                        else
                            tzRec.Bh = ele.GetAttribute("编码");

                        // The name is taken from 项目名称, then 工程名称, then 名称; a grouping element with
                        // none of these is shown by its tag name, for example 暂列金额.
                        if (ele.HasAttribute("项目名称"))
                            tzRec.Name = ele.GetAttribute("项目名称");
                        else
                        {
                            if (ele.HasAttribute("工程名称"))
                                tzRec.Name = ele.GetAttribute("工程名称");
                            else if(ele.HasAttribute("名称"))
                                tzRec.Name = ele.GetAttribute("名称");
                            else
                                tzRec.Name = ele.Name;
                        }

                        if (ele.HasAttribute("规格型号")) tzRec.Ext2 = ele.GetAttribute("规格型号");
                        tzRec.Dw = ele.GetAttribute("计量单位");
                        tzRec.Bz = ele.GetAttribute("备注");

                        // The amount is read from 暂定金额, then 合价, then 金额, whichever is present
                        // first.
                        if (ele.HasAttribute("暂定金额"))
                            tzRec.Je = GetAttributeDouble(ele, "暂定金额");
                        else
                        {
                            if (ele.HasAttribute("合价"))
                                tzRec.Je = GetAttributeDouble(ele, "合价");
                            else
                                tzRec.Je = GetAttributeDouble(ele, "金额");
                        }

                        tzRec.Fylb = ele.GetAttribute("类型");
                        tzRec.Gcl = GetAttributeDouble(ele, "含量");

                        tzRec.Dj = GetAttributeDouble(ele, "投标单价");

                        tzRec.Ext1 = ele.GetAttribute("含税金额");
                        tzRec.Ext2 = ele.GetAttribute("税金");
                        tbl.Add(tzRec);

                        // Recursion runs after the row is added, so child rows follow their parent
                        // directly in the table.
                        if (ele.HasChildNodes) AddChildNode(ele, tzRec);
                    }
                };

                AddChildNode(jlNode, null);
            }
        }

        /// <summary>
        /// Every attribute of the unit element becomes one row at depth 1, named after the
        /// attribute.
        /// </summary>
        private void FormatDwGcxxXml(XmlElement node, uDataDoc doc)
        {
            uPrjInfoTbl tbl = new uPrjInfoTbl();
            tbl.TableName = "DWGCXX";
            tbl.HeadName = "单位工程信息";
            doc.Childs.Add(tbl);

            foreach (XmlNode snode in node.Attributes)
            {
                uPrjInfoData gcRec = new uPrjInfoData();
                gcRec.Deep = 1;
                gcRec.Mc = snode.Name;
                if (snode is XmlAttribute) gcRec.DValue = snode.Value;
                tbl.Add(gcRec);
            }
        }

        /// <summary>
        /// Creates the JJB bill table and a new CLB material table. Top-level children are either
        /// sections (分部子目) or bill items (分部分项工程量清单); other elements are skipped.
        /// </summary>
        private void FormatFbfxqdXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "JJB";
            tbl.HeadName = "分部分项工程";
            doc.Childs.Add(tbl);

            uClDataTbl clb = new uClDataTbl();
            clb.TableName = "CLB";
            clb.HeadName = "材料表";
            doc.Childs.Add(clb);

            foreach (XmlNode snode in node.ChildNodes)
            {
                if (snode is XmlElement)
                {
                    switch (snode.Name)
                    {
                        case "分部子目": AppendQdfbRec((XmlElement)snode, tbl, null, clb); break;
                        case "分部分项工程量清单": AppendQdxmRec((XmlElement)snode, tbl, null, clb); break;
                    }
                }
            }

            // Runs after every section, item and quota row of the bill has been added.
            StandardDataFormatBase.ReformQdxh(tbl);
        }

        /// <summary>
        /// Adds a section row (Qdtype_fb) with its amount, then recurses into nested sections and
        /// items, each one level deeper than the section.
        /// </summary>
        private void AppendQdfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec, uClDataTbl clb)
        {
            uQdDeData qdRec = new uQdDeData();
            if (pRec != null) qdRec.Deep = pRec.Deep + 1; else qdRec.Deep = 1;

            qdRec.Deh = node.GetAttribute("编码");
            qdRec.Xmmc = node.GetAttribute("名称");
            qdRec.Hj = GetAttributeDouble(node, "金额");
            qdRec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(qdRec);
            
                    foreach (XmlNode snode in node.ChildNodes)
                    {
                        if (snode is XmlElement)
                        {
                            switch (snode.Name)
                            {
                                case "分部子目": AppendQdfbRec((XmlElement)snode, tbl, qdRec, clb); break;
                                case "分部分项工程量清单": AppendQdxmRec((XmlElement)snode, tbl, qdRec, clb); break;
                            }
                        }
                    }
        }

        /// <summary>
        /// Adds a bill item row (Qdtype_qd) one level below its section, or at depth 1 at top
        /// level. The item is followed by its quota rows, and its feature list and unit-price fee
        /// rows are attached to it.
        /// </summary>
        private void AppendQdxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec, uClDataTbl clb)
        {
            uQdDeData qdRec = new uQdDeData();
            if (pRec != null) qdRec.Deep = pRec.Deep + 1; else qdRec.Deep = 1;

            
            qdRec.Deh = node.GetAttribute("项目编码");
            qdRec.Xmmc = node.GetAttribute("项目名称");
            qdRec.Dw = node.GetAttribute("计量单位");
            qdRec.Gcl = GetAttributeDouble(node, "工程量");
            qdRec.Dj = GetAttributeDouble(node, "综合单价");
            qdRec.Hj = GetAttributeDouble(node, "综合合价");
            qdRec.Xmtz = node.GetAttribute("项目特征");
            qdRec.Gznr = node.GetAttribute("工作内容");
            qdRec.Ext1 = node.GetAttribute("是否需评审子目");

            qdRec.Rgf = GetAttributeDouble(node, "人工费");
            qdRec.Clf = GetAttributeDouble(node, "材料费");
            qdRec.Jxf = GetAttributeDouble(node, "机械费");
            qdRec.Zcf = GetAttributeDouble(node, "主材费");
            qdRec.Sbf = GetAttributeDouble(node, "设备费");
            qdRec.Glf = GetAttributeDouble(node, "企业管理费");
            qdRec.Lr = GetAttributeDouble(node, "利润");
            qdRec.Rgjcdj = GetAttributeDouble(node, "人工费价差");
            qdRec.Cljcdj = GetAttributeDouble(node, "材料费价差");
            qdRec.Jxjcdj = GetAttributeDouble(node, "机械费价差");
            qdRec.Zcjcdj = GetAttributeDouble(node, "主材费价差");
            qdRec.Sbjcdj = GetAttributeDouble(node, "设备费价差");
            qdRec.Jgdj = GetAttributeDouble(node, "甲供材料费");
            qdRec.Zgcldj = GetAttributeDouble(node, "暂估材料费");
            qdRec.Wjjdj = GetAttributeDouble(node, "未计价材料费");

            // The totals are per-unit costs multiplied by the item quantity. For example, 人工费 12.5
            // with 工程量 4 gives Rghj 50.
            qdRec.Rghj = qdRec.Rgf * qdRec.Gcl;
            qdRec.Clhj = qdRec.Clf * qdRec.Gcl;
            qdRec.Jxhj = qdRec.Jxf * qdRec.Gcl;
            qdRec.Zchj = qdRec.Zcf * qdRec.Gcl;
            qdRec.Sbhj = qdRec.Sbf * qdRec.Gcl;
            qdRec.Glfhj = qdRec.Glf * qdRec.Gcl;
            qdRec.Lrhj = qdRec.Lr * qdRec.Gcl;
            qdRec.Rgjchj = qdRec.Rgjcdj * qdRec.Gcl;
            qdRec.Cljchj = qdRec.Cljcdj * qdRec.Gcl;
            qdRec.Jxjchj = qdRec.Jxjcdj * qdRec.Gcl;
            qdRec.Zcjchj = qdRec.Zcjcdj * qdRec.Gcl;
            qdRec.Sbjchj = qdRec.Sbjcdj * qdRec.Gcl;
            qdRec.Jghj = qdRec.Jgdj * qdRec.Gcl;
            qdRec.Zgclhj = qdRec.Zgcldj * qdRec.Gcl;
            qdRec.Wjjhj = qdRec.Wjjdj * qdRec.Gcl;


            // The item is added before its quota rows so that they follow it in the table.
            qdRec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(qdRec);

            // The cast result is null when the child is absent, which the check below handles.
            XmlElement xmtznode = (XmlElement)node.SelectSingleNode("项目特征列表");
            if (xmtznode != null)
            {
                XmlNodeList xmtzList = xmtznode.SelectNodes("项目特征子目");
                foreach (XmlNode snode in xmtzList)
                {
                    XmlElement tzEle = (XmlElement)snode;
                    uDynCellData tzRec = new uDynCellData();
                    tzRec.Bm = tzEle.GetAttribute("序号");
                    tzRec.Mc = tzEle.GetAttribute("项目特征描述");
                    tzRec.Value = tzEle.GetAttribute("项目特征值");
                    tzRec.Deep = 1;
                    qdRec.Xmtzs.Add(tzRec);
                }
            }

            // The unit-price build-up, when present, is stored on the item as its Fymx rows.
            XmlElement zmfybEle =(XmlElement)node.SelectSingleNode("子目费用表");
            if(zmfybEle !=null) FormatZmfybXmlNode(zmfybEle, qdRec);

            XmlElement dezcnode = (XmlElement)node.SelectSingleNode("定额组价");
            if (dezcnode != null)
            {
                XmlNodeList nodeList = dezcnode.SelectNodes("定额子目");
                foreach (XmlNode snode in nodeList)
                {
                    AppendDexmRec((XmlElement)snode, tbl, qdRec, clb);
                }
            }
        }

        /// <summary>
        /// Reads the fee-table name and turns every child element into one depth-1 fee row holding
        /// its base, rate, amount and category. Every child is expected to be an element.
        /// </summary>
        private void FormatZmfybXmlNode(XmlElement node, uQdDeData qdRec)
        {
            qdRec.Djjsbname = node.GetAttribute("费用表名称");

            foreach (XmlNode xnode in node)
            {
                XmlElement ele =(XmlElement) xnode;
                uZhdjjsbFyData fymxRec = new uZhdjjsbFyData();
                fymxRec.Deep = 1;
                fymxRec.Xh = ele.GetAttribute("序号");
                fymxRec.Mc = ele.GetAttribute("费用名称");
                fymxRec.Gs = ele.GetAttribute("计费基础");
                fymxRec.Gssm = ele.GetAttribute("计费基础说明");
                fymxRec.Fl = GetAttributeDouble(ele, "费率");
                fymxRec.Hj = GetAttributeDouble(ele, "金额");
                fymxRec.Bz = ele.GetAttribute("备注");

                fymxRec.FyVar = ele.GetAttribute("费用编码");
                fymxRec.Fylb = ele.GetAttribute("费用类别");


                qdRec.Fymx.Add(fymxRec);
            }
        }

        /// <summary>
        /// Adds a quota row (Qdtype_de) one level below its item or measure. Its consumption rows
        /// go into Clmx and are pooled into the material table.
        /// </summary>
        private void AppendDexmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec, uClDataTbl clb)
        {

            uQdDeData qdRec = new uQdDeData();
            if (pRec != null) qdRec.Deep = pRec.Deep + 1; else qdRec.Deep =1;

            qdRec.Xh = node.GetAttribute("序号");
            qdRec.Zy = node.GetAttribute("定额专业");
            qdRec.Deh = node.GetAttribute("定额编号");
            qdRec.Xmmc = node.GetAttribute("名称");
            qdRec.Dw = node.GetAttribute("计量单位");
            // For a quota the quantity is 用量, where a bill item uses 工程量.
            qdRec.Gcl = GetAttributeDouble(node, "用量");
            qdRec.Dj = GetAttributeDouble(node, "综合单价");
            qdRec.Hj = GetAttributeDouble(node, "综合合价");

            qdRec.Rgf = GetAttributeDouble(node, "人工费");
            qdRec.Clf = GetAttributeDouble(node, "材料费");
            qdRec.Jxf = GetAttributeDouble(node, "机械费");
            qdRec.Zcf = GetAttributeDouble(node, "主材费");
            qdRec.Sbf = GetAttributeDouble(node, "设备费");
            qdRec.Glf = GetAttributeDouble(node, "企业管理费");
            qdRec.Lr = GetAttributeDouble(node, "利润");
            qdRec.Rgjcdj = GetAttributeDouble(node, "人工费价差");
            qdRec.Cljcdj = GetAttributeDouble(node, "材料费价差");
            qdRec.Jxjcdj = GetAttributeDouble(node, "机械费价差");
            qdRec.Zcjcdj = GetAttributeDouble(node, "主材费价差");
            qdRec.Sbjcdj = GetAttributeDouble(node, "设备费价差");
            qdRec.Jgdj = GetAttributeDouble(node, "甲供材料费");
            qdRec.Zgcldj = GetAttributeDouble(node, "暂估材料费");
            qdRec.Wjjdj = GetAttributeDouble(node, "未计价材料费");

            // Same per-unit times quantity rule as for bill items: 材料费 3.2 with 用量 10 gives Clhj
            // 32.
            qdRec.Rghj = qdRec.Rgf * qdRec.Gcl;
            qdRec.Clhj = qdRec.Clf * qdRec.Gcl;
            qdRec.Jxhj = qdRec.Jxf * qdRec.Gcl;
            qdRec.Zchj = qdRec.Zcf * qdRec.Gcl;
            qdRec.Sbhj = qdRec.Sbf * qdRec.Gcl;
            qdRec.Glfhj = qdRec.Glf * qdRec.Gcl;
            qdRec.Lrhj = qdRec.Lr * qdRec.Gcl;
            qdRec.Rgjchj = qdRec.Rgjcdj * qdRec.Gcl;
            qdRec.Cljchj = qdRec.Cljcdj * qdRec.Gcl;
            qdRec.Jxjchj = qdRec.Jxjcdj * qdRec.Gcl;
            qdRec.Zcjchj = qdRec.Zcjcdj * qdRec.Gcl;
            qdRec.Sbjchj = qdRec.Sbjcdj * qdRec.Gcl;
            qdRec.Jghj = qdRec.Jgdj * qdRec.Gcl;
            qdRec.Zgclhj = qdRec.Zgcldj * qdRec.Gcl;
            qdRec.Wjjhj = qdRec.Wjjdj * qdRec.Gcl;


            qdRec.Hssm = node.GetAttribute("换算描述");

            qdRec.Qdtype = (int)_Qdtype.Qdtype_de;
            tbl.Add(qdRec);

            XmlElement xhlxmNode = (XmlElement)node.SelectSingleNode("消耗量表");
            // Runs after the row is added, because AppendClmxToDeRec multiplies by this row's Gcl.
            if (xhlxmNode != null) AppendClmxToDeRec(xhlxmNode, qdRec, clb);

            // When the option is on, a separate uQdDeData filled by AssignFrom is also attached to
            // the parent item's Childs, so the table row and the child entry are different
            // objects.
            if ((_DeDataInQdChild == true)&&(pRec !=null))
            {
                uQdDeData newDeData = new uQdDeData();
                newDeData.AssignFrom(qdRec);
                pRec.Childs.Add(newDeData);
            }
        }

        /// <summary>
        /// Records each 消耗量子目 of a quota in the quota's Clmx and adds it to the pooled material
        /// table. Second-level entries under a consumption row are pooled as well, but they are not
        /// added to Clmx.
        /// </summary>
        private void AppendClmxToDeRec(XmlElement node,  uQdDeData rec, uClDataTbl clb)
        {
            XmlNodeList nodeList = node.SelectNodes("消耗量子目");
            foreach (XmlNode snode in nodeList)
            {
                XmlElement cxxhliEle = (XmlElement)snode;
                
                uDeClData mxRec = new uDeClData();
                mxRec.Deep = 1;
                mxRec.Dm = cxxhliEle.GetAttribute("编码");
                mxRec.Xhl = GetAttributeDouble(cxxhliEle, "含量");
                mxRec.HlShl = GetAttributeDouble(cxxhliEle, "损耗率");
                mxRec.Clmc = cxxhliEle.GetAttribute("名称");
                mxRec.Ggxh = cxxhliEle.GetAttribute("规格型号");
                mxRec.Dw = cxxhliEle.GetAttribute("计量单位");
                mxRec.Dj = GetAttributeDouble(cxxhliEle, "结算价");
                mxRec.Bz = cxxhliEle.GetAttribute("备注");
                rec.Clmx.Add(mxRec);


                // Materials are pooled per document by 编码, and the first occurrence supplies the
                // descriptive fields. Each consumption row adds its 含量 times the quota quantity to
                // the quantity and its 合价 to the total.
                uClData clRec = clb.Cast<uClData>().FirstOrDefault(x => x.Dm.Equals(mxRec.Dm));
                if (clRec == null) clRec = AppendClRecToClb(cxxhliEle, clb);

                // For example, 含量 0.2 on a quota with Gcl 10 adds 2 to the pooled quantity.
                clRec.Sl = clRec.Sl + mxRec.Xhl * rec.Gcl;
                clRec.Hj = clRec.Hj + GetAttributeDouble(cxxhliEle, "合价");

                // Nested entries scale by both levels: 含量 0.5 under a parent 含量 0.2 on a quota
                // with Gcl 10 adds 0.5 × 0.2 × 10 = 1.
                XmlNodeList cnodeList = cxxhliEle.SelectNodes("消耗量子目");
                foreach (XmlNode scxx in cnodeList)
                {
                    XmlElement ccx = (XmlElement)scxx;
                    string dm = ccx.GetAttribute("编码");
                    double dl = GetAttributeDouble(ccx, "含量");
                    // A linear search by code; the first row with an equal Dm wins.
                    uClData cl00 = clb.Cast<uClData>().FirstOrDefault(x => x.Dm.Equals(dm));
                    if (cl00 == null) cl00 = AppendClRecToClb(ccx, clb);
                    cl00.Sl = cl00.Sl + (dl * mxRec.Xhl * rec.Gcl);
                    cl00.Hj = cl00.Hj + GetAttributeDouble(ccx, "合价");
                }
            }
        }

        /// <summary>
        /// Creates a material row with zero quantity and total, appends it to the given table and
        /// returns it, so that callers can add to Sl and Hj.
        /// </summary>
        private uClData AppendClRecToClb(XmlElement cElement, uClDataTbl clb)
        {
            uClData cl = new uClData();
            cl.Dm = cElement.GetAttribute("编码");

            // 人工 maps to 1, 材料 to 2, 机械 to 3, 主材 to 4 and 设备 to 5; any other type, including an
            // empty one, maps to 6.
            switch (cElement.GetAttribute("类型"))
            {
                case "人工": cl.Cllx = 1; break;
                case "材料": cl.Cllx = 2; break;
                case "机械": cl.Cllx = 3; break;
                case "主材": cl.Cllx = 4; break;
                case "设备": cl.Cllx = 5; break;
                default: cl.Cllx = 6; break;
            }

            cl.Mc = cElement.GetAttribute("名称");
            cl.Dw = cElement.GetAttribute("计量单位");
            cl.Sl = 0;
            cl.Dej = GetAttributeDouble(cElement, "预算价");
            cl.Ysj = GetAttributeDouble(cElement, "市场价");
            cl.Ext1 = cElement.GetAttribute("结算价");
            cl.IsZg = GetAttributeBoolean(cElement, "是否暂估");
            cl.IsZy = GetAttributeBoolean(cElement, "是否主要材料");
            cl.Gg = cElement.GetAttribute("规格型号");
            cl.Cd = cElement.GetAttribute("产地");
            cl.Ext3 = cElement.GetAttribute("配比类型");
            cl.FlName = cElement.GetAttribute("三材类型");
            cl.Scxs = GetAttributeDouble(cElement, "三材系数");
            cl.Hj = 0;
            cl.Gyfs = cElement.GetAttribute("供应方式");
            cl.Ext4 = cElement.GetAttribute("是否需评审子目");
            cl.Ext5 = cElement.GetAttribute("交货方式");
            cl.Ext6 = cElement.GetAttribute("送达地点");
            cl.Fxxs = GetAttributeDouble(cElement, "风险系数");
            cl.Ext7 = cElement.GetAttribute("基准价");
            clb.Add(cl);

            return cl;
        }

        /// <summary>
        /// Splits the measures into two tables: the 措施标题 named 总价措施 goes to CSB1 and every other
        /// 措施标题 goes to CSB2. Only 措施标题 elements are selected at this level, and each is expanded
        /// by AppendCsfbRec.
        /// </summary>
        private void FormatCsxmXml(XmlElement node, uDataDoc doc)
        {
            uQDDeDataTbl tbl = new uQDDeDataTbl();
            tbl.TableName = "CSB1";
            tbl.HeadName = "总价措施清单表";
            doc.Childs.Add(tbl);

            uQDDeDataTbl tbl2 = new uQDDeDataTbl();
            tbl2.TableName = "CSB2";
            tbl2.HeadName = "单价措施清单表";
            doc.Childs.Add(tbl2);

            // Reuses the CLB table added by the bill part, so bill and measure quotas share one
            // material pool per unit.
            uClDataTbl clb = doc.TableByName("CLB") as uClDataTbl;
            if (clb == null)
            {
                clb = new uClDataTbl();
                clb.TableName = "CLB";
                clb.HeadName = "材料表";
                doc.Childs.Add(clb);
            }

            // Under XPath 1.0, a comparison on a missing attribute is false for both = and !=, so
            // a 措施标题 without 名称 lands in neither table.
            XmlNodeList nodeList = node.SelectNodes("措施标题[@名称=\"总价措施\"]");
            foreach (XmlNode snode in nodeList)
            {
                switch (snode.Name)
                {
                    case "措施标题": AppendCsfbRec((XmlElement)snode, tbl, null, clb); break;
                    case "措施子目清单": AppendCsxmRec((XmlElement)snode, tbl, null, clb); break;
                }
            }

            nodeList = node.SelectNodes("措施标题[@名称!=\"总价措施\"]");
            foreach (XmlNode snode in nodeList)
            {
                switch (snode.Name)
                {
                    case "措施标题": AppendCsfbRec((XmlElement)snode, tbl2, null, clb); break;
                    case "措施子目清单": AppendCsxmRec((XmlElement)snode, tbl2, null, clb); break;
                }
            }


        }

        /// <summary>
        /// Adds a measure heading row (Qdtype_fb) with its number and amount, then recurses into
        /// nested headings and measure items, each one level deeper.
        /// </summary>
        private void AppendCsfbRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec, uClDataTbl clb)
        {
            uQdDeData qdRec = new uQdDeData();
            if (pRec != null) qdRec.Deep = pRec.Deep + 1; else qdRec.Deep =1;

            qdRec.Xh = node.GetAttribute("序号");
            qdRec.Deh = node.GetAttribute("编码");
            qdRec.Xmmc = node.GetAttribute("名称");
            qdRec.Hj = GetAttributeDouble(node, "金额");
            qdRec.Qdtype = (int)_Qdtype.Qdtype_fb;
            tbl.Add(qdRec);
            
                    foreach (XmlNode snode in node.ChildNodes)
                    {
                        if (snode is XmlElement)
                        {
                            switch (snode.Name)
                            {
                                case "措施标题": AppendCsfbRec((XmlElement)snode, tbl, qdRec, clb); break;
                                case "措施子目清单": AppendCsxmRec((XmlElement)snode, tbl, qdRec, clb); break;
                            }
                        }
                    }
        }

        /// <summary>
        /// Adds a measure item. It can be priced by quotas, by a base and rate formula, or by child
        /// measures; child measures turn it into a grouping row.
        /// </summary>
        private void AppendCsxmRec(XmlElement node, uQDDeDataTbl tbl, uQdDeData pRec, uClDataTbl clb)
        {
            uQdDeData qdRec = new uQdDeData();
            if (pRec != null) qdRec.Deep = pRec.Deep + 1; else qdRec.Deep = 1;


            qdRec.Xh = node.GetAttribute("序号");
            qdRec.Deh = node.GetAttribute("编码");
            qdRec.Xmmc = node.GetAttribute("名称");
            qdRec.Dw = node.GetAttribute("计量单位");
            qdRec.Gcl = GetAttributeDouble(node, "工程量");
            qdRec.Dj = GetAttributeDouble(node, "综合单价");
            qdRec.Hj = GetAttributeDouble(node, "综合合价");
            qdRec.Gznr = node.GetAttribute("工作内容");
            qdRec.Xmtz = node.GetAttribute("项目特征");
            // Text after the marker replaces 工作内容, and text before it stays as the feature. For
            // example, "A[工作内容]\nB" gives Xmtz "A" and Gznr "B". The +6 skips the six characters
            // of the marker.
            if (qdRec.Xmtz.Contains("[工作内容]"))
            {
                qdRec.Gznr = qdRec.Xmtz.Substring(qdRec.Xmtz.IndexOf("[工作内容]") + 6);
                if (qdRec.Gznr.StartsWith("\n")) qdRec.Gznr = qdRec.Gznr.Substring(1);
                qdRec.Xmtz = qdRec.Xmtz.Substring(0, qdRec.Xmtz.IndexOf("[工作内容]"));
            }

            qdRec.Ext1 = node.GetAttribute("措施子目类别");
            qdRec.Fylb = node.GetAttribute("措施子目费用类别");
            qdRec.Qdtype = (int)_Qdtype.Qdtype_qd;
            tbl.Add(qdRec);

            XmlElement xmtznode = (XmlElement)node.SelectSingleNode("项目特征列表");
            if (xmtznode != null)
            {
                XmlNodeList xmtzList = xmtznode.SelectNodes("项目特征子目");
                foreach (XmlNode snode in xmtzList)
                {
                    XmlElement tzEle = (XmlElement)snode;
                    uDynCellData tzRec = new uDynCellData();
                    tzRec.Bm = tzEle.GetAttribute("序号");
                    tzRec.Mc = tzEle.GetAttribute("项目特征描述");
                    tzRec.Value = tzEle.GetAttribute("项目特征值");
                    tzRec.Deep = 1;
                    qdRec.Xmtzs.Add(tzRec);
                }
            }

            XmlElement zmfybEle = (XmlElement)node.SelectSingleNode("子目费用表");
            if (zmfybEle != null) FormatZmfybXmlNode(zmfybEle, qdRec);


            XmlElement dezcnode = (XmlElement)node.SelectSingleNode("定额组价");
            if (dezcnode != null)
            {
                XmlNodeList nodeList = dezcnode.SelectNodes("定额子目");
                foreach (XmlNode snode in nodeList)
                {
                    // Measure quotas go into the measure table and the shared CLB, the same way as
                    // bill quotas.
                    AppendDexmRec((XmlElement)snode, tbl, qdRec, clb);
                }
            }

            // A formula-priced measure keeps its calculation base and its rate.
            XmlElement jsgsNode = (XmlElement)node.SelectSingleNode("计算公式组价");
            if (jsgsNode != null)
            {
                qdRec.Jsjsgs = jsgsNode.GetAttribute("计算基数");
                qdRec.Fl = GetAttributeDouble(jsgsNode, "费率");
            }

            // Child measures are 措施子目 elements; having them switches this row to Qdtype_fb, and
            // each child is added one level deeper.
            XmlElement zjshzNode = (XmlElement)node.SelectSingleNode("子措施组价");
            if (zjshzNode != null)
            {
                qdRec.Qdtype = (int)_Qdtype.Qdtype_fb;
                XmlNodeList nodeList = zjshzNode.SelectNodes("措施子目");
                foreach (XmlNode snode in nodeList)
                {
                    AppendCsxmRec((XmlElement)snode, tbl, qdRec, clb);
                }
            }
        }

        /// <summary>
        /// Adds the provisional-sum table: its total comes from the element's 金额, with one depth-1
        /// row per 暂列金额子目.
        /// </summary>
        private void FormatZljeXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZLJE";
            tbl.HeadName = "暂列金额";
            doc.Childs.Add(tbl);

            tbl.Hj = GetAttributeDouble(node, "金额");

            XmlNodeList nodeList = node.SelectNodes("暂列金额子目");
            foreach (XmlNode xnode in nodeList)
            {
                XmlElement ele = (XmlElement)xnode;
                uFyData zljeRec = new uFyData();
                zljeRec.Deep = 1;
                zljeRec.Xh = ele.GetAttribute("序号");
                zljeRec.Name = ele.GetAttribute("项目名称");
                zljeRec.Dw = ele.GetAttribute("计量单位");
                zljeRec.Je = GetAttributeDouble(ele, "暂定金额");
                zljeRec.Ext1 = ele.GetAttribute("含税金额");
                zljeRec.Ext2 = ele.GetAttribute("税金");
                zljeRec.Bz = ele.GetAttribute("备注");
                tbl.Add(zljeRec);
            }
        }

        /// <summary>
        /// Each provisional material goes through AppendClRecToClb, so it enters this separate
        /// table with zero quantity and total, not the CLB pool.
        /// </summary>
        private void FormatClzgXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CLZGB";
            tbl.HeadName = "材料暂估价";
            doc.Childs.Add(tbl);

            XmlNodeList nodeList = node.SelectNodes("暂估材料子目");
            foreach (XmlNode xnode in nodeList)
            {
                XmlElement ele = (XmlElement)xnode;
                AppendClRecToClb(ele, tbl);
            }
        }

        /// <summary>
        /// Adds the specialist-work provisional table: its total comes from 金额, with one depth-1
        /// row per 暂估工程子目, whose 工程内容 is kept in Ext1.
        /// </summary>
        private void FormatGczgXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZYZG";
            tbl.HeadName = "专业工程暂估价";
            doc.Childs.Add(tbl);

            tbl.Hj = GetAttributeDouble(node, "金额");

            XmlNodeList nodeList = node.SelectNodes("暂估工程子目");
            foreach (XmlNode xnode in nodeList)
            {
                XmlElement ele = (XmlElement)xnode;
                uFyData zjgRec = new uFyData();
                zjgRec.Deep = 1;
                zjgRec.Xh = ele.GetAttribute("序号");
                zjgRec.Name = ele.GetAttribute("工程名称");
                zjgRec.Ext1 = ele.GetAttribute("工程内容");
                zjgRec.Je = GetAttributeDouble(ele, "金额");
                zjgRec.Bz = ele.GetAttribute("备注");
                tbl.Add(zjgRec);
            }
        }

        /// <summary>
        /// The equipment items are read from 暂估材料子目 children, the same element name as for
        /// provisional materials.
        /// </summary>
        private void FormatSbzgXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "SBZGB";
            tbl.HeadName = "工程设备暂估单价";
            doc.Childs.Add(tbl);

            XmlNodeList nodeList = node.SelectNodes("暂估材料子目");
            foreach (XmlNode xnode in nodeList)
            {
                XmlElement ele = (XmlElement)xnode;
                AppendClRecToClb(ele, tbl);
            }
        }

        /// <summary>
        /// Builds the day-work table. The 人工, 材料 and 施工机械 groups each give a row named by its tag,
        /// followed by its items one level deeper. Group rows keep uFyData's default Deep.
        /// </summary>
        private void FormatLxxmXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "LXXM";
            tbl.HeadName = "计日工";
            doc.Childs.Add(tbl);

            tbl.Hj = GetAttributeDouble(node, "金额");

            XmlElement rgNode = (XmlElement)node.SelectSingleNode("人工");
            if (rgNode != null)
            {
                uFyData rgRec = new uFyData();
                rgRec.Bh = rgNode.GetAttribute("编号");
                rgRec.Name = rgNode.Name;
                rgRec.Je = GetAttributeDouble(rgNode, "金额");
                tbl.Add(rgRec);

                XmlNodeList nodeList = rgNode.SelectNodes("人工子目");
                foreach (XmlNode xnode in nodeList)
                {
                    XmlElement ele =(XmlElement) xnode;
                    AppendJrgxmRec(ele, tbl, rgRec);
                }
            }

            XmlElement clNode = (XmlElement)node.SelectSingleNode("材料");
            if (clNode != null)
            {
                uFyData clRec = new uFyData();
                clRec.Bh = clNode.GetAttribute("编号");
                clRec.Name = clNode.Name;
                clRec.Je = GetAttributeDouble(clNode, "金额");
                tbl.Add(clRec);

                XmlNodeList nodeList = clNode.SelectNodes("材料子目");
                foreach (XmlNode xnode in nodeList)
                {
                    XmlElement ele =(XmlElement) xnode;
                    AppendJrgxmRec(ele, tbl, clRec);
                }
            }

            XmlElement jxNode = (XmlElement)node.SelectSingleNode("施工机械");
            if (jxNode != null)
            {
                uFyData jxRec = new uFyData();
                jxRec.Bh = jxNode.GetAttribute("编号");
                jxRec.Name = jxNode.Name;
                jxRec.Je = GetAttributeDouble(jxNode, "金额");
                tbl.Add(jxRec);

                XmlNodeList nodeList = jxNode.SelectNodes("机械子目");
                foreach (XmlNode xnode in nodeList)
                {
                    XmlElement ele = (XmlElement)xnode;
                    AppendJrgxmRec(ele, tbl, jxRec);
                }
            }

            // The management fee and profit row has a base, a rate and an amount, and it is placed
            // at depth 1.
            XmlNode qyglNode = node.SelectSingleNode("企业管理费及利润");
            if (qyglNode != null)
            {
                XmlElement qyglEle = (XmlElement)qyglNode;
                uFyData qyglRec = new uFyData();
                qyglRec.Deep = 1;
                qyglRec.Name = qyglNode.Name;
                qyglRec.Jss = qyglEle.GetAttribute("计费基数");
                qyglRec.Fl = GetAttributeDouble(qyglEle, "费率");
                qyglRec.Je = GetAttributeDouble(qyglEle, "金额");
                tbl.Add(qyglRec);
            }
        }

        /// <summary>
        /// Adds one day-work item under its group row. Deep is set only when a parent row is given.
        /// </summary>
        private void AppendJrgxmRec(XmlElement node, uFyDataTbl tbl,  uFyData pRec)
        {
            uFyData rec = new uFyData();
            if (pRec != null) rec.Deep = pRec.Deep + 1;
            rec.Bh = node.GetAttribute("编码");
            rec.Name = node.GetAttribute("名称");
            rec.Dw = node.GetAttribute("单位");
            rec.Gcl = GetAttributeDouble(node, "含量");
            rec.Dj = GetAttributeDouble(node, "预算价");
            rec.Je = GetAttributeDouble(node, "合价");
            rec.Bz = node.GetAttribute("备注");
            tbl.Add(rec);
        }

        /// <summary>
        /// Adds the main-contractor service table with its total, then the nested 总承包服务费子目 rows.
        /// </summary>
        private void FormatZcbfwfXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "ZCBFWF";
            tbl.HeadName = "总承包服务费";
            doc.Childs.Add(tbl);

            tbl.Hj = GetAttributeDouble(node, "金额");

            AppendZcbfwfRec(node, tbl, null);
        }

        /// <summary>
        /// Each 总承包服务费子目 is added, and then its own 总承包服务费子目 children are added right after it, one
        /// level deeper. Top-level rows keep the default Deep.
        /// </summary>
        private void AppendZcbfwfRec(XmlElement node, uFyDataTbl tbl, uFyData pRec)
        {
            XmlNodeList nodeList = node.SelectNodes("总承包服务费子目");
            foreach (XmlNode xx in nodeList)
            {
                XmlElement ele =(XmlElement) xx;
                uFyData rec = new uFyData();
                if (pRec != null) rec.Deep = pRec.Deep + 1;
                rec.Xh = ele.GetAttribute("序号");
                rec.Name = ele.GetAttribute("项目名称");
                rec.Gcl = GetAttributeDouble(ele, "项目价值");
                rec.Jss = ele.GetAttribute("计算基础");
                rec.Gssm = ele.GetAttribute("服务内容");
                rec.Fl = GetAttributeDouble(ele, "费率");
                rec.Je = GetAttributeDouble(ele, "金额");
                rec.Bz = ele.GetAttribute("备注");
                tbl.Add(rec);

                AppendZcbfwfRec(ele, tbl, rec);
            }
        }

        /// <summary>
        /// Copies a unit's own fee table as a flat list of depth-1 rows, one per direct 项目费用子目.
        /// </summary>
        private void FormatFybXml(XmlElement node, uDataDoc doc)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "FYB";
            tbl.HeadName = "费用表";
            doc.Childs.Add(tbl);

            XmlNodeList nodeList = node.SelectNodes("项目费用子目");
            foreach (XmlNode xx in nodeList)
            {
                XmlElement ele = (XmlElement)xx;
                uFyData rec = new uFyData();
                rec.Deep = 1;
                rec.Xh = ele.GetAttribute("序号");
                rec.Bh = ele.GetAttribute("费用编码");
                rec.Name = ele.GetAttribute("费用名称");
                rec.Gssm = ele.GetAttribute("计费基础说明");
                rec.Jss = ele.GetAttribute("计费基础");
                rec.Fl = GetAttributeDouble(ele, "费率");
                rec.Je = GetAttributeDouble(ele, "金额");
                rec.Bz = ele.GetAttribute("备注");

                rec.FyVar = ele.GetAttribute("费用编码");
                rec.Fylb = ele.GetAttribute("费用类别");
                tbl.Add(rec);
            }
        }

        /// <summary>
        /// Builds a unit's FYB table from the project-level fee table. Entries with 费用标识 "0" are
        /// general rows and are copied in their nested structure. Other entries are overrides,
        /// addressed by the names of the override entries that enclose them. When an override's
        /// name path equals this unit's document path, its rate and amount go to the general row
        /// that encloses it. A general row with no matching override takes its amount from the unit
        /// element by fee category.
        /// </summary>
        private void FormatFybXmlEx(XmlElement node, uDataDoc doc,XmlElement docnode)
        {
            uFyDataTbl tbl = new uFyDataTbl();
            tbl.TableName = "FYB";
            tbl.HeadName = "费用表";
            doc.Childs.Add(tbl);

            Func<XmlElement, DataList,uFyData, bool> FormatFybNode = null;
            FormatFybNode =(pnode,table,prec)=>
                {
                    bool hasFixRate = false; 
                    XmlNodeList nodeList = pnode.SelectNodes("项目费用子目");
                    foreach (XmlNode xx in nodeList)
                    {
                        XmlElement ele = (XmlElement)xx;
                        string fybz = ele.GetAttribute("费用标识");
                        // 费用标识 "0" marks a general row that is shown in every unit's table.
                        if (fybz == "0")
                        {
                            uFyData rec = new uFyData();
                            if (prec != null) rec.Deep = prec.Deep + 1; else rec.Deep = 1;
                            rec.Xh = ele.GetAttribute("序号");
                            rec.Bh = ele.GetAttribute("费用编码");
                            rec.Name = ele.GetAttribute("费用名称");
                            rec.Gssm = ele.GetAttribute("计费基础说明");
                            rec.Jss = ele.GetAttribute("计费基础");
                            rec.Fl = GetAttributeDouble(ele, "费率");
                            rec.Bz = ele.GetAttribute("备注");

                            rec.FyVar = ele.GetAttribute("费用编码");
                            rec.Fylb = ele.GetAttribute("费用类别");
                            tbl.Add(rec);

                            // The recursion returns true when an override under this row matched;
                            // only otherwise is the amount taken from the unit attributes.
                            // Categories other than the four below leave Je unset.
                            if (FormatFybNode(ele, tbl, rec)==false)
                            {
                                switch (rec.Fylb)
                                { 
                                    case  "工程总造价":
                                        rec.Je = GetAttributeDouble(docnode, "金额");
                                        break;
                                    case "分部分项工程费":
                                        rec.Je = GetAttributeDouble(docnode, "分部分项工程费");
                                        break;
                                    case  "措施项目费":
                                        rec.Je = GetAttributeDouble(docnode, "措施项目费");
                                        break;
                                    case "安全文明施工费":
                                        rec.Je = GetAttributeDouble(docnode, "安全文明施工费");
                                        break;
                                }
                            }

                        
                        }
                        else
                        {
                            string fyName = ele.GetAttribute("费用名称");
                            string fyDocPath = GetDocPath(doc);
                            string nodefyDocPath = GetNodePath(ele);
                            // The comparison ignores case. For example, unit "1#土建" under section
                            // "楼A" has the document path "楼A/1#土建", which matches an override
                            // named 1#土建 nested inside an override named 楼A.
                            if (String.Compare(fyDocPath, nodefyDocPath, true) == 0)
                            {
                                prec.Fl = GetAttributeDouble(ele, "费率");
                                prec.Je = GetAttributeDouble(ele, "金额"); 
                                hasFixRate = true;
                                // Once a match is found, the remaining sibling entries of this
                                // list are not examined.
                                break;
                            }
                            else
                            { 
                                // A non-matching override may contain deeper overrides (for
                                // example a section name containing unit names), so it is searched
                                // until one match is found.
                                if(hasFixRate==false) hasFixRate=FormatFybNode(ele,table,prec); 
                            }
                        }
                    }
                    return hasFixRate;
                };

            FormatFybNode(node, tbl, null);
        }

        /// <summary>
        /// Builds the name path of an override entry by walking up through 项目费用子目 parents whose
        /// 费用标识 is not "0", prepending each 费用名称. The walk stops at the first general row or at any
        /// other element, so the path holds only override names, outermost first.
        /// </summary>
        private string GetNodePath(XmlElement node)
        {
            string nodePath = "";
            while (node != null)
            {
                if (node.Name != "项目费用子目") { break; }
                string fybz = node.GetAttribute("费用标识");
                if (fybz == "0")
                {
                    break;
                }
                else
                {
                    string fyName = node.GetAttribute("费用名称");
                    nodePath = fyName + (String.IsNullOrEmpty(nodePath) ? "" : "/" + nodePath);
                }

                node = node.ParentNode as XmlElement;
            }

            return nodePath;
        }

        /// <summary>
        /// Builds the matching path for a document by walking _sjDoc backwards from it. Only
        /// entries shallower than the previously prepended one are prepended, so siblings are skipped
        /// and only ancestors are collected. The walk stops at depth 2, so the 总工程 name (depth 1)
        /// is never part of the path. For a unit at depth 3 under 单项工程 "楼A", the path is
        /// "楼A/&lt;unit name&gt;". This relies on _sjDoc holding documents in the order they were
        /// added, parents before children.
        /// </summary>
        private string GetDocPath(uDataDoc doc)
        {
            string docPath = "";
            uDataDoc preDoc=null;
            for (int iseq = _sjDoc.IndexOf(doc); iseq >= 0; iseq--)
            { 
            
                uDataDoc tdoc=_sjDoc[iseq] as uDataDoc ;
                if ((preDoc == null) || (preDoc.Deep > tdoc.Deep))
                {
                    docPath = tdoc.DocName + (String.IsNullOrEmpty(docPath) ? "" : "/" + docPath);
                    preDoc = tdoc;
                }
                if (tdoc.Deep == 2) break;
            }


            return docPath;

        }

        /// <summary>
        /// Copies each 材料设备子目 into a contractor-supplied material table through AppendClRecToClb,
        /// with zero quantity and total.
        /// </summary>
        private void FormatCbrclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "CBRCLSB";
            tbl.HeadName = "承包人提供主要材料和工程设备一览表";
            doc.Childs.Add(tbl);

            XmlNodeList nodeList = node.SelectNodes("材料设备子目");
            foreach (XmlNode xnode in nodeList)
            {
                XmlElement ele = (XmlElement)xnode;
                AppendClRecToClb(ele, tbl);
            }
        }

        /// <summary>
        /// Copies each 主要材料和设备子目 into an employer-supplied material table in the same way.
        /// </summary>
        private void FormatFbrclXml(XmlElement node, uDataDoc doc)
        {
            uClDataTbl tbl = new uClDataTbl();
            tbl.TableName = "FBRCLSB";
            tbl.HeadName = "发包人材料和设备一览表";
            doc.Childs.Add(tbl);

            XmlNodeList nodeList = node.SelectNodes("主要材料和设备子目");
            foreach (XmlNode xnode in nodeList)
            {
                XmlElement ele = (XmlElement)xnode;
                AppendClRecToClb(ele, tbl);
            }
        }
    }
}
