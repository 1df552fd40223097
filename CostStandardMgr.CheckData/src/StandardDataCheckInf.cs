using System;
using CostStandardMgr.FormatData;

namespace CostStandardMgr.CheckData
{
    /// <summary>
    /// Contract for running the checks on an audit data document and returning the results.
    /// </summary>
    interface StandardDataCheckInf
    {
        /// <summary>
        /// 单位工程概况表检测
        /// </summary>
        /// <param name="sjdoc">审计数据文档</param>
        /// <param name="setFile">检测配置文件</param>
        /// <returns>检测结果</returns>
        uCheckResultList CheckFormatData(uSjDataDoc sjdoc, string setFile, int option);
        /// <summary>
        /// 单位工程概况表检测
        /// </summary>
        /// <param name="sjdoc">审计数据文档</param>
        /// <param name="setFile">检测配置文件</param>
        /// <returns>检测结果</returns>
        uCheckResultList CheckFormatData(uSjDataDoc sjdoc, string setFile,String CheckFile, int option);
    }
}
