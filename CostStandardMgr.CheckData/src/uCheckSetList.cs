/*
 * Stores check settings in two levels: its items are uCheckTypeData groups, and each group is
 * itself a list of uCheckSetData. GetDataByTag looks up a group, and GetChildDataByTag looks up a
 * setting inside the groups. The two Set methods copy positional string arrays into a
 * uCheckResultData. One fills its location and message fields; the other appends one error detail.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml.Serialization;

using PengeSoft.Data;


#region ====检查信息
namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// 修正项列表
    /// </summary>
    public class uCheckSetList : NorDataList
    {
        public uCheckSetList()
        {
            // Items are groups, not uCheckSetData; GetDataByTag casts each item to the group type.
            this.ItemType = typeof(uCheckTypeData);
        }

        public uCheckSetList(System.Collections.ICollection c)
            : base(c)
        {
            this.ItemType = typeof(uCheckTypeData);
        }

        /// <summary>
        /// Returns the first group whose Tag matches, or null.
        /// </summary>
        public uCheckTypeData GetDataByTag(int Tag)
        {
            uCheckTypeData rs = null;
            for (int i = 0; i < this.Count; i++)
            {
                uCheckTypeData d = this.GetItems(i) as uCheckTypeData;
                if (d.Tag == Tag)
                {
                    rs = d;
                    break;
                }
            }
            return rs;
        }

        /// <summary>
        /// Searches the settings inside the groups and returns a matching setting, or null when no
        /// Tag matches. Groups that are null after the cast, or empty, are passed over.
        /// </summary>
        public uCheckSetData GetChildDataByTag(int Tag)
        {
            uCheckSetData rs = null;
            for (int i = 0; i < this.Count; i++)
            {
                uCheckTypeData d = this.GetItems(i) as uCheckTypeData;
                if (d != null && d.Count > 0)
                {
                    foreach (uCheckSetData dd in d)
                    {
                        if (dd != null && dd.Tag == Tag)
                        {
                            rs = dd;
                            break;
                        }
                    }
                }
            }
            return rs;
        }

        /// <summary>
        /// 设置检查结果数据
        /// </summary>
        /// <param name="dataResult"></param>
        /// <param name="resultArrayData"></param>
        public void SetCheckResultData(uCheckResultData dataResult, string[] resultArrayData)
        {
            // Positions 0 to 10 map to DocName, DocID, TblName, TblID, RecName, RecID, PRecID,
            // XmName, Sm, Idx and PIdx; an array shorter than 11 throws IndexOutOfRangeException.
            dataResult.DocName = resultArrayData[0];
            dataResult.DocID = resultArrayData[1];
            dataResult.TblName = resultArrayData[2];
            dataResult.TblID = resultArrayData[3];
            dataResult.RecName = resultArrayData[4];
            dataResult.RecID = resultArrayData[5];
            dataResult.PRecID = resultArrayData[6];
            dataResult.XmName = resultArrayData[7];
            dataResult.Sm = resultArrayData[8];
            // "-1" leaves Idx or PIdx unchanged; any other text goes through Int32.Parse, which
            // throws on non-numeric text. Example: "3" sets Idx to 3.
            if (resultArrayData[9] != "-1")
                dataResult.Idx = Int32.Parse(resultArrayData[9]);
            if (resultArrayData[10] != "-1")
                dataResult.PIdx = Int32.Parse(resultArrayData[10]);
        }

        /// <summary>
        /// 设置检查结果数据明细值
        /// </summary>
        /// <param name="dataResult"></param>
        /// <param name="resultArrayData"></param>
        public void SetCheckResultMxData(uCheckResultData dataResult, string[] resultArrayData)
        {
            // Positions 0 to 3 are Name, Remark, Col and EType. Each call appends a new detail, so
            // repeated calls add duplicates rather than replacing one.
            uErrorMxData dataMx = new uErrorMxData();
            dataMx.Name = resultArrayData[0];
            dataMx.Remark = resultArrayData[1];
            // As in SetCheckResultData, "-1" leaves Col or EType at its current value instead of
            // parsing it.
            if (resultArrayData[2] != "-1")
                dataMx.Col = Int32.Parse(resultArrayData[2]);
            if (resultArrayData[3] != "-1")
                dataMx.EType = Int32.Parse(resultArrayData[3]);
            dataResult.MxList.Add(dataMx);
        }
    }
}
#endregion
