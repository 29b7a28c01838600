using Report.Model.Common;
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// 链表节点
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DataGridLinkedNode<T>
    {
        /// <summary>
        /// Doubly linked node. The constructor leaves it unlinked, and the list sets Previous and
        /// Next.
        /// </summary>
        private T _Data;

        /// <summary>
        /// 节点对象
        /// </summary>
        public T Data
        {
            get { return _Data; }
            set { _Data = value; }
        }
        private DataGridLinkedNode<T> _Next;
        /// <summary>
        /// 下个节点
        /// </summary>
        public DataGridLinkedNode<T> Next
        {
            get { return _Next; }
            set { _Next = value; }
        }
        
        private DataGridLinkedNode<T> _Previous;
        /// <summary>
        /// 上个节点
        /// </summary>
        public DataGridLinkedNode<T> Previous
        {
            get { return _Previous; }
            set { _Previous = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        public DataGridLinkedNode(T data)
        {
            Data = data;
            Previous = null;
            Next = null;
        }
    }

    /// <summary>
    /// 节点类
    /// </summary>
    public class DataGridLinkNode
    {
        /// <summary>
        /// 字典tag
        /// </summary>
        public Int32 dicTag;
        /// <summary>
        /// 索引对象点
        /// </summary>
        public Int64 Index;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="index"></param>
        public DataGridLinkNode(Int64 index, Int32 tag = 0)
        {
            // Index is the key DataGridIndex uses in its dictionary.
            Index = index;
            // Tag is the count at tail append, or a negative number for front insertions.
            dicTag = tag;
        }
    }
}
