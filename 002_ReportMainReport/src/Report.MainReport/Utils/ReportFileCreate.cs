/*
 * Runs one report task and reports its progress. CreateReport downloads data for the relative
 * period (account data only) and then for the current period (account, plan, keyword and
 * query-word data in parallel), writes a PPT, Excel or PDF file, and records the task status in
 * the database. It can also upload the file to the cloud. Create starts a background thread,
 * ReportThreadFun, which polls mStepStatus every 100 ms and sends estimated progress through
 * mCommand.ReportValue. CreateReport advances mStepStatus as each stage ends, and the loop stops
 * once Create sets it to Download. The field is shared by both threads without locking.
 */
using Jwsem.MainSDK.Api;
using Jwsem.MainSDK.Models.Req;
using Report.Bll;
using Report.Bll.BReportClient;
using Report.Bll.BReportFactory;
using Report.Bll.BReportFactory.DataFactory;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.Bll.ReportDownload.Report;
using Report.MainReport.Log;
using Report.Model;
using Report.Model.Common;
using Report.Model.Common.CreateReport;
using Report.Model.MReportClient;
using Report.Model.SQL.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Report.MainReport.Utils
{
    /// <summary>
    /// 生成报表
    /// </summary>
    public class ReportFileCreate
    {
        #region 变量

        /// <summary>
        /// Supplies the cancel and complete flags and the progress sink, and is handed to each
        /// download manager.
        /// </summary>
        private TaskCommand mCommand;
        /// <summary>
        /// 线程
        /// </summary>
        private Thread mThread = null;
        /// <summary>
        /// 总步长
        /// </summary>
        private int mStepMax = 0;
        /// <summary>
        /// The current stage, written by CreateReport and Create and read by the progress thread;
        /// the value Download ends the progress loop.
        /// </summary>
        private DownloadReportValueStep mStepStatus = DownloadReportValueStep.None;
        /// <summary>
        /// 下载数据进度
        /// </summary>
        private double mDownloadDataValueMax;
        /// <summary>
        /// Progress inside the current stage, from 0 up to mDownloadDataValueMax.
        /// </summary>
        private double mDownloadDataValue = 0;
        /// <summary>
        /// 组织数据进度
        /// </summary>
        private double mOrganizeDataValueMax;
        /// <summary>
        /// 当前值
        /// </summary>
        private double mCurrentValue = 0;
        /// <summary>
        /// 组织数据关键词成功数
        /// </summary>
        private double mOrganizeDataKeyValue = 0;
        /// <summary>
        /// With mOrganizeDataKeyValue, this gives the fraction shown during the CreateRepotr stage;
        /// if either value is 0, that stage shows 0.
        /// </summary>
        private double mOrganizeDataKeyValueMax = 0;
        #endregion
        /// <param name="aCommand"></param>
        public ReportFileCreate(TaskCommand aCommand)
        {
            this.mCommand = aCommand;
        }
        /// <summary>
        /// 开始生成报表
        /// </summary>
        /// <returns>true表示生成报表成功</returns>
        public bool Create(TaskMate aTaskMate)
        {
            // Resets the stage before the progress thread starts, so its loop runs.
            this.mStepStatus = DownloadReportValueStep.None;
            try
            {
                // Only the first call on an instance starts the progress thread.
                if (mThread == null)
                {
                    mThread = new Thread(ReportThreadFun);
                    mThread.IsBackground = true;
                    mThread.Start();
                }
                bool LinkResult = true;
                Pro.Common.MyConvert.ToLong(this.mCommand.Key.Key);
                if (!LinkResult) { return LinkResult; }
                // CreateReport does the actual work and moves mStepStatus through its stages as it
                // goes.
                ActionResult rResult = this.CreateReport(aTaskMate);
                this.mStepStatus = DownloadReportValueStep.Download;
                //获取数据
                CreateReportViewModel Data2 = new CreateReportViewModel();
                // Sends a final full-progress report (70 of 70, step 20 of 20) once generation has
                // returned.
                Data2.Step = DownloadReportValueStep.CreateRepotr;
                Data2.StepCurrentValue = 20;
                Data2.StepMaxValue = 20;
                SetReportValue(70, 70, Data2);
                if (rResult.Status != ResultStatus.Success)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
            finally
            {
                // Setting Download even after an exception ends the progress loop, so the thread
                // does not keep polling.
                this.mStepStatus = DownloadReportValueStep.Download;
            }
        }

        /// <summary>
        /// 报表生成进度线程函数
        /// </summary>
        public void ReportThreadFun()
        {
            try
            {
                // A task that is already cancelled or complete gets no progress reports.
                if (this.mCommand.IsCancel || this.mCommand.IsComplate) { return; }
                DownloadReportValueStep LastStep = DownloadReportValueStep.None;
                mDownloadDataValue = 0;
                mDownloadDataValueMax = 10;
                mCurrentValue = 0;
                mOrganizeDataValueMax = 70;
                int iStepSum = 0;
                LastStep = DownloadReportValueStep.None;
                while (mStepStatus != DownloadReportValueStep.Download)
                {
                    if (this.mCommand.IsCancel || this.mCommand.IsComplate) { return; }
                    // On a stage change, the stage just left is first reported as full (current
                    // equal to max), and then the counters restart for the new stage.
                    if (mStepStatus != LastStep)
                    {
                        CreateReportViewModel Data = new CreateReportViewModel();
                        Data.Step = LastStep;
                        Data.StepCurrentValue = mDownloadDataValueMax;
                        Data.StepMaxValue = mDownloadDataValueMax;
                        SetReportValue(mCurrentValue, this.mOrganizeDataValueMax, Data);


                        this.mDownloadDataValue = 0;
                        // The max for the new stage depends on the stage just left: a stage before
                        // Generate gives 10, and any later one gives 20.
                        if ((int)LastStep < (int)DownloadReportValueStep.Generate)
                        {
                            mDownloadDataValueMax = 10;
                        }
                        else
                        {
                            mDownloadDataValueMax = 20;
                        }
                        LastStep = mStepStatus;
                        // The overall value starts at ten times the stage's enum value, and
                        // CreateRepotr gets another 10 on top.
                        iStepSum = (int)LastStep * 10;
                        if (LastStep == DownloadReportValueStep.CreateRepotr)
                        {
                            iStepSum += 10;
                        }
                        mCurrentValue = iStepSum;
                    }
                    CreateReportViewModel Data2 = new CreateReportViewModel();
                    Data2.Step = LastStep;
                    Data2.StepCurrentValue = mDownloadDataValue;
                    Data2.StepMaxValue = mDownloadDataValueMax;
                    SetReportValue(mCurrentValue, this.mOrganizeDataValueMax, Data2);
                    if ((int)LastStep < (int)DownloadReportValueStep.Pause)
                    {
                        //数据下载
                        double iStepValue = (mDownloadDataValueMax - mDownloadDataValue) / 2;
                        // Each tick closes half of the remaining gap, so the value approaches but
                        // never passes the max. With max 10 it goes 5, 7.5, 8.75, and so on; the
                        // clamp below guards the bound.
                        mDownloadDataValue += iStepValue;
                        if (mDownloadDataValue > mDownloadDataValueMax)
                        {
                            mDownloadDataValue = mDownloadDataValueMax;
                        }
                        mCurrentValue = iStepSum + mDownloadDataValue;


                    }
                    else if ((int)LastStep < (int)DownloadReportValueStep.CreateRepotr)
                    {
                        //数据组织
                        if (mDownloadDataValue <= mDownloadDataValueMax * 0.7)
                        {
                            // Each tick adds one hundredth of the remaining gap and stops after
                            // 70% of max. With max 20 the first tick adds 0.2, and the value stays
                            // near 14 until the stage changes.
                            double iStepValue = (mDownloadDataValueMax - mDownloadDataValue) / 100;
                            mDownloadDataValue += iStepValue;
                        }
                        mCurrentValue = iStepSum + mDownloadDataValue;
                    }
                    else if (LastStep == DownloadReportValueStep.CreateRepotr)
                    {
                        if (mOrganizeDataKeyValue == 0 || mOrganizeDataKeyValueMax == 0)
                        {
                            mDownloadDataValue = 0;
                        }
                        else
                        {
                            // Scales the key-success ratio onto 20 points; for example, 5 of 10
                            // gives 10.
                            mDownloadDataValue = 20 * (mOrganizeDataKeyValue / mOrganizeDataKeyValueMax);
                        }
                       
                        mCurrentValue = iStepSum + mDownloadDataValue;
                    }


                    // A 100 ms poll interval sets how often progress is sent.
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        /// <summary>
        /// 下载报表数据
        /// </summary>
        public ActionResult DownLoadReport(TaskMate aTaskMate,DeviceType aDevice,DateTime aStartData,DateTime aEndData, bool needExceptAcc = true)
        {
            ActionResult rResult = new ActionResult();
            try
            {
                // Each exit returns a failed ActionResult carrying its reason, and the method
                // never throws.
                if (this.mCommand.IsCancel) return new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "任务被取消" };
                var tAuthHeader = Bll.BLLManager.AuthHeaderFactory.GetAuthHeaderByID(aTaskMate.TaskAccountID);
                // A missing auth header for the task's account stops the download before any
                // manager runs.
                if (tAuthHeader == null) return new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "Auth认证错误，无法拉取得到报表数据" };
                if (!(aTaskMate.TaskReportConfig is OptimizeReportConfig)) return new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "报表配置有问题，无法拉取得到报表数据" };
                Action download_acc = () => { new AccountReportManager(this.mCommand).StartMission(aStartData, aEndData); };
                // When needExceptAcc is false, the plan, keyword and query-word delegates do
                // nothing, and only account data is fetched.
                Action download_pla = () => { if (needExceptAcc) new PlanReportManager(this.mCommand).StartMission(aStartData, aEndData); };
                Action download_kw = () => { if (needExceptAcc) new KeywordReportManager(this.mCommand).StartMission(aStartData, aEndData); };
                Action download_kw_query = () => { if (needExceptAcc) new SingleQuerywordReportManager(this.mCommand).StartMission(aStartData, aEndData); };
                // Parallel.Invoke waits for all four delegates. Success here means none of them
                // threw. An exception from any of them arrives as an aggregate and is turned into
                // a failure below.
                Parallel.Invoke(download_acc, download_pla, download_kw, download_kw_query);
                return new ActionResult { Status = ResultStatus.Success, ErrorMessage = "数据获取完成" };
            }
            catch(Exception ex)
            {
                // The error text includes the full exception text.
                return new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "数据获取失败:" + ex};
            }
        }
        /// <summary>
        /// 创建报表
        /// </summary>
        public ActionResult CreateReport(TaskMate aTaskMate)
        {
            
            ActionResult rResult = new ActionResult();
            try
            {
                // Cancellation is checked between stages, so a cancel takes effect at the next
                // stage boundary rather than in the middle of a download.
                if (this.mCommand.IsCancel)
                {
                    rResult = new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "任务被取消" };
                    return rResult;
                }

                // Selects the account database by the task's account ID; the status updates below
                // use this key.
                DBKey ket = new DBKey();
                ket.Key = aTaskMate.TaskAccountID.ToString();//账户ID
                ket.DBType = Report.Model.CommEnum.EDBType.Account;

                OptimizeReportConfig tConfigs;
                // The as-cast yields null for any other config type, and the download call below
                // would then throw and end in the catch.
                tConfigs = aTaskMate.TaskReportConfig as OptimizeReportConfig;

                if (this.mCommand.IsCancel)
                {
                    rResult = new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "任务被取消" };
                    return rResult;
                }

                // The relative period fetches account data only, because needExceptAcc is false.
                rResult = DownLoadReport(aTaskMate, tConfigs.DeviceType, tConfigs.RelativeStartDate, tConfigs.RelativeEndDate, false);

                mStepStatus = DownloadReportValueStep.Pause;

                if (this.mCommand.IsCancel)
                {
                    rResult = new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "任务被取消" };
                    return rResult;
                }
                // The current-period download runs only when the first one succeeded; otherwise
                // the earlier failure is carried forward.
                if (rResult.Status == ResultStatus.Success)
                    rResult = DownLoadReport(aTaskMate, tConfigs.DeviceType, tConfigs.CurrentStartDate,tConfigs.CurrentEndDate,true);

                mStepStatus = DownloadReportValueStep.Organize;
                if (this.mCommand.IsCancel)
                {
                    rResult = new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "任务被取消" };
                    return rResult;
                }
                string aPath = "";
                if (rResult.Status == ResultStatus.Success)
                {
                    // An extension not listed here leaves the download's success result in place
                    // and aPath empty. With IsCloud set, that path then ends in the "not
                    // generated" failure below.
                    switch (tConfigs.Extension)
                    {
                        case Report.Model.FileExtension.PPT:
                            rResult = OptimizeReportPPT.CreateReportWork(aTaskMate, tConfigs, ref aPath); 
                            break;
                        case Report.Model.FileExtension.Excel:
                            rResult = OptimizeReportExcel.CreateReportWork(aTaskMate, tConfigs, ref aPath); 
                            break;
                        case Report.Model.FileExtension.PDF:
                            rResult = OptimizeReportPDF.CreateReportWork(aTaskMate, tConfigs, ref aPath); 
                            break;
                    }
                }
                this.mStepStatus = DownloadReportValueStep.Generate;

                //任务状态
                if (rResult.Status == ResultStatus.Success)
                {
                    // On success, the TaskStatus and Remark columns of the row with this TaskUuid
                    // are set to Finished and empty.
                    aTaskMate.TaskState = ReportTaskState.Finished;

                    MReportTask mReportTask = new MReportTask();
                    mReportTask.TaskUuid = aTaskMate.TaskUuid;
                    mReportTask.TaskStatus = (int)ReportTaskState.Finished;// 任务状态，0为已就绪，1为下载中，2为等待生成，3为生成失败，4生成成功，
                    mReportTask.Remark = "";

                    if (this.mCommand.IsCancel)
                    {
                        rResult = new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "任务被取消" };
                        return rResult;
                    }

                    BReportTask.Update(ket,new List<SqlWhere> { new SqlWhere { ColumnName = MReportTask.ColumnNames.TaskUuid, Search = Report.Model.SQL.Enum.ESqlSearchSign.Equal, Connection = Report.Model.SQL.Enum.ESqlConnectionSign.And, Value = aTaskMate.TaskUuid } }, new List<MReportTask> { mReportTask }, new string[] { MReportTask.ColumnNames.TaskStatus, MReportTask.ColumnNames.Remark });

                    //上传到云端
                    if(tConfigs.IsCloud)
                    {
                        // A cloud upload failure changes the result after the row has already been
                        // written as Finished. The finally block then marks the in-memory task
                        // Failed, but the row is not rewritten.
                        if (string.IsNullOrEmpty(aPath)) rResult = new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "报表没有生成，上传到云端失败" };
                        else if (!CloudReportUploadFile(tConfigs, aPath)) rResult = new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "上传到云端失败" };
                    }

                }
                else
                {
                    // The failed path clears the file info and stores the error message both on
                    // the task object and in the row's Remark.
                    aTaskMate.TaskState = ReportTaskState.Failed;
                    aTaskMate.ReportFileInfo = null;
                    aTaskMate.TaskRemark = rResult.ErrorMessage;

                    MReportTask mReportTask = new MReportTask();
                    mReportTask.TaskUuid = aTaskMate.TaskUuid;
                    mReportTask.TaskStatus = (int)ReportTaskState.Failed;// 任务状态，0为已就绪，1为下载中，2为等待生成，3为生成失败，4生成成功，
                    mReportTask.Remark = rResult.ErrorMessage;

                    SqlWhere tSql = new SqlWhere();
                    tSql.ColumnName = MReportTask.ColumnNames.TaskUuid;
                    tSql.Search = Report.Model.SQL.Enum.ESqlSearchSign.Equal;
                    tSql.Connection = Report.Model.SQL.Enum.ESqlConnectionSign.And;
                    tSql.Value = aTaskMate.TaskUuid;

                    BReportTask.Update(ket, new List<SqlWhere> { tSql }, new List<MReportTask> { mReportTask }, new string[] { MReportTask.ColumnNames.TaskStatus, MReportTask.ColumnNames.Remark });
                }

                return rResult;
            }
            catch (Exception ex)
            {
                rResult = new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "生成报表文件失败:" + ex };
                return rResult;
            }
            finally
            {
                // Any failure, including cancellation, marks the task object Failed. The status
                // callback then runs on every exit path, whether success, failure or exception.
                if (rResult.Status == ResultStatus.Failure)
                {
                    aTaskMate.TaskState = ReportTaskState.Failed;
                    aTaskMate.ReportFileInfo = null;
                    aTaskMate.TaskRemark = rResult.ErrorMessage;
                }
                if(aTaskMate.TaskStatusCallback!=null)
                {
                    aTaskMate.TaskStatusCallback(aTaskMate);
                }
                // Moves the progress thread into its CreateRepotr stage; Create then sets Download
                // to end the loop.
                this.mStepStatus = DownloadReportValueStep.CreateRepotr;
                
            }
        }
        /// <summary>
        /// 设置进度条的值
        /// </summary>
        /// <param name="aValue"></param>
        /// <param name="aMaxValue"></param>
        private void SetReportValue(double aValue, double aMaxValue, CreateReportViewModel aDescript)
        {
            try
            {
                // Errors from the progress sink are logged and swallowed, so a failing UI update
                // cannot stop the progress thread or the report run.
                this.mCommand.ReportValue(aValue, aMaxValue, aDescript);
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
        }
        #region 上传报表到云端

        /// <summary>
        /// 上传到云端
        /// </summary>
        private bool CloudReportUploadFile(OptimizeReportConfig aConfig,string aFilePath)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(aFilePath);

                // Uploads with the default platform and storage type.
                Jwsem.MainSDK.EPlatform tPlatform = Jwsem.MainSDK.EPlatform.Default;
                Jwsem.MainSDK.Enums.EBaiduBosType tBaiduBosType = Jwsem.MainSDK.Enums.EBaiduBosType.Default;
                // The request carries the current period, file name, file extension and date type;
                // the enums are sent as their integer values.
                BosFile_Report ReportReq = new BosFile_Report
                {
                    AccN = aConfig.AccountName,
                    AId = aConfig.AccountID,
                    PF = tPlatform,
                    RED = aConfig.CurrentEndDate,

                    RSD = aConfig.CurrentStartDate,

                    RFT = (int)aConfig.Extension,
                    RptN = aConfig.FileName,
                    RptP = (int)aConfig.DateType,
                    RptT = 1
                };
                // Returns true only when the service answers Ok. Any other status gives false, and
                // an exception is logged and also gives false.
                Jwsem.MainSDK.Result<object> result = new AliyunService().putReportFile(tBaiduBosType, ReportReq, fileInfo);
                if(result.Status==Jwsem.MainSDK.EResutStatus.Ok)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
                return false;
            }
        }


        #endregion
    }
}
