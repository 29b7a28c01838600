// 替身：代替宿主 SDK 的报告云端上传（Jwsem.MainSDK.Api.AliyunService）：把文件存在本地文件夹。
using System;
using System.IO;
using Jwsem.MainSDK.Enums;
using Jwsem.MainSDK.Models.Req;

namespace Jwsem.MainSDK.Api
{
    public class AliyunService
    {
        /// <summary>代替云存储的文件夹（可设置；默认为程序旁的 "CloudReports"）。</summary>
        public static string ReportFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "CloudReports");

        /// <summary>把报告文件复制到 ReportFolder\AId\。</summary>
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
