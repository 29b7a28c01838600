// 替身：代替宿主的使用统计服务（Jwsem.Tracking）：统计事件的模块代码。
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
