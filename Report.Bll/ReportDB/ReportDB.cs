/*
 * A generic base class that gives each report table class static methods to read, write and page
 * grid rows in an account's local database. Each call gets a connection for the DBKey and hands
 * the work to the ReportTable that the subclass supplies. Grid paging takes two steps.
 * GridSelectIndexCommand selects only the index column, in sort order, and stores the filter
 * conditions on the table. GridLoadData then fetches full rows for one page of ids and turns each
 * into a view row through ToView.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Report.Bll.BLLManager;
using Report.Model;
using Report.Model.Common;
using Report.Model.SQL.Model;

namespace Report.Bll.ReportDB
{
    /// <summary>
    /// 以 TModel 行读写账户本地报表数据库的一张表；虚拟表格按 `id` 列
    /// 分页读取。每张表的类指明其表名及行在表格中的显示方式。
    /// </summary>
    public abstract class ReportDB<TSelf, TModel> where TSelf : ReportDB<TSelf, TModel>, new() where TModel : new()
    {
        /// <summary>
        /// One instance exists per closed generic type. Static methods reach the subclass's Table
        /// and ToView override through it, because static members cannot be overridden.
        /// </summary>
        private static readonly TSelf Self = new TSelf();

        /// <summary>BLLFactory 中描述的表。</summary>
        protected abstract ReportTable Table { get; }

        /// <summary>按表格所示的筛选条件，模型对应的表格行（默认为模型本身）。</summary>
        protected virtual object ToView(TModel aModel, BaseReportFileFilter aFilter)
        {
            return aModel;
        }

        private static DbConnection Conn(DBKey aKey)
        {
            return BLLFactory.DBManager.DbCon.GetConn(aKey);
        }

        /// <summary>符合条件的行，已排序，最多 aTop 行；只读取指定的列（未指定时读取全部列）。</summary>
        public static List<TModel> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts = null, int? aTop = null, params SqlColumn[] aColumns)
        {
            return Self.Table.ReadList<TModel>(Self.Table.Select(Conn(aKey), aWheres, aSorts, aTop, aColumns, null));
        }

        /// <summary>执行命令并将其 reader 交给 aRead；之后关闭 reader 及其连接。</summary>
        public static void GetDataReader(DbCommand aCommand, Action<DbDataReader> aRead)
        {
            using (var reader = aCommand.ExecuteReader())
                aRead(reader);
        }

        /// <summary>将 reader 的当前行复制到模型上。</summary>
        public static void ReaderToModel(DbDataReader aReader, TModel aModel)
        {
            Self.Table.ReaderToModel(aReader, aModel);
        }

        /// <summary>表格的索引查询：符合条件的行的索引列（id），按排序条件的顺序（汇总时每个对象一行）。</summary>
        public static DbCommand GridSelectIndexCommand(DBKey aKey, BaseReportFileFilter aFilter, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            // The conditions are stored on the table so GridLoadData can apply them again for
            // summed grids. This call therefore has to come before any page is loaded.
            Self.Table.GridWheres = aWheres;
            return Self.Table.Select(Conn(aKey), aWheres, aSorts, null, new[] { aIndexColumn }, null, ReportTable.IsSum(aFilter));
        }

        /// <summary>
        /// 表格的一页：这些 id 的表格行，按 id 的顺序。读取整行，因为行所显示的字段
        /// 多于配置的显示列。
        /// </summary>
        public static List<object> GridLoadData(DBKey aKey, List<long> aIds, BaseReportFileFilter aFilter, SqlColumn[] aColumns)
        {
            // An empty or null id list returns an empty page without opening a query.
            if (aIds == null || aIds.Count == 0) return new List<object>();
            bool sum = ReportTable.IsSum(aFilter);
            // Summed grids send the conditions stored by GridSelectIndexCommand along with the
            // ids. Plain grids select by the ids alone.
            return Self.Table.ReadList<TModel>(Self.Table.Select(Conn(aKey), sum ? Self.Table.GridWheres : null, null, null, null, aIds, sum))
                .Select(m => Self.ToView(m, aFilter)).ToList();
        }

        /// <summary>插入各行；返回插入的行数。</summary>
        public static int Insert(DBKey aKey, List<TModel> aRows)
        {
            return Self.Table.Insert(Conn(aKey), aRows);
        }

        /// <summary>用每个行对象的值设置符合条件的行（无条件时为全部行）的指定列；返回修改的行数。</summary>
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, List<TModel> aRows, string[] aColumns)
        {
            return Self.Table.Update(Conn(aKey), aWheres, aRows, aColumns);
        }

        /// <summary>删除符合条件的行；返回删除的行数。</summary>
        public static int Delete(DBKey aKey, List<SqlWhere> aWheres)
        {
            return Self.Table.Delete(Conn(aKey), aWheres);
        }

        /// <summary>日期段时为 "start~end"，分日报表时为该行的日期。</summary>
        protected static string DateRange(DateTime aRowDate, BaseReportFileFilter aFilter)
        {
            // A null filter is treated as single-day, so the row's own date is shown. All dates
            // use the current culture's short date format.
            return aFilter == null || aFilter.IsSingleDay ? aRowDate.ToShortDateString()
                : aFilter.StartDate.ToShortDateString() + "~" + aFilter.EndDate.ToShortDateString();
        }
    }
}
