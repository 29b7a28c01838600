using System.Linq;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.SQL.Enum;
using Xunit;

namespace Client.Tests.EditorPart
{
    public class SearchColumnsTests
    {
        [Fact]
        public void Search_columns_name_the_JW_tables_and_offer_the_signs_of_their_kind()
        {
            var tables = typeof(Editor.Domain.EditorDB.JW_Plan).Assembly.GetTypes()
                .Select(t => t.GetField("TableName")?.GetRawConstantValue() as string).Where(n => n != null).ToList();
            Assert.All(CommonDataSource.SearchItemsKeyWord.Concat(CommonDataSource.SearchItemsPanl),
                c => Assert.Contains(((System.Enum)c).AttachSearchColumnData().DType, tables));
            Assert.Equal(new[] { ESqlSearchSign.IN }, DicAdWheres.Value[EAdSearchAll.KeywordStatus]);
            Assert.Contains(ESqlSearchSign.Like, DicAdWheres.Value[EAdSearchAll.Title]);
        }
    }
}
