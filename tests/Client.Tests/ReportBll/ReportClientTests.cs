/*
 * Exercises the data access for report task rows and report file rows in a per-test account
 * database. It covers inserting rows, updating chosen columns selected by a where list, listing,
 * filtering by account, date and type, and deleting by UUID. Every call goes through Key, so the
 * rows land in the database that ReportDbTest drops afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Report.Bll.BReportClient;
using Report.Model;
using Report.Model.MReportClient;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Xunit;

namespace Client.Tests.ReportBll
{
    /// <summary>报告中心的报告文件行和任务行，按 CreateReportWindow 和 ReportListManage 的用法。</summary>
    public class ReportClientTests : ReportDbTest
    {
        /// <summary>
        /// Builds one AND-joined equality condition, which is the shape the update and delete calls
        /// below use to match a single task by its UUID.
        /// </summary>
        private static SqlWhere Where(string aColumn, object aValue)
        {
            return new SqlWhere { ColumnName = aColumn, Connection = ESqlConnectionSign.And, Search = ESqlSearchSign.Equal, Value = aValue };
        }

        [Fact]
        public void ReportTask_InsertUpdateDelete()
        {
            var task = new MReportTask { TaskUuid = "t-1", AccountID = AccountId, FileName = "f", FileExtension = "pdf", TaskStatus = 2, TaskCreateTime = DateTime.Now, ReportStartDate = new DateTime(2024, 1, 1), ReportEndDate = new DateTime(2024, 1, 31), ReportDetails = "{}" };
            Assert.Equal(1, BReportTask.Insert(Key, new List<MReportTask> { task, }));
            // This row sets only UUID and status, yet its insert still counts as one row. Later it
            // is the row the update must leave untouched.
            Assert.Equal(1, BReportTask.Insert(Key, new List<MReportTask> { new MReportTask { TaskUuid = "t-2", TaskStatus = 2 } }));

            var done = new MReportTask { TaskStatus = (int)ReportTaskState.Finished, Remark = "ok" };
            // Only the listed columns are copied from done, and the where list limits the change
            // to t-1. FileName and ReportEndDate of t-1 therefore keep their inserted values, as
            // the asserts below check.
            Assert.Equal(1, BReportTask.Update(Key, new List<SqlWhere> { Where(MReportTask.ColumnNames.TaskUuid, "t-1") }, new List<MReportTask> { done },
                new[] { MReportTask.ColumnNames.TaskStatus, MReportTask.ColumnNames.Remark }));

            var rows = BReportTask.GetList(Key, null).ToDictionary(t => t.TaskUuid);
            // The assert expects 4, the stored value of ReportTaskState.Finished that the update
            // wrote.
            Assert.Equal(4, rows["t-1"].TaskStatus);
            Assert.Equal("ok", rows["t-1"].Remark);
            Assert.Equal("f", rows["t-1"].FileName);
            Assert.Equal(new DateTime(2024, 1, 31), rows["t-1"].ReportEndDate);
            Assert.Equal(2, rows["t-2"].TaskStatus);

            // A column name the task model does not have is rejected with ArgumentException before
            // anything is written, here even with a null where list.
            Assert.Throws<ArgumentException>(() => BReportTask.Update(Key, null, new List<MReportTask> { done }, new[] { "NoSuchColumn" }));

            Assert.Equal(1, BReportTask.Delete(Key, new List<SqlWhere> { Where(MReportTask.ColumnNames.TaskUuid, "t-1") }));
            Assert.Equal("t-2", Assert.Single(BReportTask.GetList(Key, null)).TaskUuid);
        }

        [Fact]
        public void ReportFile_ListFilterAndDeleteByUid()
        {
            var now = DateTime.Now;
            var file = new MReportFile { FileUuid = "u-1", AccountID = AccountId, AccountName = "acc", FileName = "周报", FileExtension = "pptx", FileStatus = 1, ReportType = (int)ReportCatagory.Page, FileCreateTime = now, ReportStartDate = now.Date.AddDays(-7), ReportEndDate = now.Date };
            var old = new MReportFile { FileUuid = "u-0", AccountID = AccountId, FileStatus = 3, ReportType = (int)ReportCatagory.Page, FileCreateTime = now.AddDays(-10) };
            Assert.Equal(2, BReportFile.Insert(Key, new List<MReportFile> { file, old }));

            // u-1 was created now and u-0 ten days ago. With the window from yesterday to today,
            // only u-1 comes back.
            var filter = new ReportFileFilter { AccountId = AccountId, StartDate = now.Date.AddDays(-1), EndDate = now.Date, ReportType = ReportCatagory.Page };
            Assert.Equal("u-1", Assert.Single(BReportFile.GetReportFile(Key, filter)).FileUuid);
            filter.StartDate = now.Date.AddDays(-30);
            // Widening the start to thirty days back also returns u-0, and the expected order
            // lists the newer row first.
            Assert.Equal(new[] { "u-1", "u-0" }, BReportFile.GetReportFile(Key, filter).Select(f => f.FileUuid));
            // A different account ID yields nothing, so the filter's account narrows rows even
            // inside the same database.
            filter.AccountId = AccountId + 1;
            Assert.Empty(BReportFile.GetReportFile(Key, filter));
            // With null arguments, GetList ignores any filter and returns both inserted rows.
            Assert.Equal(2, BReportFile.GetList(Key, null, null, null).Count);

            var got = BReportFile.GetByIndex(Key, "u-1");
            Assert.Equal("周报", got.FileName);

            // DeleteByUid reports whether a row was removed: true the first time, false once the
            // row is gone.
            Assert.True(BReportFile.DeleteByUid(Key, "u-1"));
            Assert.Null(BReportFile.GetByIndex(Key, "u-1"));
            Assert.False(BReportFile.DeleteByUid(Key, "u-1"));
        }
    }
}
