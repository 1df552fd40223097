/*
 * Picks a format-data checker from an integer type code and passes the document, settings file and
 * option to it, returning that checker's result list. Both overloads use the same mapping from
 * codes 0 to 6 to checker classes and differ only in whether a check file path is passed on. Each
 * call builds a new checker, so no state carries between calls.
 */
namespace CostStandardMgr.CheckData
{
    using CostStandardMgr.FormatData;

    public class StandardDataCheckSvr
    {
        public uCheckResultList CheckFormatData(uSjDataDoc sjdoc, string setFile, int type, int option)
        {
            // Stays null unless a checker is chosen, so callers must expect a null result as well
            // as a list.
            uCheckResultList list = null;
            StandardDataCheckInf inf = null;
            switch (type)
            {
                case 0:
                    inf = new StandardDataCheck_SC();
                    break;

                case 1:
                    inf = new StandardDataCheck_HN();
                    break;

                // Code 2 selects no checker, so inf stays null and the method returns null.
                case 2:
                    break;

                case 3:
                    inf = new StandardDataCheck_CQ();
                    break;

                case 4:
                    inf = new StandardDataCheck_SY();
                    break;

                case 5:
                    inf = new StandardDataCheck_BJ();
                    break;

                case 6:
                    inf = new StandardDataCheck_GB();
                    break;
            }
            // Codes outside 0 to 6 also leave inf null and skip the check, for example type 7
            // returns null.
            if (inf != null)
            {
                list = inf.CheckFormatData(sjdoc, setFile, option);
            }
            return list;
        }

        /// <summary>
        /// Same dispatch as the overload above, but also passes a check file.
        /// </summary>
        public uCheckResultList CheckFormatData(uSjDataDoc sjdoc, string setFile, string CheckFile, int type, int option)
        {
            uCheckResultList list = null;
            StandardDataCheckInf inf = null;
            switch (type)
            {
                case 0:
                    inf = new StandardDataCheck_SC();
                    break;

                case 1:
                    inf = new StandardDataCheck_HN();
                    break;

                case 2:
                    break;

                case 3:
                    inf = new StandardDataCheck_CQ();
                    break;

                case 4:
                    inf = new StandardDataCheck_SY();
                    break;

                case 5:
                    inf = new StandardDataCheck_BJ();
                    break;

                case 6:
                    inf = new StandardDataCheck_GB();
                    break;
            }
            if (inf != null)
            {
                // CheckFile is forwarded unchanged, and the chosen checker decides how it is used.
                list = inf.CheckFormatData(sjdoc, setFile, CheckFile, option);
            }
            return list;
        }
    }
}
