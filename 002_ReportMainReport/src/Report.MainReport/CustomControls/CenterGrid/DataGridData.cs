/*
 * Two plain holders used by the grid index. DataGridIndexData pairs a DBKey with an Int64 row id.
 * DataGridDicData ties one dictionary entry to its linked-list node and its payload, so a removal
 * by id can unlink the node directly.
 */
using Microsoft.Win32;
using Pro.Common;
using Report.Model.Common;
using Report.Model.Config;
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Data.Common;

namespace Report.MainReport.CustomControls.CenterGrid
{
    public class DataGridDicData
    {
        public object Data;
        public DataGridLinkedNode<DataGridLinkNode> Node;
        public DBKey Key;

        /// <summary>
        /// The node is taken by ref, but only the reference is stored, so a later change to the
        /// caller's variable does not reach Node.
        /// </summary>
        public DataGridDicData(DBKey aKey, ref DataGridLinkedNode<DataGridLinkNode> aNode, object aData)
        {
            Node = aNode;
            Data = aData;
            Key = aKey;
        }
    }

    public class DataGridIndexData
    {
        public DBKey Key;
        public Int64 Index;

        public DataGridIndexData(DBKey aKey, Int64 aIndex)
        {
            Index = aIndex;
            Key = aKey;
        }

    }
}
