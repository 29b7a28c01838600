/*
 * Builds repeatable input rows for entry-style content and turns them into request models. The
 * base class creates one row of labelled text boxes per entry, with one box per field name it was
 * given. Subclasses supply the row limit and field names, then read Rows() by column index to
 * build their request objects. The constructor adds the first row, so the control always starts
 * with one entry. The Add button hides once the limit is reached and reappears after a delete.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Editor.Domain.Common;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.Application.Operate.Add.FengWu.ControlItem
{
    /// <summary>凤舞的条目输入：每个条目一行文本框（每个字段一个），可添加和删除，行数不超过给定上限。</summary>
    public class FengWuEntries : UserControl
    {
        public DBKey mKey = new DBKey();
        public Window mOwner;
        /// <summary>
        /// Protected so subclasses can place extra controls around the rows; FengWuLists inserts a
        /// checkbox at the top.
        /// </summary>
        protected readonly StackPanel Root = new StackPanel();
        private readonly StackPanel Panel_Source = new StackPanel();
        private readonly Button Button_Add = new Button { Content = "添加", Width = 80, Height = 24, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Left };
        /// <summary>
        /// The field order sets the column index that Rows() returns and that subclasses read, for
        /// example r[3] for the address in FengWuLists.
        /// </summary>
        private readonly string[] _Fields;
        private readonly int _Max;

        protected FengWuEntries(int aMax, params string[] aFields)
        {
            _Max = aMax;
            _Fields = aFields;
            Root.Children.Add(Panel_Source);
            Root.Children.Add(Button_Add);
            Content = Root;
            Button_Add.Click += (s, e) => AddRow();
            AddRow();
        }

        private void AddRow()
        {
            // Adding at the limit does nothing, even if the Add button is visible.
            if (Panel_Source.Children.Count >= _Max) return;
            var row = new WrapPanel();
            foreach (string f in _Fields)
            {
                row.Children.Add(new Label { Content = f });
                // Text boxes are added in field order next to their labels. Rows() later reads
                // only the TextBox children, so box i matches field i.
                row.Children.Add(new TextBox { Width = 150, Margin = new Thickness(2) });
            }
            var delete = new Button { Content = "删除", Margin = new Thickness(2) };
            delete.Click += (s, e) =>
            {
                // The handler removes the row it was created with, whichever rows were deleted
                // before it.
                Panel_Source.Children.Remove(row);
                Button_Add.Visibility = Visibility.Visible;
            };
            row.Children.Add(delete);
            Panel_Source.Children.Add(row);
            // Example: with a limit of 6, adding the sixth row makes the count 6, so the Add
            // button collapses.
            Button_Add.Visibility = Panel_Source.Children.Count >= _Max ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>各条目的文字（已去掉首尾空白），按字段顺序排列。</summary>
        protected List<string[]> Rows()
        {
            // Returns one array per row in display order, each as long as the field list. Empty
            // boxes give empty strings, and deleted rows are not included.
            return Panel_Source.Children.OfType<WrapPanel>().Select(r => r.Children.OfType<TextBox>().Select(t => t.Text.Trim()).ToArray()).ToList();
        }

        /// <summary>没有协议的地址补上 http://（与 FengWuSublink 的做法相同）。</summary>
        protected static string Http(string aUrl)
        {
            return string.IsNullOrEmpty(aUrl) || aUrl.StartsWith("http://") || aUrl.StartsWith("https://") ? aUrl : "http://" + aUrl;
        }
    }

    /// <summary>Lists 输入（ListsAdd）：1-6 个条目，每条含标题、描述、链接文字、地址；HasDesc = 列表显示描述。</summary>
    public class FengWuLists : FengWuEntries
    {
        private readonly CheckBox CheckBox_HasDesc = new CheckBox { Content = "显示描述", IsChecked = true, Margin = new Thickness(5) };

        public FengWuLists() : base(6, "标题", "描述", "链接文字", "网址")
        {
            // Inserting at index 0 places the checkbox above the rows and the Add button.
            Root.Children.Insert(0, CheckBox_HasDesc);
        }

        public bool HasDesc
        {
            get { return CheckBox_HasDesc.IsChecked == true; }
        }

        public List<ListsType> GetDataModel()
        {
            // When HasDesc is off, the description is sent empty whatever was typed. Only the
            // address passes through Http.
            return Rows().Select(r => new ListsType { title = r[0], desc = HasDesc ? r[1] : "", text = r[2], url = Http(r[3]) }).ToList();
        }
    }

    /// <summary>Windows 输入（WindowsAdd）：1-4 个条目，每条含标题、描述、图片地址、地址。</summary>
    public class FengWuWindow : FengWuEntries
    {
        public FengWuWindow() : base(4, "标题", "描述", "图片", "网址")
        {
        }

        public List<WindowsType> GetDataModel()
        {
            return Rows().Select(r => new WindowsType { title = r[0], desc = r[1], image = Http(r[2]), url = Http(r[3]) }).ToList();
        }
    }

    /// <summary>Links 输入（LinksAdd）：1-10 个链接，每个含文字和地址。</summary>
    public class FengWuLinks : FengWuEntries
    {
        public FengWuLinks() : base(10, "链接文字", "网址")
        {
        }

        public List<LinksType> GetDataModel()
        {
            // Each row becomes one link, with its text in column 0 and its address in column 1.
            return Rows().Select(r => new LinksType { text = r[0], url = Http(r[1]) }).ToList();
        }
    }
}
