// Stand-in for the host's usage-tracking service (Jwsem.Tracking): module codes of tracked events.
namespace Jwsem.Tracking.model
{
    public enum EModuleCode
    {
        Home,
        导出,
        HaoBao,
        Total,
        N18,
        ReportCommon
    }

    public enum EModuleCodeV2
    {
        Common,
        正版申请
    }
}
