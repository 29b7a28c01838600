/*
 * Tests the filters the list page builds with FilterManager.GetFilterWhere: advanced-search
 * conditions, the columns each list offers for advanced search, and the repeated-keyword filter.
 * Rows runs the keyword list query with the filter for the test database, ordered by UUID, so the
 * expected strings follow that order. The search and the repeat flag live in FilterManager's
 * static state, and each test clears them in finally so they do not carry over.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Tests.EditorBll;
using Editor.Application.Center;
using Editor.Application.Manager;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Pro.Common;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>列表页的筛选（FilterManager.GetFilterWhere）：高级搜索条件和重复关键词筛选。</summary>
    public class FilterTests
    {
        private static List<MKeyword> Rows(EditorDb db)
        {
            // Ordering by UUID keeps the joined results predictable.
            return CenterRowsQuery.GetRows(db.Key, EDataType.Keyword, null, null, null, FilterManager.GetFilterWhere(EDataType.Keyword, db.Key), "UUID").Cast<MKeyword>().ToList();
        }

        private static string Words(EditorDb db)
        {
            return string.Join(",", Rows(db).Select(k => k.Word));
        }

        [Fact]
        public void AdvancedSearch_TextNumberAndCollection_NarrowTheRows()
        {
            using (var db = new EditorDb())
            {
                BKeyword.Add(db.Key, new[]
                {
                    new MKeyword { UUID = 1, Word = "鲜花速递", Price = 3, Pause = EPause.Pause },
                    new MKeyword { UUID = 2, Word = "鲜花", Price = 1, Pause = EPause.Pause },
                    new MKeyword { UUID = 3, Word = "蛋糕", Price = 5, Pause = EPause.Pause },
                    new MKeyword { UUID = 4, Word = "鲜花店", Price = 0, Pause = EPause.Pause },
                    new MKeyword { UUID = 5, Word = "鲜花园", Price = 4, Pause = EPause.Unpause },
                });
                // All three conditions must hold. The text match keeps 1, 2, 4 and 5; the price
                // rule drops 2 (price 1); the Pause condition drops 5, the only unpaused row. That
                // leaves 1 and 4.
                FilterManager.SelecedMadSearch[EDataType.Keyword] = new MAdSearch
                {
                    SearchsItems = new List<MSearchItem>
                    {
                        new MSearchItem { TableName = JW_Keyword.TableName, ColumnName = "Word", ValueType = SearchColumnValueType.String, Sign = ESqlSearchSign.Like, ValueList = { "鲜花" } },
                        new MSearchItem { TableName = JW_Keyword.TableName, ColumnName = "Price", ValueType = SearchColumnValueType.Digital, Sign = ESqlSearchSign.GreaterThan, ValueList = { "2" } },
                        new MSearchItem { TableName = JW_Keyword.TableName, ColumnName = "Pause", ValueType = SearchColumnValueType.Collection, Sign = ESqlSearchSign.IN, ValueList = { "1" } },
                    },
                };
                try
                {
                    // The overload without a key is expected to give one condition per search
                    // item.
                    Assert.Equal(3, FilterManager.GetFilterWhere(EDataType.Keyword).Count);
                    // 价格为 0（没有自己的价格）时按 ConvertNumberSql 的规则通过“大于”
                    Assert.Equal("鲜花速递,鲜花店", Words(db));
                }
                finally { FilterManager.SelecedMadSearch.Remove(EDataType.Keyword); }
            }
        }

        /// <summary>列表页高级搜索提供的每一列（MySearchContorlItem.setControl 的列表）都是其表中的列。</summary>
        [Fact]
        public void AdvancedSearch_EveryOfferedColumn_RunsOnItsTable()
        {
            // Each data type maps to the column list its advanced search offers.
            var offered = new Dictionary<EDataType, IEnumerable<EAdSearchAll>>
            {
                { EDataType.Plan, CommonDataSource.SearchItemsPanl }, { EDataType.Group, CommonDataSource.SearchItemsGroup },
                { EDataType.Keyword, CommonDataSource.SearchItemsKeyWord }, { EDataType.Idea, CommonDataSource.SearchItemsIdea },
                { EDataType.Sublink, CommonDataSource.SearchItemsSublink }, { EDataType.Phone, CommonDataSource.SearchItemsPhone },
                { EDataType.Windows, CommonDataSource.SearchItemsWindows }, { EDataType.Guides, CommonDataSource.SearchItemsGuides },
                { EDataType.Links, CommonDataSource.SearchItemsLinks }, { EDataType.Lists, CommonDataSource.SearchItemsLists },
                { EDataType.ShortGuides, CommonDataSource.SearchItemsShortGuides }, { EDataType.PCShortSublinks, CommonDataSource.SearchItemsPCShortSublinks },
                { EDataType.MobileShortSublinks, CommonDataSource.SearchItemsMobileShortSublinks },
            };
            var failed = new List<string>();
            using (var db = new EditorDb())
                foreach (var kind in offered)
                {
                    foreach (EAdSearchAll column in kind.Value)
                    {
                        var data = ((System.Enum)column).AttachSearchColumnData();
                        // AttachSearchColumnData supplies the table, column and value type. The
                        // sign is the first one DicAdWheres allows for that column, with "1" as
                        // the value.
                        FilterManager.SelecedMadSearch[kind.Key] = new MAdSearch { SearchsItems = { new MSearchItem { TableName = data.DType, ColumnName = data.Name, ValueType = data.ValueType, Sign = DicAdWheres.Value[column][0], ValueList = { "1" } } } };
                        // Failures are collected instead of thrown, so one run reports every
                        // column whose query does not run.
                        try { CenterRowsQuery.GetRows(db.Key, kind.Key, null, null, null, FilterManager.GetFilterWhere(kind.Key)); }
                        catch (System.Exception ex) { failed.Add(kind.Key + "." + column + ": " + ex.Message); }
                    }
                    // The search is removed after each type's columns, so it cannot affect the
                    // next type.
                    FilterManager.SelecedMadSearch.Remove(kind.Key);
                }
            Assert.Empty(failed);
        }

        [Fact]
        public void RepeatKeywordFilter_ShowsOnlyTheKeptWordOfEachSet()
        {
            using (var db = new EditorDb())
            {
                BKeyword.Add(db.Key, new[]
                {
                    new MKeyword { UUID = 1, Word = "a", GroupUUID = 10 }, new MKeyword { UUID = 2, Word = "b", GroupUUID = 10 },
                    new MKeyword { UUID = 3, Word = "a", GroupUUID = 20 }, new MKeyword { UUID = 4, Word = "c", GroupUUID = 20 },
                    new MKeyword { UUID = 5, ID = 9, Word = "c", GroupUUID = 20 },
                    new MKeyword { UUID = 6, Word = "1对1辅导", GroupUUID = 10 }, new MKeyword { UUID = 7, Word = "1对1辅导", GroupUUID = 20 },
                });
                // Words appearing once, like "b", are hidden. "a" keeps 1, the smaller UUID. "c"
                // keeps 5, the uploaded one with ID 9, ahead of 4. "1对1辅导" keeps 6.
                FilterManager.SetRepeatKeyword(true);
                // 每组只留[保留关键词]：已上传的优先，其次 UUID 最小；以数字开头的词也按文字比较
                try { Assert.Equal("1,5,6", string.Join(",", Rows(db).Select(k => k.UUID))); }
                finally { FilterManager.SetRepeatKeyword(false); }
                // With the flag reset, all seven rows come back in UUID order.
                Assert.Equal("a,b,a,c,c,1对1辅导,1对1辅导", Words(db));
            }
        }
    }
}
