/*
 * A doubly linked list with head and tail pointers and a count, where structural changes are
 * serialized on one lock object. Every insert, delete or clear sets a dirty flag. The next
 * positional lookup rebuilds a position-to-node dictionary under the lock and clears the flag.
 * Lookups then read that dictionary outside the lock. Inserts return the created node, so callers
 * can store it and later delete it in O(1) without searching.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// 链表,内部核心方法，避免外部直接调用
    /// </summary>
    /// <typeparam name="T"></typeparam>
    class DataGridLinkedListLogic<T>
    {
        /// <summary>
        /// 临时加速
        /// </summary>
        private ConcurrentDictionary<Int32, DataGridLinkedNode<T>> linkNodesDic;

        /// <summary>
        /// 是否需要更新
        /// </summary>
        private bool bRefreshing = false;
        #region 属性
        /// <summary>
        /// 链表数量
        /// </summary>
        private Int32 _Count = 0;

        /// <summary> 
        /// 头节点
        /// </summary>
        private DataGridLinkedNode<T> _FirstNode = null;

        /// <summary>
        /// 最后节点
        /// </summary>
        private DataGridLinkedNode<T> _LastNode = null;
        #endregion

        #region 同步对象
        /// <summary>
        /// 所有节点 写同步对象
        /// </summary>
        private Object writeSynObject = null;

        #endregion

        #region 构造函数

        public DataGridLinkedListLogic()
        {
            linkNodesDic = new ConcurrentDictionary<int, DataGridLinkedNode<T>>();
            // The lock object is whatever MyTools.NewGuid returns. Each list instance gets its own
            // lock.
            this.writeSynObject = Pro.Common.MyTools.NewGuid();
            _Count = 0;
            _FirstNode = null;
            _LastNode = null;
        }
        #endregion

        /// <summary>
        /// 向头添加一个节点
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public DataGridLinkedNode<T> InsertLink(T data)
        {
            lock (writeSynObject)
            {
                // Marks the position cache stale, because every existing node shifts down by one.
                bRefreshing = true;
                var node = new DataGridLinkedNode<T>(data);
                // When the list is empty, the new node becomes both head and tail.
                if (_Count == 0 || _FirstNode == null)
                {
                    _FirstNode = node;
                    _LastNode = node;
                }
                else
                {
                    _FirstNode.Previous = node;
                    node.Next = _FirstNode;
                    node.Previous = null;
                    _FirstNode = node;
                }
                _Count++;
                return node;
            }
        }

        /// <summary>
        /// 向尾添加一个节点
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public DataGridLinkedNode<T> AddLast(T data)
        {
            lock (writeSynObject)
            {
                bRefreshing = true;
                var node = new DataGridLinkedNode<T>(data);

                if (_Count == 0 || _FirstNode == null)
                {
                    _FirstNode = node;
                    _LastNode = node;
                }
                else
                {
                    // Appending leaves existing positions unchanged, but the cache is still marked
                    // stale so that the new last position is added.
                    _LastNode.Next = node;
                    node.Previous = _LastNode;
                    node.Next = null;
                    _LastNode = node;
                }
                _Count++;
                return node;
            }
        }

        public void Clear()
        {
            lock (writeSynObject)
            {
                bRefreshing = true;
                // Each node's Data is reset to default while walking forward. Nodes are not
                // unlinked from one another. Head, tail and count are reset afterwards.
                var temp = _FirstNode;
                while (temp != null)
                {
                    temp.Data = default(T);
                    temp = temp.Next;
                    _FirstNode = null;
                    _FirstNode = temp;
                }
                _FirstNode = null;
                _LastNode = null;
                _Count = 0;
            }
        }

        /// <summary>
        /// Reads the count without taking the lock.
        /// </summary>
        public Int32 LinkCount()
        {
            return _Count;
        }

        public DataGridLinkedNode<T> GetFirst()
        {
            return _FirstNode;
        }

        public DataGridLinkedNode<T> GetLast()
        {
            return _LastNode;
        }

        /// <summary>
        /// 指定位置的节点
        /// </summary>
        /// <param name="b"></param>
        /// <param name="d"></param>
        /// <returns></returns>
        public List<DataGridLinkedNode<T>> GetRange(int b,int d)
        {
            var dataNode = GetByIndex(b);
            if(dataNode == null)
            {
                return null;
            }
            List<DataGridLinkedNode<T>> tempNodes = new List<DataGridLinkedNode<T>>();
            // The range is inclusive at both ends and is walked through Next pointers from the
            // start node. An empty list is returned when d is less than b.
            for (int i = b; i <= d; i++)
            {
                if (dataNode == null)
                {
                    return tempNodes;
                }
                tempNodes.Add(dataNode);
                dataNode = dataNode.Next;
            }
            return tempNodes;
        }

        public DataGridLinkedNode<T> GetByIndex(int b)
        {
            lock (writeSynObject)
            {
                // The cache is rebuilt only when dirty. For example, after an InsertLink on a
                // 3-node list, positions 0 to 3 are all remapped.
                if (bRefreshing)
                {
                    linkNodesDic.Clear();
                    var temp = _FirstNode;
                    for (int i = 0; i < _Count; i++)
                    {
                        linkNodesDic[i] = temp;
                        temp = temp.Next;
                    }
                    bRefreshing = false;
                }
            }
            DataGridLinkedNode<T> node = null;
            // The lookup runs outside the lock. A position outside 0..count-1 is absent from the
            // cache and yields null.
            if(linkNodesDic.ContainsKey(b))
            {
                node = linkNodesDic[b];
            }
            return node;
        }


        public void DeleteLink(DataGridLinkedNode<T> node)
        {
            lock (writeSynObject)
            {
                bRefreshing = true;
                if (node != null)
                {
                    // Removing the head moves _FirstNode to the next node. In every other case the
                    // previous node skips over the removed one.
                    if (node.Previous == null || node == _FirstNode)
                    {
                        _FirstNode = node.Next;
                    }
                    else
                    {
                        node.Previous.Next = node.Next;
                    }
                    // Removing the tail moves _LastNode back one node. In every other case the
                    // next node's back pointer skips over the removed one.
                    if (node.Next == null || node == _LastNode)
                    {
                        _LastNode = node.Previous;
                    }
                    else
                    {
                        node.Next.Previous = node.Previous;
                    }
                    node = null;
                    // The removed node's own Next and Previous are left as they were.
                    _Count--;
                }
            }
        }

        public void RemoveLink(int b)
        {
            // Resolves the position through the cache and deletes it. An out-of-range position
            // does nothing.
            var tempNode = GetByIndex(b);
            if(tempNode != null)
            {
                DeleteLink(tempNode);
            }
        }
    }
}
