using System.Collections;
using System.Collections.Generic;
using PengeSoft.Data;

namespace CostStandardMgr.FormatData
{
    /// <summary>
    /// 定额材料的记录列表
    /// </summary>
    public class uDeClDataList : NorDataList
    {
        /** @brief 类的构造函数
        @param 无参数
        @return 无返回值
        */
        public uDeClDataList()
        {
            // Items added to this list are expected to be uDeClData records.
            ItemType = typeof(uDeClData);
        }
        /** @brief 类的构造函数
        @param c 另一个集合对象
        @return 无返回值
        */
        public uDeClDataList(ICollection c)
            : base(c)
        {
            // ItemType is set after the base constructor has taken the items from c.
            ItemType = typeof(uDeClData);
        }
        
    }
}
