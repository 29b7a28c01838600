/*
 * A popup window for adding a record. The user picks groups in a tree of accounts, plans and
 * groups, fills in the embedded FengWuControl, and saves. The radio buttons and the search box
 * each rebuild a filtered search and re-run it on the tree. The Loaded event loads the tree with
 * the parent ids passed to the constructor. Save replaces those ids with the selected groups,
 * validates and converts the control's model, and sends an add command whose callback closes the
 * window. Each handler logs its exceptions instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Editor.Application.Command;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Application.Operate.Add.FengWu.ControlItem;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using Pro.QH360API.Model.Request.FengWuRequest;
using Editor.BLL.EditorDB;
using Editor.BLL.Validate;
using Editor.Domain.Error;
using Editor.Application.MainWindow;
using Editor.Domain.CommEnum;

namespace Editor.Application.Operate.Add
{
	/// <summary>
	/// WindowsAdd.xaml 的交互逻辑
	/// </summary>
	public partial class WindowsAdd : PopupWindow
	{
		/// <summary>
		/// Shared key passed to the control, to searches, to the tree load, to validation and to
		/// the add command.
		/// </summary>
		private Editor.Domain.Common.DBKey mKey;
		//选中的逻辑树。
		private List<long> mParents;
		private EditorSelectTreeHelper mSelectTreeHelper = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="WindowsAdd"/> class.
		/// </summary>
		public WindowsAdd(Editor.Domain.Common.DBKey aKey, List<long> aParents)
		{
			InitializeComponent();
			this.mKey = aKey;
			this.mParents = aParents;
			InitialWindow();
		}

		private void InitialWindow()
		{
			try
			{
				mSelectTreeHelper = new EditorSelectTreeHelper(MySelectTree, new Editor.Domain.CommEnum.EDataType[] { EDataType.Account, EDataType.Plan, EDataType.Group });
				// The default is set before the Checked handlers are attached, so it does not
				// start a search.
				radioButton_All.IsChecked = true;
				radioButton_All.Checked += RadioButton_All_Checked;
				radioButton_Empty.Checked += RadioButton_Empty_Checked;
				radioButton_Effective.Checked += RadioButton_Effective_Checked;
				radioButton_Pause.Checked += RadioButton_Pause_Checked;
				this.Button_Save.Click += Button_Save_Click;
				this.Button_Cancel.Click += Button_Cancel_Click;
				this.Loaded += WindowsAdd_Loaded;
				// The control receives its owner and key here, before the user can interact with
				// it.
				this.FengWuControl.mOwner = this;
				this.FengWuControl.mKey = this.mKey;
				this.TextBox_Search.SearchEvent = OnTextSearch;
			}
			catch (Exception ex)
			{
				Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
			}
		}

		/// <summary>
		/// The text argument is ignored, because ExecuteSearch reads the trimmed text from the box
		/// itself.
		/// </summary>
		private void OnTextSearch(string aText)
		{
			ExecuteSearch();
		}

		private void ExecuteSearch()
		{
			try
			{
				var lTask = new TreeViewSearchTask();
				lTask.Key = this.mKey;
				var lText = this.TextBox_Search.GetSearchTextTrim();
				lTask.Search[TreeViewSearchType.Text] = lText;
				// The text filter always applies. The radio branches are exclusive, so "All" adds
				// nothing and each other choice adds exactly one extra filter.
				if (radioButton_All.IsChecked == true)
				{

				}
				else if (radioButton_Empty.IsChecked == true)
				{
					// "Empty" becomes an existence filter with status 0 on the Windows type.
					lTask.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist()
					{
						ExistStatus = 0,
						Type = EDataType.Windows,
					};
				}
				else if (radioButton_Effective.IsChecked == true)
				{
					lTask.Search[TreeViewSearchType.OnlineStatus] = EOnlineStatus.Effective;
				}
				else if (radioButton_Pause.IsChecked == true)
				{
					lTask.Search[TreeViewSearchType.Pause] = EPause.Pause;
				}

				mSelectTreeHelper.ToSearch(lTask);

			}
			catch (Exception ex)
			{
				Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
			}
		}

		/// <summary>
		/// Checked fires only on the button that becomes checked, so each selection change runs one
		/// search.
		/// </summary>
		private void RadioButton_All_Checked(object sender, RoutedEventArgs e)
		{
			ExecuteSearch();
		}

		private void RadioButton_Effective_Checked(object sender, RoutedEventArgs e)
		{
			ExecuteSearch();
		}

		private void RadioButton_Empty_Checked(object sender, RoutedEventArgs e)
		{
			ExecuteSearch();
		}

		private void RadioButton_Pause_Checked(object sender, RoutedEventArgs e)
		{
			ExecuteSearch();
		}

		private void Button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.Close();
			}
			catch (Exception ex)
			{
				Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
			}
		}

		private void Button_Save_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The selection replaces the parent ids from the constructor, which were only used
				// to load the tree.
				this.mParents = mSelectTreeHelper.GetSelectGroupIndex();
				if (this.mParents == null || this.mParents.Count == 0)
				{
					MessageDialog.Show("请选择分组", "提示", MessageBoxButton.OK);
					return;
				}
				else
				{
					List<WindowsType> lFengWu = this.FengWuControl.GetDataModel();
					var lValidResult = WindowsValidate.Validate(this.mKey, lFengWu);
					// A null validation result counts as a pass.
					if (lValidResult != null && lValidResult.IsError == true)
					{
						string lMessage = "";
						if (!string.IsNullOrEmpty(lValidResult.Message))
						{
							lMessage = lValidResult.Message;
						}
						// An error with no message still shows a dialog, with empty text.
						MessageDialog.Show(lMessage);
						return;
					}
					var lMWindows = GetDBWindow(this.mKey, lFengWu);
					// The window stays open until the command reports back through the callback.
					AddCommand.CommandAddEditorData(this.mKey, mParents, lMWindows, res => { QueryCtygory_Happened(res); });
				}

			}
			catch (Exception ex)
			{
				Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
			}
		}

		/// <summary>
		/// The id list from the add command is not used; the window just closes through
		/// InvokeOnCheck.
		/// </summary>
		private void QueryCtygory_Happened(List<long> obj)
		{
			try
			{
				Editor.Domain.Common.InvokeHelper.InvokeOnCheck(this, new Action(() =>
				{
					this.Close();
				}));
			}
			catch (Exception ex)
			{
				Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
			}
		}

		private void WindowsAdd_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				// This runs before any save, so it still uses the constructor's parent ids.
				this.mSelectTreeHelper.ToLoadAsyn(this.mKey, this.mParents);
			}
			catch (Exception ex)
			{
				Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
			}
		}

		private MWindows GetDBWindow(Editor.Domain.Common.DBKey aKey, List<WindowsType> aFengWu)
		{
			// A conversion failure is outside this try, so it reaches Button_Save_Click's catch
			// and the save is abandoned.
			var lMWindows = BWindows.ConvertToDBModel(aFengWu);
			try
			{
				// If any of these three steps fails, the error is only logged and the partly
				// prepared model is still returned and saved. The steps run in order: defaults,
				// then removal of duplicate text, then backups.
				BWindows.SetAddDefault(aKey, lMWindows);
				BWindows.UpdateRepeat(lMWindows);//去掉文字重复            
				BWindows.UpdateBak(lMWindows);//安装备选方案。
			}
			catch (Exception ex)
			{
				Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
			}
			return lMWindows;
		}
	}
}
