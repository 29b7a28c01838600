/*
 * Enumerations for the local database type, the kind of background task, the report period and a
 * task's progress state. Each one starts at 0, so a default value is its first member.
 */
namespace Report.Model.CommEnum
{
    /// <summary>本地库的类型：报告中心每个账户一个库（DBKey = Account + 账户ID），报告数据、报告文件和制作任务都在里面。</summary>
    public enum EDBType
    {
        /// <summary>
        /// This is the only member, so UpdateDBHelper creates one database per account.
        /// </summary>
        Account = 0,
    }

    /// <summary>后台任务的种类（任务栏按它显示）。</summary>
    public enum ETaskType
    {
        Null = 0,
        /// <summary>启动时的建库/索引</summary>
        Begin,
        /// <summary>制作报告</summary>
        Report,
        /// <summary>下载、导出</summary>
        UnWork,
    }

    /// <summary>报告的时间段类型（制作报告窗口的周报/月报/自定义）。</summary>
    public enum EDateType
    {
        CustomDate = 0,
        WeekDate,
        MonthDate,
    }

    /// <summary>制作报告窗口里任务的进行状态。</summary>
    public enum ETaskStatus
    {
        Not = 0,
        Handling,
        Finished,
    }
}
