// Stand-in for the host SDK (Jwsem.MainSDK.Models.DetailPermission): per-product licence flags; all off by default.
namespace Jwsem.MainSDK.Models.DetailPermission
{
    /// <summary>Editor licence: feature flags and limits (-1 = no limit).</summary>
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
        /// <summary>Advanced edit count.</summary>
        public int AEC { get; set; }
        /// <summary>Batch edit count.</summary>
        public int BEC { get; set; }
        /// <summary>Copy count.</summary>
        public int CC { get; set; }
        /// <summary>Rank look count.</summary>
        public int RC { get; set; }
        /// <summary>Max rank look count per call.</summary>
        public int MRC { get; set; }
        /// <summary>Import file size (bytes).</summary>
        public long IFZ { get; set; }
    }

    /// <summary>Report centre licence flags.</summary>
    public class PermissionQH360Report
    {
        public bool PAY { get; set; }
        public bool ISM { get; set; }
        public bool ISP { get; set; }
        /// <summary>Base report; null counts as shown.</summary>
        public bool? ISB { get; set; }
        public bool Week { get; set; }
        public bool Month { get; set; }
        public bool Custom { get; set; }
        public bool PPT { get; set; }
        public bool PDF { get; set; }
        public bool Excel { get; set; }
    }
}
