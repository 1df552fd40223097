// Stand-in for the maker's budget-file importer (SyteVik.FormatSjDocData), which can't be had and
// of which only the signature is known. It reads the budget file as the project's own storage file,
// the one uSjDataDoc.SaveToStorageFile writes.
using CostStandardMgr.FormatData;

namespace SyteVik.FormatSjDocData
{
    public static class StandardDataFormat_SjDoc
    {
        /// <summary>The project held in the storage file fn, or null when fn holds none.</summary>
        public static uSjDataDoc FormatSjDocData(string fn, int type, int option)
        {
            uSjDataDoc doc = new uSjDataDoc();
            return doc.LoadFromStorageFile(fn) ? doc : null;
        }
    }
}
