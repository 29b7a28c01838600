/*
 * Builds a read-only pop-up table of query results, titled for either price or rank according to
 * the query type.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using Editor.BLL.CheckRank;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.CheckRankWin
{
    /// <summary>排名 / 价格查询（QueryRank）的结果：每个关键词一行，含地域、排名和价格。</summary>
    public class RankResultTips : PopupWindow
    {
        public RankResultTips(ConcurrentDictionary<long, QueryResult> aResults, DBKey aKey, EQueryType aType)
        {
            Title = aType == EQueryType.Price ? "测价结果" : "排名结果";
            Width = 640;
            Height = 400;
            // The values are copied into a list sorted by keyword, so later additions to the
            // concurrent dictionary do not appear.
            var grid = new DataGrid { IsReadOnly = true, AutoGenerateColumns = false, ItemsSource = aResults.Values.OrderBy(r => r.Keyword).ToList() };
            foreach (var c in new[] { "Keyword:关键词", "Region:地域", "Rank:排名", "LeftPrice:左侧首位价", "LeftThreePrice:左侧前三价", "LowestPrice:最低展现价" })
            {
                // Each entry is "property:header"; for example, "Rank:排名" binds the Rank property
                // under the header 排名.
                string[] p = c.Split(':');
                grid.Columns.Add(new DataGridTextColumn { Header = p[1], Binding = new Binding(p[0]) });
            }
            Content = grid;
        }
    }
}
