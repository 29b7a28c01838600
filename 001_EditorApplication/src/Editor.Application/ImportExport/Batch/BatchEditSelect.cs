/*
 * Two tab pages of the batch keyword editor share one layout. BatchEditSelect puts a plan/group
 * selection tree beside a text editor for "old,new" lines and a whole-word-replace check box.
 * BatchEditContain shows only the editor and the check box. Both build their content in the
 * constructor through the shared Layout method. The select page then needs InitControl to create
 * its tree helper and start loading the tree for an account.
 */
using System.Windows;
using System.Windows.Controls;
using Editor.Application.MainWindow;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using ICSharpCode.AvalonEdit;

namespace Editor.Application.ImportExport.Batch
{
    /// <summary>编辑页的“选定”选项卡：用于选择行的父节点的计划 / 单元树、文本行、替换选项。</summary>
    public class BatchEditSelect : UserControl
    {
        public readonly EditorSelectTree MySelectTree = new EditorSelectTree();
        public readonly TextEditor MyTextEditor = new TextEditor();
        public readonly CheckBox CheckBox_Replace = new CheckBox { Content = "整词替换" };
        /// <summary>
        /// Null until InitControl runs.
        /// </summary>
        public EditorSelectTreeHelper mTreeHelper;

        public BatchEditSelect()
        {
            Content = BatchEditContain.Layout(MySelectTree, MyTextEditor, CheckBox_Replace);
        }

        public void InitControl(DBKey aKey, EDataType aDataType, BatchWindow aWindow)
        {
            // The levels the tree loads depend on the data type: for Plan it stops at plans, and
            // for any other type it also loads groups, so groups can be ticked as parents.
            mTreeHelper = aDataType == EDataType.Plan ? new EditorSelectTreeHelper(MySelectTree, EDataType.Account, EDataType.Plan)
                : new EditorSelectTreeHelper(MySelectTree, EDataType.Account, EDataType.Plan, EDataType.Group);
            // 加载账户的计划/单元树，供勾选
            mTreeHelper.ToLoadAsyn(aKey, null);
        }
    }

    /// <summary>编辑页的“包含”选项卡：文本行和替换选项。</summary>
    public class BatchEditContain : UserControl
    {
        public readonly TextEditor MyTextEditor = new TextEditor();
        public readonly CheckBox CheckBox_Replace = new CheckBox { Content = "整词替换" };

        public BatchEditContain()
        {
            Content = Layout(null, MyTextEditor, CheckBox_Replace);
        }

        public void InitControl(DBKey aKey, EDataType aDataType, BatchWindow aWindow)
        {
        }

        /// <summary>左侧为树（如有）；右侧为提示、文本行和选项。</summary>
        internal static Grid Layout(Control aTree, TextEditor aEditor, CheckBox aReplace)
        {
            var grid = new Grid();
            // A zero-width first column collapses the tree area when no tree is passed, which lets
            // the same grid serve both pages; with a tree the column is 220 wide.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(aTree == null ? 0 : 220) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            if (aTree != null) grid.Children.Add(aTree);
            var right = new DockPanel();
            var hint = new TextBlock { Text = "每行一条：原关键词,新关键词" };
            DockPanel.SetDock(hint, Dock.Top);
            DockPanel.SetDock(aReplace, Dock.Bottom);
            right.Children.Add(hint);
            right.Children.Add(aReplace);
            // The editor is added last and has no dock set, so DockPanel's default last-child fill
            // gives it the space between the hint and the check box.
            right.Children.Add(aEditor);
            Grid.SetColumn(right, 1);
            grid.Children.Add(right);
            return grid;
        }
    }
}
