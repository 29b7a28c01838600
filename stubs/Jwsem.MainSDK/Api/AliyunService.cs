// Stand-in for the host SDK's cloud report upload (Jwsem.MainSDK.Api.AliyunService): keeps the file in a local folder.
using System;
using System.IO;
using Jwsem.MainSDK.Enums;
using Jwsem.MainSDK.Models.Req;

namespace Jwsem.MainSDK.Api
{
    public class AliyunService
    {
        /// <summary>Folder that stands in for the cloud store (a setting; default "CloudReports" beside the program).</summary>
        public static string ReportFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "CloudReports");

        /// <summary>Copies the report file to ReportFolder\AId\.</summary>
        public Result<object> putReportFile(EBaiduBosType aType, BosFile_Report aReq, FileInfo aFile)
        {
            try
            {
                if (aReq == null || aFile == null || !aFile.Exists)
                    return new Result<object> { Status = EResutStatus.Fail };
                string folder = Path.Combine(ReportFolder, aReq.AId.ToString());
                Directory.CreateDirectory(folder);
                string target = Path.Combine(folder, aFile.Name);
                aFile.CopyTo(target, true);
                return new Result<object> { Status = EResutStatus.Ok };
            }
            catch (Exception)
            {
                return new Result<object> { Status = EResutStatus.Fail };
            }
        }
    }
}
