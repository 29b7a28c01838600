/*
 * Runs database reads for the grid on the thread pool, where only the most recently started task
 * may deliver results. Each AddTask increments a generation number (tagNum) and stamps it on the
 * task. The worker compares its stamp with the current number before running, while reading each
 * row, and before signalling completion. A worker whose stamp has been overtaken stops without
 * calling back. A current worker calls TaskClearIndex once, TaskReadIndex(row, false) for each row
 * read, and finally TaskReadIndex(null, true).
 */
using Report.Model.Common;
using Report.Model.Log;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Data.Common;
namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// 数据加载任务
    /// </summary>
    public class DataGridTask
    {
        /// <summary>
        /// 任务tag
        /// </summary>
        private Int32 tagNum;

        /// <summary>
        /// 清除任务委托
        /// </summary>
        public Action TaskClearIndex;

        /// <summary>
        /// 读取数据任务委托
        /// </summary>
        public Action<DataGridIndexData, Boolean> TaskReadIndex;

        /// <summary>
        /// 区间的列号
        /// </summary>
        public String TaskIndexColumn;

        #region 构造函数
        public DataGridTask()
        {

        }
        #endregion

        /// <summary>
        /// 增加任务
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="comm"></param>
        public void AddTask(DBKey aKey, DbCommand comm)
        {
            // For example, two quick calls stamp tags 1 and 2. If the second call lands before the
            // first worker checks, the first worker sees tagNum 2 ≠ 1 and exits.
            tagNum = tagNum + 1;
            DataGridTaskArgs args = new DataGridTaskArgs();
            args.Command = comm;
            args.Key = aKey;
            args.Tag = tagNum;
            AddTask(args);
        }

        /// <summary>
        /// 清除任务
        /// </summary>
        public void ClearTask()
        {
            try
            {
                // Raising the generation makes any running or queued worker stop at its next tag
                // check, without starting a new read.
                tagNum = tagNum + 1;
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error("DataGridTask 服务初始化报错!!!", e);

            }


        }

        /// <summary>
        /// 线程池调用
        /// </summary>
        /// <param name="b"></param>
        internal void AddTask(DataGridTaskArgs b)
        {
            try
            {
                // The lambda captures b, so each queued work item gets its own arguments.
                System.Threading.ThreadPool.QueueUserWorkItem(o => wokerThread(b));
            }
            catch (Exception e)
            {
                MyLog.Log.Print.Error("DataGridTask 增加任务报错!!!", e);
                return;
            }
        }

        /// <summary>
        /// 线程池的委托
        /// </summary>
        /// <param name="b">任务参数</param>
        private void wokerThread(object b)
        {
            try
            {

                // This brief pause lets a call that quickly follows this one raise tagNum before
                // the query runs, so the older task stops before executing its command.
                System.Threading.Thread.Sleep(1);
                var args = b as DataGridTaskArgs;
                if (args.Tag != tagNum)
                {
                    return;
                }
                using (var dataReader = args.Command.ExecuteReader())
                {
                    if (dataReader != null && args.Tag == tagNum)
                    {
                        try
                        {
                            #region 循环读取数据
                            // The tag is checked again after the query returns, because a newer
                            // task may have started while the query was executing.
                            if (args.Tag != tagNum)
                            {
                                return;
                            }
                            if (dataReader != null)
                            {
                                // The consumer is told to clear its index only once this task is
                                // confirmed current and its reader is open. That happens before
                                // the first row is delivered.
                                if (TaskClearIndex != null)
                                {
                                    TaskClearIndex();
                                }
                                var bIndex = false;
                                // Without an index column, every row is delivered with index 0.
                                if (!String.IsNullOrEmpty(TaskIndexColumn))
                                {
                                    bIndex = true;
                                }
                                while (dataReader.Read())
                                {
                                    if (args.Tag != tagNum)
                                    {
                                        break;
                                    }
                                    long index = 0;
                                    if (bIndex)
                                    {
                                        // The value is converted by MyConvert.ToLong, whatever its
                                        // database type.
                                        index = Pro.Common.MyConvert.ToLong(dataReader[TaskIndexColumn]);
                                    }
                                    DataGridIndexData data = new DataGridIndexData(args.Key, index);
                                    if (args.Tag != tagNum)
                                    {
                                        break;
                                    }
                                    // Each row goes out immediately with false, meaning more rows
                                    // may follow.
                                    if (TaskReadIndex != null && args.Tag == tagNum)
                                    {
                                        TaskReadIndex(data, false);
                                    }
                                }
                            }
                            #endregion
                        }
                        catch (Exception e)
                        {
                            MyLog.Log.Print.Error("DataGridTask 读取数据报错!!!", e);
                        }
                        finally
                        {
                            #region 显示操作
                            // Runs even when reading threw, so a current task always ends with the
                            // null, true completion call.
                            if (args.Tag == tagNum)
                            {
                                TaskReadIndex(null, true);
                            }
                            # endregion
                        }
                    }
                }
            }
            catch(Exception e)
            {
                // Errors from the query itself, or from disposing the reader, are logged here and
                // no completion callback is made.
                MyLog.Log.Print.Error("DataGridTask 读取数据报错!!!", e);

            }

        }
    }

    /// <summary>
    /// Holds what one queued read needs: the command to run, the key to stamp on each row, and the
    /// generation tag used to decide whether the task is still current.
    /// </summary>
    class DataGridTaskArgs
    {
        /// <summary>
        /// 任务tag
        /// </summary>
        private Int32 tag;
        /// <summary>
        /// 任务tag
        /// </summary>
        public Int32 Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// sql语句执行器
        /// </summary>
        private DbCommand command;
        internal DbCommand Command
        {
            get { return command; }
            set { command = value; }
        }

        private DBKey key;
        /// <summary>
        /// 键值
        /// </summary>
        internal DBKey Key
        {
            get { return key; }
            set { key = value; }
        }

    }
}
