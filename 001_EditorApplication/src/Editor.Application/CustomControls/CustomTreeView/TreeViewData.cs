/*
 * Builds a fresh node tree for one account from its plan and group tables, applying the optional
 * search entries of a TreeViewSearchTask. The status, pause and existence filters narrow only the
 * groups. The text filter and the remaining groups then decide which plans appear. The account
 * node is returned even when no plan survives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Application.MainWindow;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Pro.Common;

namespace Editor.Application.CustomControls.CustomTreeView
{
    /// <summary>从账户的数据库读取其树：账户节点、其计划及计划下的单元，按搜索要求过滤。本地已删除的行不显示。</summary>
    public static class TreeViewData
    {
        /// <summary>
        /// Projection target for reading only the GroupUUID column of the table named by an
        /// existence search.
        /// </summary>
        private class GroupRef
        {
            public long GroupUUID { get; set; }
        }

        public static TreeViewNode Load(TreeViewSearchTask aTask)
        {
            var key = aTask.Key;
            // The account node's Index is the account id parsed from the key; its name falls back
            // to the key text when no account is found.
            var root = new TreeViewNode { Index = MyConvert.ToLong(key.Key), ItemType = EDataType.Account, IsExpanded = true };
            var account = AccountManager.GetAccountByID(root.Index);
            root.Name = account != null ? account.AccName : key.Key;

            var plans = BPlan.GetList(key, (List<SqlWhere>)null).Where(p => p.OperateStatus != EOperateStatus.Delete).ToList();
            var groups = BGroup.GetList(key, (List<SqlWhere>)null).Where(g => g.OperateStatus != EOperateStatus.Delete).ToList();
            object v;
            // A missing or non-string Text entry counts as no text, and surrounding spaces are
            // ignored.
            string text = aTask.Search.TryGetValue(TreeViewSearchType.Text, out v) ? (v as string ?? "").Trim() : "";
            if (aTask.Search.TryGetValue(TreeViewSearchType.OnlineStatus, out v) && v is EOnlineStatus) groups = groups.Where(g => g.OnlineStatus == (EOnlineStatus)v).ToList();
            if (aTask.Search.TryGetValue(TreeViewSearchType.Pause, out v) && v is EPause) groups = groups.Where(g => g.Pause == (EPause)v).ToList();
            var exist = aTask.Search.TryGetValue(TreeViewSearchType.Exist, out v) ? v as TreeViewSearchExist : null;
            if (exist != null)
            {
                var dal = DalFactory.EditorDB.All.First(t => t.TableName == "JW_" + exist.Type);
                // The UUIDs of groups that have at least one row in the JW_ table of the searched
                // type.
                var with = new HashSet<long>(dal.Select<GroupRef>(DalFactory.DBManager.DBConn.GetConn(key), null, new[] { new SqlColumn { ColumnName = "GroupUUID" } }).Select(r => r.GroupUUID));
                bool wanted = exist.ExistStatus == (int)TreeViewSearchExist.ExistType.Exist;
                // With ExistType.Exist only groups in that set are kept; any other status keeps
                // only the groups not in it.
                groups = groups.Where(g => with.Contains(g.UUID) == wanted).ToList();
            }
            // Any search entry counts here, even a Text entry that trimmed to empty, in which case
            // plans without groups are hidden.
            bool filtered = aTask.Search.Count > 0;
            foreach (var p in plans)
            {
                bool planHit = text.Length > 0 && Has(p.Name, text);
                var pn = new TreeViewNode { Index = p.UUID, ID = p.ID, ItemType = EDataType.Plan, Name = p.Name, Pause = p.Pause, OnlineStatus = p.OnlineStatus, Parent = root };
                // A plan whose name matches keeps all of its remaining groups; otherwise only
                // groups whose own name contains the text are kept, compared case-insensitively.
                foreach (var g in groups.Where(x => x.PlanUUID == p.UUID && (text.Length == 0 || planHit || Has(x.Name, text))))
                    pn.Children.Add(new TreeViewNode { Index = g.UUID, ID = g.ID, ItemType = EDataType.Group, Name = g.Name, Pause = g.Pause, OnlineStatus = g.OnlineStatus, Parent = pn });
                // With only Text "shoe", a plan "Shoes" with no groups is still shown, while a
                // plan "Bags" appears only if a group such as "shoe bag" matched. If a Pause entry
                // is also present, "Shoes" needs at least one surviving group.
                if (!filtered || pn.Children.Count > 0 || (planHit && aTask.Search.Count == 1)) root.Children.Add(pn);
            }
            return root;
        }

        private static bool Has(string aName, string aText)
        {
            return aName != null && aName.IndexOf(aText, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
