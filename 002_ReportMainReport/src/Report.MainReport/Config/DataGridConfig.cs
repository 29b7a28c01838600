/*
 * Holds fixed data-grid settings for a set of reports, with one nested class per report. Each
 * nested class exposes the same four static members: a default sort list, the ordered list of
 * columns the grid shows, an index column, and a list of report column names held as bare strings.
 * Every SqlSort and SqlColumn is tied to one table through the TableName of a model class from
 * Report.Model.ReportDB, while the string lists carry no table at all. No logic runs here: callers
 * read the fields by class name, and each nested class initialises its fields in textual order the
 * first time that class is touched.
 */
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;

namespace Report.MainReport.Config
{
    /// <summary>
    /// Acts only as a container and declares no members of its own. Each nested class builds its
    /// own list instances, so editing one report's lists leaves the other reports untouched. Every
    /// field is public static and not readonly, so a caller that adds to, removes from or reassigns
    /// one of these lists changes it for every later reader in the process. Copy a list before
    /// altering it for a single request. In every class, IndexColumn is the column named id on that
    /// class's table, and DefaultSort holds exactly one descending entry.
    /// </summary>
    public class DataGridConfig
    {
        #region 账户报表
        /// <summary>
        /// Account report settings, bound to MAccountRpt.TableName. The grid shows stat_date,
        /// creative_num, consume, display and click in that order. The default sort is RCost
        /// descending, and RCost is named only in the sort, not in either column list.
        /// ReportColumns holds five names that share no entry with the grid list, so the two lists
        /// are not a shown/hidden split of one set. The same five-name ReportColumns list is
        /// repeated, as a separate instance, in nine of the twelve classes here.
        /// </summary>
        public class Account
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MAccountRpt.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName =  MAccountRpt.TableName},
                new SqlColumn { ColumnName = "creative_num", TableName =  MAccountRpt.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MAccountRpt.TableName},
                new SqlColumn { ColumnName = "display", TableName =  MAccountRpt.TableName},
                new SqlColumn { ColumnName = "click", TableName =  MAccountRpt.TableName},
                
            };
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MAccountRpt.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
  
                "eff_bid_click_rate_dw","eff_bid_click_ratio_consultation_dw",
                "date_rate1", "amount_rate1", "mamount_rate",

            };
        }
        #endregion

        #region 推广组计划地域维度报表
        /// <summary>
        /// Has the same shape and the same column names as Account, but every SqlSort and SqlColumn
        /// points at MAccountRegion.TableName instead. The identical names therefore resolve
        /// against a different table. Its lists are separate instances from Account's, so a column
        /// added to one class must be added to the other by hand if the two grids are to stay
        /// alike.
        /// </summary>
        public class AccountRegion
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =MAccountRegion.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName = MAccountRegion.TableName},
                new SqlColumn { ColumnName = "creative_num", TableName = MAccountRegion.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MAccountRegion.TableName},
                new SqlColumn { ColumnName = "display", TableName =  MAccountRegion.TableName},
                new SqlColumn { ColumnName = "click", TableName =  MAccountRegion.TableName},
                
            };
           
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MAccountRegion.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "eff_bid_click_rate_dw","eff_bid_click_ratio_consultation_dw",
                "date_rate1", "amount_rate1", "mamount_rate",

            };
        }
        #endregion

        #region 地域报表
        /// <summary>
        /// Settings bound to MCityReport.TableName with a seven-column grid. In the second slot,
        /// name takes the place of creative_num, and ctr and cpc are appended after click. The sort
        /// is RCost descending, and ReportColumns is the shared five-name list. Column order in
        /// GridShowColumns is the order the list yields, so inserting a column shifts everything
        /// after it.
        /// </summary>
        public class CityReport
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MCityReport.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName =  MCityReport.TableName},
                new SqlColumn { ColumnName = "name", TableName =  MCityReport.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MCityReport.TableName},
                new SqlColumn { ColumnName = "display", TableName =  MCityReport.TableName},
                new SqlColumn { ColumnName = "click", TableName =  MCityReport.TableName},
                new SqlColumn { ColumnName = "ctr", TableName =  MCityReport.TableName},
                new SqlColumn { ColumnName = "cpc", TableName =  MCityReport.TableName},
                
            };
            
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MCityReport.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "eff_bid_click_rate_dw","eff_bid_click_ratio_consultation_dw",
                "date_rate1", "amount_rate1", "mamount_rate",
            };
        }
        #endregion

        #region 无效报表
        /// <summary>
        /// Settings bound to MInvalidClick.TableName with a four-column grid: stat_date,
        /// creative_num, consume and invalidate_consume. Unlike the classes carrying the shared
        /// five-name list, ReportColumns here repeats exactly those four grid names in the same
        /// order, as plain strings. The two lists are kept in step only by hand, so a column added
        /// to the grid does not appear in ReportColumns unless it is also typed there.
        /// </summary>
        public class InvalidateReport
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MInvalidClick.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName =  MInvalidClick.TableName},
                new SqlColumn { ColumnName = "creative_num", TableName =  MInvalidClick.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MInvalidClick.TableName},
                new SqlColumn { ColumnName = "invalidate_consume", TableName =  MInvalidClick.TableName},
                
            };
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MInvalidClick.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "stat_date","creative_num",
                "consume","invalidate_consume",
            };
        }
        #endregion

        #region 推广计划报表
        /// <summary>
        /// Settings bound to MPlan.TableName, with a three-column grid: stat_date, plan_id and
        /// consume. Only Fengwu's grid is as short. The identifier column is spelled plan_id here,
        /// while Creative uses planid. Each name must match its own table, so the spellings should
        /// not be unified. The sort and ReportColumns follow the common pattern of RCost descending
        /// and the shared five-name list.
        /// </summary>
        public class Plan
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MPlan.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName = MPlan.TableName},
                new SqlColumn { ColumnName = "plan_id", TableName =  MPlan.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MPlan.TableName},
                
            };
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MPlan.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "eff_bid_click_rate_dw","eff_bid_click_ratio_consultation_dw",
                "date_rate1", "amount_rate1", "mamount_rate",

            };
        }
        #endregion

        #region 推广组报表
        /// <summary>
        /// Settings bound to MGroup.TableName, with a four-column grid: stat_date, group_id,
        /// consume and display. The identifier is spelled group_id, with an underscore, as in
        /// Plan's plan_id, whereas Creative uses groupid. Names go by the table each class points
        /// at. The sort is RCost descending, and ReportColumns is the shared five-name list.
        /// </summary>
        public class Group
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MGroup.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName =  MGroup.TableName},
                new SqlColumn { ColumnName = "group_id", TableName =  MGroup.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MGroup.TableName},
                new SqlColumn { ColumnName = "display", TableName =  MGroup.TableName},
                
            };
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MGroup.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "eff_bid_click_rate_dw","eff_bid_click_ratio_consultation_dw",
                "date_rate1", "amount_rate1", "mamount_rate",

            };
        }
        #endregion

        #region 创意报表
        /// <summary>
        /// Settings bound to MIdeaRpt.TableName, with a five-column grid: stat_date, planid,
        /// groupid, consume and click. The identifier columns here have no underscore, unlike
        /// plan_id in Plan and group_id in Group. Renaming them to match those classes would point
        /// the grid at columns this table may not have. The sort is RCost descending, and
        /// ReportColumns is the shared five-name list.
        /// </summary>
        public class Creative
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MIdeaRpt.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName =  MIdeaRpt.TableName},
                new SqlColumn { ColumnName = "planid", TableName =  MIdeaRpt.TableName},
                new SqlColumn { ColumnName = "groupid", TableName =  MIdeaRpt.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MIdeaRpt.TableName},
                new SqlColumn { ColumnName = "click", TableName =  MIdeaRpt.TableName}
                
            };
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MIdeaRpt.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "eff_bid_click_rate_dw","eff_bid_click_ratio_consultation_dw",
                "date_rate1", "amount_rate1", "mamount_rate",
            };
        }
        #endregion

        #region 关键词报表
        /// <summary>
        /// Settings bound to MKeyword.TableName, with a five-column grid: stat_date, word, widx,
        /// consume and display. ReportColumns lists those same five names in the same order and
        /// then adds click and ctr, giving seven. In this class, then, the report list is a
        /// superset of the grid list, not the shared five-name list most classes use. The sort is
        /// RCost descending.
        /// </summary>
        public class Keyword
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MKeyword.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName =  MKeyword.TableName},
                new SqlColumn { ColumnName = "word", TableName =  MKeyword.TableName},
                new SqlColumn { ColumnName = "widx", TableName =  MKeyword.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MKeyword.TableName},
                new SqlColumn { ColumnName = "display", TableName =  MKeyword.TableName}

            };
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MKeyword.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "stat_date", "word", "widx",
                "consume", "display", "click",
                "ctr"
            };
        }
        #endregion

        #region 通投单元
        /// <summary>
        /// Settings bound to MSublinkRpt.TableName, with a four-column grid: stat_date, sublink_id,
        /// consume and display. It follows the same pattern as Group with a different identifier
        /// column. The sort is RCost descending, and ReportColumns is the shared five-name list.
        /// </summary>
        public class Sublink
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MSublinkRpt.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName =  MSublinkRpt.TableName},
                new SqlColumn { ColumnName = "sublink_id", TableName =  MSublinkRpt.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MSublinkRpt.TableName},
                new SqlColumn { ColumnName = "display", TableName =  MSublinkRpt.TableName}
            };
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MSublinkRpt.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "eff_bid_click_rate_dw","eff_bid_click_ratio_consultation_dw",
                "date_rate1", "amount_rate1", "mamount_rate",

            };
        }
        #endregion

        #region 搜索词报表
        /// <summary>
        /// Binds its sort and index column to MSingleQueryword.TableName, the same table
        /// SingleQueryword uses, but through its own list instances. GridShowColumns is initialised
        /// empty, not null, so code that enumerates it sees zero columns rather than throwing. A
        /// caller that needs a grid column must add it here. ReportColumns is the shared five-name
        /// list.
        /// </summary>
        public class Queryword
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MSingleQueryword.TableName}
                
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
            };
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MSingleQueryword.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "eff_bid_click_rate_dw","eff_bid_click_ratio_consultation_dw",
                "date_rate1", "amount_rate1", "mamount_rate",

            };
        }
        #endregion

        #region 华丽单元
        /// <summary>
        /// Settings bound to MSingleQueryword.TableName. At eight columns, this is the longest grid
        /// here: the Account-style run of stat_date, creative_num, consume, display and click, then
        /// ctr, cpc and, last, queryword. Because Queryword points at the same table but holds
        /// separate lists, changes made here do not carry over to Queryword. The sort is RCost
        /// descending, and ReportColumns is the shared five-name list.
        /// </summary>
        public class SingleQueryword
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RCost", Order = ESqlOrder.Descending, TableName =  MSingleQueryword.TableName}

            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "stat_date", TableName =  MSingleQueryword.TableName},
                new SqlColumn { ColumnName = "creative_num", TableName =  MSingleQueryword.TableName},
                new SqlColumn { ColumnName = "consume", TableName =  MSingleQueryword.TableName},
                new SqlColumn { ColumnName = "display", TableName =  MSingleQueryword.TableName},
                new SqlColumn { ColumnName = "click", TableName =  MSingleQueryword.TableName},
                new SqlColumn { ColumnName = "ctr", TableName =  MSingleQueryword.TableName},
                new SqlColumn { ColumnName = "cpc", TableName =  MSingleQueryword.TableName},
                new SqlColumn { ColumnName = "queryword", TableName =  MSingleQueryword.TableName}

            };
            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MSingleQueryword.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "eff_bid_click_rate_dw","eff_bid_click_ratio_consultation_dw",
                "date_rate1", "amount_rate1", "mamount_rate",

            };
        }
        #endregion

        #region 蜂巢周报
        /// <summary>
        /// The only class whose default sort is on RDate instead of RCost, still descending, bound
        /// to MFengwuRpt.TableName. Of the classes with a non-empty grid, it is also the only one
        /// whose grid does not start with stat_date. Its three grid columns are week, agent and
        /// reg_date. ReportColumns repeats those three in the same order and adds account_cnt and
        /// plan_cnt, so it is a superset of the grid list, as in Keyword.
        /// </summary>
        public class Fengwu
        {
            /// <summary>
            /// 排序
            /// </summary>
            public static System.Collections.Generic.List<SqlSort> DefaultSort = new System.Collections.Generic.List<SqlSort>
            {
                new SqlSort { ColumnName = "RDate", Order = ESqlOrder.Descending, TableName =  MFengwuRpt.TableName}
            };
            /// <summary>
            /// 展示的列
            /// </summary>
            public static System.Collections.Generic.List<SqlColumn> GridShowColumns = new System.Collections.Generic.List<SqlColumn>
            {
                new SqlColumn { ColumnName = "week", TableName =  MFengwuRpt.TableName},
                new SqlColumn { ColumnName = "agent", TableName =  MFengwuRpt.TableName},
                new SqlColumn { ColumnName = "reg_date", TableName =  MFengwuRpt.TableName},
            };

            /// <summary>
            /// 序号列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn { ColumnName = "id", TableName =  MFengwuRpt.TableName};

            /// <summary>
            /// 报表列
            /// </summary>
            public static System.Collections.Generic.List<string> ReportColumns = new System.Collections.Generic.List<string>
            {
                "week", "agent",
                "reg_date", "account_cnt", "plan_cnt"
            };
        }
        #endregion
    }
}
