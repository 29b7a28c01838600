/*
 * Holds the image grid's column list in a static property whose getter always returns the same
 * list instance, so its contents are shared by every caller.
 */
using System.Collections.Generic;
using Editor.Domain.SQL.Model;

namespace Editor.Domain.Config
{
    /// <summary>编辑器列表读取的列。</summary>
    public static class DataGridConfig
    {
        public static class Image
        {
            /// <summary>图片列表的列（不指定：读取行的所有列）。</summary>
            public static List<SqlColumn> GridShowColumns { get; } = new List<SqlColumn>();
        }
    }
}
