/*
 * Collects check results as a list of uCheckResultData, with a lookup by Tag and a helper that
 * writes the list's XML text to a file.
 */
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml;
using System.Xml.Serialization;

using PengeSoft.Data;


#region ====检查信息
namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 修正项列表
    /// </summary>
    public class uCheckResultList : NorDataList
    {
        public uCheckResultList()
        {
            this.ItemType = typeof(uCheckResultData);
        }

        public uCheckResultList(System.Collections.ICollection c)
            : base(c)
        {
            this.ItemType = typeof(uCheckResultData);
        }

        /// <summary>
        /// Scans the list in order and returns the first item whose Tag equals the argument, or
        /// null if none does.
        /// </summary>
        public uCheckResultData GetDataByTag(int Tag)
        {
            uCheckResultData rs = null;
            for (int i = 0; i < this.Count; i++)
            {
                uCheckResultData d = this.GetItems(i) as uCheckResultData;
                if (d.Tag == Tag)
                {
                    rs = d;
                    break;
                }
            }
            return rs;
        }

        /// <summary>
        /// LoadXml parses XMLText first, so text that is not well-formed XML throws before the file
        /// is written; Save overwrites an existing file at fn.
        /// </summary>
        public void SaveToXmlFile(string fn)
        {
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(this.XMLText);
            xd.Save(fn);
        }
    }
}
#endregion
