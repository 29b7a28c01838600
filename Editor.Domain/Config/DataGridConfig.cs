using System.Collections.Generic;
using Editor.Domain.SQL.Model;

namespace Editor.Domain.Config
{
    /// <summary>Columns the editor's lists read.</summary>
    public static class DataGridConfig
    {
        public static class Image
        {
            /// <summary>The image list's columns (none named: every column of the row).</summary>
            public static List<SqlColumn> GridShowColumns { get; } = new List<SqlColumn>();
        }
    }
}
