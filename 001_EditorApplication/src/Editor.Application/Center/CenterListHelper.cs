using System;
using System.Collections.Generic;
using System.Globalization;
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
using Editor.BLL.ImportExport.Export;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Microsoft.Win32;
using Pro.Common.LogCenter;
using Pro.ExControls.Controls;
using Pro.ExControls.UserControls;
using Pro.ExControls.UserControls.Filter;
using Report.ExControls.Windows;

namespace Editor.Application.Center
{
    /// <summary>
    /// 每个列表界面的共同行为（十三个 Center&lt;X&gt;Helper 共用这一个实现）：加载树中所选节点下的
    /// 行（CenterRowsQuery），每次一页（MyScrollBar），点击列头排序，按
    /// 快速搜索 / 搜索框的文字和筛选条件缩小范围，显示记录数，把选中的行交给编辑面板
    /// （GetSelectedUuid），并通过共用命令执行操作面板的按钮、右键菜单和快捷键。
    /// </summary>
    public class CenterListHelper
    {
        /// <summary>
        /// Rows per page. The scroll bar value is the page index; for example, 1200 rows give pages
        /// 0, 1 and 2.
        /// </summary>
        public const int PageSize = 500;
        protected readonly EDataType _Type;
        protected readonly UserControl _Control;
        protected readonly CustomDataGrid _Grid;
        /// <summary>
        /// Every load goes through this timer. The callback checks TaskCancel before and after the
        /// query, so a cancelled request leaves the grid unchanged.
        /// </summary>
        private readonly LIFOTaskTimer _LIFOTaskTimer;
        /// <summary>
        /// Account shown now. It is null after ToClearCenter, and every wired command does nothing
        /// while it is null.
        /// </summary>
        private DBKey _Key;
        /// <summary>
        /// All rows of the last query; the grid only ever holds one page of them.
        /// </summary>
        private List<JW_Base> _Rows = new List<JW_Base>();
        private List<SqlWhere> _Filter;
        private string _Sort;
        private bool _Descending;
        /// <summary>
        /// True while a load adjusts the scroll bar, so ValueChanged does not show a page before
        /// the final value is set.
        /// </summary>
        private bool _Paging;

        /// <summary>把选中的行载入编辑面板（调用其 Helper 的 ToLoadData）。</summary>
        protected Action<DBKey> LoadEdit;
        /// <summary>为该账户（key）和树中选中的单元（单元类型则为计划）打开该类型的添加窗口；null：不能添加。</summary>
        protected Action<DBKey, List<long>> OpenAdd;

        /// <summary>
        /// Setup errors are logged, not thrown; handlers attached before the failure stay attached.
        /// </summary>
        public CenterListHelper(UserControl aControl, EDataType aType, CustomDataGrid aGrid)
        {
            _Control = aControl;
            _Type = aType;
            _Grid = aGrid;
            _LIFOTaskTimer = new LIFOTaskTimer(LIFOTaskTimer_TimerCallback);
            try
            {
                SetColumns();
                _Grid.SelectionChanged += (s, e) =>
                {
                    ShowCount();
                    // SelectionChanged bubbles up from combo boxes inside cells, so only the
                    // grid's own changes reload the edit panel.
                    if (LoadEdit != null && e.OriginalSource == _Grid) LoadEdit(_Key);
                };
                _Grid.Sorting += (s, e) =>
                {
                    // The grid's built-in sort would only reorder the current page, so the whole
                    // query is rerun with the sort instead.
                    e.Handled = true;
                    // Same column again toggles the direction; a new column starts ascending. For
                    // example, clicks on A, A, A give ascending, descending, ascending.
                    _Descending = _Sort == e.Column.SortMemberPath && !_Descending;
                    _Sort = e.Column.SortMemberPath;
                    Reload();
                };
                var bar = Part<ScrollBar>("MyScrollBar");
                if (bar != null)
                {
                    // One click on the bar moves exactly one page.
                    bar.SmallChange = 1;
                    bar.LargeChange = 1;
                    bar.ValueChanged += (s, e) => { if (!_Paging) ShowPage(); };
                }
                var quick = Part<ComboBox>("comboBox_Search");
                if (quick != null) quick.KeyDown += (s, e) => { if (e.Key == Key.Enter) Reload(); };
                var search = Part<MultTextBox>("TextBox_Search");
                if (search != null) search.Search += (s, e) => Reload();
                var all = Part<CheckBox>("SelectAllCheck");
                if (all != null) all.Click += (s, e) =>
                {
                    if (all.IsChecked == true) _Grid.SelectAll();
                    else _Grid.UnselectAll();
                };
                Wire("Copy", () => CopyCutPasteHelper.Copy(_Key, _Type, CopyUuids()));
                Wire("Cut", () => CopyCutPasteHelper.Cut(_Key, _Type, CopyUuids()));
                // A paste refreshes the list only when at least one row was pasted.
                Wire("Paste", () => Changed(CopyCutPasteHelper.Paste(_Key, _Type, Parents()).Count));
                Wire("Delete", () => { if (Confirm("确定要删除选中的数据吗？")) Changed(DeleteCommand.Delete(_Key, _Type, GetSelectedUuid())); });
                // The permission is checked before the confirmation is shown.
                Wire("DeleteReAdd", () => { if (CheckManager.Permission_DeleteAdd() && Confirm("确定要删除并重新添加选中的数据吗？")) Changed(DeleteCommand.DeleteReAdd(_Key, _Type, GetSelectedUuid()).Count); });
                Wire("Restore", () => Changed(DeleteCommand.Restore(_Key, _Type, GetSelectedUuid())), "Undo");
                Wire("Upload", () => UploadCommand.Upload(_Key), "Save");
                Wire("Export", () => { if (CheckManager.Permission_Export()) Export(); }, "SaveAs");
                Wire("SelectAll", () => _Grid.SelectAll());
                Wire("Add", () =>
                {
                    if (OpenAdd != null && _Key != null)
                    {
                        OpenAdd(_Key, Parents());
                        // Refreshes after the add window closes, whether or not a row was added.
                        Changed(1);
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>选中行的 UUID。</summary>
        public List<long> GetSelectedUuid()
        {
            // Selected items that are not JW_Base are skipped.
            return _Grid.SelectedItems.OfType<JW_Base>().Select(r => r.UUID).ToList();
        }

        public void ToDisplayCenter(DBKey aKey)
        {
            // A null key makes the callback clear the list instead of querying.
            _LIFOTaskTimer.AddTask(new LIFOTaskState(aKey == null ? null : new object[] { aKey }));
        }

        /// <summary>只显示同时满足 aWhere 的行（带筛选条件打开关键词界面时）。</summary>
        public void ToDisplayCenter(DBKey aKey, List<SqlWhere> aWhere)
        {
            // The filter stays in force until replaced; later reloads from sorting or searching
            // keep it.
            _Filter = aWhere;
            var label = Part<FilterControl>("Filter_LabelControl");
            if (label != null) label.FilterTextVisibility = aWhere != null && aWhere.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            ToDisplayCenter(aKey);
        }

        private readonly Dictionary<string, string> _Captions = new Dictionary<string, string>();
        private readonly HashSet<string> _CaptionsShown = new HashSet<string>();

        /// <summary>筛选标题的一部分（模板 / 高级 / 文字 / 列头搜索）：其文字（aDesc，null：保持不变）以及是否
        /// 显示（aShow，null：保持不变）；Filter_LabelControl 显示要显示的各部分（关键词筛选 / 重复筛选时始终显示）。</summary>
        public void SetCaption(string aPart, string aDesc, bool? aShow)
        {
            // A part with no text, or with empty text, is left out even when it is marked shown.
            if (aDesc != null) _Captions[aPart] = aDesc;
            if (aShow == true) _CaptionsShown.Add(aPart);
            else if (aShow == false) _CaptionsShown.Remove(aPart);
            var label = Part<FilterControl>("Filter_LabelControl");
            if (label == null) return;
            label.FilterTextContext = string.Join("  ", _CaptionsShown.Where(p => _Captions.ContainsKey(p) && _Captions[p] != "").Select(p => _Captions[p]));
            label.FilterTextVisibility = label.FilterTextContext != "" || (_Filter != null && _Filter.Count > 0) || (_Type == EDataType.Keyword && FilterManager.MainFilter.RepeatKeyword) ? Visibility.Visible : Visibility.Collapsed;
        }

        public void ToClearCenter()
        {
            _Key = null;
            _Rows = new List<JW_Base>();
            // ItemsSource is emptied before ShowCount so the selection count reads zero.
            _Grid.ItemsSource = null;
            ShowCount();
            var busy = Part<EditorBusySign>("BusySign");
            if (busy != null) busy.IsBusy = false;
        }

        /// <summary>改过的行就地刷新：库里的新值抄到表格中的同一行对象上再刷新表格，选中的行和下方的编辑面板不变。</summary>
        public void ToUpdateItems(DBKey aKey, List<long> aUuids)
        {
            // Updates for another account, or while nothing is shown, are ignored.
            if (_Key == null || !_Key.Equals(aKey) || aUuids == null) return;
            var fresh = CenterRowsQuery.GetByUuids(aKey, _Type, aUuids).ToDictionary(r => r.UUID);
            InvokeHelper.Invoke(_Grid, () =>
            {
                // Every writable, non-indexed property is copied, UUID included. Rows missing from
                // the fresh result keep their old values. Refresh, instead of a new ItemsSource,
                // keeps the selection.
                foreach (var row in _Rows.Where(r => fresh.ContainsKey(r.UUID)))
                    foreach (var p in row.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
                        p.SetValue(row, p.GetValue(fresh[row.UUID]));
                _Grid.Items.Refresh();
            });
        }

        public void ToRemoveItems(DBKey aKey, List<long> aUuids)
        {
            // Removal reloads the whole list for aKey rather than dropping single rows.
            ToDisplayCenter(aKey);
        }

        private void Reload()
        {
            // Reuses the current filter, sort and search text; with no key shown the list is
            // cleared.
            ToDisplayCenter(_Key);
        }

        private void LIFOTaskTimer_TimerCallback(LIFOTaskState Data)
        {
            try
            {
                if (Data == null || Data.TaskCancel) return;
                // TaskParam is the object[] built in ToDisplayCenter, with the key as its first
                // element.
                var key = Data.TaskParam == null ? null : ((object[])Data.TaskParam)[0] as DBKey;
                if (key == null)
                {
                    InvokeHelper.Invoke(System.Windows.Application.Current, ToClearCenter);
                    return;
                }
                string text = null;
                List<long> plans = null, groups = null;
                // UI state is read through the dispatcher; the query below runs outside these
                // invokes.
                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () =>
                {
                    Part<EditorBusySign>("BusySign").IsBusy = true;
                    // Quick search and search box text are joined by a newline and blank ones are
                    // dropped; for example, "a" and "" give "a".
                    text = string.Join("\n", new[] { Part<ComboBox>("comboBox_Search")?.Text, Part<MultTextBox>("TextBox_Search")?.Text }.Where(t => !string.IsNullOrWhiteSpace(t))).Trim();
                    plans = MainManager.GetTreeSelectPlanIndex();
                    groups = MainManager.GetTreeSelectGroupIndex();
                });
                // Conditions are the saved filters for this type and key, followed by _Filter.
                var rows = CenterRowsQuery.GetRows(key, _Type, plans, groups, text, FilterManager.GetFilterWhere(_Type, key).Concat(_Filter ?? new List<SqlWhere>()).ToList(), _Sort, _Descending);
                // A request cancelled during the query leaves _Key and _Rows unchanged.
                if (Data.TaskCancel) return;
                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current, () =>
                {
                    _Key = key;
                    _Rows = rows;
                    var bar = Part<ScrollBar>("MyScrollBar");
                    if (bar != null)
                    {
                        _Paging = true;
                        // C# integer division truncates toward zero, so 0 rows give (-1)/500 = 0.
                        // 500 rows also give 0, and 501 give 1.
                        bar.Maximum = Math.Max(0, (rows.Count - 1) / PageSize);
                        // Stays on the current page if it still exists, else moves to the last
                        // one.
                        bar.Value = Math.Min(bar.Value, bar.Maximum);
                        _Paging = false;
                    }
                    ShowPage();
                    Part<EditorBusySign>("BusySign").IsBusy = false;
                });
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Print.Error(ex);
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

        /// <summary>树中选中的单元（单元界面则为计划），粘贴或添加的行放在其下。</summary>
        private List<long> Parents()
        {
            // Group rows sit under plans; every other type sits under groups.
            return _Type == EDataType.Group ? MainManager.GetTreeSelectPlanIndex() : MainManager.GetTreeSelectGroupIndex();
        }

        private List<long> CopyUuids()
        {
            var uuids = GetSelectedUuid();
            // Permission_CopyCount can change the list through ref; when it returns false, nothing
            // is copied.
            return CheckManager.Permission_CopyCount(ref uuids) ? uuids : new List<long>();
        }

        private void Changed(int aCount)
        {
            // A count of zero or less means nothing changed, so neither the list nor the tree is
            // refreshed.
            if (aCount <= 0 || _Key == null) return;
            Reload();
            MainManager.ToDisplayTree(_Key);
        }

        private static bool Confirm(string aText)
        {
            return MessageDialog.Show(aText, "", MessageBoxButton.YesNo) == MessageBoxResult.Yes;
        }

        private void Export()
        {
            if (_Key == null) return;
            var dlg = new SaveFileDialog { Filter = "CSV|*.csv", FileName = _Type + ".csv" };
            if (dlg.ShowDialog() != true) return;
            // The method is found by name, e.g. ProcessExportKeywordCsv for Keyword. When it is
            // missing, the call throws and the exception is logged by Wire.
            typeof(ExportCommand).GetMethod("ProcessExport" + _Type + "Csv", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { _Key, GetSelectedUuid(), new ExportSelectModel { FilePath = dlg.FileName } });
        }

        /// <summary>操作面板的 Button_X、菜单的 Menu_X 以及表格中 X（或 aCommand：恢复 Undo、上传 Save、导出 SaveAs）的命令绑定都执行 aAction。</summary>
        private void Wire(string aName, Action aAction, string aCommand = null)
        {
            // Each action runs only while a key is shown; its exceptions are logged, not rethrown.
            Action run = () =>
            {
                try
                {
                    if (_Key != null) aAction();
                }
                catch (Exception ex)
                {
                    LogHelper.Instance.Print.Error(ex);
                }
            };
            var menu = Part<MenuItem>("Menu_" + aName);
            // 带 Command 的菜单项经表格的命令绑定执行，不再另挂 Click（否则执行两次）
            if (menu != null && menu.Command == null) menu.Click += (s, e) => run();
            // Buttons are looked up on the first field whose name starts with ActionPanel_.
            var panel = _Control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FirstOrDefault(f => f.Name.StartsWith("ActionPanel_"));
            var button = panel == null ? null : panel.FieldType.GetField("Button_" + aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(panel.GetValue(_Control)) as Button;
            if (button != null) button.Click += (s, e) => run();
            var command = typeof(ApplicationCommands).GetProperty(aCommand ?? aName)?.GetValue(null) as ICommand;
            // 菜单项的命令在表格上没有绑定（如子链的 导出 SaveAs）时补一个
            if (command != null && menu?.Command == command && !_Grid.CommandBindings.OfType<CommandBinding>().Any(b => b.Command == command)) _Grid.CommandBindings.Add(new CommandBinding(command));
            // Handlers are only ever added, so a second Wire for the same command would run it
            // twice.
            foreach (CommandBinding b in _Grid.CommandBindings)
                if (command != null && b.Command == command) b.Executed += (s, e) => run();
        }

        /// <summary>没有单元格模板的模板列显示其 x:Name 所指的行属性（行有该属性时）；
        /// 通用列按本类的对照表（CenterColumns）显示实体字段并设列头，对照表里没有的通用列隐藏。</summary>
        private void SetColumns()
        {
            var rowType = CenterRowsQuery.RowType(_Type);
            var map = CenterColumns.Map(_Type);
            // Only non-public fields are scanned; columns that already have a CellTemplate are
            // left as they are.
            foreach (var f in _Control.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(DataGridTemplateColumn).IsAssignableFrom(f.FieldType)))
            {
                var column = (DataGridTemplateColumn)f.GetValue(_Control);
                if (column == null || column.CellTemplate != null) continue;
                string mapped;
                // Map values read "field|header". A field "A/B" binds property A and passes "A/B"
                // to LinkCellConverter.
                if (map.TryGetValue(f.Name, out mapped)) column.Header = mapped.Split('|')[1];
                else if (CenterColumns.Generic.IsMatch(f.Name)) column.Visibility = Visibility.Collapsed;
                string field = mapped == null ? f.Name : mapped.Split('|')[0], name = field.Split('/')[0];
                // Without a matching row property the column keeps no template and cannot be
                // sorted from here.
                if (rowType.GetProperty(name) == null) continue;
                var text = new FrameworkElementFactory(typeof(TextBlock));
                text.SetBinding(TextBlock.TextProperty, new Binding(name) { Mode = BindingMode.OneWay, Converter = name == field ? null : new LinkCellConverter(), ConverterParameter = field });
                column.CellTemplate = new DataTemplate { VisualTree = text };
                // The Sorting handler passes SortMemberPath as _Sort, so it must be the row
                // property name.
                column.SortMemberPath = name;
                column.CanUserSort = true;
            }
        }

        /// <summary>JSON 链接列表中的一项（CenterColumns.LinkCell）。</summary>
        private class LinkCellConverter : IValueConverter
        {
            public object Convert(object aValue, Type aType, object aParameter, CultureInfo aCulture)
            {
                return CenterColumns.LinkCell(aValue as string, (string)aParameter);
            }

            public object ConvertBack(object aValue, Type aType, object aParameter, CultureInfo aCulture)
            {
                // Bindings here are OneWay only.
                throw new NotSupportedException();
            }
        }

        protected T Part<T>(string aName) where T : class
        {
            // Returns null when the control has no field of that name or it holds another type.
            return _Control.GetType().GetField(aName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.GetValue(_Control) as T;
        }
    }
}
