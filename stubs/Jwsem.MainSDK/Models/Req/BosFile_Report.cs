// Stand-in for the host SDK (Jwsem.MainSDK.Models.Req): the report upload request.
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
        /// <summary>File type.</summary>
        public int RFT { get; set; }
        public string RptN { get; set; }
        /// <summary>Date period type.</summary>
        public int RptP { get; set; }
        public int RptT { get; set; }
    }
}
