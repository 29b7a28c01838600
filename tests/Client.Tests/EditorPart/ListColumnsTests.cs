using System.Collections.Generic;
using Editor.Application.Center;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Pro.QH360API.Model.Request.FengWuRequest;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>列表的通用列（CenterColumns）：每类的对照表只指向本类实体的字段，JSON 链接列读出其中一项。</summary>
    public class ListColumnsTests
    {
        [Fact]
        public void ColumnMaps_NameTheRowsFields_AndLinkColumnsReadTheLinkList()
        {
            foreach (EDataType t in new[] { EDataType.Plan, EDataType.Idea, EDataType.Sublink, EDataType.MobileShortSublinks, EDataType.PCShortSublinks, EDataType.ShortGuides, EDataType.Guides, EDataType.Links, EDataType.Lists })
            {
                Assert.NotEmpty(CenterColumns.Map(t));
                Assert.All(CenterColumns.Map(t), c =>
                {
                    Assert.Matches(CenterColumns.Generic, c.Key);
                    Assert.NotNull(CenterRowsQuery.RowType(t).GetProperty(c.Value.Split('|')[0].Split('/')[0]));
                });
            }
            var links = BLinks.ConvertToDBModel(new List<LinksType> { new LinksType { text = "a", url = "http://a" }, new LinksType { text = "b", url = "http://b" } });
            Assert.Equal("网址2", CenterColumns.Map(EDataType.Links)["Column05"].Split('|')[1]);
            Assert.Equal("http://b", CenterColumns.LinkCell(links.Links, CenterColumns.Map(EDataType.Links)["Column05"].Split('|')[0]));
        }
    }
}
