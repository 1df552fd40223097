/*
 * Picks a parser for a cost-standard file from a numeric type code, hands it the file name and
 * option, and returns its parsed document. Unknown codes return null.
 */
using System;


namespace CostStandardMgr.FormatData
{
    public class StandardDataFormatSvr
    {
        /// <summary>
        /// Codes 0–6 each map to one parser class, and option is passed through unchanged.
        /// </summary>
        public uSjDataDoc FormatStandardFile(string fn, int type, int option)
        {
            uSjDataDoc dataDoc = null;
            StandardDataFormatInf fmtInf = null;

            switch (type)
            {
                case 0:
                    fmtInf = new StandardDataFormat_SC();
                    break;
                case 1:
                    fmtInf = new StandardDataFormat_HN();
                    break;
                case 2:
                    fmtInf = new StandardDataFormat_BJJYZX();
                    break;
                case 3:
                    fmtInf = new StandardDataFormat_CQ();
                    break;
                case 4:
                    // Code 4 chooses the parser by extension, compared in upper case, so "a.cjz"
                    // matches ".CJZ". Any other extension leaves fmtInf null.
                    string ext = System.IO.Path.GetExtension(fn);
                    switch (ext.ToUpper())
                    {
                        case ".CJZ":
                            fmtInf = new StandardDataFormat_SCN();
                            break;
                        case ".QTF":
                            fmtInf = new StandardDataFormat_CQN();
                            break;
                    }
                    break;
                case 5:
                    fmtInf = new StandardDataFormat_BJ();
                    break;
                case 6:
                    fmtInf = new StandardDataFormat_GB();
                    break;
            }
            // The null check makes unmatched codes or extensions return null instead of throwing.
            if (fmtInf != null) dataDoc = fmtInf.FormatStandardFile(fn,option);
            return dataDoc;
        }
    }
}
