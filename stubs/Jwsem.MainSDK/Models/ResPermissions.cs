// 替身：代替宿主 SDK（Jwsem.MainSDK.Models）：产品的授权（类型、日期、明细标志）。
using System;

namespace Jwsem.MainSDK.Models
{
    public class ResPermissions
    {
        public EUserType UT { get; set; }
        /// <summary>当前（服务器）日期。</summary>
        public DateTime CDate { get; set; }
        /// <summary>授权开始日期。</summary>
        public DateTime BDate { get; set; }
        /// <summary>授权结束日期。</summary>
        public DateTime EDate { get; set; }
        /// <summary>PermissionQH360Edit 或 PermissionQH360Report。</summary>
        public object Details { get; set; }
    }
}
