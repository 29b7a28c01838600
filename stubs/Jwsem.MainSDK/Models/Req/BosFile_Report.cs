// 替身：代替宿主 SDK（Jwsem.MainSDK.Models.Req）：报告上传请求。
using System;

namespace Jwsem.MainSDK.Models.Req
{
    public class BosFile_Report
    {
        public string AccN { get; set; }
        public long AId { get; set; }
        public EPlatform PF { get; set; }
        public DateTime RSD { get; set; }
        public DateTime RED { get; set; }
        /// <summary>文件类型。</summary>
        public int RFT { get; set; }
        public string RptN { get; set; }
        /// <summary>日期时段类型。</summary>
        public int RptP { get; set; }
        public int RptT { get; set; }
    }
}
