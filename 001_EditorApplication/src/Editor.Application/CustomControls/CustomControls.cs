using System.Windows;
using System.Windows.Controls;

namespace Editor.Application.CustomControls.CustomDataGrid
{
    /// <summary>The list screens' grid: a plain DataGrid (rows, several selected, columns from the XAML).</summary>
    public class CustomDataGrid : DataGrid
    {
        public CustomDataGrid()
        {
            SelectionMode = DataGridSelectionMode.Extended;
            IsReadOnly = true;
            CanUserAddRows = false;
        }
    }
}

namespace Editor.Application.CustomControls.JwComboBox
{
    /// <summary>The list screens' quick search: an editable combo whose text narrows the rows by name.</summary>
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
    /// <summary>Shown over a list while its rows load.</summary>
    public class EditorBusySign : ContentControl
    {
        public EditorBusySign()
        {
            Content = "正在加载...";
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;
            Visibility = Visibility.Collapsed;
        }

        public bool IsBusy
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public void Begin() { IsBusy = true; }

        public void End() { IsBusy = false; }
    }
}

namespace Editor.Application.CustomControls.CustomTreeView
{
    /// <summary>A plain TreeView (the tree pickers place it).</summary>
    public class CustomTreeView : TreeView { }
}
