/*
 * Splits a list into sublists for batch processing, either as consecutive chunks of at most a
 * given size or as a given number of groups filled round-robin. Both methods return an empty list
 * for null or empty input or a non-positive size or count. If an exception occurs, it is logged
 * and the lists built so far are returned.
 */
using Report.MainReport.Log;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Report.MainReport.Common
{
    public static class TaskSplitHelper<T>
    {
        /// <summary>
        /// 分割集合，方便foreach遍历
        /// </summary>
        /// <param name="aUuids"></param>
        /// <param name="perCount"></param>
        /// <returns></returns>
        public static List<List<T>> SplitCollectionsByPer(List<T> aUuids, int perCount)
        {
            List<List<T>> totalList = new List<List<T>>();
            try
            {
                if (aUuids == null || aUuids.Count == 0 || perCount <= 0)
                {
                    return new List<List<T>>();
                }
                List<T> tempList = new List<T>();

                // A list no longer than perCount becomes a single chunk; for example, 5 items with
                // perCount 2 give [a,b], [c,d], [e].
                if (aUuids.Count > perCount)
                {
                    foreach (var item in aUuids)
                    {
                        if (tempList.Count < perCount)
                        {
                            tempList.Add(item);
                        }
                        else
                        {
                            // A full chunk is stored, and the current item starts the next one.
                            totalList.Add(tempList);
                            tempList = new List<T>();
                            tempList.Add(item);
                        }
                    }
                }
                else { tempList.AddRange(aUuids); }
                // This stores the last, possibly shorter, chunk.
                if (tempList.Count > 0) { totalList.Add(tempList); }
            }
            catch (Exception ex)
            {
                ReportLog.Report.Print.Error("分割集合，方便foreach遍历!", ex);
            }
            return totalList;
        }

        /// <summary>
        /// 按组分割集合
        /// </summary>
        /// <param name="aUUids"></param>
        /// <param name="GroupCount"></param>
        /// <returns></returns>
        public static List<List<T>> SplitCollectionsByGroup(List<T> aUUids, int GroupCount)
        {
            List<List<T>> totalList = new List<List<T>>();
            try
            {
                if (aUUids == null || aUUids.Count == 0 || GroupCount <= 0)
                {
                    return new List<List<T>>();
                }
                int count = aUUids.Count;
                // Only min(GroupCount, count) groups are made, so no group stays empty; when
                // GroupCount exceeds count, i % GroupCount equals i and stays in range.
                for (int i = 0; i < GroupCount && i < count; i++)
                {
                    List<T> tempList = new List<T>();
                    totalList.Add(tempList);
                }
                for (int i = 0; i < aUUids.Count; i++)
                {
                    // For example, 5 items in 2 groups give [0,2,4] and [1,3].
                    int index = i % GroupCount;
                    totalList[index].Add(aUUids[i]);
                }
            }
            catch (System.Exception ex)
            {
                ReportLog.Report.Print.Error(ex);
            }
            return totalList;
        }
    }
}
