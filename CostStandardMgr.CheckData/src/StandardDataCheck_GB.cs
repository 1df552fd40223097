/*
 * Adds no members, so all checking behaviour is inherited from StandardDataCheckBase.
 */
namespace CostStandardMgr.CheckData
{
    using CostStandardMgr.FormatData;

    internal class StandardDataCheck_GB : StandardDataCheckBase
    {
    }
}
