/*
 * Popup window that adds a short guides record under groups chosen in an account, plan and group
 * tree. On load the tree is filled through the helper from the key and the parent ids passed in.
 * Search text and the four filter radio buttons rebuild a search task in Select. Save takes the
 * tree selection as the parents, validates the FengWuControl entries and converts them to an
 * MShortGuides model. It then hands the model to AddCommand, whose callback closes the window.
 * Exceptions in the handlers are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using Editor.BLL;
using Editor.BLL.Validate;
using Editor.BLL.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.Error;
using Editor.Domain.EditorDB;
using Editor.Application.Command;
using Editor.Application.Operate.Add.FengWu;
using Editor.Application.MainWindow;
using Pro.QH360API.Model.Request;
using Pro.QH360API.Model.Response;
using System.Collections.Concurrent;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using System.Windows.Threading;
namespace Editor.Application.Operate.Add
{
 public partial class ShortGuidesAdd: PopupWindow
 {
  /// <summary>
  /// Database key shared by FengWuControl, the tree helper, ShortGuidesValidate, the conversion and
  /// AddCommand.
  /// </summary>
  DBKey mKey;
  /// <summary>
  /// Starts as the caller's parent ids for the initial tree load; a save replaces it with the ids
  /// selected in the tree.
  /// </summary>
  List<long> parents;
  EditorSelectTreeHelper helper;
  public ShortGuidesAdd(DBKey aKey,List<long> aParents)
  {
   InitializeComponent();
   this.mKey = aKey;
   this.parents = aParents;
   this.Init();
  }
  private void Init()
  {
   try{
    this.FengWuControl.mKey=this.mKey;
    this.FengWuControl.mOwner=this;
    this.helper = new EditorSelectTreeHelper(this.MySelectTree, new EDataType[] { EDataType.Account,EDataType.Plan,EDataType.Group});
    // Checked before the handlers are attached, so no search runs here; the Loaded handler does
    // the first tree fill.
    this.radioButton_All.IsChecked=true;
    this.radioButton_All.Checked+=radioButton_All_Checked;
    this.radioButton_Empty.Checked+=radioButton_Empty_Checked;
    this.radioButton_Effective.Checked+=radioButton_Effective_Checked;
    this.radioButton_Pause.Checked+=radioButton_Pause_Checked;
    this.Button_Save.Click+=Button_Save_Click;
    this.Button_Cancel.Click+=Button_Cancel_Click;
    this.Loaded+=ShortGuidesAdd_Loaded;
    this.TextBox_Search.SearchEvent=this.SearchEvent;
   }catch(Exception ex){
    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
   }
  }
  private void SearchEvent(string a){
   this.Select();
  }
  /// <summary>
  /// Only one radio branch adds a filter, on top of the trimmed text: a missing-data filter, an
  /// online-status filter or a pause filter. "All" leaves just the text. true.Equals treats a null
  /// IsChecked as unchecked.
  /// </summary>
  private void Select()
  {
   try{
    TreeViewSearchTask model= new TreeViewSearchTask();
    model.Key=this.mKey;
    string name = this.TextBox_Search.GetSearchTextTrim();
    model.Search[TreeViewSearchType.Text]=name;
    if(true.Equals(this.radioButton_All.IsChecked)){
    }else if(true.Equals(this.radioButton_Empty.IsChecked)){
     // Keeps only nodes that have no short guides data yet.
     model.Search[TreeViewSearchType.Exist]=new TreeViewSearchExist(){ExistStatus=(int)TreeViewSearchExist.ExistType.NoExist,Type=EDataType.ShortGuides};
    }else if(true.Equals(this.radioButton_Effective.IsChecked)){
     model.Search[TreeViewSearchType.OnlineStatus]=EOnlineStatus.Effective;
    }else if(true.Equals(this.radioButton_Pause.IsChecked)){
     model.Search[TreeViewSearchType.Pause]=EPause.Pause;
    }
    this.helper.ToSearch(model);
   }catch(Exception ex){
    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
   }
  }
  private void radioButton_All_Checked(object sender, RoutedEventArgs e)
  {
   this.Select();
  }
  private void radioButton_Pause_Checked(object sender, RoutedEventArgs e)
  {
   this.Select();
  }
  private void radioButton_Empty_Checked(object sender, RoutedEventArgs e)
  {
   this.Select();
  }
  private void radioButton_Effective_Checked(object sender, RoutedEventArgs e)
  {
   this.Select();
  }
  private void Button_Cancel_Click(object sender, RoutedEventArgs e)
  {
   try{
    this.Close();
   }catch(Exception ex){
    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
   }
  }
  private void Button_Save_Click(object sender, RoutedEventArgs e)
  {
   try{
    // If nothing is selected in the tree, a prompt is shown and nothing is validated or saved.
    this.parents= this.helper.GetSelectGroupIndex();
    if(this.parents==null || this.parents.Count==0){
     MessageDialog.Show("请选择分组","提示",MessageBoxButton.OK);
     return;
    }
    var fengWuTypes = this.FengWuControl.GetDataModel();
    var validateRes = ShortGuidesValidate.Validate(this.mKey, fengWuTypes);
    // A null result is treated as valid. An error without a message shows an empty dialog.
    if (validateRes != null && validateRes.IsError)
    {
     string error="";
     if (!string.IsNullOrEmpty(validateRes.Message))
     {
      error = validateRes.Message;
     }
     MessageDialog.Show(error);
     return;
    }
    MShortGuides model=this.ConvertToLocalDbModel(this.mKey, fengWuTypes);
    // On completion, CallBack closes this window; the id list passed to it is not used.
    AddCommand.CommandAddEditorData(this.mKey, this.parents, model,this.CallBack);
   }catch(Exception ex){
    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
   }
  }
  private void CallBack(List<long> obj)
  {
   try{
    // The close goes through InvokeHelper for this window at Normal priority instead of a direct
    // Close call.
    InvokeHelper.InvokeOnCheck(this, () => {
            this.Close();
                               }, DispatcherPriority.Normal);
   }catch(Exception ex){
    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
   }
  }
  private void ShortGuidesAdd_Loaded(object sender, RoutedEventArgs e)
  {
   try{
    this.helper.ToLoadAsyn(this.mKey,this.parents);
   }catch(Exception ex){
    Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
   }
  }
  /// <summary>
  /// An exception from ConvertToDBModel propagates to the save handler, which logs it and skips the
  /// add. Exceptions from the default, repeat and backup steps are only logged, and the model is
  /// returned in whatever state it reached.
  /// </summary>
  private MShortGuides ConvertToLocalDbModel(DBKey a,List<Pro.QH360API.Model.Request.FengWuRequest.ShortGuidesType> aFengWu)
         { 
             MShortGuides result = BShortGuides.ConvertToDBModel(aFengWu);
             try
             {
                 BShortGuides.SetAddDefault(a, result);
                 BShortGuides.UpdateRepeat(result);
                 BShortGuides.UpdateBak(result);
             }
             catch (Exception ex)
             {
              Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
             }
             return result;
         }
 }
}
