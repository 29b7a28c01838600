/*
 * Holds the process-wide product setting as a static property that any code may read or change; it
 * starts as QHSearch.
 */
namespace Editor.Domain.Common
{
    /// <summary>面板所区分的 360 产品（本程序为搜索推广编辑器）。</summary>
    public enum QHLaunchProduct
    {
        QHSearch = 0,
        QHVideo = 1,
        QHCameranalysis = 2
    }

    /// <summary>本程序以哪个产品运行（对其他产品，关键词面板会隐藏或禁用部分内容）。</summary>
    public static class WorkEnvironment
    {
        public static QHLaunchProduct Product { get; set; } = QHLaunchProduct.QHSearch;
    }
}
