/*
 * Holds uClData records under table type 7013, which uDataDoc's loaders map back to this class,
 * and looks a record up by code.
 */
using System;
using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
    public class uClDataTbl : uBaseDataList
    {
        public uClDataTbl()
        {
            this.TableType = 7013;
            this.ItemType = typeof(uClData);
        }
        /// <summary>
        /// Returns the first item whose Dm or ClId equals cldm exactly, or null when none does.
        /// </summary>
        public uClData FindCl(string cldm)
        {
            uClData cl = null;
            for (int i = 0; i < Count; i++)
            {
                uClData x = GetItems(i) as uClData;
                if ((string.Equals(x.Dm, cldm) == true) || (string.Equals(x.ClId, cldm)==true))
                {
                    cl = x;
                    break;
                }

            }
            return cl;
        }

    }
}
