/*
 * Holds uDynCellData items under table type 7005, the number uDataDoc's XML and binary loaders map
 * back to this class.
 */
using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// 属性扩展表，一般用于给实例扩展一些属性。不同类型属性放在一起会导致报表打印等方面的麻烦，因此使用扩展属性。只能用于扩展简单类型，即NorDataList及其子类，纯粹的XmlSerializable类。
    /// </summary>
    public class uDynCellDataTbl : uTblBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public uDynCellDataTbl()
        {
            this.TableType = 7005;
            this.ItemType = typeof(uDynCellData);
        }
    }
}
