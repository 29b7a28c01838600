/*
 * Writes the editor rows of one account database to a CSV file, one section per entity kind.
 * Export first loads plan and group names by UUID, so rows under a plan or group can show those
 * names. For each kind it then selects the rows not marked deleted, optionally limited to the
 * given UUIDs, and writes a header plus one line per row. Each subclass only picks which kinds to
 * pass. Progress is reported and cancellation checked once per kind, and any exception is logged
 * and turned into a false result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Pro.Common.LogCenter;

namespace Editor.BLL.ImportExport.Export
{
    /// <summary>导出目标：文件（完成后由 ExportCommand 打开）。</summary>
    public class ExportSelectModel
    {
        public string FilePath { get; set; }
    }

    /// <summary>
    /// 把账户数据库的行写为 CSV（UTF-8 带 BOM，按 RFC 4180 加引号）：选中的 UUID，未给出时写全部
    /// 行；本地已删除的行不写。计划或单元下级的行以它们的名称开头。
    /// 一个文件中有多类时，每类以一行 "[kind]" 和自己的表头开始。
    /// </summary>
    public class ExportCsv
    {
        /// <summary>
        /// Header text for known property names; any other property uses its own name as the
        /// header.
        /// </summary>
        private static readonly Dictionary<string, string> Labels = new Dictionary<string, string>
        {
            { "Name", "名称" }, { "Word", "关键词" }, { "Price", "出价" }, { "Budget", "预算" }, { "MatchType", "匹配方式" }, { "VisitUrl", "访问URL" },
            { "MobileVisitUrl", "移动访问URL" }, { "ShowUrl", "显示URL" }, { "MobileShowUrl", "移动显示URL" }, { "Title", "标题" }, { "Desc1", "描述1" },
            { "Desc2", "描述2" }, { "Desc", "子链文字" }, { "DescUrl", "子链URL" }, { "Num", "号码" }, { "Negative", "否定关键词" }, { "ExactNegative", "精确否定关键词" },
            { "Regions", "推广地域" }, { "Schedule", "推广时段" }, { "StartDate", "开始日期" }, { "EndDate", "结束日期" }, { "Pause", "状态" }, { "Links", "链接" },
        };
        /// <summary>
        /// These properties are never written as columns. PlanUUID and GroupUUID appear instead as
        /// the leading plan-name and unit-name columns.
        /// </summary>
        private static readonly HashSet<string> Hidden = new HashSet<string> { "PlanUUID", "GroupUUID", "PlanID", "GroupID", "RegionsBak", "ImageIDs", "Tab", "Tag" };

        private readonly TaskCommand _Task;
        private readonly DBKey _Key;
        /// <summary>
        /// Row UUIDs to export; null or empty means every non-deleted row. The same list filters
        /// every kind passed to Export.
        /// </summary>
        private readonly List<long> _Uuids;
        private readonly ExportSelectModel _Data;

        public ExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData)
        {
            _Task = aTask;
            _Key = aKey;
            _Uuids = aUuids;
            _Data = aData;
        }

        /// <summary>把各类写入 ExportSelectModel.FilePath；失败（记日志）或任务被取消时返回 false。</summary>
        protected bool Export(params Type[] aKinds)
        {
            try
            {
                // The connection stays closed here, and each Select opens and closes it through
                // TableDal.Use.
                var conn = DalFactory.DBManager.DBConn.GetConn(_Key);
                // Only UUID and Name are read. ToDictionary throws on a repeated UUID, which ends
                // the export through the catch below.
                var plans = DalFactory.EditorDB.Plan.Select<MPlan>(conn, null, Columns("Name")).ToDictionary(p => p.UUID, p => p.Name);
                var groups = DalFactory.EditorDB.Group.Select<MGroup>(conn, null, Columns("Name")).ToDictionary(g => g.UUID, g => g.Name);
                // Opening the writer truncates any existing file, so a failed or cancelled export
                // leaves only the kinds written so far. The true argument makes the encoding write
                // the UTF-8 byte order mark.
                using (var w = new StreamWriter(_Data.FilePath, false, new UTF8Encoding(true)))
                {
                    for (int n = 0; n < aKinds.Length; n++)
                    {
                        // Cancellation is checked before each kind, not between rows.
                        if (_Task != null && _Task.IsCancel) return false;
                        Type t = aKinds[n];
                        TableDal dal = DalFactory.EditorDB.For(t);
                        // OperateStatus <> Delete is compared as a number. Under SQL rules, rows
                        // whose OperateStatus is NULL are excluded as well.
                        var wheres = new List<SqlWhere> { dal.GetWhereNotEqual(ESqlConnectionSign.AND, "OperateStatus", EOperateStatus.Delete) };
                        if (_Uuids != null && _Uuids.Count > 0) wheres.Add(dal.GetWhereContain(ESqlConnectionSign.AND, "UUID", _Uuids));
                        // Select<T> is generic, so it is closed over the kind at run time. It is
                        // invoked with no column list, which reads all columns, and ordered by
                        // UUID.
                        var rows = ((IEnumerable)typeof(TableDal).GetMethod("Select").MakeGenericMethod(t).Invoke(dal, new object[] { conn, wheres, null, "`UUID`" })).Cast<object>().ToList();
                        // Keeps properties declared on a JW_ entity class other than JW_Base that
                        // are not in Hidden, plus Pause wherever it is declared. Properties from
                        // other base or derived classes are not written.
                        var props = TableDal.Props(t).Values.Where(p => (p.DeclaringType.Name.StartsWith("JW_") && p.DeclaringType != typeof(JW_Base) && !Hidden.Contains(p.Name)) || p.Name == "Pause").ToList();
                        var parents = new List<string>();
                        if (TableDal.Props(t).ContainsKey("PlanUUID")) parents.Add("PlanUUID");
                        if (TableDal.Props(t).ContainsKey("GroupUUID")) parents.Add("GroupUUID");
                        // Only a multi-kind file gets section markers; a table named JW_Keyword
                        // gives the line "[Keyword]".
                        if (aKinds.Length > 1) w.WriteLine("[" + dal.TableName.Replace("JW_", "") + "]");
                        Line(w, parents.Select(p => p == "PlanUUID" ? "计划名称" : "单元名称").Concat(props.Select(p => Labels.ContainsKey(p.Name) ? Labels[p.Name] : p.Name)));
                        foreach (object row in rows)
                        {
                            var cells = parents.Select(p =>
                            {
                                // The parent UUID is unboxed as long. A UUID with no known plan or
                                // unit name gives an empty cell.
                                long id = (long)TableDal.Props(t)[p].GetValue(row);
                                string name;
                                return (p == "PlanUUID" ? plans : groups).TryGetValue(id, out name) ? name : "";
                            }).ToList();
                            cells.AddRange(props.Select(p => Text(p.GetValue(row))));
                            Line(w, cells);
                        }
                        // Reports kinds completed out of the total, for example 2 of 13 after the
                        // second kind of an account export.
                        if (_Task != null) _Task.ReportValue(n + 1, aKinds.Length, dal.TableName);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Print.Error("ExportCsv " + (_Data == null ? "" : _Data.FilePath), ex);
                return false;
            }
        }

        private static SqlColumn[] Columns(string aName)
        {
            return new[] { new SqlColumn { ColumnName = aName } };
        }

        private static string Text(object v)
        {
            if (v == null) return "";
            // Enums use the text from GetAttachBinderData when it returns one, and the member name
            // otherwise.
            if (v is Enum) return ((Enum)v).GetAttachBinderData() ?? v.ToString();
            // DateTime.MinValue means no date and writes an empty cell; other dates are written as
            // year-month-day, dropping the time.
            if (v is DateTime) return (DateTime)v == DateTime.MinValue ? "" : ((DateTime)v).ToString("yyyy-MM-dd");
            // Invariant culture keeps a number like 1.5 written with a point under any system
            // locale.
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private static void Line(TextWriter aWriter, IEnumerable<string> aCells)
        {
            // Cells containing a comma, quote or line break are wrapped in quotes with inner
            // quotes doubled: He said "hi", ok becomes "He said ""hi"", ok".
            aWriter.WriteLine(string.Join(",", aCells.Select(c => c.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + c.Replace("\"", "\"\"") + "\"" : c)));
        }
    }

    /// <summary>整个账户：所有类型，每类一节。</summary>
    public class AccountExport : ExportCsv
    {
        public AccountExport(TaskCommand aTask, DBKey aKey, ExportSelectModel aData) : base(aTask, aKey, null, aData)
        {
        }

        public bool ToAccountExport()
        {
            // Thirteen kinds are written in this order, each with a section marker, and no UUID
            // filter is applied. The Account, Image and Tabs tables are not exported.
            return Export(typeof(MPlan), typeof(MGroup), typeof(MKeyword), typeof(MIdea), typeof(MSublink), typeof(MPhone), typeof(MWindows), typeof(MGuides),
                typeof(MLinks), typeof(MLists), typeof(MShortGuides), typeof(MPCShortSublinks), typeof(MMobileShortSublinks));
        }
    }

    /// <summary>
    /// Each class from here on exports a single kind limited to the given UUIDs, so its file has no
    /// section marker line.
    /// </summary>
    public class PlanExportCsv : ExportCsv
    {
        public PlanExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToPlanExport()
        {
            return Export(typeof(MPlan));
        }
    }

    public class GroupExportCsv : ExportCsv
    {
        public GroupExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToGroupExport()
        {
            return Export(typeof(MGroup));
        }
    }

    public class KeywordExportCsv : ExportCsv
    {
        public KeywordExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToKeywordExport()
        {
            return Export(typeof(MKeyword));
        }
    }

    public class IdeaExportCsv : ExportCsv
    {
        public IdeaExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToIdeaExport()
        {
            return Export(typeof(MIdea));
        }
    }

    public class PhoneExportCsv : ExportCsv
    {
        public PhoneExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToPhoneExport()
        {
            return Export(typeof(MPhone));
        }
    }

    public class SublinkExportCsv : ExportCsv
    {
        public SublinkExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToSublinkExport()
        {
            return Export(typeof(MSublink));
        }
    }

    public class WindowsExportCsv : ExportCsv
    {
        public WindowsExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToWindowsExport()
        {
            return Export(typeof(MWindows));
        }
    }

    public class GuidesExportCsv : ExportCsv
    {
        public GuidesExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToGuidesExport()
        {
            return Export(typeof(MGuides));
        }
    }

    public class LinksExportCsv : ExportCsv
    {
        public LinksExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToLinksExport()
        {
            return Export(typeof(MLinks));
        }
    }

    public class ListsExportCsv : ExportCsv
    {
        public ListsExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToListsExport()
        {
            return Export(typeof(MLists));
        }
    }

    public class PCShortSublinksExportCsv : ExportCsv
    {
        public PCShortSublinksExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToPCShortSublinksExport()
        {
            return Export(typeof(MPCShortSublinks));
        }
    }

    public class MobileShortSublinksExportCsv : ExportCsv
    {
        public MobileShortSublinksExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToMobileShortSublinksExport()
        {
            return Export(typeof(MMobileShortSublinks));
        }
    }

    public class ShortGuidesExportCsv : ExportCsv
    {
        public ShortGuidesExportCsv(TaskCommand aTask, DBKey aKey, List<long> aUuids, ExportSelectModel aData) : base(aTask, aKey, aUuids, aData)
        {
        }

        public bool ToShortGuidesExport()
        {
            return Export(typeof(MShortGuides));
        }
    }
}
