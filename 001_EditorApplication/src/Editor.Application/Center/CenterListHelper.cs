using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Editor.Application.Command;
using Editor.Application.CustomControls.CustomDataGrid;
using Editor.Application.CustomControls.JwBusySign;
using Editor.Application.Manager;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Pro.ExControls.Controls;
using Pro.ExControls.UserControls;
using Pro.ExControls.UserControls.Filter;

namespace Editor.Application.Center
{
    /// <summary>
    /// What every list screen does (one implementation for the thirteen Center&lt;X&gt;Helper): loads the rows of the
    /// tree's selection (CenterRowsQuery) a page at a time (MyScrollBar), sorts on a column header, narrows by the
    /// quick search / search box text and the filter, shows the record count, hands the selection to the edit panel
    /// (GetSelectedUuid), and runs the action panel's buttons, the context menu and the keys through the shared commands.
    /// </summary>
    public class CenterListHelper
    {
        public const int PageSize = 500;
        protected readonly EDataType _Type;
        protected readonly UserControl _Control;
        protected readonly CustomDataGrid _Grid;
        private readonly LIFOTaskTimer _LIFOTaskTimer;
        private DBKey _Key;
        private List<JW_Base> _Rows = new List<JW_Base>();
        private List<SqlWhere> _Filter;
        private string _Sort;
        private bool _Descending;
        private bool _Paging;

        /// <summary>Loads the selected rows into the edit panel (its helper's ToLoadData).</summary>
        protected Action<DBKey> LoadEdit;
        /// <summary>Opens the kind's add window for the key and the tree's selected groups (plans for groups); null: no add.</summary>
        protected Action<DBKey, List<long>> OpenAdd;

        public CenterListHelper(UserControl aControl, EDataType aType, CustomDataGrid aGrid)
        {
            _Control = aControl; _Type = aType; _Grid = aGrid;
            _LIFOTaskTimer = new LIFOTaskTimer(LIFOTaskTimer_TimerCallback);
            try
            {
                SetColumns();
                _Grid.SelectionChanged += (s, e) => { ShowCount(); if (LoadEdit != null && e.OriginalSource == _Grid) LoadEdit(_Key); };
                _Grid.Sorting += (s, e) => { e.Handled = true; _Descending = _Sort == e.Column.SortMemberPath && !_Descending; _Sort = e.Column.SortMemberPath; Reload(); };
                var bar = Part<ScrollBar>("MyScrollBar");
                if (bar != null) { bar.SmallChange = 1; bar.LargeChange = 1; bar.ValueChanged += (s, e) => { if (!_Paging) ShowPage(); }; }
                var quick = Part<ComboBox>("comboBox_Search");
                if (quick != null) quick.KeyDown += (s, e) => { if (e.Key == Key.Enter) Reload(); };
                var search = Part<MultTextBox>("TextBox_Search");
                if (search != null) search.Search += (s, e) => Reload();
                var all = Part<CheckBox>("SelectAllCheck");
                if (all != null) all.Click += (s, e) => { if (all.IsChecked == true) _Grid.SelectAll(); else _Grid.UnselectAll(); };
                Wire("Copy", () => CopyCutPasteHelper.Copy(_Key, _Type, CopyUuids()));
                Wire("Cut", () => CopyCutPasteHelper.Cut(_Key, _Type, CopyUuids()));
                Wire("Paste", () => Changed(CopyCutPasteHelper.Paste(_Key, _Type, Parents()).Count));
                Wire("Delete", () => { if (Confirm("确定要删除选中的数据吗？")) Changed(DeleteCommand.Delete(_Key, _Type, GetSelectedUuid())); });
                Wire("DeleteReAdd", () => { if (CheckManager.Permission_DeleteAdd() && Confirm("确定要删除并重新添加选中的数据吗？")) Changed(DeleteCommand.DeleteReAdd(_Key, _Type, GetSelectedUuid()).Count); });
                Wire("Restore", () => Changed(DeleteCommand.Restore(_Key, _Type, GetSelectedUuid())), "Undo");
                Wire("Upload", () => UploadCommand.Upload(_Key), "Save");
                Wire("Export", Export, "SaveAs");
                Wire("SelectAll", () => _Grid.SelectAll());
                Wire("Add", () => { if (OpenAdd != null && _Key != null) { OpenAdd(_Key, Parents()); Changed(1); } });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>The UUIDs of the selected rows.</summary>
        public List<long> GetSelectedUuid()
        {
            return _Grid.SelectedItems.OfType<JW_Base>().Select(r => r.UUID).ToList();
        }

        public void ToDisplayCenter(DBKey aKey)
        {
            _LIFOTaskTimer.AddTask(new LIFOTaskState(aKey == null ? null : new object[] { aKey }));
        }

        /// <summary>Shows the rows that also match aWhere (the keyword screen opened with a filter).</summary>
        public void ToDisplayCenter(DBKey aKey, List<SqlWhere> aWhere)
        {
            _Filter = aWhere;
            var label = Part<FilterControl>("Filter_LabelControl");
            if (label != null) label.FilterTextVisibility = aWhere != null && aWhere.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            ToDisplayCenter(aKey);
        }

        private readonly Dictionary<string, string> _Captions = new Dictionary<string, string>();
        private readonly HashSet<string> _CaptionsShown = new HashSet<string>();

        /// <summary>A part of the filter caption (template / advanced / text / header search): its text (aDesc, null: kept) and whether it
        /// shows (aShow, null: kept); Filter_LabelControl shows the shown parts (and stays shown for the keyword filter / duplicate filter).</summary>
        public void SetCaption(string aPart, string aDesc, bool? aShow)
        {
            if (aDesc != null) _Captions[aPart] = aDesc;
            if (aShow == true) _CaptionsShown.Add(aPart); else if (aShow == false) _CaptionsShown.Remove(aPart);
            var label = Part<FilterControl>("Filter_LabelControl");
            if (label == null) return;
            label.FilterTextContext = string.Join("  ", _CaptionsShown.Where(p => _Captions.ContainsKey(p) && _Captions[p] != "").Select(p => _Captions[p]));
            label.FilterTextVisibility = label.FilterTextContext != "" || (_Filter != null && _Filter.Count > 0) || (_Type == EDataType.Keyword && FilterManager.MainFilter.RepeatKeyword) ? Visibility.Visible : Visibility.Collapsed;
        }

        public void ToClearDisplayCenter() { _LIFOTaskTimer.AddTask(new LIFOTaskState(null)); }

        public void ToClearCenter()
        {
            _Key = null;
            _Rows = new List<JW_Base>();
            _Grid.ItemsSource = null;
            ShowCount();
        }

        public void ToBindingDataAddDelete(DBKey aKey, List<long> aAddDatas, List<long> aDeleteUuids) { ToDisplayCenter(aKey); }

        /// <summary>改过的行就地刷新：库里的新值抄到表格中的同一行对象上再刷新表格，选中的行和下方的编辑面板不变。</summary>
        public void ToUpdateItems(DBKey aKey, List<long> aUuids)
        {
            if (_Key == null || !_Key.Equals(aKey) || aUuids == null) return;
            var fresh = CenterRowsQuery.GetByUuids(aKey, _Type, aUuids).ToDictionary(r => r.UUID);
            InvokeHelper.Invoke(_Grid, () =>
            {
                foreach (var row in _Rows.Where(r => fresh.ContainsKey(r.UUID)))
                    foreach (var p in row.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
                        p.SetValue(row, p.GetValue(fresh[row.UUID]));
                _Grid.Items.Refresh();
            });
        }

        public void ToRemoveItems(DBKey aKey, List<long> aUuids) { ToDisplayCenter(aKey); }

        private void Reload() { ToDisplayCenter(_Key); }

        private void LIFOTaskTimer_TimerCallback(LIFOTaskState Data)
        {
            try
            {
                if (Data == null || Data.TaskCancel) return;
                var key = Data.TaskParam == null ? null : ((object[])Data.TaskParam)[0] as DBKey;
                if (key == null) { InvokeHelper.Invoke(System.Windows.Application.Current, ToClearCenter); return; }
                string text = null;
                List<long> plans = null, groups = null;
                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () =>
                {
                    Part<EditorBusySign>("BusySign").IsBusy = true;
                    text = string.Join("\n", new[] { Part<ComboBox>("comboBox_Search")?.Text, Part<MultTextBox>("TextBox_Search")?.Text }.Where(t => !string.IsNullOrWhiteSpace(t))).Trim();
                    plans = MainManager.GetTreeSelectPlanIndex();
                    groups = MainManager.GetTreeSelectGroupIndex();
                });
                var rows = CenterRowsQuery.GetRows(key, _Type, plans, groups, text, FilterManager.GetFilterWhere(_Type, key).Concat(_Filter ?? new List<SqlWhere>()).ToList(), _Sort, _Descending);
                if (Data.TaskCancel) return;
                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () =>
                {
                    _Key = key;
                    _Rows = rows;
                    var bar = Part<ScrollBar>("MyScrollBar");
                    if (bar != null) { _Paging = true; bar.Maximum = Math.Max(0, (rows.Count - 1) / PageSize); bar.Value = Math.Min(bar.Value, bar.Maximum); _Paging = false; }
                    ShowPage();
                    Part<EditorBusySign>("BusySign").IsBusy = false;
                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        private void ShowPage()
        {
            var bar = Part<ScrollBar>("MyScrollBar");
            _Grid.ItemsSource = CenterRowsQuery.GetPage(_Rows, bar == null ? 0 : (int)bar.Value, PageSize);
            ShowCount();
        }

        private void ShowCount()
        {
            var count = Part<RecordCount>("RecordCount");
            if (count == null) return;
            count.RecordCountTextStr = "共" + _Rows.Count + "条";
            count.SelectedCountTextStr = "选中" + _Grid.SelectedItems.Count + "条";
        }

        /// <summary>The tree's selected groups (plans for the group screen), where pasted or added rows go.</summary>
        private List<long> Parents()
        {
            return _Type == EDataType.Group ? MainManager.GetTreeSelectPlanIndex() : MainManager.GetTreeSelectGroupIndex();
        }

        private List<long> CopyUuids()
        {
            var uuids = GetSelectedUuid();
            return CheckManager.Permission_CopyCount(ref uuids) ? uuids : new List<long>();
        }

        private void Changed(int aCount)
        {
            if (aCount <= 0 || _Key == null) return;
            Reload();
            MainManager.ToDisplayTree(_Key);
        }

        private static bool Confirm(string aText)
        {
            return Report.ExControls.Windows.MessageDialog.Show(aText, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }

        private void Export()
        {
            if (_Key == null) return;
            var dlg = new Microsoft.Win32.SaveFileDialog { Filter = "CSV|*.csv", FileName = _Type + ".csv" };
            if (dlg.ShowDialog() != true) return;
            typeof(ExportCommand).GetMethod("ProcessExport" + _Type + "Csv", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { _Key, GetSelectedUuid(), new Editor.BLL.ImportExport.Export.ExportSelectModel { FilePath = dlg.FileName } });
        }

        /// <summary>The action panel's Button_X, the menu's Menu_X and the grid's command binding for X (或 aCommand：恢复 Undo、上传 Save、导出 SaveAs) run aAction.</summary>
        private void Wire(string aName, Action aAction, string aCommand = null)
        {
            Action run = () => { try { if (_Key != null) aAction(); } catch (Exception ex) { Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex); } };
            var menu = Part<MenuItem>("Menu_" + aName);
            // 带 Command 的菜单项经表格的命令绑定执行，不再另挂 Click（否则执行两次）
            if (menu != null && menu.Command == null) menu.Click += (s, e) => run();
            var panel = _Control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FirstOrDefault(f => f.Name.StartsWith("ActionPanel_"));
            var button = panel == null ? null : panel.FieldType.GetField("Button_" + aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(panel.GetValue(_Control)) as Button;
            if (button != null) button.Click += (s, e) => run();
            var command = typeof(ApplicationCommands).GetProperty(aCommand ?? aName)?.GetValue(null) as ICommand;
            // 菜单项的命令在表格上没有绑定（如子链的 导出 SaveAs）时补一个
            if (command != null && menu?.Command == command && !_Grid.CommandBindings.OfType<CommandBinding>().Any(b => b.Command == command)) _Grid.CommandBindings.Add(new CommandBinding(command));
            foreach (CommandBinding b in _Grid.CommandBindings)
                if (command != null && b.Command == command) b.Executed += (s, e) => run();
        }

        /// <summary>Each template column without a cell template shows the row property its x:Name names (if the row has one);
        /// 通用列按本类的对照表（CenterColumns）显示实体字段并设列头，对照表里没有的通用列隐藏。</summary>
        private void SetColumns()
        {
            var rowType = CenterRowsQuery.RowType(_Type);
            var map = CenterColumns.Map(_Type);
            foreach (var f in _Control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(DataGridTemplateColumn).IsAssignableFrom(f.FieldType)))
            {
                var column = (DataGridTemplateColumn)f.GetValue(_Control);
                if (column == null || column.CellTemplate != null) continue;
                string mapped;
                if (map.TryGetValue(f.Name, out mapped)) column.Header = mapped.Split('|')[1];
                else if (CenterColumns.Generic.IsMatch(f.Name)) column.Visibility = Visibility.Collapsed;
                string field = mapped == null ? f.Name : mapped.Split('|')[0], name = field.Split('/')[0];
                if (rowType.GetProperty(name) == null) continue;
                var text = new FrameworkElementFactory(typeof(TextBlock));
                text.SetBinding(TextBlock.TextProperty, new Binding(name) { Mode = BindingMode.OneWay, Converter = name == field ? null : new LinkCellConverter(), ConverterParameter = field });
                column.CellTemplate = new DataTemplate { VisualTree = text };
                column.SortMemberPath = name;
                column.CanUserSort = true;
            }
        }

        /// <summary>JSON 链接列表中的一项（CenterColumns.LinkCell）。</summary>
        private class LinkCellConverter : IValueConverter
        {
            public object Convert(object aValue, Type aType, object aParameter, System.Globalization.CultureInfo aCulture) { return CenterColumns.LinkCell(aValue as string, (string)aParameter); }
            public object ConvertBack(object aValue, Type aType, object aParameter, System.Globalization.CultureInfo aCulture) { throw new NotSupportedException(); }
        }

        protected T Part<T>(string aName) where T : class
        {
            return _Control.GetType().GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(_Control) as T;
        }
    }
}
