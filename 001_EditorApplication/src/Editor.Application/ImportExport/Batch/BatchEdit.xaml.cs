/*
 * A WPF control for the edit step of a batch workflow. The owner window calls InitControl, which
 * stores the context, labels the two tabs for plan or group mode, starts the select and contain
 * child editors, and hooks up the buttons. Next checks the batch-edit permission and validates
 * input, then builds a BatchEditSelectInfo from the active tab. It moves the owner window to its
 * check step and hands the info to that window's check control. Cancel closes the owner window,
 * and each handler logs its exceptions instead of rethrowing them.
 */
using Editor.Application.Manager;
using Editor.Domain.CommEnum;
using ICSharpCode.AvalonEdit.Document;
using Pro.ExControls.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Editor.Application.ImportExport.Batch
{
   public partial class BatchEdit : UserControl
   {
       private BatchWindow mBatchWindow;
       private EDataType mDataType;
       private Domain.Common.DBKey mKey;
       private Domain.Common.StringCache.StringReference mReplaceString;
       public BatchEdit()
       {
           InitializeComponent();
       }
       /// <summary>
       /// Must run before the buttons do anything, since their click handlers are attached here and
       /// not in the constructor.
       /// </summary>
       public void InitControl(Domain.Common.DBKey aKey, EDataType aDataType, Domain.Common.StringCache.StringReference aSameString, BatchWindow aOwnerWindow)
       {
           try
           {
               mKey = aKey;
               mDataType = aDataType;
               mReplaceString = aSameString;
               mBatchWindow = aOwnerWindow;
               // Any data type other than Plan gets the group headers.
               if (mDataType == EDataType.Plan)
               {
                   TabItem_Select.Header = "选中计划";
                   TabItem_Contain.Header = "包含计划";
               }
               else
               {
                   TabItem_Select.Header = "选中组别";
                   TabItem_Contain.Header = "包含组别";
               }
               MyBatchEditSelect.InitControl(mKey, mDataType, mBatchWindow);
               MyBatchEditContain.InitControl(mKey, mDataType, mBatchWindow);
               Button_Edit_Next.Click += new RoutedEventHandler(Button_Edit_Next_Click);
               Button_Edit_Cancel.Click += new RoutedEventHandler(Button_Edit_Cancel_Click);
               mBatchWindow.Closing += new CancelEventHandler(mBooster360Window_Closing);
           }
           catch (Exception ex)
           {
               // A failure partway through is logged and swallowed, so the steps after it in the
               // block do not run.
               Pro.Common.LogCenter.LogHelper.Instance.Print.Error("BatchEdit.InitControl", ex);
           }
       }
       #region UI交互事件


       private void Button_Edit_Next_Click(object sender, RoutedEventArgs e)
       {
           try
           {
               // The permission is checked against the line count of the active tab's editor,
               // before any other validation. Blank lines count, and an AvalonEdit document always
               // has at least one line, so an empty editor counts as 1.
               if (!CheckManager.Permission_BatchEditCount((TabItem_Select.IsSelected ? this.MyBatchEditSelect.MyTextEditor : this.MyBatchEditContain.MyTextEditor).Document.Lines.Count, null, true)) //检查批量修改个数的权限
               {
                   return;
               }
               BatchEditSelectInfo editInfo = new BatchEditSelectInfo();
               editInfo.DataType = mDataType;
               if (TabItem_Select.IsSelected)
               {
                   #region 选中修改
                   editInfo.BatchType = EBatchEditSelectType.Select;
                   List<long> select = null;
                   // Plan mode reads plan indices and every other type reads group indices, both
                   // from the select tab's tree helper.
                   if (mDataType == EDataType.Plan)
                   {
                       select = this.MyBatchEditSelect.mTreeHelper.GetSelectPlanIndex();
                   }
                   else
                   {
                       select = this.MyBatchEditSelect.mTreeHelper.GetSelectGroupIndex();
                   }

                   // A null or empty selection stops here with a message, before the edit text is
                   // looked at.
                   if (select == null || select.Count == 0)
                   {
                       Report.ExControls.Windows.MessageDialog.Show("未选择有效的修改项。");
                       return;
                   }
                   editInfo.SelectParent = select;
                   // Text that is only whitespace counts as empty.
                   if (MyBatchEditSelect.MyTextEditor.Text.Trim() == "")
                   {
                       Report.ExControls.Windows.MessageDialog.Show("未填写修改内容");
                       return;
                   }
                   bool? isReplace = MyBatchEditSelect.CheckBox_Replace.IsChecked;
                   // The comparison with true already excludes null, so an unchecked or
                   // indeterminate box both give false.
                   if (isReplace == true && isReplace.HasValue)
                       editInfo.Replace = true;
                   else
                       editInfo.Replace = false;
                   List<string> newDoc = new List<string>();
                   IList<DocumentLine> lines = MyBatchEditSelect.MyTextEditor.Document.Lines;
                   // Every line is trimmed and kept, blank ones too, and GetText with the line's
                   // offset and length leaves out the line break. For example, " a", "", "b "
                   // becomes ["a", "", "b"].
                   for (int i = 0; i < lines.Count; i++)
                   {
                       DocumentLine line = lines[i];
                       string word = MyBatchEditSelect.MyTextEditor.Document.GetText(line.Offset, line.Length);
                       word = word.Trim();
                       newDoc.Add(word);
                   }
                   editInfo.Document = newDoc.ToArray();
                   #endregion
               }
               else
               {
                  
                       #region 包含  
                       // Contain mode reads no tree selection, so SelectParent is never set on
                       // this path.
                       editInfo.BatchType = EBatchEditSelectType.Contain;
                       if (MyBatchEditContain.MyTextEditor.Text.Trim() == "")
                       {
                           Report.ExControls.Windows.MessageDialog.Show("未填写修改内容");
                           return;
                       }
                       bool? isReplace = MyBatchEditContain.CheckBox_Replace.IsChecked;
                       if (isReplace == true && isReplace.HasValue)
                           editInfo.Replace = true;
                       else
                           editInfo.Replace = false;
                       List<string> newDoc = new List<string>();
                       IList<DocumentLine> lines = MyBatchEditContain.MyTextEditor.Document.Lines;
                       for (int i = 0; i < lines.Count; i++)
                       {
                           DocumentLine line = lines[i];
                           string word = MyBatchEditContain.MyTextEditor.Document.GetText(line.Offset, line.Length);
                           word = word.Trim();
                           newDoc.Add(word);
                       }
                       editInfo.Document = newDoc.ToArray();
                       #endregion

                   
               }
               // The owner window is switched to the check step before the check control receives
               // the assembled info.
               this.mBatchWindow.SetWindowState(EBatchStep.Edit_Check);
               this.mBatchWindow.MyBatchCheck.InitControl(editInfo);


           }
           catch (Exception ex)
           {
               Pro.Common.LogCenter.LogHelper.Instance.Print.Error("BatchEdit.Button_Edit_Next_Click", ex);
           }
       }
       private void mBooster360Window_Closing(object sender, CancelEventArgs e)
       {
           try
           {
               if (mBatchWindow.IsConfigPageClosed)
               {

               }
           }
           catch (Exception ex)
           {
               Pro.Common.LogCenter.LogHelper.Instance.Print.Error("BatchEdit.mBooster360Window_Closing", ex);
           }
       }
       private void Button_Edit_Cancel_Click(object sender, RoutedEventArgs e)
       {
           try
           {
               // This closes the whole batch window, not just this step, and raises the window's
               // Closing event.
               this.mBatchWindow.Close();
           }
           catch (Exception ex)
           {
               Pro.Common.LogCenter.LogHelper.Instance.Print.Error("BatchEdit.Button_Edit_Cancel_Click", ex);
           }
       }
       #endregion


   }
}
