/*
 * Declares the COM contract, with fixed dispatch IDs, for turning a cost standard file into XML
 * text, a byte array or a target file, and for checking formatted data against a settings file.
 * Methods come in families by suffix: the plain form returns a string, the S form returns bytes,
 * and the F form writes to a file and returns a status code. The two FormatAndCheckStandardFile
 * methods run both steps in one call. FormatStandardFileEx and GetFormatDocData form a pair that
 * reads a formatted document in two stages.
 */
namespace CostStandardMgr
{
    //客户端接口程序
    [System.Runtime.InteropServices.GuidAttribute("BD32BFD8-0736-446F-B939-C75F90FF5667")]
    public interface CostStandardMgr_Interface
    {
        //加操作
        [System.Runtime.InteropServices.DispId(1)]
        int Add(int a, int b);

        /// <summary>
        /// Returns the formatted document as XML text, or null when formatting yields no document.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2)]
        string FormatStandardFile(string fn, int type, int option);

        /// <summary>
        /// 格式化标准定额数据,返回二进制
        /// </summary>
        /// <param name="fn">项目文件名</param>
        /// <param name="type">项目类型</param>
        /// <param name="option">处理方式</param>
        [System.Runtime.InteropServices.DispId(3)]
        byte[] FormatStandardFileS(string fn, int type, int option);

        /// <summary>
        /// 检查定额项目数据
        /// </summary>
        /// <param name="xml">项目数据(XML格式)</param>
        /// <param name="setFile">检查选项字符串</param>
        [System.Runtime.InteropServices.DispId(4)]
        string CheckFormatData(string xml, string setFile, int type, int option);


        /// <summary>
        /// 检查定额项目数据,返回二进制
        /// </summary>
        /// <param name="sj">项目数据(二进制格式)</param>
        /// <param name="setFile">检查选项字符串</param>
        [System.Runtime.InteropServices.DispId(5)]
        byte[] CheckFormatDataS(byte[] sj, string setFile, int type, int option);


        /// <summary>
        /// 格式化并检查定额数据,该后组参数表示源标准与目标(待检查)标准之间的关系
        /// </summary>
        /// <param name="fn">需转换的项目文件</param>
        /// <param name="setFile">源标准表达文件</param>
        /// <param name="type">与源标准的关系,1:>2:<3:~</param>
        /// <param name="option">转换方案</param>
        /// <returns>格式化数据及检查结果,二进制</returns>
        [System.Runtime.InteropServices.DispId(6)]
        byte[] FormatAndCheckStandardFile(string fn, string setFile, int type, int option);

        /// <summary>
        /// Despite its name, the xml argument is a file path that the implementation loads from
        /// disk. The check result is returned as bytes.
        /// </summary>
        [System.Runtime.InteropServices.DispId(7)]
        byte[] CheckFormatFileS(string xml, string setFile, int type, int option);

        /// <summary>
        /// Same as the DispId 6 method, but with an extra CheckFile that is passed through to the
        /// check service.
        /// </summary>
        [System.Runtime.InteropServices.DispId(8)]
        byte[] FormatAndCheckStandardFile(string fn, string setFile, string CheckFile, int type, int option);

        /// <summary>
        /// Same shape as FormatStandardFile, but the document comes from the
        /// StandardDataFormat_SjDoc formatter.
        /// </summary>
        [System.Runtime.InteropServices.DispId(9)]
        string FormatYstFile(string fn, int type, int option);

        [System.Runtime.InteropServices.DispId(10)]
        byte[] FormatYstFileS(string fn, int type, int option);

        /// <summary>
        /// Writes the binary document to tagfn. Returns 0 on success and -1 when formatting yields
        /// no document.
        /// </summary>
        [System.Runtime.InteropServices.DispId(11)]
        int FormatStandardFileF(string fn, int type, string tagfn, int option);

        /// <summary>
        /// File-writing counterpart of FormatYstFileS, with the same 0 / -1 result.
        /// </summary>
        [System.Runtime.InteropServices.DispId(12)]
        int FormatYstFileF(string fn, int type, string tagfn, int option);


        /// <summary>
        /// Returns XML built with every sub-document in structure-only mode. The formatted document
        /// is kept on the object for later GetFormatDocData calls.
        /// </summary>
        [System.Runtime.InteropServices.DispId(13)]
        string FormatStandardFileEx( string fn, int type, int option );

        /// <summary>
        /// Only returns data after a FormatStandardFileEx call on the same object; before that it
        /// returns null.
        /// </summary>
        [System.Runtime.InteropServices.DispId(14)]
        string GetFormatDocData(string docId);
    }
}
