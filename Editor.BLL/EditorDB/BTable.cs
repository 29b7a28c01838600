/*
 * Generic operations shared by the per-table business classes, working on rows of T through the
 * DAL that DalFactory picks for T. Reflection over the properties that TableDal.Props reports
 * drives duplicate detection over numbered text columns, backup of content into Bak JSON, and
 * restore from it, with StateColumns separating content from row state. A local edit moves
 * OperateStatus from None to Update and Restore sets it back to None. Delete either removes
 * never-uploaded rows or marks the rest Delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using MySqlConnector;
using Pro.Common;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 每个编辑器实体类（BPlan、BGroup、BKeyword……）在其 JW_* 表上提供的操作：按 UUID 和按
    /// 条件读取、新行默认值、重复标记、最近一次上传值的备份，以及本地修改（修改会
    /// 把行标记为待下次上传，也可从备份还原）。
    /// </summary>
    public class BTable<T> where T : JW_Base, new()
    {
        /// <summary>描述行状态而非内容的列：从不备份或还原。</summary>
        private static readonly HashSet<string> StateColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "ID", "UUID", "PlanUUID", "GroupUUID", "PlanID", "GroupID", "OnlineStatus", "MobileOnlineStatus", "OperateStatus", "LocalStatus", "RepeatStatus", "ConflictsStatus", "Bak" };

        /// <summary>
        /// The DAL is looked up for T on each access.
        /// </summary>
        protected static TableDal Dal { get { return DalFactory.EditorDB.For(typeof(T)); } }

        protected static MySqlConnection Conn(DBKey aKey)
        {
            return DalFactory.DBManager.DBConn.GetConn(aKey);
        }

        /// <summary>满足全部条件的行（无条件时为所有行）；指定了列时只读这些列。</summary>
        public static List<T> GetList(DBKey aKey, List<SqlWhere> aWheres, params SqlColumn[] aColumns)
        {
            // Rows always come back ordered by UUID.
            return Dal.Select<T>(Conn(aKey), aWheres, aColumns, "`UUID`");
        }

        /// <summary>UUID 为这些值的行。</summary>
        public static List<T> GetList(DBKey aKey, List<long> aUuids, params SqlColumn[] aColumns)
        {
            // A null or empty list returns at once without a query.
            if (aUuids == null || aUuids.Count == 0) return new List<T>();
            return GetList(aKey, new List<SqlWhere> { Dal.GetWhereContain(ESqlConnectionSign.AND, "UUID", aUuids) }, aColumns);
        }

        /// <summary>该 UUID 的行，或 null。</summary>
        public static T GetByIndex(DBKey aKey, long aUuid, params SqlColumn[] aColumns)
        {
            return GetList(aKey, new List<long> { aUuid }, aColumns).FirstOrDefault();
        }

        /// <summary>本地新建行的默认值：新 UUID、无平台 id、启用、标记为新增。</summary>
        public static void SetAddDefault(DBKey aKey, T aModel)
        {
            // ID 0 is how other code here, such as the keyword repeat marking, tells a row that
            // has never been uploaded.
            aModel.UUID = GuidFactory.GetGuid(aKey);
            aModel.ID = 0;
            aModel.Pause = EPause.Unpause;
            aModel.OnlineStatus = EOnlineStatus.NotOnline;
            aModel.OperateStatus = EOperateStatus.Add;
            aModel.LocalStatus = null;
            aModel.RepeatStatus = ERepeatStatus.NoRepeat;
            aModel.ConflictsStatus = EConflictsStatus.NoConflict;
        }

        /// <summary>
        /// 行的某组编号文字（Title1..n、Text1..n……；Links JSON 列表中的文字）有重复时标记为 Repeat，
        /// 否则为 NoRepeat。空文字不算；忽略大小写和首尾空白。
        /// </summary>
        public static void UpdateRepeat(T aModel)
        {
            var families = new Dictionary<string, HashSet<string>>();
            bool repeat = false;
            // Only string properties can hold the compared texts.
            foreach (var p in TableDal.Props(aModel.GetType()).Values.Where(p => p.PropertyType == typeof(string)))
            {
                // Matches names such as Title1, Text12, Description3, ClickTitle2 or Url4.
                var m = Regex.Match(p.Name, @"^(Title|Text|Description|ClickTitle|Url)(\d+)$");
                List<string> texts;
                if (m.Success) texts = new List<string> { (string)p.GetValue(aModel) };
                else if (p.Name == "Links") texts = (MyJson.Deserialize<List<Dictionary<string, string>>>((string)p.GetValue(aModel)) ?? new List<Dictionary<string, string>>())
                        .Select(d => d != null && d.ContainsKey("text") ? d["text"] : null).ToList();
                else continue;
                // Text11..Text14 属于标题 1，Text21.. 属于标题 2：编号为两位数时每个标题各成一组。
                string family = m.Success ? m.Groups[1].Value + (m.Groups[2].Value.Length > 1 ? m.Groups[2].Value.Substring(0, m.Groups[2].Value.Length - 1) : "") : "Links";
                // Url columns match the pattern only so they can be skipped here, which means
                // links may repeat.
                if (m.Success && m.Groups[1].Value == "Url") continue;
                HashSet<string> seen;
                // Families group names: Title1 and Title2 form "Title", Text11 and Text12 form
                // "Text1", and Text21 forms "Text2". Title1 "Apple" and Title2 " apple" collide,
                // but Text11 "a" and Text21 "a" do not.
                if (!families.TryGetValue(family, out seen)) families[family] = seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string t in texts.Where(t => !string.IsNullOrWhiteSpace(t)))
                    if (!seen.Add(t.Trim())) repeat = true;
            }
            // One repeat anywhere in the row marks the whole row.
            aModel.RepeatStatus = repeat ? ERepeatStatus.Repeat : ERepeatStatus.NoRepeat;
        }

        /// <summary>把行的内容值（不含 id 和状态）存入 Bak：还原时回到这些值。</summary>
        public static void UpdateBak(T aModel)
        {
            // Stores a name-to-value map of content properties only.
            var content = ContentProps(aModel.GetType()).ToDictionary(p => p.Name, p => p.GetValue(aModel));
            aModel.Bak = MyJson.SerializeObject(content);
        }

        /// <summary>把内容恢复为 Bak 中保存的值；没有备份时返回 false。</summary>
        public static bool RestoreBak(T aModel)
        {
            // The backup is read as a T and only content properties are copied, so the row's ids
            // and statuses stay as they are.
            var saved = MyJson.Deserialize<T>(aModel.Bak);
            if (saved == null) return false;
            foreach (var p in ContentProps(aModel.GetType())) p.SetValue(aModel, p.GetValue(saved));
            return true;
        }

        /// <summary>把新行（用 SetAddDefault 生成）存入账户数据库。</summary>
        public static int Add(DBKey aKey, IEnumerable<T> aRows)
        {
            return Dal.Insert(Conn(aKey), aRows.Cast<object>());
        }

        /// <summary>
        /// 本地修改：给这些行设置一个内容列并标记为待上传（Update；尚待新增的行
        /// 仍为 Add）。重新计算重复标记。返回修改的行数。
        /// </summary>
        public static int Edit(DBKey aKey, List<long> aUuids, string aColumn, object aValue)
        {
            PropertyInfo p;
            // An unknown column or a state column throws before anything is read, so ids and
            // statuses cannot be changed this way.
            if (!TableDal.Props(typeof(T)).TryGetValue(aColumn ?? "", out p) || StateColumns.Contains(aColumn))
                throw new ArgumentException("not an editable column of " + Dal.TableName + ": " + aColumn);
            var conn = Conn(aKey);
            var rows = GetList(aKey, aUuids);
            foreach (T row in rows)
            {
                // The round trip through the database form coerces aValue to the property type in
                // the same way a loaded value is.
                p.SetValue(row, TableDal.FromDb(SqlBuilder.ToDb(aValue), p.PropertyType));
                // Only None becomes Update. Add stays Add so the row is still inserted on upload,
                // and Delete stays Delete.
                if (row.OperateStatus == EOperateStatus.None) row.OperateStatus = EOperateStatus.Update;
                UpdateRepeat(row);
            }
            // Only the edited column and the two status columns are written.
            return Dal.Update(conn, rows.Cast<object>(), new[] { p.Name, "OperateStatus", "RepeatStatus" });
        }

        /// <summary>
        /// 撤销这些行的本地修改：内容从 Bak 恢复，不再留有本地修改或错误。只在本地
        /// 新增的行没有可回退的值，保持不变。返回还原的行数。
        /// </summary>
        public static int Restore(DBKey aKey, List<long> aUuids)
        {
            // The && puts the Add check first, so Add rows never reach RestoreBak and are not
            // changed. Rows without a readable Bak drop out too.
            var rows = GetList(aKey, aUuids).Where(r => r.OperateStatus != EOperateStatus.Add && RestoreBak(r)).ToList();
            foreach (T row in rows)
            {
                row.OperateStatus = EOperateStatus.None;
                row.LocalStatus = null;
                UpdateRepeat(row);
            }
            return Dal.Update(Conn(aKey), rows.Cast<object>());
        }

        /// <summary>本地删除：从未上传的行直接删除，其余标记为 Delete，待下次上传。</summary>
        public static int Delete(DBKey aKey, List<long> aUuids)
        {
            if (aUuids == null || aUuids.Count == 0) return 0;
            var conn = Conn(aKey);
            var ids = new List<SqlWhere> { Dal.GetWhereContain(ESqlConnectionSign.AND, "UUID", aUuids) };
            // The added filter matches the requested UUIDs that are also in Add state.
            var added = new List<SqlWhere>(ids) { Dal.GetWhereEqual(ESqlConnectionSign.AND, "OperateStatus", EOperateStatus.Add) };
            // 从未上传的计划、单元：其下从未上传的各类行一并删除
            string parent = Dal == DalFactory.EditorDB.Plan ? "PlanUUID" : Dal == DalFactory.EditorDB.Group ? "GroupUUID" : null;
            if (parent != null)
            {
                // Only never-uploaded plans or groups count as parents here. Every table that has
                // the parent column loses its Add rows under them, and rows in other states are
                // left.
                var gone = GetList(aKey, added).Select(r => r.UUID).ToList();
                foreach (TableDal t in DalFactory.EditorDB.All.Where(t => gone.Count > 0 && t.Columns(conn).Contains(parent)))
                    t.Delete(conn, new List<SqlWhere> { t.GetWhereContain(ESqlConnectionSign.AND, parent, gone), t.GetWhereEqual(ESqlConnectionSign.AND, "OperateStatus", EOperateStatus.Add) });
            }
            // Add rows are deleted first, so the SetValue below only finds uploaded rows to mark.
            // With one Add row and two uploaded rows, the result is 1 plus the count SetValue
            // reports.
            int n = Dal.Delete(conn, added);
            return n + Dal.SetValue(conn, "OperateStatus", EOperateStatus.Delete, ids);
        }

        private static IEnumerable<PropertyInfo> ContentProps(Type aType)
        {
            // Properties declared on any type whose name does not start with JW_ are left out of
            // backups and restores.
            return TableDal.Props(aType).Values.Where(p => !StateColumns.Contains(p.Name) && p.DeclaringType.Name.StartsWith("JW_"));
        }
    }
}
