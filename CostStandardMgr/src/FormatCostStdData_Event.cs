namespace CostStandardMgr
{
    /// <summary>
    /// 事件接口: the event source that CostStdDataMgrClass names in ComSourceInterfaces; no event is
    /// raised, so it has no members.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("E4975E4F-0D05-47C0-9392-30DFDC1272C5")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface FormatCostStdData_Event
    {
    }
}
