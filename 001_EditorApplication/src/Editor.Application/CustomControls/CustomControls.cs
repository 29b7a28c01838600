/*
 * Thin WPF control subclasses for the list screens. Each one only sets defaults in its
 * constructor, except EditorBusySign, which also maps a busy flag onto its visibility.
 */
using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.CustomControls.CustomDataGrid
{
    /// <summary>列表界面的表格：普通的 DataGrid（行可多选，列来自 XAML）。</summary>
    public class CustomDataGrid : DataGrid
    {
        public CustomDataGrid()
        {
            SelectionMode = DataGridSelectionMode.Extended;
            // Cells cannot be edited in place, and no blank new-row line is shown.
            IsReadOnly = true;
            CanUserAddRows = false;
        }
    }
}

namespace Editor.Application.CustomControls.JwComboBox
{
    /// <summary>列表界面的快速搜索：可编辑的下拉框，用其文字按名称筛选行。</summary>
    public class QuickSearchComboBox : ComboBox
    {
        public QuickSearchComboBox()
        {
            IsEditable = true;
            MinWidth = 160;
        }
    }
}

namespace Editor.Application.CustomControls.JwBusySign
{
    /// <summary>列表加载行时覆盖在列表上显示。</summary>
    public class EditorBusySign : ContentControl
    {
        public EditorBusySign()
        {
            Content = "正在加载...";
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
            // Starts hidden, so IsBusy is false until Begin is called.
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// IsBusy has no field of its own and reads Visibility, so hiding the control by any other
        /// means also reports it as not busy.
        /// </summary>
        public bool IsBusy
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public void Begin()
        {
            IsBusy = true;
        }

        public void End()
        {
            IsBusy = false;
        }
    }
}

namespace Editor.Application.CustomControls.CustomTreeView
{
    /// <summary>普通的 TreeView（由树形选择器放置）。</summary>
    public class CustomTreeView : TreeView { }
}
