/*
 * Implements the COM formatting and checking contract. Formatting goes through
 * StandardDataFormatSvr, or through StandardDataFormat_SjDoc.FormatSjDocData for the Yst methods,
 * and produces a uSjDataDoc. Checking goes through StandardDataCheckSvr and produces a
 * uCheckResultList. Results are returned as XMLText, copied into a byte array through
 * SaveToStream, or written to a file. Most methods use a local _sjDoc that shadows the field and
 * is cleared once serialized. Only FormatStandardFileEx stores its document in the field, so
 * GetFormatDocData depends on an earlier Ex call, and each Ex call replaces the stored document.
 */
using CostStandardMgr.FormatData;
using System.IO;
using CostStandardMgr;
using CostStandardMgr.FormatData;
using SyteVik.FormatSjDocData;
using CostStandardMgr.CheckData;

namespace CostStandardMgr
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients see only CostStandardMgr_Interface rather than a
    /// generated class interface. Events are exposed through FormatCostStdData_Event.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("E3F6A9D4-AB95-429B-B540-DDC6FBCCA72F")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComSourceInterfaces(typeof(CostStandardMgr.FormatCostStdData_Event))]
    public class CostStdDataMgrClass : CostStandardMgr_Interface
    {
        /// <summary>
        /// Holds the document from the latest FormatStandardFileEx call and is null until then. It
        /// is never cleared, so its sub-documents stay readable through GetFormatDocData.
        /// </summary>
        uSjDataDoc _sjDoc;

        #region CostStandardMgr_Interface 成员

        public int Add(int a, int b)
        { return a + b; }

        /// <summary>
        /// 格式化标准定额数据
        /// </summary>
        /// <param name="fn">项目文件名</param>
        /// <param name="type">项目类型</param>
        /// <param name="option">处理方式</param>
        /// <returns>XML定额数据</returns>
        public string FormatStandardFile(string fn, int type, int option)
        {
            string res = null;
            // This local hides the field, so this call leaves the document kept for
            // GetFormatDocData untouched.
            uSjDataDoc _sjDoc = null;
            StandardDataFormatSvr fmt = new StandardDataFormatSvr();

            _sjDoc = fmt.FormatStandardFile(fn, type, option);
            if (_sjDoc != null)
            {
                // The XML is read before Clear is called on the document.
                res = _sjDoc.XMLText;
                _sjDoc.Clear();
            }
            return res;
        }

        public string FormatStandardFileEx(string fn, int type, int option)
        {
            string res = null;
            StandardDataFormatSvr fmt = new StandardDataFormatSvr();

            // Assigns the field rather than a local, and the document is not cleared;
            // GetFormatDocData relies on this.
            _sjDoc = fmt.FormatStandardFile(fn, type, option);
            if (_sjDoc != null)
            {
                // Each sub-document is flagged structure-only before XMLText is read, so the
                // returned XML is built with that flag set throughout.
                foreach (uDataDoc doc in _sjDoc)
                {
                    doc.OnlyStruct = true;
                }
                res = _sjDoc.XMLText;
            }
            return res;
        }

        public string GetFormatDocData(string docId)
        {
            string res = null;
            if( _sjDoc != null )
            {
                // Looks the document up by its GUID string; an unknown id leaves the result null.
                uDataDoc doc = _sjDoc.FindDocByGuid(docId);
                if (doc != null)
                {
                    // The flag is not set back to true afterwards, so this document keeps its full
                    // content in any later XML built from the field.
                    doc.OnlyStruct = false;
                    res = doc.XMLText;
                }
            }
            return res;
        }

        /// <summary>
        /// 格式化标准定额数据,返回二进制
        /// </summary>
        /// <param name="fn">项目文件名</param>
        /// <param name="type">项目类型</param>
        /// <param name="option">处理方式</param>
        public byte[] FormatStandardFileS(string fn, int type, int option)
        {
            byte[] res = null;
            uSjDataDoc _sjDoc = null;
            StandardDataFormatSvr fmt = new StandardDataFormatSvr();
            Stream tstream;

            _sjDoc = fmt.FormatStandardFile(fn, type, option);
            if (_sjDoc != null)
            {
                // SaveToStream leaves the position at the end, so the stream is rewound before
                // being copied into an array of exactly its length. For example, 1,500 saved bytes
                // give a 1,500-byte array. The int cast limits the size to about 2 GB.
                tstream = new MemoryStream();
                _sjDoc.SaveToStream(tstream);
                _sjDoc.Clear();
                res = new byte[tstream.Length];
                tstream.Position = 0;
                tstream.Read(res, 0, (int)tstream.Length);
            }
            return res;

        }

        public int FormatStandardFileF(string fn, int type, string tagfn, int option)
        {
            int res = -1;
            uSjDataDoc _sjDoc = null;
            StandardDataFormatSvr fmt = new StandardDataFormatSvr();
            FileStream tstream;

            _sjDoc = fmt.FormatStandardFile(fn, type, option);
            if (_sjDoc != null)
            {
                // FileMode.Create overwrites an existing tagfn or creates a new one. The handle is
                // closed by Dispose once the document is saved.
                tstream = new FileStream( tagfn, FileMode.Create );
                _sjDoc.SaveToStream(tstream);
                _sjDoc.Clear();
                tstream.Dispose();
                res = 0;
            }
            return res;
        }
        /// <param name="xml">项目数据(XML格式)</param>
        /// <param name="setFile">检查选项字符串</param>
        public string CheckFormatData(string xml, string setFile, int type, int option)
        {
            string res = null;
            uSjDataDoc _sjDoc = new uSjDataDoc();
            uCheckResultList sets = null;
            try
            {
                // Setting XMLText parses the caller's XML into the new document before it is
                // checked.
                _sjDoc.XMLText = xml;

                StandardDataCheckSvr svr = new StandardDataCheckSvr();
                sets = svr.CheckFormatData(_sjDoc, setFile, type, option);
                _sjDoc.Clear();
                // A null check result gives a null return. Exceptions from parsing or checking
                // pass straight to the caller.
                if (sets != null)
                {
                    res = sets.XMLText;
                    sets.Clear();
                }

            }
            finally { }
            return res;
        }
        /// <param name="sj">项目数据(二进制格式)</param>
        /// <param name="setFile">检查选项字符串</param>
        public byte[] CheckFormatDataS(byte[] sj, string setFile, int type, int option)
        {
            byte[] res = null;
            uSjDataDoc _sjDoc = new uSjDataDoc();
            uCheckResultList sets = null;
            try
            {
                // The input bytes are copied into a memory stream and rewound to 0 so
                // LoadFromStream reads from the first byte. A null sj throws at sj.Length.
                Stream tstream = new MemoryStream();
                tstream.Write(sj, 0, sj.Length);
                tstream.Position = 0;
                _sjDoc.LoadFromStream(tstream);

                StandardDataCheckSvr svr = new StandardDataCheckSvr();
                sets = svr.CheckFormatData(_sjDoc, setFile, type, option);
                _sjDoc.Clear();
                if (sets != null)
                {
                    Stream sresult = new MemoryStream();
                    sets.SaveToStream(sresult);
                    sets.Clear();
                    res = new byte[sresult.Length];
                    sresult.Position = 0;
                    sresult.Read(res, 0, (int)sresult.Length);
                }

            }
            finally { }
            return res;
        }

        public byte[] CheckFormatFileS(string xml, string setFile, int type, int option)
        {
            byte[] res = null;
            uSjDataDoc _sjDoc = new uSjDataDoc();
            uCheckResultList sets = null;
            try
            {
                // The xml argument is used as a path and loaded from disk.
                _sjDoc.LoadFromXmlFile(xml);

                StandardDataCheckSvr svr = new StandardDataCheckSvr();
                sets = svr.CheckFormatData(_sjDoc, setFile, type, option);
                _sjDoc.Clear();
                if (sets != null)
                {
                    Stream sresult = new MemoryStream();
                    sets.SaveToStream(sresult);
                    sets.Clear();
                    res = new byte[sresult.Length];
                    sresult.Position = 0;
                    sresult.Read(res, 0, (int)sresult.Length);
                }

            }
            finally { }
            return res;
        }


        /// <summary>
        /// 格式化并检查定额数据,该后组参数表示源标准与目标(待检查)标准之间的关系
        /// </summary>
        /// <param name="fn">需转换的项目文件</param>
        /// <param name="setFile">源标准表达文件</param>
        /// <param name="type">与源标准的关系,1:>2:<3:~</param>
        /// <param name="option">转换方案</param>
        /// <returns>格式化数据及检查结果,二进制</returns>
        public byte[] FormatAndCheckStandardFile(string fn, string setFile, int type, int option)
        {
            byte[] res = null;
            uSjDataDoc _sjDoc = null;
            uCheckResultList sets = null;
            
            StandardDataFormatSvr fmt = new StandardDataFormatSvr();

            // type and option are passed to both the formatter and the checker. The check runs
            // even if formatting returned null.
            _sjDoc = fmt.FormatStandardFile(fn, type, option);
            StandardDataCheckSvr svr = new StandardDataCheckSvr();
            sets = svr.CheckFormatData(_sjDoc, setFile, type, option);

            // A single stream receives the document bytes followed directly by the check result
            // bytes, with no separator written here. When both are null the method returns an
            // empty array, not null.
            Stream sresult = new MemoryStream();

            if (_sjDoc != null)
            {
                _sjDoc.SaveToStream(sresult);
                _sjDoc.Clear();
            }
            if (sets != null)
            {
                sets.SaveToStream(sresult);
                sets.Clear();
            }
            res = new byte[sresult.Length];
            sresult.Position = 0;
            sresult.Read(res, 0, (int)sresult.Length);
            return res;
        }


        public byte[] FormatAndCheckStandardFile(string fn, string setFile, string CheckFile, int type, int option)
        {
            byte[] res = null;
            uSjDataDoc _sjDoc = null;
            uCheckResultList sets = null;

            StandardDataFormatSvr fmt = new StandardDataFormatSvr();

            _sjDoc = fmt.FormatStandardFile(fn, type, option);
            StandardDataCheckSvr svr = new StandardDataCheckSvr();
            // Identical to the four-argument overload except that CheckFile is forwarded to the
            // check service.
            sets = svr.CheckFormatData(_sjDoc, setFile, CheckFile, type, option);

            Stream sresult = new MemoryStream();

            if (_sjDoc != null)
            {
                _sjDoc.SaveToStream(sresult);
                _sjDoc.Clear();
            }
            if (sets != null)
            {
                sets.SaveToStream(sresult);
                sets.Clear();
            }
            res = new byte[sresult.Length];
            sresult.Position = 0;
            sresult.Read(res, 0, (int)sresult.Length);
            return res;
        }


        public string FormatYstFile(string fn, int type, int option)
        {
            string res = null;
            uSjDataDoc _sjDoc = null;

            // Uses the static StandardDataFormat_SjDoc formatter instead of StandardDataFormatSvr;
            // otherwise this matches FormatStandardFile.
            _sjDoc = StandardDataFormat_SjDoc.FormatSjDocData(fn, type, option);
            if (_sjDoc != null)
            {
                res = _sjDoc.XMLText;
                _sjDoc.Clear();
            }
            return res;
        }

        /// <summary>
        /// 格式化预算书数据,返回二进制
        /// </summary>
        /// <param name="fn">项目文件名</param>
        /// <param name="type">项目类型</param>
        /// <param name="option">处理方式</param>
        public byte[] FormatYstFileS(string fn, int type, int option)
        {
            byte[] res = null;
            uSjDataDoc _sjDoc = null;
            Stream tstream;

            _sjDoc = StandardDataFormat_SjDoc.FormatSjDocData(fn, type, option);
            if (_sjDoc != null)
            {
                // As in FormatStandardFileS, the stream is rewound and copied into an array of its
                // full length.
                tstream = new MemoryStream();
                _sjDoc.SaveToStream(tstream);
                _sjDoc.Clear();
                res = new byte[tstream.Length];
                tstream.Position = 0;
                tstream.Read(res, 0, (int)tstream.Length);
            }
            return res;

        }


        public int FormatYstFileF(string fn, int type, string tagfn, int option)
        {
            int res = -1;
            uSjDataDoc _sjDoc = null;
            FileStream tstream;

            _sjDoc = StandardDataFormat_SjDoc.FormatSjDocData(fn, type, option);
            if (_sjDoc != null)
            {
                // Overwrites tagfn. The result is 0 after writing and -1 when the formatter
                // returned null.
                tstream = new FileStream( tagfn, FileMode.Create);
                _sjDoc.SaveToStream(tstream);
                _sjDoc.Clear();
                tstream.Dispose();
                res = 0;
            }
            return res;
        }



        #endregion
    }
}
