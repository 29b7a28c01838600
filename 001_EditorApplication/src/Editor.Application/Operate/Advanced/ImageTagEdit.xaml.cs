/*
 * Lets the user edit an image's tag words one per line. The image's JSON TagWord list is loaded
 * into a text editor by a BackgroundWorker, each edit re-parses the lines into _tempList, and Sure
 * validates that list before exposing it through mReturnData. Construction routes
 * initImageTagEditUI through InvokeHelper; it wires the handlers, starts the worker and seeds
 * mReturnData with the stored tags. The worker disables the edit area and Sure button, fills the
 * editor through the dispatcher, and both are re-enabled when it completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Document;
using Pro.Common;
using Pro.ExControls.Windows;
using Report.ExControls.Windows;
using Editor.Domain;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;


namespace Editor.Application.Operate.Advanced
{
    /// <summary>
    /// ImageTagEdit.xaml 的交互逻辑
    /// </summary>
    public partial class ImageTagEdit : PopupWindow, IComponentConnector
    {
        #region 成员变量
        /* -----------------------------------成员变量----------------------------------- */
        private BackgroundWorker VInitializeBackgroundWorker = new BackgroundWorker();
        /// <summary>
        /// The image being edited: its TagWord is read as a JSON string list, and its VTagWords is
        /// overwritten with the newline-joined tags.
        /// </summary>
        private MImage _mImage;

        /// <summary>
        /// 共享优提词
        /// </summary>
        private List<string> _tempList = new List<string>();
        /// <summary>
        /// Set to the stored tags at startup, and replaced by the _tempList reference only when
        /// Sure passes every check.
        /// </summary>
        public List<string> mReturnData;
        #endregion

        #region 构造函数
        /* -----------------------------------构造函数----------------------------------- */
        public ImageTagEdit(MImage aImage)
        {
            this.InitializeComponent();
            _mImage = aImage;
            createImageTagEditUI();
        }
        #endregion

        #region 事件
        /* -----------------------------------事件----------------------------------- */
        private void createImageTagEditUI()
        {
            // Handler wiring and the worker start go through InvokeHelper on this window at Normal
            // priority.
            InvokeHelper.Invoke(this, initImageTagEditUI, DispatcherPriority.Normal);
        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnSure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty editor, or lines that all reduce to nothing after cleaning, leaves
                // _tempList empty and blocks confirming.
                if (_tempList == null || _tempList.Count == 0)
                {
                    MessageDialog.Show("共享优提词不能为空");
                    return;
                }

                // At most five distinct tags are accepted; a sixth distinct line is rejected here,
                // not while typing.
                if (_tempList.Count > 5)
                {
                    MessageDialog.Show("不能超过5个词优");
                    return;
                }

                foreach (var item in _tempList)
                {
                    // The limit counts bytes from Gbk.GetByteCount, not characters: the message's
                    // 20 Chinese characters correspond to 40 bytes at two bytes each.
                    if (Pro.Common.MyTools.Gbk.GetByteCount(item) > 40)
                    {
                        MessageDialog.Show("优提词长度必须在1-20个中文字符长度范围");
                        return;
                    }
                }

                // Reached only when all checks pass; otherwise the window stays open and
                // mReturnData keeps its earlier value.
                mReturnData = _tempList;
                this.Close();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("ImageTagEdit.btnSure_Click",ex);
                return;
            }
        }

        /// <summary>
        /// 当共享优提词TextEditor被编辑时触发的事件
        /// </summary>
        private void TextEditor_ImageTags_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Calls made before the window is loaded are skipped; the Loaded subscription in
                // initImageTagEditUI runs this handler again once loading finishes.
                if (!IsLoaded)
                {
                    return;
                }

                IList<DocumentLine> documentLines = TextEditor_ImageTags.TextArea.Document.Lines;
                // A negated character class: Regex.Replace deletes every character outside CJK
                // ideographs, word characters and the listed punctuation, so spaces vanish and "a
                // b" becomes "ab".
                string replaceStr = @"[^\u4e00-\u9fa5|^\w|^!@#$%^&*\(\)_\+-=`{}:'\[\]？?（）]";
                // Rebuilt from scratch on every change, so the list mirrors the current editor
                // text.
                _tempList.Clear();
                for (int i = 0; i < documentLines.Count; i++)
                {
                    DocumentLine line = documentLines[i];
                    string lineText = TextEditor_ImageTags.Document.GetText(line.Offset, line.Length);
                    lineText = Regex.Replace(lineText, replaceStr, "");
                    // Empty results and duplicates after cleaning are dropped: lines "cat", "c at"
                    // and "" yield one tag, and the counter shows 1.
                    if (!string.IsNullOrEmpty(lineText) && !_tempList.Contains(lineText))
                    {
                        _tempList.Add(lineText);
                    }
                }

                Record_Tags.SelectedCountTextStr = _tempList.Count.ToString();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("ImageTagEdit.TextEditor_ImageTags_TextChanged",ex);
                return;
            }
        }

        //-----------------基础数据加载---------------//
        private void VInitializeBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //加载图片标签数据
                loadImageTagsData();
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                return;
            }
        }

        private void VInitializeBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void VInitializeBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DoWork catches and logs its own exceptions, so this runs and re-enables the edit
            // area even when loading failed.
            enableImageTagEditUI();
        }
        #endregion

        #region 业务操作
        /// <summary>
        /// 初始化界面事件与后台加载
        /// </summary>
        private void initImageTagEditUI()
        {
            btnCancle.Click += btnCancle_Click;
            btnSure.Click += btnSure_Click;
            TextEditor_ImageTags.TextChanged += TextEditor_ImageTags_TextChanged;
            // Reuses the TextChanged handler on Loaded, so _tempList is built from text set before
            // loading finished.
            this.Loaded += TextEditor_ImageTags_TextChanged;
            Record_Tags.RecordCountTextStr = "";

            VInitializeBackgroundWorker.ProgressChanged += VInitializeBackgroundWorker_ProgressChanged;
            VInitializeBackgroundWorker.DoWork += VInitializeBackgroundWorker_DoWork;
            VInitializeBackgroundWorker.RunWorkerCompleted += VInitializeBackgroundWorker_RunWorkerCompleted;
            VInitializeBackgroundWorker.WorkerSupportsCancellation = true;
            VInitializeBackgroundWorker.WorkerReportsProgress = true;
            // loadImageTagsData runs on the worker thread and disables the edit area and Sure
            // button first.
            VInitializeBackgroundWorker.RunWorkerAsync();

            // Seeds the result with the stored tags, so closing without a successful Sure hands
            // them back unchanged.
            mReturnData = MyJson.Deserialize<List<string>>(_mImage.TagWord);
        }

        private void enableImageTagEditUI()
        {
            InvokeHelper.Invoke(this, loadImageTagEditUI, DispatcherPriority.Normal);
        }

        private void disableImageTagEditUI()
        {
            InvokeHelper.Invoke(this, loadImageTagEditUIEnabled, DispatcherPriority.Normal);
        }

        /// <summary>
        /// 启用编辑区域
        /// </summary>
        private void loadImageTagEditUI()
        {
            Border_Negative.IsEnabled = true;
            btnSure.IsEnabled = true;
        }

        /// <summary>
        /// 禁用编辑区域
        /// </summary>
        private void loadImageTagEditUIEnabled()
        {
            Border_Negative.IsEnabled = false;
            btnSure.IsEnabled = false;
        }

        /// <summary>
        /// 加载图片标签数据
        /// </summary>
        private void loadImageTagsData()
        {
            // This runs on the worker thread, so every UI change goes through InvokeHelper.
            disableImageTagEditUI();

            StringBuilder vSBuilder = new StringBuilder();

            List<string> vTagList = MyJson.Deserialize<List<string>>(_mImage.TagWord);
            if (vTagList != null && vTagList.Count > 0)
            {
                foreach (var item in vTagList)
                {
                    // One tag per line, matching how TextChanged splits the editor back into tags;
                    // the trailing newline's empty last line is ignored there.
                    vSBuilder.AppendLine(item);
                }
            }

            // Written onto the image object passed in, even if the dialog is later cancelled.
            _mImage.VTagWords = vSBuilder.ToString();

            InvokeHelper.Invoke(this, () =>
            {
                TextEditor_ImageTags.Text = _mImage.VTagWords;
                // The initial count uses the raw stored list, before cleaning and de-duplication;
                // the next TextChanged run recomputes it.
                Record_Tags.SelectedCountTextStr = vTagList == null ? "0" : vTagList.Count.ToString();
            }, DispatcherPriority.Normal);
        }
        #endregion
    }
}
