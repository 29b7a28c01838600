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
    /// What every editor entity class (BPlan, BGroup, BKeyword, ...) offers on its JW_* table: reads by UUID and by
    /// conditions, new-row defaults, duplicate marks, the backup of the last uploaded values, and local edits that
    /// mark the row for the next upload (and their restore from the backup).
    /// </summary>
    public class BTable<T> where T : JW_Base, new()
    {
        /// <summary>Columns that describe a row's state, not its content: never backed up or restored.</summary>
        private static readonly HashSet<string> StateColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "ID", "UUID", "PlanUUID", "GroupUUID", "PlanID", "GroupID", "OnlineStatus", "MobileOnlineStatus", "OperateStatus", "LocalStatus", "RepeatStatus", "ConflictsStatus", "Bak" };

        protected static TableDal Dal { get { return DalFactory.EditorDB.For(typeof(T)); } }

        protected static MySqlConnection Conn(DBKey aKey) { return DalFactory.DBManager.DBConn.GetConn(aKey); }

        /// <summary>Rows that match all the conditions (all rows for none); only the given columns when some are named.</summary>
        public static List<T> GetList(DBKey aKey, List<SqlWhere> aWheres, params SqlColumn[] aColumns)
        {
            return Dal.Select<T>(Conn(aKey), aWheres, aColumns, "`UUID`");
        }

        /// <summary>Rows with these UUIDs.</summary>
        public static List<T> GetList(DBKey aKey, List<long> aUuids, params SqlColumn[] aColumns)
        {
            if (aUuids == null || aUuids.Count == 0) return new List<T>();
            return GetList(aKey, new List<SqlWhere> { Dal.GetWhereContain(ESqlConnectionSign.AND, "UUID", aUuids) }, aColumns);
        }

        /// <summary>The row with this UUID, or null.</summary>
        public static T GetByIndex(DBKey aKey, long aUuid, params SqlColumn[] aColumns)
        {
            return GetList(aKey, new List<long> { aUuid }, aColumns).FirstOrDefault();
        }

        /// <summary>Defaults of a row made locally: a new UUID, no platform id, running, marked as added.</summary>
        public static void SetAddDefault(DBKey aKey, T aModel)
        {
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
        /// Marks the row Repeat when one of its numbered texts (Title1..n, Text1..n, ...; the texts of a Links JSON list)
        /// is used twice, else NoRepeat. Empty texts do not count; case and outer blanks are ignored.
        /// </summary>
        public static void UpdateRepeat(T aModel)
        {
            var families = new Dictionary<string, HashSet<string>>();
            bool repeat = false;
            foreach (var p in TableDal.Props(aModel.GetType()).Values.Where(p => p.PropertyType == typeof(string)))
            {
                var m = Regex.Match(p.Name, @"^(Title|Text|Description|ClickTitle|Url)(\d+)$");
                List<string> texts;
                if (m.Success) texts = new List<string> { (string)p.GetValue(aModel) };
                else if (p.Name == "Links") texts = (MyJson.Deserialize<List<Dictionary<string, string>>>((string)p.GetValue(aModel)) ?? new List<Dictionary<string, string>>())
                        .Select(d => d != null && d.ContainsKey("text") ? d["text"] : null).ToList();
                else continue;
                // Text11..Text14 belong to heading 1, Text21.. to heading 2: a family per heading when the number has two digits.
                string family = m.Success ? m.Groups[1].Value + (m.Groups[2].Value.Length > 1 ? m.Groups[2].Value.Substring(0, m.Groups[2].Value.Length - 1) : "") : "Links";
                if (m.Success && m.Groups[1].Value == "Url") continue;
                HashSet<string> seen;
                if (!families.TryGetValue(family, out seen)) families[family] = seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string t in texts.Where(t => !string.IsNullOrWhiteSpace(t)))
                    if (!seen.Add(t.Trim())) repeat = true;
            }
            aModel.RepeatStatus = repeat ? ERepeatStatus.Repeat : ERepeatStatus.NoRepeat;
        }

        /// <summary>Keeps the row's content values (not its ids and states) in Bak: the values restore goes back to.</summary>
        public static void UpdateBak(T aModel)
        {
            var content = ContentProps(aModel.GetType()).ToDictionary(p => p.Name, p => p.GetValue(aModel));
            aModel.Bak = MyJson.SerializeObject(content);
        }

        /// <summary>Sets the content back to the values kept in Bak; false when there is no backup.</summary>
        public static bool RestoreBak(T aModel)
        {
            var saved = MyJson.Deserialize<T>(aModel.Bak);
            if (saved == null) return false;
            foreach (var p in ContentProps(aModel.GetType())) p.SetValue(aModel, p.GetValue(saved));
            return true;
        }

        /// <summary>Stores new rows (made with SetAddDefault) in the account database.</summary>
        public static int Add(DBKey aKey, IEnumerable<T> aRows)
        {
            return Dal.Insert(Conn(aKey), aRows.Cast<object>());
        }

        /// <summary>
        /// A local edit: sets one content column on the rows and marks them for upload (Update; rows still to be added
        /// stay Add). Duplicate marks are recomputed. Answers the number of rows changed.
        /// </summary>
        public static int Edit(DBKey aKey, List<long> aUuids, string aColumn, object aValue)
        {
            PropertyInfo p;
            if (!TableDal.Props(typeof(T)).TryGetValue(aColumn ?? "", out p) || StateColumns.Contains(aColumn))
                throw new ArgumentException("not an editable column of " + Dal.TableName + ": " + aColumn);
            var conn = Conn(aKey);
            var rows = GetList(aKey, aUuids);
            foreach (T row in rows)
            {
                p.SetValue(row, TableDal.FromDb(SqlBuilder.ToDb(aValue), p.PropertyType));
                if (row.OperateStatus == EOperateStatus.None) row.OperateStatus = EOperateStatus.Update;
                UpdateRepeat(row);
            }
            return Dal.Update(conn, rows.Cast<object>(), new[] { p.Name, "OperateStatus", "RepeatStatus" });
        }

        /// <summary>
        /// Undoes the local edits of the rows: content back from Bak, no local change or error left. Rows that were
        /// only added locally have nothing to go back to and are left as they are. Answers the rows restored.
        /// </summary>
        public static int Restore(DBKey aKey, List<long> aUuids)
        {
            var rows = GetList(aKey, aUuids).Where(r => r.OperateStatus != EOperateStatus.Add && RestoreBak(r)).ToList();
            foreach (T row in rows)
            {
                row.OperateStatus = EOperateStatus.None;
                row.LocalStatus = null;
                UpdateRepeat(row);
            }
            return Dal.Update(Conn(aKey), rows.Cast<object>());
        }

        /// <summary>A local delete: rows never uploaded go at once, the others are marked Delete for the next upload.</summary>
        public static int Delete(DBKey aKey, List<long> aUuids)
        {
            if (aUuids == null || aUuids.Count == 0) return 0;
            var conn = Conn(aKey);
            var ids = new List<SqlWhere> { Dal.GetWhereContain(ESqlConnectionSign.AND, "UUID", aUuids) };
            int n = Dal.Delete(conn, new List<SqlWhere>(ids) { Dal.GetWhereEqual(ESqlConnectionSign.AND, "OperateStatus", EOperateStatus.Add) });
            return n + Dal.SetValue(conn, "OperateStatus", EOperateStatus.Delete, ids);
        }

        private static IEnumerable<PropertyInfo> ContentProps(Type aType)
        {
            return TableDal.Props(aType).Values.Where(p => !StateColumns.Contains(p.Name) && p.DeclaringType.Name.StartsWith("JW_"));
        }
    }
}
