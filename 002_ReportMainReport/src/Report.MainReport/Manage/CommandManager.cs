/*
 * Keeps a process-wide registry of TaskCommand objects keyed by the string form of their DBKey,
 * and these methods keep at most one entry per key. CreateCommand registers a new command and
 * subscribes CommandCompleteEvent, which drops the entry once the command raises CompleteEvent.
 * GetCommand looks a command up, and RemoveCommand asks an incomplete command to cancel. Each
 * check-then-act on mDicCmd here runs under mLockCmd. Failures are logged and give null or
 * nothing.
 */
using System;
using System.Collections.Concurrent;
using Jwsem.MainSDK;
using Pro.Common;
using Report.Model;
using Report.Model.Common;
using Report.Model.Log;
using Report.Model.CommEnum;

namespace Report.MainReport.Manage
{
    public class CommandManager
    {
        /// <summary>
        /// Keyed by DBKey.ToString(), so two DBKey objects with equal strings share one slot.
        /// </summary>
        public static ConcurrentDictionary<string, TaskCommand> mDicCmd = new ConcurrentDictionary<string, TaskCommand>();
        /// <summary>
        /// Guards the check-then-act sequences on mDicCmd. The concurrent dictionary makes single
        /// calls atomic, but not ContainsKey followed by an insert or a read.
        /// </summary>
        private static object mLockCmd = MyTools.NewGuid();

        #region 静态方法

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TaskCommand CreateCommand(DBKey aKey,
                                         string aTaskName,
                                         TaskCommand.WorkEventHandler aWorkFun,
                                         ETaskType aTaskType = ETaskType.Null,
                                         bool? aIsAutoClose = true)
        {
            try
            {
                TaskCommand command = null;
                // A null key or one with an empty string is logged with the current stack trace,
                // and null is returned.
                if (aKey != null && !string.IsNullOrEmpty(aKey.ToString()))
                {
                    lock (mLockCmd)
                    {
                        // A duplicate key returns null rather than the existing command, so
                        // callers must check for null and use GetCommand to reach the registered
                        // one.
                        if (!mDicCmd.ContainsKey(aKey.ToString()))
                        {
                            command = new TaskCommand(aKey, aTaskName, aWorkFun, aTaskType, aIsAutoClose);
                            // Subscribing ties the entry's lifetime to the command: when it raises
                            // CompleteEvent, CommandCompleteEvent removes it from mDicCmd.
                            command.CompleteEvent += CommandCompleteEvent;
                            mDicCmd[aKey.ToString()] = command;
                        }
                        else
                        {
                            MyLog.Log.Print.Error("已有同样的命令队列行：" + aTaskName);
                            return null;
                        }
                    }
                }
                else { MyLog.Log.Print.Error("对象为空或没有设置KEY：" + new System.Diagnostics.StackTrace().ToString()); }
                return command;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TaskCommand GetCommand(DBKey aKey)
        {
            try
            {
                TaskCommand command = null;
                if (aKey != null && !string.IsNullOrEmpty(aKey.ToString()))
                {
                    lock (mLockCmd)
                    {
                        // Returns null when nothing is registered under the key, including after
                        // the command completed and removed itself.
                        if (mDicCmd.ContainsKey(aKey.ToString()))
                        {
                            command = mDicCmd[aKey.ToString()];
                        }
                    }
                }
                return command;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
                return null;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void RemoveCommand(DBKey aKey)
        {
            try
            {
                TaskCommand command = null;
                if (aKey != null && !string.IsNullOrEmpty(aKey.ToString()))
                {
                    lock (mLockCmd)
                    {
                        if (mDicCmd.ContainsKey(aKey.ToString()))
                        {
                            command = mDicCmd[aKey.ToString()];//直接关闭，不带等待，以完成任务
                            // Only asks an incomplete command to cancel and leaves its entry in
                            // mDicCmd. The entry goes once the command raises CompleteEvent.
                            if (!command.IsComplate)
                                command.Cancel();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void CommandCompleteEvent(TaskCommand aCommand, bool? result, string aMessage, object aData)
        {
            try
            {
                // Matches on the key string only, so it removes whatever command currently holds
                // that key.
                if (aCommand != null && aCommand.Key != null && !string.IsNullOrEmpty(aCommand.Key.ToString()))
                {
                    lock (mLockCmd)
                    {
                        if (mDicCmd.ContainsKey(aCommand.Key.ToString()))
                        {
                            TaskCommand command = null;
                            // The removed command is discarded; it is not cancelled or
                            // unsubscribed here.
                            mDicCmd.TryRemove(aCommand.Key.ToString(), out command);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error(ex);
            }
        }

        #endregion
    }
}
