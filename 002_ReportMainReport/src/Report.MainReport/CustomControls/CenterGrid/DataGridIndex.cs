/*
 * Keeps an ordered sequence of Int64 row ids for the grid. The order lives in a doubly linked
 * list, and a concurrent dictionary keyed by id stores each entry's node and data. Adds consult
 * the dictionary first, so an id already present is never added twice. Removes unlink the node and
 * drop the dictionary entry together. Position reads go through the list's position cache, which
 * is rebuilt after any change. indexKey follows the last non-null key whose string form differed
 * from the current one.
 */
using log4net;
using Pro.Common;
using Report.MainReport.CustomControls.CenterGrid;
using Report.Model.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// 数据索引组件类
    /// </summary>
    public class DataGridIndex
    {
        /// <summary>
        /// key
        /// </summary>
        public DBKey indexKey;
        /// <summary>
        /// Returns the ids from position begin through end inclusive, in either order. It returns
        /// null when either bound is negative or greater than the count.
        /// </summary>
        public List<Int64> this[Int32 begin, Int32 end]
        {
            get
            {
                return GetIndex(begin, end);  
            }
        }
        /// <summary>
        /// Returns the id at a zero-based position, or 0 when there is nothing there. An int
        /// argument binds to this overload rather than the Int64 one.
        /// </summary>
        public Int64 this[Int32 post]
        {
            get
            {
                return GetIndex(post);
            }
        }

        /// <summary>
        /// Looks up by id, so the argument must be typed as long to reach this overload. It returns
        /// null when the id is absent or its stored data is null.
        /// </summary>
        public DataGridIndexData this[Int64 uuid]
        {
            get
            {
                DataGridDicData data = null;
                if (dataDic.TryGetValue(uuid, out data))
                {
                    if (data.Data == null)
                    {
                        return null;
                    }
                    return data.Data as DataGridIndexData;
                }
                return null;
            }
        }

        /// <summary>
        /// Maps each id to its node and payload, giving O(1) duplicate checks and removals without
        /// walking the list.
        /// </summary>
        private ConcurrentDictionary<Int64, DataGridDicData> dataDic;
        private DataGridLinkedListLogic<DataGridLinkNode> indexList;
        /// <summary>
        /// Counts front inserts since the last Clear, so that each front node gets a distinct
        /// negative tag.
        /// </summary>
        private int beforeIndex;

        #region 构造函数

        public DataGridIndex()
        {
            indexKey = new DBKey();
            dataDic = new ConcurrentDictionary<Int64, DataGridDicData>();
            indexList = new DataGridLinkedListLogic<DataGridLinkNode>();
        }
        #endregion

        #region 外接方法

        /// <summary>
        /// 添加列表最前面
        /// </summary>
        /// <param name="datas"></param>
        public void AddFirst(List<DataGridIndexData> datas)
        {
            if (datas != null && datas.Count > 0)
            {
                // Reverses the caller's list in place and then pushes each item to the front,
                // which keeps the original order. For example, [A,B,C] becomes C, then B before C,
                // then A before B, giving A,B,C.
                datas.Reverse();
                foreach(var data in datas)
                {
                    AddFirst(data);
                }
            }
        }

        /// <summary>
        /// 添加列表最后面
        /// </summary>
        /// <param name="data"></param>
        public void AddLast(DataGridIndexData data)
        {
            DataGridDicData dicData = null;
            // An id that is already indexed is ignored, so neither its position nor its data
            // changes.
            if (dataDic.TryGetValue(data.Index, out dicData))
            {
                return;
            }
            // The tag is the count before the append: for example, 0 for the first node and 3 when
            // three nodes already exist.
            var post = indexList.LinkCount();
            DataGridLinkNode linkData = new DataGridLinkNode(data.Index, post);
            DataGridLinkedNode<DataGridLinkNode> node = indexList.AddLast(linkData);
            //更新key
            if (data.Key != null)
            {
                // Keys are compared by their string form, so an equal key in a new instance does
                // not replace the stored one.
                if (indexKey == null || indexKey.ToString() != data.Key.ToString())
                {
                    indexKey = data.Key;
                }
            }
            dicData = new DataGridDicData(data.Key, ref node, data);
            dataDic.TryAdd(data.Index, dicData);
        }

        /// <summary>
        /// 清除所有
        /// </summary>
        public void Clear()
        {
            // beforeIndex is reset so that negative tags start again at -1 after a clear.
            dataDic.Clear();
            indexList.Clear();
            beforeIndex = 0;
        }

        /// <summary>
        /// 获取全部的引用
        /// </summary>
        /// <returns></returns>
        public List<Int64> GetAll()
        {
            if (dataDic != null && dataDic.Count > 0)
            {
                // ConcurrentDictionary keys come back in no defined order, so this is the set of
                // ids and not the display order. Use the range indexer for ordered ids.
                return dataDic.Keys.ToList();
            }
            else
            {
                return new List<long>();
            }
        }

        /// <summary>
        /// 获取数量
        /// </summary>
        /// <returns></returns>
        public Int32 GetCount()
        {
            return indexList.LinkCount();
        }

        /// <summary>
        /// 移除列表
        /// </summary>
        /// <param name="uuidList"></param>
        public void Remove(List<Int64> uuidList)
        {
            DataGridDicData dat = null;
            // Ids that are not present are skipped silently.
            foreach(var uuid in uuidList)
            {
                if(dataDic.TryGetValue(uuid,out dat))
                {
                    var node = dat.Node;
                    if (node != null)
                    {
                        // The list is unlinked first and the dictionary entry is removed second.
                        // The node reference is read from the entry before that entry is removed.
                        indexList.DeleteLink(node);
                    }
                    DataGridDicData temp = null;
                    dataDic.TryRemove(uuid,out temp);
                }
            }
        }

        public void Remove(Int64 uuid)
        {
            DataGridDicData dat = null;
            if (dataDic.TryGetValue(uuid, out dat))
            {
                var node = dat.Node;
                if (node != null)
                {
                    indexList.DeleteLink(node);
                }
                DataGridDicData temp = null;
                dataDic.TryRemove(uuid, out temp);
            }
        }

        #endregion

        #region 内接方法

        /// <summary>
        /// 最顶端插入
        /// </summary>
        /// <param name="b"></param>
        private void AddFirst(DataGridIndexData b)
        {
            DataGridDicData dicData = null;
            if (dataDic.TryGetValue(b.Index, out dicData))
            {
                return;
            }
            // Successive front inserts get tags -1, -2, -3 and so on. Duplicates return before
            // this point and do not use up a number.
            beforeIndex = beforeIndex + 1;
            int index = 0 - beforeIndex;
            DataGridLinkNode linkData = new DataGridLinkNode(b.Index, index);
            DataGridLinkedNode<DataGridLinkNode> node = indexList.InsertLink(linkData);
            //更新key
            if (b.Key != null)
            {
                if (indexKey == null || indexKey.ToString() != b.Key.ToString())
                {
                    indexKey = b.Key;
                }
            }
            dicData = new DataGridDicData(b.Key, ref node, b);
            dataDic.TryAdd(b.Index, dicData);
        }

        /// <summary>
        /// 获取索引点序号
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        private long GetIndex(int b)
        {
            DataGridLinkNode linkNode = null;
            // A position equal to the count passes this check but finds no cached node, so the
            // result is still 0.
            if ((indexList == null) || b < 0 || b > indexList.LinkCount())
            {
                return 0;
            }
            // Positions resolve through the list's cache. The first call after any add or remove
            // rebuilds that cache in O(n).
            DataGridLinkedNode<DataGridLinkNode> tempNode = indexList.GetByIndex(b);
            if (tempNode != null)
            {
                if (tempNode.Data != null)
                {
                    linkNode = tempNode.Data;
                }
            }
            if (linkNode == null)
            {
                return 0;
            }
            return linkNode.Index;
        }

        /// <summary>
        /// 获取索引点序列
        /// </summary>
        /// <param name="b">起始点</param>
        /// <param name="d">目标点</param>
        /// <returns></returns>
        private List<Int64> GetIndex(int b, int d)
        {
            List<Int64> index = new List<long>();
            // The bounds are checked before the swap, so both must lie within 0..count whatever
            // their order.
            if ((indexList == null) || b < 0 || b > indexList.LinkCount() || d < 0 || d > indexList.LinkCount())
            {
                return null;
            }
            // For example, (5, 2) becomes 2..5 and yields at most four ids. Fewer come back if the
            // list ends sooner.
            if (b > d)
            {
                var temp = d;
                d = b;
                b = temp;
            }
            // GetRange stops at the end of the list, so a range running past the last node returns
            // only the nodes that exist.
            var source = indexList.GetRange(b, d);
            if (source != null)
            {
                foreach (var item in source)
                {
                    if (item.Data != null)
                    {
                        index.Add(item.Data.Index);
                    }
                }
                return index;
            }
            return null;
        }
        #endregion

    }
}
