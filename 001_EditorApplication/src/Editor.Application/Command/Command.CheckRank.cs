/*
 * Starts a keyword rank query as a cancellable task behind a progress dialog and opens a batch
 * window for keyword, industry or account data. The first QueryPriceRank overload records
 * tracking, then creates a TaskCommand whose worker is the second overload. The progress bar
 * passes its arguments on to that worker as a parameter array. The worker runs the query into the
 * shared QueryActuality result dictionary, saves the results through _QueryPriceRank, reports the
 * outcome through task.Complate and a UI-thread dialog, and then clears the dictionary. The
 * BatchCommand methods record a tracking click and show the window modally over the main window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Editor.Application.CheckRankWin;
using Editor.Application.CustomControls.CustomProgressBar;
using Editor.Application.Manager;
using Editor.BLL.CheckRank;
using Editor.BLL.EditorDB;
using Editor.Domain;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Jwsem.Tracking;
using Jwsem.Tracking.model;
using Pro.Common;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;

namespace Editor.Application.Command {
    internal class QueryRank {
        public static void TrackingQueryRank() {
            TrackingManager.Click(EModuleCode.Home, 180, Pro.Common.EnumExtensions.GetAttachBinderData(EDataType.Account));
        }

        /// <summary>
        /// aRank must be non-empty because its first item supplies the database key. An empty list
        /// throws here, and the catch only logs it, so no dialog appears. An activity record is
        /// written only for the Heed query type.
        /// </summary>
        public static void QueryPriceRank(List<MKeywordRank> aRank, List<long> akeywordID, EQueryType a) {
            try {
                TrackingQueryRank();
                if (a == EQueryType.Heed) {
                    Domain.Common.Lib.InsertActivityRecordByCode(Domain.Common.Lib.EUserActivityCode.QueryRank);
                }
                TaskCommand cmd = Manager.CommandManager.CreateCommand(aRank[0].DBkey, Pro.Common.EnumExtensions.GetAttachBinderData(Domain.CommEnum.ETaskType.QueryRankWord), QueryPriceRank, ETaskType.QueryRankWord, true);
                // CreateCommand may return null, and in that case the call ends without showing a
                // progress dialog.
                if (Equals(null, cmd)) { return; }
                TaskProgressBar tskforQueryRank = new TaskProgressBar(cmd, showStartBtn: true);
                // The key, rank list, keyword IDs and query type are passed in this order and
                // arrive as param[0] to param[3] in the worker overload.
                tskforQueryRank.ShowDialog(aRank[0].DBkey, aRank, akeywordID, a);

            } catch (Exception e) {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(Pro.Common.EnumExtensions.GetAttachBinderData(Domain.CommEnum.ETaskType.QueryRankWord), e);
            }
        }

        /// <summary>
        /// Worker for the task. If param[3] is missing or null, the unboxing cast throws and the
        /// catch completes the task as failed.
        /// </summary>
        public static void QueryPriceRank(TaskCommand task, object[] param) {
            try {
                DBKey adBKey = param[0] as DBKey;

               var rankWord = param[1] as List<MKeywordRank>;
                List<long> akeyworId= param[2] as List<long> ;
                EQueryType eQuery = (EQueryType)param[3];
                bool QueryResult = false;

                // Clearing before the query keeps results from an earlier run out of this run's
                // dictionary.
                QueryActuality.ClearDictionary();
                QueryResult = QueryActuality.QueryPriceRank(task, adBKey, rankWord, eQuery);

                //检测是否 点击是，结束进程
                if (task.IsCancel) {
                    task.Complate(false, null, "用户取消查询");

                    InvokeHelper.Invoke(null, () => MessageDialog.Show("用户取消了查询！", "提示"));
                    return;
                }


                //将查询结果更新到数据库
                if (QueryResult) {
                    // Saving uses the key of the first rank item, not adBKey taken from param[0].
                    QueryResult = _QueryPriceRank(task, rankWord[0].DBkey, QueryActuality.IDResultRankDit, eQuery);
                }


                //检测 查询结果，并返回提示信息
                if (!QueryResult) {
                    task.Complate(false, null, "排名查询失败！");

                    InvokeHelper.Invoke(null, () => MessageDialog.Show("排名查询失败！", "提示"));
                    return;
                }


                task.Complate(true, null, "排名查询完成！");


                //调用查询结果提示窗口
                InvokeHelper.Invoke(null, () => {
                    new RankResultTips(QueryActuality.IDResultRankDit, adBKey, eQuery) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();
                });


                //清除排名结果信息
                QueryActuality.ClearDictionary();

            } catch (Exception ex) {
                // Any exception completes the task as failed and logs the error, but no message
                // dialog is shown.
                task.Complate(false, null, "出现错误！");
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("启动查询排名任务异常：", ex);
            }

        }

        //将查询结果更新到数据库
        public static bool _QueryPriceRank(TaskCommand a, DBKey b, System.Collections.Concurrent.ConcurrentDictionary<long, QueryResult> _value, EQueryType c) {
            try {
                // The display center is opened whether or not the edit succeeded. Only an
                // exception makes this method return false without navigating.
                bool IsOk = BKeyword._EditRank(a, b, _value, c);

                //跳转数据展示中心
                MainManager.ToDisplayCenter(b);
                return IsOk;
            } catch (Exception ex) {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }
    }

 

    /// <summary>
    /// The three open methods differ only in the data type sent to tracking and to the window.
    /// </summary>
    public class BatchCommand {
        public static void TrackingAdd(EDataType eDataType) {

            TrackingManager.Click(EModuleCode.Home, 167, Pro.Common.EnumExtensions.GetAttachBinderData(eDataType));

        }

        internal static void OpenBatchWindowByKeyword(Editor.Domain.Common.DBKey aKey) {
            try {
                TrackingAdd(EDataType.Keyword);
                // The inner catch logs errors thrown while building or showing the window. The
                // outer catch covers the tracking call.
                try {
                    InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () => new Editor.Application.ImportExport.Batch.BatchWindow(aKey, Editor.Domain.CommEnum.EDataType.Keyword) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog());
                } catch (Exception ex) {
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                }

            } catch (Exception ex) {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        internal static void OpenBatchWindowByIndustry(Editor.Domain.Common.DBKey aKey) {
            try {
                TrackingAdd(EDataType.Industry);
                try {
                    InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () => new Editor.Application.ImportExport.Batch.BatchWindow(aKey, Editor.Domain.CommEnum.EDataType.Industry) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog());
                } catch (Exception ex) {
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                }

            } catch (Exception ex) {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        internal static void OpenBatchWindowByAccount(Editor.Domain.Common.DBKey aKey) {
            try {
                TrackingAdd(EDataType.Account);
                try {
                    InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () => new Editor.Application.ImportExport.Batch.BatchWindow(aKey, Editor.Domain.CommEnum.EDataType.Account) { Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog());
                } catch (Exception ex) {
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                }

            } catch (Exception ex) {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
    }
}
