namespace Editor.Domain.Common
{
    /// <summary>The 360 products the panels tell apart (this program is the search ads editor).</summary>
    public enum QHLaunchProduct
    {
        QHSearch = 0,
        QHVideo = 1,
        QHCameranalysis = 2
    }

    /// <summary>Which product this program runs as (the keyword panel hides or disables parts for the others).</summary>
    public static class WorkEnvironment
    {
        public static QHLaunchProduct Product { get; set; } = QHLaunchProduct.QHSearch;
    }
}
