/*
 * Container that holds one to three FengWuShortGuidesItem controls and collects their models. The
 * constructor adds the first item, and Add appends more until the limit. Each item's delete event
 * removes it and shows the Add button again. GetDataModel copies each item's title and links into
 * a GuidesType in display order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Editor.Domain.Common;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.Application.Operate.Add.FengWu.ControlItem
{
    /// <summary>Guides 输入（GuidesAdd）：1-3 个标题，每个是一个 FengWuShortGuidesItem（标题及其链接）。</summary>
    public class FengWuGuides : UserControl
    {
        public DBKey mKey = new DBKey();
        public Window mOwner;
        private readonly StackPanel Panel_Source = new StackPanel();
        private readonly Button Button_Add = new Button { Content = "添加", Width = 80, Height = 24, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Left };

        public FengWuGuides()
        {
            var root = new StackPanel();
            root.Children.Add(Panel_Source);
            root.Children.Add(Button_Add);
            Content = root;
            Button_Add.Click += (s, e) => AddItem();
            // The first item is created here, before a caller can set mKey or mOwner, so it gets
            // the initial values of those fields.
            AddItem();
        }

        private void AddItem()
        {
            // CanDelete is false only for an item added while the panel is empty, which makes the
            // first guide the one that cannot be deleted.
            var item = new FengWuShortGuidesItem { mKey = mKey, mOwner = mOwner, CanDelete = Panel_Source.Children.Count > 0 };
            item.DeleteEvent += (s, e) =>
            {
                Panel_Source.Children.Remove(item);
                Button_Add.Visibility = Visibility.Visible;
            };
            Panel_Source.Children.Add(item);
            // The limit of 3 is fixed here rather than passed in.
            if (Panel_Source.Children.Count >= 3) Button_Add.Visibility = Visibility.Collapsed;
        }

        public List<GuidesType> GetDataModel()
        {
            // Only FengWuShortGuidesItem children are read; each item's model is reshaped into a
            // GuidesType.
            return Panel_Source.Children.OfType<FengWuShortGuidesItem>().Select(i => i.GetDataModel())
                .Select(d => new GuidesType { title = d.title, links = d.links }).ToList();
        }
    }
}
