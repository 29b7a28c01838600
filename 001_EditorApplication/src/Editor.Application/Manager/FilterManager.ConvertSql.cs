/*
 * Turns stored filter settings into trees of SqlWhere condition nodes. getWhereSqlList looks up
 * the template search kind registered for a data type and hands the work to exactly one per-kind
 * builder. The Convert helpers fill a caller-supplied SqlWhere in place through a ref parameter:
 * they either set a single column, sign and value on it, or replace its Wheres with child nodes
 * that carry their own AND/OR connection signs. The number and text conversions treat 0 as a
 * separate case and add explicit equal-to-zero or not-equal-to-zero branches, and the number
 * conversion also compares against a fixed threshold of 10000000.0. getWhereSqlList and the IN
 * helpers catch and log exceptions, while the number and text helpers let them propagate to the
 * caller.
 */
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.CommEnum;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Pro.Common;
using System;
using System.Collections.Generic;

namespace Editor.Application.Manager
{
    /// <summary>
    /// 条件管理器
    /// </summary>
    public partial class FilterManager
    {
        #region SQL 查询
        /// <summary>
        /// 获取查询语句
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        private static List<SqlWhere> getWhereSqlList(EDataType dataType)
        {
            // Collects the conditions for one data type. The list stays empty when the data type
            // has no template entry or its search type has no case below, so callers get an empty
            // list rather than null.
            List<SqlWhere> list = new List<SqlWhere>();
            try
            {
                MTemplateSearch item = new MTemplateSearch();
                // Only data types registered in MainFilter.TemplateSearch produce conditions, and
                // the stored entry's SearchType picks the single builder that is called below.
                if (MainFilter.TemplateSearch.TryGetValue(dataType, out item))
                {
                    // Exactly one case runs per call. Each case appends its builder's result only
                    // when that result is non-null and non-empty, so a builder that returns null
                    // adds nothing.
                    switch (item.SearchType)
                    {
                        case ETemplateSearch.Time:
                            var curwhere = getMgWhereList(dataType);
                            if (curwhere != null && curwhere.Count > 0)
                            {
                                list.AddRange(curwhere);
                            }
                            break;
                        case ETemplateSearch.Text:
                            var strwhere = getMainCommonWhereList(dataType);
                            if (strwhere != null && strwhere.Count > 0)
                            {
                                list.AddRange(strwhere);
                            }
                            break;
                        case ETemplateSearch.Date:
                            var datewhere = getMDateWhereList(dataType);
                            if (datewhere != null && datewhere.Count > 0)
                            {
                                list.AddRange(datewhere);
                            }
                            break;
                        case ETemplateSearch.IpAddress:
                            var ipwhere = getMipaddressWhereList(dataType);
                            if (ipwhere != null && ipwhere.Count > 0)
                            {
                                list.AddRange(ipwhere);
                            }
                            break;
                        case ETemplateSearch.Digits:
                            var digitswhere = getDigitsWhereList(dataType);
                            if (digitswhere != null && digitswhere.Count > 0)
                            {
                                list.AddRange(digitswhere);
                            }
                            break;
                        case ETemplateSearch.Number:
                            var numberwhere = getNumberWhereList(dataType);
                            if (numberwhere != null && numberwhere.Count > 0)
                            {
                                list.AddRange(numberwhere);
                            }
                            break;
                        case ETemplateSearch.ShareColumn:
                            var sharecolumnwhere = getShareColumn(dataType);
                            if (sharecolumnwhere != null && sharecolumnwhere.Count > 0)
                            {
                                list.AddRange(sharecolumnwhere);
                            }
                            break;
                        case ETemplateSearch.Finance:
                            var financewhere = getFinanceWhereList(dataType);
                            if (financewhere != null && financewhere.Count > 0)
                            {
                                list.AddRange(financewhere);
                            }
                            break;
                        case ETemplateSearch.ShareOwnFinance:
                            var shareownfinance = getShareOwnFinanceList(dataType);
                            if (shareownfinance != null && shareownfinance.Count > 0)
                            {
                                list.AddRange(shareownfinance);
                            }
                            break;
                        case ETemplateSearch.DomainFinance:
                            var domainfinance = getDomainfinancewhere(dataType);
                            if (domainfinance != null && domainfinance.Count > 0)
                            {
                                list.AddRange(domainfinance);
                            }
                            break;
                        case ETemplateSearch.MultiCommStr:
                            // MultiCommStr passes EDataType.Links as the second argument.
                            // MultiColumn and MultiIPColumn below call the same builder with null,
                            // so those two cases make identical calls.
                            var multicommstrwhere = getMultiCommStr(dataType, EDataType.Links);
                            if (multicommstrwhere != null && multicommstrwhere.Count > 0)
                            {
                                list.AddRange(multicommstrwhere);
                            }
                            break;
                        case ETemplateSearch.MultiColumn:
                            var multicolumn = getMultiCommStr(dataType, null);
                            if (multicolumn != null && multicolumn.Count > 0)
                            {
                                list.AddRange(multicolumn);
                            }
                            break;
                        case ETemplateSearch.MultiIPColumn:
                            var multiipcolumn = getMultiCommStr(dataType, null);
                            if (multiipcolumn != null && multiipcolumn.Count > 0)
                            {
                                list.AddRange(multiipcolumn);
                            }
                            break;
                        case ETemplateSearch.OwnFinance:
                            var ownfinance = getOwnFinanceList(dataType);
                            if (ownfinance != null && ownfinance.Count > 0)
                            {
                                list.AddRange(ownfinance);
                            }
                            break;
                    }
                }
                // On the normal path this holds either nothing or the whole result of the one
                // builder that ran.
                return list;
            }
            catch (Exception ex)
            {
                // Any exception from a builder is logged and swallowed, and the list is still
                // returned. It is empty here, because the AddRange is the last step of each case.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
            return list;
        }
        #endregion

        #region 转换SQL查询条件

        #region<<IN类型>>

        /// <summary>
        /// 转换IN型的SQL查询条件，每500个值为一组
        /// </summary>
        /// <param name="sqlAll"></param>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <param name="ValueList"></param>
        private static void ConvertInSql(ref SqlWhere sqlAll, string tableName, string columnName, List<string> ValueList)
        {
            // Turns sqlAll into a pure container. Its own column and value are cleared, and every
            // condition lives in its Wheres, with one child group per chunk of at most 500 values.
            // For 1200 values the groups hold 500, 500 and 200 leaf nodes. An empty ValueList
            // leaves Wheres empty.
            try
            {
                // Replacing Wheres drops any children sqlAll already had, so its earlier contents
                // are lost whatever the outcome.
                sqlAll.Wheres = new List<SqlWhere>();
                sqlAll.ColumnName = "";
                sqlAll.Search = ESqlSearchSign.AND;
                sqlAll.Connection = ESqlConnectionSign.AND;
                sqlAll.Value = "";

                List<string> group = new List<string>();
                foreach (string item in ValueList)
                {
                    // Each value is trimmed, its single quotes are doubled, and the result is
                    // wrapped in quotes, so O'Neil becomes 'O''Neil'. A null entry makes Trim
                    // throw, and the catch below logs it; sqlAll then keeps only the groups
                    // completed before that entry.
                    group.Add("'" + item.Trim().Replace("'", "''") + "'");
                    // When the chunk reaches 500 it is flushed into a group node and cleared, so
                    // no group ever holds more than 500 leaves.
                    if (group.Count >= 500)
                    {
                        SqlWhere groupWhere = new SqlWhere();
                        groupWhere.Wheres = new List<SqlWhere>();
                        groupWhere.Search = ESqlSearchSign.AND;
                        groupWhere.Connection = ESqlConnectionSign.OR;
                        // Every leaf carries the same table and column, the IN sign, the OR
                        // connection and one quoted value. The group itself carries the OR
                        // connection and the AND search.
                        foreach (string value in group)
                        {
                            SqlWhere valueWhere = new SqlWhere();
                            valueWhere.Connection = ESqlConnectionSign.OR;
                            valueWhere.ColumnName = columnName;
                            valueWhere.TableName = tableName;
                            valueWhere.Search = ESqlSearchSign.IN;
                            valueWhere.Value = value;
                            groupWhere.Wheres.Add(valueWhere);
                        }
                        sqlAll.Wheres.Add(groupWhere);
                        group.Clear();
                    }
                }
                // Flushes the remainder of fewer than 500 values. This is skipped when the count
                // is an exact multiple of 500, so there is no empty trailing group.
                if (group.Count > 0)
                {
                    SqlWhere lastWhere = new SqlWhere();
                    lastWhere.Wheres = new List<SqlWhere>();
                    lastWhere.Search = ESqlSearchSign.AND;
                    lastWhere.Connection = ESqlConnectionSign.OR;
                    foreach (string value in group)
                    {
                        SqlWhere valueWhere = new SqlWhere();
                        valueWhere.Connection = ESqlConnectionSign.OR;
                        valueWhere.ColumnName = columnName;
                        valueWhere.TableName = tableName;
                        valueWhere.Search = ESqlSearchSign.IN;
                        valueWhere.Value = value;
                        lastWhere.Wheres.Add(valueWhere);
                    }
                    sqlAll.Wheres.Add(lastWhere);
                    group.Clear();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller receives a partly built sqlAll
                // with no sign of the failure.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 转换多字段IN型的SQL查询条件
        /// </summary>
        /// <param name="sqlAll"></param>
        /// <param name="tableName"></param>
        /// <param name="columnNames"></param>
        /// <param name="ValueList"></param>
        private static void ConvertMultiColumnInSql(ref SqlWhere sqlAll, string tableName, string[] columnNames, List<string> ValueList)
        {
            // Builds one OR-connected group per column, each holding the same quoted value list,
            // and places all of them under sqlAll. Unlike ConvertInSql it does not clear
            // sqlAll.ColumnName or Value, so those keep whatever the caller set.
            try
            {
                // Any children sqlAll held before are replaced. Its own search and connection both
                // become AND.
                sqlAll.Wheres = new List<SqlWhere>();
                sqlAll.Search = ESqlSearchSign.AND;
                sqlAll.Connection = ESqlConnectionSign.AND;
                // Values are quoted again for each column, so n columns and m values give n × m
                // leaf nodes.
                foreach (string column in columnNames)
                {
                    SqlWhere columnWhere = new SqlWhere();
                    columnWhere.Wheres = new List<SqlWhere>();
                    columnWhere.Search = ESqlSearchSign.AND;
                    columnWhere.Connection = ESqlConnectionSign.OR;
                    // Lists of 500 values or fewer go straight under columnWhere. Larger lists are
                    // split into exactly two sub-groups, whatever their size.
                    if (ValueList.Count > 500)
                    {
                        SqlWhere where2 = new SqlWhere();
                        where2.Wheres = new List<SqlWhere>();
                        where2.Search = ESqlSearchSign.AND;
                        where2.Connection = ESqlConnectionSign.OR;
                        SqlWhere where3 = new SqlWhere();
                        where3.Wheres = new List<SqlWhere>();
                        where3.Search = ESqlSearchSign.AND;
                        where3.Connection = ESqlConnectionSign.OR;
                        // cut counts values from 1, so cut < 500 holds only for the first 499
                        // values. With 1200 values where2 gets 499 and where3 gets 701. With 501
                        // values where2 gets 499 and where3 gets 2.
                        int cut = 0;
                        foreach (string item in ValueList)
                        {
                            cut++;
                            SqlWhere s3 = new SqlWhere();
                            s3.Connection = ESqlConnectionSign.OR;
                            s3.ColumnName = column;
                            s3.TableName = tableName;
                            s3.Search = ESqlSearchSign.IN;
                            s3.Value = "'" + item.Trim().Replace("'", "''") + "'";
                            if (cut < 500)
                            {
                                where2.Wheres.Add(s3);
                            }
                            else
                            {
                                where3.Wheres.Add(s3);
                            }
                        }
                        columnWhere.Wheres.Add(where2);
                        columnWhere.Wheres.Add(where3);
                    }
                    else
                    {
                        // The leaves have the same shape as above: IN sign, OR connection, and a
                        // trimmed, quote-escaped value.
                        foreach (string item in ValueList)
                        {
                            SqlWhere s2 = new SqlWhere();
                            s2.Connection = ESqlConnectionSign.OR;
                            s2.ColumnName = column;
                            s2.TableName = tableName;
                            s2.Search = ESqlSearchSign.IN;
                            s2.Value = "'" + item.Trim().Replace("'", "''") + "'";
                            columnWhere.Wheres.Add(s2);
                        }
                    }
                    // Each column's group is appended in the order of columnNames.
                    sqlAll.Wheres.Add(columnWhere);
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a null entry in ValueList reaching Trim, are logged and
                // swallowed. Columns finished before the failure remain in sqlAll.Wheres.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }
        #endregion

        #region<<数字类型>>

        /// <summary>
        /// 转换数字型
        /// </summary>
        /// <param name="sqlAll"></param>
        /// <param name="mSearchItem"></param>
        private static void ConvertNumberSql(ref SqlWhere sqlAll, MSearchItem mSearchItem)
        {
            // Rewrites one numeric filter, treating 0 as a separate value. Depending on the sign
            // and the parsed input, it either sets a single comparison on sqlAll or replaces
            // sqlAll.Wheres with two children, one comparing against the requested value or this
            // threshold and one against 0. Only ValueList[0] is read. An empty list makes that
            // access throw, and nothing in this method catches it.
            double value = 10000000.0;
            switch (mSearchItem.Sign)
            {
                case ESqlSearchSign.GreaterThan:
                case ESqlSearchSign.GreaterThanOrEqual:
                    {
                        double v = 0;
                        // Unparseable text counts as 0, so "abc", "0" and "0.00" all take the zero
                        // branch. TryParse without a format provider uses the current culture.
                        if (!double.TryParse(mSearchItem.ValueList[0], out v))
                        {
                            v = 0;
                        }
                        // Above 10000000.0 the parsed double itself is stored as a single
                        // condition with no zero child. For example, input 20000000 gives column >
                        // 20000000.0.
                        if (v > value)
                        {
                            sqlAll.ColumnName = mSearchItem.ColumnName;
                            sqlAll.Search = mSearchItem.Sign;
                            sqlAll.Value = v;
                        }
                        else if (v == 0)
                        {
                            // For a zero input, GreaterThan becomes column > 10000000.0 on sqlAll
                            // itself. GreaterThanOrEqual becomes two OR children: column >
                            // 10000000.0 and column = 0.
                            switch (mSearchItem.Sign)
                            {
                                case ESqlSearchSign.GreaterThan:
                                    {
                                        sqlAll.ColumnName = mSearchItem.ColumnName;
                                        sqlAll.Search = mSearchItem.Sign;
                                        sqlAll.Value = value;
                                        break;
                                    }
                                case ESqlSearchSign.GreaterThanOrEqual:
                                    {
                                        SqlWhere sqlmax = new SqlWhere();
                                        sqlmax.Connection = ESqlConnectionSign.OR;
                                        sqlmax.ColumnName = mSearchItem.ColumnName;
                                        sqlmax.Search = ESqlSearchSign.GreaterThan;
                                        sqlmax.Value = value;

                                        SqlWhere sqlmin = new SqlWhere();
                                        sqlmin.Connection = ESqlConnectionSign.OR;
                                        sqlmin.ColumnName = mSearchItem.ColumnName;
                                        sqlmin.Search = ESqlSearchSign.Equal;
                                        sqlmin.Value = 0;

                                        sqlAll.Search = ESqlSearchSign.AND;
                                        sqlAll.Connection = ESqlConnectionSign.AND;
                                        sqlAll.Wheres = new List<SqlWhere>() { sqlmax, sqlmin };
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // For 0 < v <= 10000000.0, or a negative v, the raw text rather than
                            // the parsed double is compared with the requested sign. It is paired
                            // with an OR child column = 0, so ">= 5" gives column >= "5" and
                            // column = 0 under an AND node.
                            SqlWhere sqlmax = new SqlWhere();
                            sqlmax.Connection = ESqlConnectionSign.OR;
                            sqlmax.ColumnName = mSearchItem.ColumnName;
                            sqlmax.Search = mSearchItem.Sign;
                            sqlmax.Value = mSearchItem.ValueList[0];

                            SqlWhere sqlmin = new SqlWhere();
                            sqlmin.Connection = ESqlConnectionSign.OR;
                            sqlmin.ColumnName = mSearchItem.ColumnName;
                            sqlmin.Search = ESqlSearchSign.Equal;
                            sqlmin.Value = 0;

                            sqlAll.Search = ESqlSearchSign.AND;
                            sqlAll.Connection = ESqlConnectionSign.AND;
                            sqlAll.Wheres = new List<SqlWhere>() { sqlmax, sqlmin };
                        }
                        break;
                    }
                case ESqlSearchSign.LessThan:
                case ESqlSearchSign.LessThanOrEqual:
                    {
                        double v = 0;
                        if (!double.TryParse(mSearchItem.ValueList[0], out v))
                        {
                            v = 0;
                        }
                        // For LessThan or LessThanOrEqual with an input above the threshold, the
                        // raw value is compared with the sign and paired with an OR child column =
                        // 0.
                        if (v > value)
                        {
                            SqlWhere sqlmax = new SqlWhere();
                            sqlmax.Connection = ESqlConnectionSign.OR;
                            sqlmax.ColumnName = mSearchItem.ColumnName;
                            sqlmax.Search = mSearchItem.Sign;
                            sqlmax.Value = mSearchItem.ValueList[0];

                            SqlWhere sqlmin = new SqlWhere();
                            sqlmin.Connection = ESqlConnectionSign.OR;
                            sqlmin.ColumnName = mSearchItem.ColumnName;
                            sqlmin.Search = ESqlSearchSign.Equal;
                            sqlmin.Value = 0;

                            sqlAll.Search = ESqlSearchSign.AND;
                            sqlAll.Connection = ESqlConnectionSign.AND;
                            sqlAll.Wheres = new List<SqlWhere>() { sqlmax, sqlmin };
                        }
                        else if (v == 0)
                        {
                            // For a zero input, LessThan gives two AND children, column <
                            // 10000000.0 and column != 0. LessThanOrEqual gives two OR children,
                            // column < 10000000.0 and column = 0.
                            switch (mSearchItem.Sign)
                            {
                                case ESqlSearchSign.LessThan:
                                    {
                                        SqlWhere sqlmax = new SqlWhere();
                                        sqlmax.Connection = ESqlConnectionSign.AND;
                                        sqlmax.ColumnName = mSearchItem.ColumnName;
                                        sqlmax.Search = ESqlSearchSign.LessThan;
                                        sqlmax.Value = value;

                                        SqlWhere sqlmin = new SqlWhere();
                                        sqlmin.Connection = ESqlConnectionSign.AND;
                                        sqlmin.ColumnName = mSearchItem.ColumnName;
                                        sqlmin.Search = ESqlSearchSign.NotEqual;
                                        sqlmin.Value = 0;

                                        sqlAll.Search = ESqlSearchSign.AND;
                                        sqlAll.Connection = ESqlConnectionSign.AND;
                                        sqlAll.Wheres = new List<SqlWhere>() { sqlmax, sqlmin };
                                        break;
                                    }
                                case ESqlSearchSign.LessThanOrEqual:
                                    {
                                        SqlWhere sqlmax = new SqlWhere();
                                        sqlmax.Connection = ESqlConnectionSign.OR;
                                        sqlmax.ColumnName = mSearchItem.ColumnName;
                                        sqlmax.Search = ESqlSearchSign.LessThan;
                                        sqlmax.Value = value;

                                        SqlWhere sqlmin = new SqlWhere();
                                        sqlmin.Connection = ESqlConnectionSign.OR;
                                        sqlmin.ColumnName = mSearchItem.ColumnName;
                                        sqlmin.Search = ESqlSearchSign.Equal;
                                        sqlmin.Value = 0;

                                        sqlAll.Search = ESqlSearchSign.AND;
                                        sqlAll.Connection = ESqlConnectionSign.AND;
                                        sqlAll.Wheres = new List<SqlWhere>() { sqlmax, sqlmin };
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            // A non-zero input not above the threshold pairs the raw value with
                            // the sign and a not-equal-zero child, both AND-connected. So "<= 300"
                            // gives column <= "300" and column != 0.
                            SqlWhere sqlmax = new SqlWhere();
                            sqlmax.Connection = ESqlConnectionSign.AND;
                            sqlmax.ColumnName = mSearchItem.ColumnName;
                            sqlmax.Search = mSearchItem.Sign;
                            sqlmax.Value = mSearchItem.ValueList[0];

                            SqlWhere sqlmin = new SqlWhere();
                            sqlmin.Connection = ESqlConnectionSign.AND;
                            sqlmin.ColumnName = mSearchItem.ColumnName;
                            sqlmin.Search = ESqlSearchSign.NotEqual;
                            sqlmin.Value = 0;

                            sqlAll.Connection = ESqlConnectionSign.AND;
                            sqlAll.Search = ESqlSearchSign.AND;
                            sqlAll.Wheres = new List<SqlWhere>() { sqlmax, sqlmin };
                        }
                        break;
                    }
                default:
                    {
                        // Any other sign sets a single condition directly on sqlAll without child
                        // nodes, and sqlAll.Connection keeps whatever the caller set.
                        sqlAll.ColumnName = mSearchItem.ColumnName;
                        sqlAll.Search = mSearchItem.Sign;
                        double v = 0;
                        if (!double.TryParse(mSearchItem.ValueList[0], out v))
                        {
                            v = 0;
                        }

                        // A zero or unparseable input stores the double 0, so "abc" is compared as
                        // 0. Other inputs keep the raw string, so "42" stays "42".
                        if (v == 0)
                        {
                            sqlAll.Value = v;
                        }
                        else
                        {
                            sqlAll.Value = mSearchItem.ValueList[0];
                        }
                        break;
                    }
            }
        }
        #endregion

        #region<<文本类型>>

        /// <summary>
        /// 转换文本型的SQL查询条件
        /// </summary>
        /// <param name="sqlAll"></param>
        /// <param name="mSearchItem"></param>
        private static void ConvertTextSql(ref SqlWhere sqlAll, MSearchItem mSearchItem)
        {
            // Compares the TXT column with ValueList[0] using the item's sign, and splits the
            // result on whether TXT is 0. A zero input gets the short shapes in the switch; any
            // other input, including non-numeric text, gets the two groups below. This leaf is the
            // only TXT node that names the MA_URL table, and it is used only on the non-zero path.
            SqlWhere where_TXT_Column = new SqlWhere();
            where_TXT_Column.Connection = ESqlConnectionSign.AND;
            where_TXT_Column.ColumnName = "TXT";
            where_TXT_Column.TableName = "MA_URL";
            where_TXT_Column.Search = mSearchItem.Sign;
            where_TXT_Column.Value = mSearchItem.ValueList[0];

            double v = 0;
            // Unparseable text becomes NaN rather than 0, and NaN == 0 is false. So text such as
            // "abc" skips the zero shortcuts and is compared as given, unlike ConvertNumberSql,
            // where unparseable input counts as 0.
            if (!double.TryParse(mSearchItem.ValueList[0], out v))
            {
                v = double.NaN;
            }

            // "0", "0.0" and "-0" all parse to a value equal to 0 and take this branch.
            if (v == 0)
            {
                switch (mSearchItem.Sign)
                {
                    // Equal or NotEqual against zero sets the sign and the double 0 on sqlAll
                    // itself, with no children. sqlAll.ColumnName is not assigned here and keeps
                    // whatever the caller set.
                    case ESqlSearchSign.Equal:
                    case ESqlSearchSign.NotEqual:
                        {
                            sqlAll.Connection = ESqlConnectionSign.AND;
                            sqlAll.Search = mSearchItem.Sign;
                            sqlAll.Value = 0d;
                            return;
                        }
                    // Strict comparisons with zero become two AND children: TXT != 0, and TXT > 0
                    // or TXT < 0 following the sign.
                    case ESqlSearchSign.GreaterThan:
                    case ESqlSearchSign.LessThan:
                        {
                            SqlWhere notZero = new SqlWhere();
                            notZero.Connection = ESqlConnectionSign.AND;
                            notZero.ColumnName = "TXT";
                            notZero.Search = ESqlSearchSign.NotEqual;
                            notZero.Value = 0;

                            SqlWhere compare = new SqlWhere();
                            compare.Connection = ESqlConnectionSign.AND;
                            compare.ColumnName = "TXT";
                            compare.Search = mSearchItem.Sign;
                            compare.Value = 0;
                            compare.ValueIsColumn = false;

                            sqlAll.Connection = ESqlConnectionSign.AND;
                            sqlAll.Search = ESqlSearchSign.AND;
                            sqlAll.Wheres = new List<SqlWhere>() { notZero, compare };
                            return;
                        }
                    // Inclusive comparisons with zero become two OR children: TXT = 0, and TXT >=
                    // 0 or TXT <= 0 following the sign.
                    case ESqlSearchSign.GreaterThanOrEqual:
                    case ESqlSearchSign.LessThanOrEqual:
                        {
                            SqlWhere isZero = new SqlWhere();
                            isZero.Connection = ESqlConnectionSign.OR;
                            isZero.ColumnName = "TXT";
                            isZero.Search = ESqlSearchSign.Equal;
                            isZero.Value = 0;

                            SqlWhere compare = new SqlWhere();
                            compare.Connection = ESqlConnectionSign.OR;
                            compare.ColumnName = "TXT";
                            compare.Search = mSearchItem.Sign;
                            compare.Value = 0;
                            compare.ValueIsColumn = false;

                            sqlAll.Connection = ESqlConnectionSign.AND;
                            sqlAll.Search = ESqlSearchSign.AND;
                            sqlAll.Wheres = new List<SqlWhere>() { isZero, compare };
                            return;
                        }
                    // Any other sign with a zero input returns without touching sqlAll, leaving
                    // the caller's node unchanged.
                    default:
                        return;
                }
            }

            // In the general path, the first group pairs the MA_URL TXT comparison with TXT = 0.
            // Both children are AND-connected inside a group marked OR.
            SqlWhere where_Zero_Column = new SqlWhere();
            where_Zero_Column.Connection = ESqlConnectionSign.AND;
            where_Zero_Column.ColumnName = "TXT";
            where_Zero_Column.Search = ESqlSearchSign.Equal;
            where_Zero_Column.Value = 0;

            SqlWhere where_TXT_Column1 = new SqlWhere();
            where_TXT_Column1.Wheres = new List<SqlWhere>() { where_TXT_Column, where_Zero_Column };
            where_TXT_Column1.Connection = ESqlConnectionSign.OR;

            // The second group pairs TXT != 0 with the same comparison, this time without a table
            // name, and is also marked OR. For example, "> abc" gives group one (MA_URL TXT >
            // "abc", TXT = 0) and group two (TXT != 0, TXT > "abc").
            SqlWhere where_NotZero_Column = new SqlWhere();
            where_NotZero_Column.Connection = ESqlConnectionSign.AND;
            where_NotZero_Column.ColumnName = "TXT";
            where_NotZero_Column.Search = ESqlSearchSign.NotEqual;
            where_NotZero_Column.Value = 0;

            SqlWhere where_Value_Column = new SqlWhere();
            where_Value_Column.Connection = ESqlConnectionSign.AND;
            where_Value_Column.ColumnName = "TXT";
            where_Value_Column.Search = mSearchItem.Sign;
            where_Value_Column.Value = mSearchItem.ValueList[0];

            SqlWhere where_TXT_Column2 = new SqlWhere();
            where_TXT_Column2.Wheres = new List<SqlWhere>() { where_NotZero_Column, where_Value_Column };
            where_TXT_Column2.Connection = ESqlConnectionSign.OR;

            // sqlAll becomes a container holding the two groups, and any Wheres it held before are
            // replaced.
            sqlAll.Connection = ESqlConnectionSign.AND;
            sqlAll.Search = ESqlSearchSign.AND;
            sqlAll.Wheres = new List<SqlWhere>() { where_TXT_Column1, where_TXT_Column2 };
        }
        #endregion
        #endregion
    }
}
