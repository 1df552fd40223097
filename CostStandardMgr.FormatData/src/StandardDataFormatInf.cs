/*
 * Declares a contract that turns a named file into a uSjDataDoc.
 */
namespace CostStandardMgr.FormatData
{
    public interface StandardDataFormatInf
    {
        uSjDataDoc FormatStandardFile(string fn,int option);
    }
    public enum _Qdtype
    {
        /// <summary>
        /// Qdtype_Total is the last member, so its value is 5.
        /// </summary>
        Qdtype_none, Qdtype_fb, Qdtype_qd, Qdtype_de, Qdtype_cl, Qdtype_Total
    }
	
}
