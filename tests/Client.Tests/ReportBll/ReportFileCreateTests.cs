/*
 * Drives ReportFileCreate.Create the way a background report task does. A task row is inserted
 * first. Create then downloads both the current and the comparison period, writes the report file
 * and marks the task, and for a cloud config it copies the file into the account's cloud folder.
 * The failure case points the data path at a file that does not exist, so the download fails; it
 * then checks that no file is written and that the task ends as failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Jwsem.MainSDK.Api;
using Pro.QH360API;
using Report.Bll.BCommons;
using Report.Bll.BLLManager;
using Report.Bll.BReportClient;
using Report.Bll.PlanReport;
using Report.Bll.ReportDB;
using Report.MainReport.Utils;
using Report.Model;
using Report.Model.MReportClient;
using Xunit;

namespace Client.Tests.ReportBll
{
    /// <summary>像 CreateReportWindow 的后台任务那样制作报告：ReportFileCreate.Create 下载、写文件、结束任务、把文件复制到云端。</summary>
    public class ReportFileCreateTests : PlatformReportTest
    {
        [Fact]
        public void Create_DownloadsBothPeriods_WritesTheFile_FinishesTheTask_AndCopiesToTheCloud()
        {
            // The comparison period is the same seven days shifted back one week, so two separate
            // ranges must be downloaded.
            DateTime start = DateTime.Today.AddDays(-7), end = DateTime.Today.AddDays(-1);
            var config = new OptimizeReportConfig
            {
                AccountID = AccountId, AccountName = "acc", FileName = "周报", Extension = FileExtension.Excel, IsCloud = true, CurrentStartDate = start,
                CurrentEndDate = end, RelativeStartDate = start.AddDays(-7), RelativeEndDate = end.AddDays(-7), IsTotalView = true, IsTopData = true,
            };
            string uuid = Guid.NewGuid().ToString("N");
            // Create updates the task row with this UUID, so the row must exist before the call.
            BReportTask.Insert(Key, new List<MReportTask> { new MReportTask { TaskUuid = uuid, AccountID = AccountId, TaskStatus = 2 } });
            // Starts as Failed, so the assert below passes only if the callback reports Finished.
            ReportTaskState state = ReportTaskState.Failed;
            var mate = new TaskMate { TaskUuid = uuid, TaskAccountID = AccountId, TaskReportConfig = config, TaskStatusCallback = t => state = t.TaskState };
            // ReportListManage 打开/显示/删除时用的文件名：来自 CreateReportWindow 插入的文件行（FileUuid = TaskUuid，FileExtension = 扩展名的 AttachBinderData）
            string file = Path.Combine(BGlobalConfig.ReportFileFolder, uuid + "." + Pro.Common.EnumExtensions.GetAttachBinderData(config.Extension)), cloud = Path.Combine(AliyunService.ReportFolder, AccountId.ToString());
            // These files live outside the per-test database, so finally removes them even when an
            // assertion fails.
            try
            {
                Assert.True(new ReportFileCreate(Command()).Create(mate));

                Assert.Equal(ReportTaskState.Finished, state);
                Assert.Equal((int)ReportTaskState.Finished, BReportTask.GetList(Key, null).Single().TaskStatus);
                Assert.True(File.Exists(file));
                Assert.True(File.Exists(Path.Combine(cloud, uuid + ".xlsx")));
                // Rows in the comparison period show that the relative range was downloaded as
                // well, not only the current one.
                Assert.NotEmpty(BAccountRpt.GetList(Key, BLLFactory.AccountRpt.FilterWheres(config.RelativeStartDate, config.RelativeEndDate, DeviceType.All, null)));
                Assert.NotEmpty(BPlan.GetList(Key, null));
            }
            finally
            {
                File.Delete(file);
                if (Directory.Exists(cloud)) Directory.Delete(cloud, true);
            }
        }

        [Fact]
        public void Create_WhenTheDownloadFails_WritesNoFile_AndFailsTheTask()
        {
            // 平台上没有这个账户：下载失败，不用缺数据的库生成报告
            QH360Client.DataFilePath = Path.Combine(Path.GetTempPath(), "none_" + Guid.NewGuid().ToString("N") + ".json");
            DateTime start = DateTime.Today.AddDays(-7), end = DateTime.Today.AddDays(-1);
            var config = new OptimizeReportConfig { AccountID = AccountId, AccountName = "acc", FileName = "周报", Extension = FileExtension.Excel, CurrentStartDate = start, CurrentEndDate = end, RelativeStartDate = start.AddDays(-7), RelativeEndDate = end.AddDays(-7) };
            string uuid = Guid.NewGuid().ToString("N");
            BReportTask.Insert(Key, new List<MReportTask> { new MReportTask { TaskUuid = uuid, AccountID = AccountId, TaskStatus = 2 } });
            var mate = new TaskMate { TaskUuid = uuid, TaskAccountID = AccountId, TaskReportConfig = config };

            Assert.False(new ReportFileCreate(Command()).Create(mate));

            Assert.Equal((int)ReportTaskState.Failed, BReportTask.GetList(Key, null).Single().TaskStatus);
            Assert.False(File.Exists(Path.Combine(BGlobalConfig.ReportFileFolder, uuid + ".xlsx")));
        }
    }
}
