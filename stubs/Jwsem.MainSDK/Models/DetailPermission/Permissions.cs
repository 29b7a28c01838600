// 替身：代替宿主 SDK（Jwsem.MainSDK.Models.DetailPermission）：各产品的授权标志，默认全部关闭。
namespace Jwsem.MainSDK.Models.DetailPermission
{
    /// <summary>编辑器授权：功能标志和限额（-1 = 不限）。</summary>
    public class PermissionQH360Edit
    {
        public bool PAY { get; set; }
        public bool AC { get; set; }
        public bool AE { get; set; }
        public bool BE { get; set; }
        public bool BE_File { get; set; }
        public bool BT { get; set; }
        public bool DA { get; set; }
        public bool EXP { get; set; }
        public bool FB { get; set; }
        public bool IMP { get; set; }
        public bool IMP_Acc { get; set; }
        public bool ITBD { get; set; }
        public bool ITQH { get; set; }
        public bool ITSG { get; set; }
        public bool ITSM { get; set; }
        public bool LA { get; set; }
        public bool LR { get; set; }
        public bool PV { get; set; }
        public bool RK { get; set; }
        public bool RQ { get; set; }
        public bool SP { get; set; }
        public bool SUT { get; set; }
        public bool TS { get; set; }
        /// <summary>高级编辑次数。</summary>
        public int AEC { get; set; }
        /// <summary>批量编辑次数。</summary>
        public int BEC { get; set; }
        /// <summary>复制次数。</summary>
        public int CC { get; set; }
        /// <summary>查排名次数。</summary>
        public int RC { get; set; }
        /// <summary>每次查排名的最多个数。</summary>
        public int MRC { get; set; }
        /// <summary>导入文件大小（字节）。</summary>
        public long IFZ { get; set; }
    }

    /// <summary>报告中心的授权标志。</summary>
    public class PermissionQH360Report
    {
        public bool PAY { get; set; }
        public bool ISM { get; set; }
        public bool ISP { get; set; }
        /// <summary>基础报告；null 视为显示。</summary>
        public bool? ISB { get; set; }
        public bool Week { get; set; }
        public bool Month { get; set; }
        public bool Custom { get; set; }
        public bool PPT { get; set; }
        public bool PDF { get; set; }
        public bool Excel { get; set; }
    }
}
