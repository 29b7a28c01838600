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
    /// Reads and writes one table of an account's local report database as TModel rows; the virtual grids page
    /// through it by the `id` column. Each table's class names its table and how a row is shown in its grid.
    /// </summary>
    public abstract class ReportDB<TSelf, TModel> where TSelf : ReportDB<TSelf, TModel>, new() where TModel : new()
    {
        private static readonly TSelf Self = new TSelf();

        /// <summary>The table, as BLLFactory describes it.</summary>
        protected abstract ReportTable Table { get; }

        /// <summary>The grid row of a model for the filter the grid shows (the model itself by default).</summary>
        protected virtual object ToView(TModel aModel, BaseReportFileFilter aFilter)
        {
            return aModel;
        }

        private static DbConnection Conn(DBKey aKey)
        {
            return BLLFactory.DBManager.DbCon.GetConn(aKey);
        }

        /// <summary>The rows matching the wheres, sorted, at most aTop; only the given columns are read (all for none).</summary>
        public static List<TModel> GetList(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts = null, int? aTop = null, params SqlColumn[] aColumns)
        {
            return Self.Table.ReadList<TModel>(Self.Table.Select(Conn(aKey), aWheres, aSorts, aTop, aColumns, null));
        }

        /// <summary>Runs the command and hands its reader to aRead; the reader and its connection are closed after.</summary>
        public static void GetDataReader(DbCommand aCommand, Action<DbDataReader> aRead)
        {
            using (var reader = aCommand.ExecuteReader())
                aRead(reader);
        }

        /// <summary>Copies the reader's current row onto the model.</summary>
        public static void ReaderToModel(DbDataReader aReader, TModel aModel)
        {
            Self.Table.ReaderToModel(aReader, aModel);
        }

        /// <summary>The grid's index query: the index column (id) of the rows matching the wheres, in the sorts' order（汇总时每个对象一行）.</summary>
        public static DbCommand GridSelectIndexCommand(DBKey aKey, BaseReportFileFilter aFilter, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            Self.Table.GridWheres = aWheres;
            return Self.Table.Select(Conn(aKey), aWheres, aSorts, null, new[] { aIndexColumn }, null, ReportTable.IsSum(aFilter));
        }

        /// <summary>
        /// One page of the grid: the grid rows of these ids, in the ids' order. The whole row is read, since the rows show
        /// more fields than the configured show columns name.
        /// </summary>
        public static List<object> GridLoadData(DBKey aKey, List<long> aIds, BaseReportFileFilter aFilter, SqlColumn[] aColumns)
        {
            if (aIds == null || aIds.Count == 0) return new List<object>();
            bool sum = ReportTable.IsSum(aFilter);
            return Self.Table.ReadList<TModel>(Self.Table.Select(Conn(aKey), sum ? Self.Table.GridWheres : null, null, null, null, aIds, sum))
                .Select(m => Self.ToView(m, aFilter)).ToList();
        }

        /// <summary>Inserts the rows; the number inserted.</summary>
        public static int Insert(DBKey aKey, List<TModel> aRows)
        {
            return Self.Table.Insert(Conn(aKey), aRows);
        }

        /// <summary>Sets the named columns from each row on the rows matching the wheres (all rows for none); the number changed.</summary>
        public static int Update(DBKey aKey, List<SqlWhere> aWheres, List<TModel> aRows, string[] aColumns)
        {
            return Self.Table.Update(Conn(aKey), aWheres, aRows, aColumns);
        }

        /// <summary>Deletes the rows matching the wheres; the number deleted.</summary>
        public static int Delete(DBKey aKey, List<SqlWhere> aWheres)
        {
            return Self.Table.Delete(Conn(aKey), aWheres);
        }

        /// <summary>"start~end" for a range, the row's date for a single-day report.</summary>
        protected static string DateRange(DateTime aRowDate, BaseReportFileFilter aFilter)
        {
            return aFilter == null || aFilter.IsSingleDay ? aRowDate.ToShortDateString()
                : aFilter.StartDate.ToShortDateString() + "~" + aFilter.EndDate.ToShortDateString();
        }
    }
}
