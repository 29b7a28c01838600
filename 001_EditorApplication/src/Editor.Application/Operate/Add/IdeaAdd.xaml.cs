/*
 * A window for adding one idea record. The user fills in title, description and URL text boxes and
 * picks target groups in a selection tree, which can be filtered by search text and a status radio
 * option. Every text edit restarts a one-shot timer, so the preview is drawn only after typing
 * pauses. Saving reads the tree's current selection and builds an MIdea from the fields. It then
 * validates the record, sends an add command and hides the window, and the command's completion
 * callback closes it. The level key passed to the constructor is shared by the text boxes, the
 * tree, validation and the command.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Editor.Application.MainWindow;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.Error;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;

namespace Editor.Application.Operate.Add
{
    /// <summary>
    ///     IdeaAdd.xaml 的交互逻辑
    /// </summary>
    public partial class IdeaAdd
    {
        /// <summary>
        /// Set only in the constructor. It is handed to every text box through GetDBKey and used
        /// for the tree load, search, record defaults, validation and the add command.
        /// </summary>
        private readonly DBKey miLevel;

        /// <summary>
        /// Starts as the caller's parent list, which is used only to load the tree when the window
        /// loads. On save it is replaced by whatever is selected in the tree.
        /// </summary>
        private List<long> mcSelectGroup;
        private EditorSelectTreeHelper mySelectTreeHelper;

        /// <summary>
        /// Works as a debounce. Each edit restarts it and the tick stops it, so the preview is
        /// redrawn once per pause in typing.
        /// </summary>
        private DispatcherTimer previewTimer;

        /// <summary>
        /// One model is reused across renders. The position buttons set Post on it and each tick
        /// overwrites only its text fields, so the chosen position persists between renders.
        /// </summary>
        private readonly IdeaPreviewModel previewModel = new IdeaPreviewModel();

        public IdeaAdd(DBKey aKey, List<long> aParents)
        {
            // Must run before Init, because Init wires up the named controls that it creates.
            InitializeComponent();
            //设置级别
            miLevel = aKey;
            mcSelectGroup = aParents;
            // Init catches and logs its own exceptions, so a failure leaves a partly wired window
            // rather than failing construction.
            Init();
        }

        private void Init()
        {
            try
            {
                // Created here, before Loaded fires, because Window_OnLoaded and the search path
                // both use it.
                mySelectTreeHelper = new EditorSelectTreeHelper(MySelectTree,
                    EDataType.Account, EDataType.Plan, EDataType.Group);

                //创意名称
                TextBox_Title.GetDBKey = GetDBKey;
                TextBox_Title.TextChanged = TextChanged;
                //创意描述1
                TextBox_Desc1.GetDBKey = GetDBKey;
                TextBox_Desc1.TextChanged = TextChanged;
                //创意描述2
                TextBox_Desc2.GetDBKey = GetDBKey;
                TextBox_Desc2.TextChanged = TextChanged;
                //访问URL
                TextBox_VisitUrl.GetDBKey = GetDBKey;
                // Only the URL boxes also receive an owner callback, and it returns this window.
                TextBox_VisitUrl.GetOwner = () => this;
                TextBox_VisitUrl.TextChanged = TextChanged;
                //展现URL
                TextBox_MobileShowUrl.GetDBKey = GetDBKey;
                TextBox_MobileShowUrl.GetOwner = () => this;
                TextBox_MobileShowUrl.TextChanged = TextChanged;

                TextBox_MobileVisitUrl.GetDBKey = GetDBKey;
                TextBox_MobileVisitUrl.GetOwner = () => this;
                TextBox_MobileVisitUrl.TextChanged = TextChanged;

                TextBox_ShowUrl.GetDBKey = GetDBKey;
                TextBox_ShowUrl.GetOwner = () => this;
                TextBox_ShowUrl.TextChanged = TextChanged;

                // IsChecked is set before the Checked handlers are attached, so this initial check
                // does not start a search before the tree has loaded.
                radioButton_All.IsChecked = true;
                radioButton_All.Checked += ButtonBase_OnChecked;
                radioButton_Empty.Checked += ButtonBase_OnChecked;
                radioButton_Effective.Checked += ButtonBase_OnChecked;
                radioButton_Pause.Checked += ButtonBase_OnChecked;

                Button_Save.Click += Button_Save_OnClick;
                Button_Cancel.Click += Button_Cancel_OnClick;
                Loaded += Window_OnLoaded;

                ComboBox_Pause.SelectedValuePath = "Value";
                ComboBox_Pause.DisplayMemberPath = "Text";
                ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                // Selects the first PauseSource entry. On save, Unpause is used only if the
                // selected item is not a CommonControlItem.
                ComboBox_Pause.SelectedIndex = 0;

                // The text passed by the search box is ignored, because SearchColumnCore reads the
                // box again in trimmed form.
                TextBox_Search.SearchEvent = s => SearchColumn();

                previewTimer = new DispatcherTimer();
                // The fifth TimeSpan argument is milliseconds, so a config value of 500 gives a
                // half-second delay.
                previewTimer.Interval = new TimeSpan(0, 0, 0, 0, EditorConfig.TextPreviewDelay);
                previewTimer.Tick += previewTimer_Tick;

                // Until one of these buttons is checked, Post keeps the model's initial value.
                Button_Left.Checked += Button_Left_OnChecked;
                Button_Right.Checked += Button_Right_OnChecked;
                Button_Mobile.Checked += Button_Mobile_OnChecked;
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }

        private void SearchColumn()
        {
            SearchColumnCore();
        }

        private void SearchColumnCore()
        {
            try
            {
                // Each search builds a fresh task. The text filter is always set, even when the
                // trimmed text is empty.
                var taskEntity = new TreeViewSearchTask();
                taskEntity.Key = miLevel;
                var filterText = TextBox_Search.GetSearchTextTrim();
                taskEntity.Search[TreeViewSearchType.Text] = filterText;

                // The All option adds no status filter. The else-if chain ensures at most one
                // status filter is added, even if several buttons report checked.
                if (radioButton_All.IsChecked == true)
                {
                }
                else if (radioButton_Empty.IsChecked == true)
                {
                    // The Empty option adds an existence filter on the Idea type.
                    taskEntity.Search[TreeViewSearchType.Exist] =
                        new TreeViewSearchExist {ExistStatus = 0, Type = EDataType.Idea};
                }
                else if (radioButton_Effective.IsChecked == true)
                {
                    taskEntity.Search[TreeViewSearchType.OnlineStatus] = EOnlineStatus.Effective;
                }
                else if (radioButton_Pause.IsChecked == true)
                {
                    taskEntity.Search[TreeViewSearchType.Pause] = EPause.Pause;
                }
                mySelectTreeHelper.ToSearch(taskEntity);
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }


        private void previewTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                GetSetToPreview(previewModel);
                PreviewHelper.PreviewIdea(previewModel, TextBlock_Preview);
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
            finally
            {
                // Stopping in finally makes each tick a single render even when rendering throws.
                // Otherwise the timer would redraw every interval.
                previewTimer.Stop();
            }
        }

        /// <summary>
        /// Copies the seven trimmed fields without the http prefixing that save applies, so the
        /// preview shows URLs as typed.
        /// </summary>
        internal void GetSetToPreview(IdeaPreviewModel aModel)
        {
            try
            {
                aModel.Title = TextBox_Title.GetTextTrim();
                aModel.Desc1 = TextBox_Desc1.GetTextTrim();
                aModel.Desc2 = TextBox_Desc2.GetTextTrim();
                aModel.VisitUrl = TextBox_VisitUrl.GetTextTrim();
                aModel.ShowUrl = TextBox_ShowUrl.GetTextTrim();
                aModel.MobileVisitUrl = TextBox_MobileVisitUrl.GetTextTrim();
                aModel.MobileShowUrl = TextBox_MobileShowUrl.GetTextTrim();
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }

        private void PreviewIdea()
        {
            try
            {
                // Stop-then-Start resets the interval, so continuous typing keeps pushing the
                // render back. For example, with a 500 ms delay, edits at 0 ms and 300 ms render
                // once, at 800 ms.
                if (previewTimer.IsEnabled)
                {
                    previewTimer.Stop();
                }
                previewTimer.Start();
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }

        private void Button_Mobile_OnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each position button sets Post before restarting the timer, so the next tick
                // draws the new position with the current text.
                previewModel.Post = IdeaPreviewPost.Mobile;
                PreviewIdea();
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }

        private void Button_Right_OnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                previewModel.Post = IdeaPreviewPost.Right;
                PreviewIdea();
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }

        private void Button_Left_OnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                previewModel.Post = IdeaPreviewPost.Left;
                PreviewIdea();
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }


        /// <summary>
        /// Returns true only when ToValid gives null or an empty list. When there are several
        /// results, only the first message is shown. An exception also counts as invalid.
        /// </summary>
        public bool ToValidation(MIdea aModel)
        {
            try
            {
                var lResult = BIdea.ToValid(miLevel, aModel, null, false);
                if (lResult != null && lResult.Count > 0)
                {
                    MessageDialog.Show(lResult[0].Message);
                    return false;
                }
                return true;
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
                return false;
            }
        }

        private MIdea GetSetAddItemValue(DBKey iLevel)
        {
            // The item is created outside the try block, so a record is returned even when filling
            // fails. In that case the partly filled record is left for validation to judge.
            var item = new MIdea();
            try
            {
                // Defaults are applied first, so the field assignments below override them.
                BIdea.SetAddDefault(iLevel, item);

                item.Title = TextBox_Title.GetTextTrim();
                item.Desc1 = TextBox_Desc1.GetTextTrim();
                item.Desc2 = TextBox_Desc2.GetTextTrim();

                var lVisitUrl = TextBox_VisitUrl.GetTextTrim();
                // Only the two visit URLs are prefixed. The show URLs are stored as trimmed.
                PreProcessUrl(ref lVisitUrl);

                item.VisitUrl = lVisitUrl;
                item.ShowUrl = TextBox_ShowUrl.GetTextTrim();

                var lMobile = TextBox_MobileVisitUrl.GetTextTrim();
                PreProcessUrl(ref lMobile);

                item.MobileVisitUrl = lMobile;
                item.MobileShowUrl = TextBox_MobileShowUrl.GetTextTrim();

                var ciItem = ComboBox_Pause.SelectedItem as CommonControlItem;
                var ePAuthorize = EPause.Unpause;
                if (ciItem != null)
                {
                    ePAuthorize = (EPause) ciItem.Value;
                }

                item.Pause = ePAuthorize;
                // These two calls run after every field and the pause value are set, so they see
                // the final record.
                BIdea.UpdateRepeat(item);
                BIdea.UpdateBak(item);
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
            return item;
        }

        private void PreProcessUrl(ref string aTempUrl)
        {
            try
            {
                if (!String.IsNullOrEmpty(aTempUrl))
                {
                    if (!aTempUrl.StartsWith("http://") && !aTempUrl.StartsWith("https://"))
                    {
                        aTempUrl = "http://" + aTempUrl;
                    }
                }
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }


        /// <summary>
        /// Shared by all four radio buttons. Checked fires only for the newly selected button, so
        /// each switch runs one search.
        /// </summary>
        private void ButtonBase_OnChecked(object sender, RoutedEventArgs e)
        {
            SearchColumn();
        }

        private void Button_Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }

        private void Button_Save_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The selection is read fresh on every click, overwriting the constructor's list,
                // and an empty selection stops the save with a prompt.
                mcSelectGroup = mySelectTreeHelper.GetSelectGroupIndex();
                if (mcSelectGroup == null || mcSelectGroup.Count == 0)
                {
                    MessageDialog.Show("请选择添加的结构", "提示", MessageBoxButton.OK);
                    return;
                }
                // The record is built with the same level key that validation and the command
                // receive.
                var model = GetSetAddItemValue(miLevel);
                if (ToValidation(model))
                {
                    Command.AddCommand.CommandAddEditorData(miLevel, mcSelectGroup, model, ReceiveEvent_AddComplete);
                    // The window is hidden rather than closed, so it stays alive until
                    // ReceiveEvent_AddComplete closes it.
                    Hide();
                }
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }

        private void ReceiveEvent_AddComplete(List<long> obj)
        {
            try
            {
                // Close is routed through InvokeHelper with this window at Normal priority. The
                // list argument is not used.
                InvokeHelper.InvokeOnCheck(this, Close, DispatcherPriority.Normal);
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }

        private void Window_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loads the tree with the level key and the caller's parent list once the window
                // has loaded.
                mySelectTreeHelper.ToLoadAsyn(miLevel, mcSelectGroup);
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }

        private DBKey GetDBKey()
        {
            return miLevel;
        }

        private Window GetOwner()
        {
            return this;
        }

        /// <summary>
        /// Shared by all seven text boxes. Both arguments are ignored, and every change restarts
        /// the preview timer.
        /// </summary>
        private void TextChanged(object arg1, string arg2)
        {
            try
            {
                PreviewIdea();
            }
            catch (Exception exception)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(exception);
            }
        }
    }
}
