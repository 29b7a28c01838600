/*
 * Read-only window that lists the images bound to the given groups. Before binding, each image is
 * given its display data and a space-separated tag text.
 */
using System.Collections.Generic;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Pro.Common;
using Pro.ExControls.Windows;

namespace Editor.Application.Operate.Advanced
{
    /// <summary>创意图片工具：选中创意所在单元绑定的图片及其标签。</summary>
    public partial class CreativeImage : PopupWindow
    {
        public CreativeImage(DBKey aKey, List<long> aGroupUuids)
        {
            InitializeComponent();
            List<MImage> images = BImage.GetListByGroupUUid(aKey, aGroupUuids);
            foreach (MImage image in images)
            {
                image.SetView();
                // TagWord holds a JSON string array, for example ["a","b"], which is shown as "a
                // b". A null result is treated as an empty list.
                image.VTagWords = string.Join(" ", MyJson.Deserialize<List<string>>(image.TagWord) ?? new List<string>());
            }
            ImageListView.ItemsSource = images;
        }
    }
}
