/*
 * Binds a guides edit panel to guides records. ToLoadData queues a load on a LIFOTaskTimer, whose
 * DoLoadTask callback takes mLock and, through LoadData, asks the owner for the selected ids via
 * GetSelectedUuid. With no ids the panel is cleared and disabled. With one id the record is
 * fetched from BGuides and diffed into the 63 text boxes, the status label and the pause combo
 * box. With several ids the boxes are blanked and given a placeholder. Edits come back through
 * OnValueChanged and ComboBox_Pause_SelectionChanged, are gated by EditCheck, compared with a
 * cached record and, when different, passed to EditCommand.Guides_Edit with the whole selected id
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Editor.Domain;
using Editor.Domain.Common.TaskQueue;
using Editor.Domain.EditorDB;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.Error;
using System.Windows.Threading;
using Editor.Domain.SQL.Model;
using Pro.Common;
using Editor.Application.Command;

using Editor.BLL;
using Editor.BLL.EditorDB;

namespace Editor.Application.Operate.EditPanel
{
    /// <summary>
    /// Holds no UI of its own and only drives the GuidesEdit it is given. Its state is
    /// single-record mode (mGuides set), multi-select mode (mGuides null, mMultiGuides set) or
    /// cleared (both null, mKey null). The load path and the edit handlers both read that state, so
    /// a change to one of them must keep the other consistent.
    /// </summary>
    public class GuidesEditHelper
    {
        /// <summary>
        /// The panel whose children are wired in Init and written by every UI update here. It is
        /// assigned once in the constructor and never replaced, so all the InvokeHelper calls
        /// marshal against the same element.
        /// </summary>
        private GuidesEdit mControl;

        #region 添加的方法
        /// <summary>
        /// Supplied by the owner of the panel and called once per load inside LoadData. If it is
        /// never set, LoadData keeps an empty list and every load ends in the clear-and-disable
        /// branch. A null or empty return does the same.
        /// </summary>
        public Func<List<long>> GetSelectedUuid;
        /// <summary>
        /// Placeholder shown as DefaultText in every box, and as the status label content, while
        /// several records are selected. SetControlData and ClearControlData overwrite it with the
        /// empty string again.
        /// </summary>
        private readonly string mMultiText;

        /// <summary>
        /// The constructor sets up the fields that Init and the load path expect before any load
        /// can run, then wires the control. It must receive a panel whose child boxes already
        /// exist, because Init reaches into them directly.
        /// </summary>
        public GuidesEditHelper(GuidesEdit aControl)
        {
            // The escaped literal is used only as display text for multi-select mode and takes
            // part in no comparison.
            mMultiText = "\u591a\u9009\u53ef\u7f16\u8f91";
            // The empty string stands for "no multi-select key yet". GetSelectionKey only returns
            // the empty string when it fails, so the first multi-select load always differs from
            // this value and builds a fresh multi record.
            mSelectionKey = "";
            // Starting with an empty list, not null, lets ToClear call Clear and EditCheck read
            // Count before the first load has filled the field.
            mSelectedUuid = new List<long>();
            // The value from MyTools.NewGuid is used only as the monitor object for the lock
            // statements in DoLoadTask, so any unique reference would serve. It is never compared
            // or shown.
            mLock = MyTools.NewGuid();
            // mControl must be assigned before Init runs, because Init dereferences it on its
            // first wiring statement. Reversing these two lines would make Init throw, log the
            // error and leave mInited false.
            mControl = aControl;
            Init();
        }
        /// <summary>
        /// Cached copy of the single selected record. SetControlData diffs against it and
        /// OnValueChanged compares against it to skip unchanged values. Null means multi-select
        /// mode, a cleared panel or no load yet, and OnValueChanged uses that null to pick its
        /// multi-select branch.
        /// </summary>
        private Editor.Domain.EditorDB.MGuides mGuides;
        /// <summary>
        /// Fingerprint of the current multi-selection built by GetSelectionKey. LoadData rebuilds
        /// the multi-select state only when the new fingerprint differs from this one.
        /// </summary>
        private string mSelectionKey;
        /// <summary>
        /// Per-field record of what has already been sent while several rows are selected. It
        /// starts as a new MGuides, so an edit is sent only when the typed value differs from what
        /// this object holds for that field.
        /// </summary>
        private Editor.Domain.EditorDB.MGuides mMultiGuides;
        /// <summary>
        /// Set false by ToLoadData and true only at the end of a successful LoadData for one or
        /// more ids. While false, EditCheck rejects every edit, so changes raised while a load is
        /// filling the controls are not echoed back as edits.
        /// </summary>
        private bool mLoaded;
        /// <summary>
        /// Becomes true only after Init has finished wiring every control. An exception anywhere in
        /// Init leaves it false, and from then on EditCheck returns false for every edit.
        /// </summary>
        private bool mInited;
        /// <summary>
        /// Database key of the current load. It is passed to BGuides.GetByIndex and
        /// EditCommand.Guides_Edit, and it is handed to every text box through GetCurrentKey.
        /// ToClear sets it to null, which alone is enough to make EditCheck refuse edits.
        /// </summary>
        private DBKey mKey;
        /// <summary>
        /// Runs DoLoadTask for the states that ToLoadData adds. It is created once in Init, so
        /// ToLoadData must not be called before the constructor has run Init.
        /// </summary>
        private LIFOTaskTimer mTaskTimer;
        /// <summary>
        /// Ids of the rows being edited, taken from GetSelectedUuid on each load. Its Count picks
        /// the mode in LoadData, and the whole list is passed to each Guides_Edit call, so one edit
        /// covers every selected id.
        /// </summary>
        private List<long> mSelectedUuid;
        /// <summary>
        /// Guards LoadData and the clear branch in DoLoadTask so that two load callbacks cannot
        /// interleave their state changes. The edit handlers do not take it.
        /// </summary>
        private object mLock;

        /// <summary>
        /// Wires the panel in a fixed order: the task timer, then the key provider and change
        /// callback of each text box, then the mouse and combo box handlers. mInited is set last,
        /// so a failure part way through leaves editing disabled rather than half wired.
        /// </summary>
        private void Init()
        {
            try
            {
                // DoLoadTask becomes the only consumer of the states queued by ToLoadData, so all
                // loading and clearing passes through its cancel checks and lock.
                mTaskTimer = new LIFOTaskTimer(DoLoadTask);

                // Each box pulls the key on demand through GetCurrentKey rather than receiving a
                // copy, so it always sees the mKey of the latest ToLoadData or the null left by
                // ToClear.
                mControl.TextBox_Title1.GetDBKey = GetCurrentKey;
                mControl.TextBox_Title2.GetDBKey = GetCurrentKey;
                mControl.TextBox_Title3.GetDBKey = GetCurrentKey;
                // The three title boxes report edits to the shared OnValueChanged, which tells
                // them apart by the sender's ToString value. That value has to match a case label
                // such as Title1, or the edit is silently ignored.
                mControl.TextBox_Title1.ValueChanged = OnValueChanged;
                mControl.TextBox_Title2.ValueChanged = OnValueChanged;
                mControl.TextBox_Title3.ValueChanged = OnValueChanged;
                // The thirty text boxes follow the same pattern as the titles, in three groups
                // numbered 1 to 10. The names end in 11 to 110, 21 to 210 and 31 to 310, so
                // Text110 is group 1, item 10, and not item 110.
                mControl.TextBox_Text11.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text12.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text13.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text14.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text15.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text16.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text17.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text18.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text19.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text110.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text21.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text22.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text23.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text24.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text25.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text26.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text27.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text28.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text29.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text210.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text31.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text32.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text33.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text34.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text35.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text36.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text37.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text38.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text39.GetDBKey = GetCurrentKey;
                mControl.TextBox_Text310.GetDBKey = GetCurrentKey;
                // Each of these thirty handlers relies on the sender's ToString producing the
                // matching case label in OnValueChanged, for example Text27 for TextBox_Text27.
                mControl.TextBox_Text11.ValueChanged = OnValueChanged;
                mControl.TextBox_Text12.ValueChanged = OnValueChanged;
                mControl.TextBox_Text13.ValueChanged = OnValueChanged;
                mControl.TextBox_Text14.ValueChanged = OnValueChanged;
                mControl.TextBox_Text15.ValueChanged = OnValueChanged;
                mControl.TextBox_Text16.ValueChanged = OnValueChanged;
                mControl.TextBox_Text17.ValueChanged = OnValueChanged;
                mControl.TextBox_Text18.ValueChanged = OnValueChanged;
                mControl.TextBox_Text19.ValueChanged = OnValueChanged;
                mControl.TextBox_Text110.ValueChanged = OnValueChanged;
                mControl.TextBox_Text21.ValueChanged = OnValueChanged;
                mControl.TextBox_Text22.ValueChanged = OnValueChanged;
                mControl.TextBox_Text23.ValueChanged = OnValueChanged;
                mControl.TextBox_Text24.ValueChanged = OnValueChanged;
                mControl.TextBox_Text25.ValueChanged = OnValueChanged;
                mControl.TextBox_Text26.ValueChanged = OnValueChanged;
                mControl.TextBox_Text27.ValueChanged = OnValueChanged;
                mControl.TextBox_Text28.ValueChanged = OnValueChanged;
                mControl.TextBox_Text29.ValueChanged = OnValueChanged;
                mControl.TextBox_Text210.ValueChanged = OnValueChanged;
                mControl.TextBox_Text31.ValueChanged = OnValueChanged;
                mControl.TextBox_Text32.ValueChanged = OnValueChanged;
                mControl.TextBox_Text33.ValueChanged = OnValueChanged;
                mControl.TextBox_Text34.ValueChanged = OnValueChanged;
                mControl.TextBox_Text35.ValueChanged = OnValueChanged;
                mControl.TextBox_Text36.ValueChanged = OnValueChanged;
                mControl.TextBox_Text37.ValueChanged = OnValueChanged;
                mControl.TextBox_Text38.ValueChanged = OnValueChanged;
                mControl.TextBox_Text39.ValueChanged = OnValueChanged;
                mControl.TextBox_Text310.ValueChanged = OnValueChanged;
                // The thirty URL boxes mirror the text boxes one for one, with the same group and
                // item numbering in their names, such as Url310 for group 3, item 10.
                mControl.TextBox_Url11.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url12.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url13.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url14.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url15.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url16.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url17.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url18.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url19.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url110.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url21.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url22.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url23.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url24.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url25.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url26.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url27.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url28.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url29.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url210.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url31.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url32.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url33.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url34.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url35.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url36.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url37.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url38.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url39.GetDBKey = GetCurrentKey;
                mControl.TextBox_Url310.GetDBKey = GetCurrentKey;
                // The URL boxes share the same OnValueChanged handler as the title and text boxes,
                // so a new box only needs its wiring here and a case in both switch branches
                // there.
                mControl.TextBox_Url11.ValueChanged = OnValueChanged;
                mControl.TextBox_Url12.ValueChanged = OnValueChanged;
                mControl.TextBox_Url13.ValueChanged = OnValueChanged;
                mControl.TextBox_Url14.ValueChanged = OnValueChanged;
                mControl.TextBox_Url15.ValueChanged = OnValueChanged;
                mControl.TextBox_Url16.ValueChanged = OnValueChanged;
                mControl.TextBox_Url17.ValueChanged = OnValueChanged;
                mControl.TextBox_Url18.ValueChanged = OnValueChanged;
                mControl.TextBox_Url19.ValueChanged = OnValueChanged;
                mControl.TextBox_Url110.ValueChanged = OnValueChanged;
                mControl.TextBox_Url21.ValueChanged = OnValueChanged;
                mControl.TextBox_Url22.ValueChanged = OnValueChanged;
                mControl.TextBox_Url23.ValueChanged = OnValueChanged;
                mControl.TextBox_Url24.ValueChanged = OnValueChanged;
                mControl.TextBox_Url25.ValueChanged = OnValueChanged;
                mControl.TextBox_Url26.ValueChanged = OnValueChanged;
                mControl.TextBox_Url27.ValueChanged = OnValueChanged;
                mControl.TextBox_Url28.ValueChanged = OnValueChanged;
                mControl.TextBox_Url29.ValueChanged = OnValueChanged;
                mControl.TextBox_Url210.ValueChanged = OnValueChanged;
                mControl.TextBox_Url31.ValueChanged = OnValueChanged;
                mControl.TextBox_Url32.ValueChanged = OnValueChanged;
                mControl.TextBox_Url33.ValueChanged = OnValueChanged;
                mControl.TextBox_Url34.ValueChanged = OnValueChanged;
                mControl.TextBox_Url35.ValueChanged = OnValueChanged;
                mControl.TextBox_Url36.ValueChanged = OnValueChanged;
                mControl.TextBox_Url37.ValueChanged = OnValueChanged;
                mControl.TextBox_Url38.ValueChanged = OnValueChanged;
                mControl.TextBox_Url39.ValueChanged = OnValueChanged;
                mControl.TextBox_Url310.ValueChanged = OnValueChanged;

                #region 操作的方法


                // Clicking the panel background moves focus up to the nearest focusable ancestor,
                // through FocusParent.
                mControl.MouseLeftButtonDown += Control_MouseLeftButtonDown;
                mControl.ComboBox_Pause.SelectedValuePath = "\u0056\u0061\u006c\u0075\u0065";//Value
                mControl.ComboBox_Pause.DisplayMemberPath = "Text";//Name
                // Each item in PauseSource is later cast to CommonControlItem, in both the
                // selection handler and the foreach in SetControlData, so the source must contain
                // only that type.
                mControl.ComboBox_Pause.ItemsSource = CommonDataSource.PauseSource;
                // The selection is reset before the handler is attached, so this initial reset
                // cannot reach ComboBox_Pause_SelectionChanged.
                mControl.ComboBox_Pause.SelectedItem = null;
                // Attaching the handler here, after ItemsSource and SelectedItem are set, keeps
                // the setup steps from being treated as user edits.
                mControl.ComboBox_Pause.SelectionChanged += ComboBox_Pause_SelectionChanged;

                // The status label starts empty. SetControlData later shows the OnlineStatus text,
                // and SetControlMulti shows the placeholder.
                mControl.Label_Status.Content = "";
                #endregion

                // This is the only place mInited becomes true, and it is reached only when every
                // statement above has succeeded.
                mInited = true;

            }
            catch (Exception ex)
            {
                // Init failures are logged and swallowed, so the panel still appears but EditCheck
                // never allows edits.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Left-clicking on the panel hands focus to the first focusable ancestor of the panel
        /// itself. Exceptions from the focus walk are logged rather than raised into WPF input
        /// handling.
        /// </summary>
        private void Control_MouseLeftButtonDown(object aSender, MouseButtonEventArgs aE)
        {
            try
            {
                // FocusParent starts from the panel's Parent, not from the panel, so focus leaves
                // the panel's own subtree.
                FocusParent(mControl);//获取焦点
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Sends a changed pause setting. The same handler also fires when the load path sets
        /// SelectedItem, so the EditCheck gate and the equality test keep those writes from
        /// becoming edits.
        /// </summary>
        private void ComboBox_Pause_SelectionChanged(object aSender, SelectionChangedEventArgs aE)
        {
            try
            {
                // Rejects selection changes raised while nothing valid is loaded, for example
                // while mLoaded is still false during a load or after ToClear has nulled mKey.
                if (!EditCheck())
                {
                    return;
                }
                // ClearControlData and SetControlMulti set SelectedItem to null, and this check
                // makes those resets do nothing here.
                if (mControl.ComboBox_Pause.SelectedItem != null)
                {
                    // The selected item's Value is cast to EPause, so PauseSource values must be
                    // EPause members, or the cast throws and the catch logs it.
                    var pause = (EPause)((CommonControlItem)mControl.ComboBox_Pause.SelectedItem).Value;

                    // With one record loaded, the cached Pause is compared and updated first.
                    // Reselecting the value that SetControlData just showed therefore sends
                    // nothing.
                    if (mGuides != null)
                    {
                        if (mGuides.Pause != pause)
                        {
                            mGuides.Pause = pause;
                            // The escaped field-name literal is the name passed to Guides_Edit for
                            // this setting, alongside the selected id list and the new EPause
                            // value.
                            EditCommand.Guides_Edit(mKey, mSelectedUuid, "\u0050\u0061\u0075\u0073\u0065", pause);
                        }
                    }
                    else
                    {
                        // In multi-select mode there is no cached pause to compare, so every
                        // non-null selection made while editing is allowed is sent for the whole
                        // selection.
                        EditCommand.Guides_Edit(mKey, mSelectedUuid, "\u0050\u0061\u0075\u0073\u0065", pause);
                    }



                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Entry point for the owner when the selection or key changes. It records the key and
        /// resets mLoaded at once, so edits are refused until the queued load finishes. The loading
        /// itself happens later, in DoLoadTask.
        /// </summary>
        public void ToLoadData(DBKey aKey)
        {
            try
            {
                // Clearing mLoaded before queuing means edits typed between this call and the end
                // of LoadData fail EditCheck, even if mKey is already non-null.
                mLoaded = false;
                // mKey is updated synchronously, so GetCurrentKey returns the new key to the boxes
                // before the queued load has run.
                mKey = aKey;
                if (aKey == null)
                {
                    // The cast picks the object[] argument, so the state carries a null array
                    // rather than an array holding one null. DoLoadTask treats a null TaskParam as
                    // a request to clear and disable.
                    var state = new LIFOTaskState((object[])null);
                    mTaskTimer.AddTask(state);
                }
                else
                {
                    // The key is packed into the state so that DoLoadTask receives it as
                    // TaskParam[0] and does not read mKey, which a later ToLoadData may already
                    // have changed.
                    var state = new LIFOTaskState(mKey);
                    mTaskTimer.AddTask(state);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Timer callback that either loads data for the key in the state or clears the panel. It
        /// runs the work under mLock and returns early when the state is flagged as cancelled.
        /// </summary>
        private void DoLoadTask(LIFOTaskState aState)
        {
            try
            {
                // A state with parameters means a load request. Both a null state and a null
                // parameter array fall through to the clear branch below.
                if (aState != null && aState.TaskParam != null)
                {
                    // TaskCancel is checked before and after reading the key, so a state that is
                    // cancelled in between is dropped without touching the panel.
                    if (aState.TaskCancel)
                    {
                        return;
                    }
                    // The "as" cast turns a non-DBKey parameter into null rather than throwing.
                    // LoadData then passes that null key to BGuides.GetByIndex for a single
                    // selection.
                    var key = aState.TaskParam[0] as DBKey;
                    if (aState.TaskCancel)
                    {
                        return;
                    }

                    // LoadData runs inside mLock, so a second callback waits here instead of
                    // interleaving its changes to mSelectedUuid, mGuides and the controls.
                    lock (mLock)
                    {
                        LoadData(key);
                    }
                }
                else
                {

                    // A null state is not cancellable, so it always reaches the clear below. A
                    // non-null state is dropped if cancelled.
                    if (aState != null && aState.TaskCancel)
                    {
                        return;
                    }

                    lock (mLock)
                    {
                        // Clearing under the lock resets the state and the controls together, and
                        // only then is the panel disabled. That order keeps a later load from
                        // seeing a half-cleared panel.
                        ToClear();
                        EnableControl(false);
                    }
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Chooses the panel mode from the number of selected ids and fills the controls to match.
        /// It always ends with mLoaded true unless the selection is empty or an exception occurs.
        /// It must run under mLock, as DoLoadTask ensures.
        /// </summary>
        private void LoadData(DBKey aKey)
        {
            try
            {
                // A fresh list is created on each load, so even when GetSelectedUuid is missing
                // the field is non-null for the Count checks below.
                mSelectedUuid = new List<long>();
                if (GetSelectedUuid != null)
                {
                    // The owner's list is stored as it is returned. A null result is handled by
                    // the next test.
                    mSelectedUuid = GetSelectedUuid();
                }

                // No selection: clear everything and disable the panel. mLoaded stays false from
                // ToLoadData, so EditCheck keeps refusing edits.
                if (mSelectedUuid == null || mSelectedUuid.Count == 0)
                {
                    ToClear();
                    EnableControl(false);
                    return;
                }
                else if (mSelectedUuid.Count > 1)
                {
                    // Multi-select shows no per-record errors, so the error list is emptied before
                    // the multi-select state is checked.
                    EnableControl(true);
                    SetErrors(null);

                    // Reloading the same selection keeps mMultiGuides and the boxes as they are.
                    // New ids, such as going from [10, 20] to [10, 30], give a new key, so the
                    // values already sent and the placeholders are rebuilt.
                    var selectionKey = GetSelectionKey(mSelectedUuid);
                    if (selectionKey != mSelectionKey)
                    {
                        mSelectionKey = selectionKey;
                        // A new MGuides resets the record of values already sent, so the first
                        // edit of each field in the new selection is compared against a fresh
                        // object.
                        mMultiGuides = new MGuides();
                        SetControlMulti();
                    }
                    // mGuides must be null in multi-select mode, because OnValueChanged and the
                    // pause handler use that null to choose the multi-select branch.
                    mGuides = null;
                    mLoaded = true;
                }
                else if (mSelectedUuid.Count == 1)
                {
                    // Single-select enables the panel before fetching, so it stays enabled even if
                    // the fetch returns nothing.
                    EnableControl(true);
                    // Only the first, and only, id is used, together with the key passed in from
                    // the task state.
                    var guides = BGuides.GetByIndex(aKey, mSelectedUuid[0]);

                    if (guides != null)
                    {
                        // Errors are refreshed only when a record is found. If it is missing, the
                        // previous error list stays in place.
                        SetErrors(guides);
                        // The previous mGuides is passed as the source, so only fields that differ
                        // from what is already shown are rewritten. Assigning mGuides before this
                        // call would make every comparison equal, and no box would change.
                        SetControlData(mGuides, guides);
                        mGuides = guides;
                    }
                    // Resetting the key means that returning later to the same multi-selection is
                    // seen as new, and the multi-select placeholders are rebuilt.
                    mSelectionKey = "";
                    mMultiGuides = null;
                    mLoaded = true;
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

        }

        /// <summary>
        /// Builds a short fingerprint of a selection from its count and up to three ids, so that
        /// LoadData can tell whether a multi-selection changed without comparing whole lists.
        /// </summary>
        private string GetSelectionKey(List<long> aSelectedUuid)
        {
            string result;

            result = "";
            try
            {
                // The count leads the key, so selections of different sizes never produce equal
                // keys.
                var count = aSelectedUuid.Count;

                switch (count)
                {
                    // A single id yields a key of the count and that id. LoadData only calls this
                    // for two or more ids.
                    case 1:
                        result = count + "\u9009\u4e2d\u6570\u636e\uff0c" + aSelectedUuid[0];
                        break;
                    case 2:

                        // With exactly two ids, both go into the key in list order, so [5, 9] and
                        // [9, 5] give different keys.
                        result = count + "\u9009\u4e2d\u6570\u636e\uff0c" + aSelectedUuid[0] + "\u3001" + aSelectedUuid[1];

                        break;

                    default:

                        // Integer division picks the middle index. For five ids [10, 20, 30, 40,
                        // 50], middle is 5 / 2 = 2, so the key uses 10, 30 and 50.
                        var middle = count / 2;

                        // Any two lists with the same count and the same ids in the first, middle
                        // and last positions give the same key, and LoadData then keeps the
                        // existing multi-select state. An empty list lands here too, its indexing
                        // throws, and the method returns the empty string.
                        result = count + "\u9009\u4e2d\u6570\u636e\uff0c" + aSelectedUuid[0] + "\u3001" + aSelectedUuid[middle] + "\u3001" + aSelectedUuid[count - 1];

                        break;
                }

            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }

            // On failure the result is still the empty string set above, since the concatenation
            // throws before the assignment.
            return result;
        }


        /// <summary>
        /// 数据编辑
        /// </summary>
        /// <param name="aSender"> 控件名称</param>
        /// <param name="aValue">值</param>
        private void OnValueChanged(object aSender, string aValue)
        {
            // Handles an edit from any of the 63 boxes. The sender's ToString selects the field,
            // and the new value is compared with the cached record of the current mode. Only a
            // differing value is written to the cache and sent with the selected id list and the
            // key.
            try
            {
                // Edits are ignored until a load has completed with a key and at least one id, and
                // again after ToClear.
                if (!EditCheck())
                {
                    return;
                }

                // A null sender leaves fieldName empty. No case matches, so nothing is sent.
                string newValue = aValue;
                string fieldName = "";
                if (aSender != null)
                {
                    fieldName = aSender.ToString();
                }
                // A non-null mGuides means exactly one record is loaded, and its fields are the
                // comparison base.
                if (mGuides != null)
                {
                    switch (fieldName)
                    {
                        // String comparison is by value. Typing the text that is already cached
                        // sends nothing, while any other text, including the empty string, is sent
                        // once.
                        case "Title1":
                            if (mGuides.Title1 != newValue)
                            {
                                // The cache is updated before the send, so a repeat ValueChanged
                                // with the same text is suppressed even if it arrives before the
                                // command finishes.
                                mGuides.Title1 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Title2":
                            if (mGuides.Title2 != newValue)
                            {
                                mGuides.Title2 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Title3":
                            if (mGuides.Title3 != newValue)
                            {
                                mGuides.Title3 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        // The text fields follow the title pattern exactly. Each case both
                        // compares and stores through the property of the same name.
                        case "Text11":
                            if (mGuides.Text11 != newValue)
                            {
                                mGuides.Text11 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text12":
                            if (mGuides.Text12 != newValue)
                            {
                                mGuides.Text12 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text13":
                            if (mGuides.Text13 != newValue)
                            {
                                mGuides.Text13 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text14":
                            if (mGuides.Text14 != newValue)
                            {
                                mGuides.Text14 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text15":
                            if (mGuides.Text15 != newValue)
                            {
                                mGuides.Text15 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text16":
                            if (mGuides.Text16 != newValue)
                            {
                                mGuides.Text16 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text17":
                            if (mGuides.Text17 != newValue)
                            {
                                mGuides.Text17 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text18":
                            if (mGuides.Text18 != newValue)
                            {
                                mGuides.Text18 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text19":
                            if (mGuides.Text19 != newValue)
                            {
                                mGuides.Text19 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text110":
                            if (mGuides.Text110 != newValue)
                            {
                                mGuides.Text110 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text21":
                            if (mGuides.Text21 != newValue)
                            {
                                mGuides.Text21 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text22":
                            if (mGuides.Text22 != newValue)
                            {
                                mGuides.Text22 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text23":
                            if (mGuides.Text23 != newValue)
                            {
                                mGuides.Text23 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text24":
                            if (mGuides.Text24 != newValue)
                            {
                                mGuides.Text24 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text25":
                            if (mGuides.Text25 != newValue)
                            {
                                mGuides.Text25 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text26":
                            if (mGuides.Text26 != newValue)
                            {
                                mGuides.Text26 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text27":
                            if (mGuides.Text27 != newValue)
                            {
                                mGuides.Text27 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text28":
                            if (mGuides.Text28 != newValue)
                            {
                                mGuides.Text28 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text29":
                            if (mGuides.Text29 != newValue)
                            {
                                mGuides.Text29 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text210":
                            if (mGuides.Text210 != newValue)
                            {
                                mGuides.Text210 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text31":
                            if (mGuides.Text31 != newValue)
                            {
                                mGuides.Text31 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text32":
                            if (mGuides.Text32 != newValue)
                            {
                                mGuides.Text32 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text33":
                            if (mGuides.Text33 != newValue)
                            {
                                mGuides.Text33 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text34":
                            if (mGuides.Text34 != newValue)
                            {
                                mGuides.Text34 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text35":
                            if (mGuides.Text35 != newValue)
                            {
                                mGuides.Text35 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text36":
                            if (mGuides.Text36 != newValue)
                            {
                                mGuides.Text36 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text37":
                            if (mGuides.Text37 != newValue)
                            {
                                mGuides.Text37 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text38":
                            if (mGuides.Text38 != newValue)
                            {
                                mGuides.Text38 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text39":
                            if (mGuides.Text39 != newValue)
                            {
                                mGuides.Text39 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text310":
                            if (mGuides.Text310 != newValue)
                            {
                                mGuides.Text310 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        // The URL fields are handled identically, as plain strings passed to
                        // Guides_Edit with the box's own field name.
                        case "Url11":
                            if (mGuides.Url11 != newValue)
                            {
                                mGuides.Url11 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url12":
                            if (mGuides.Url12 != newValue)
                            {
                                mGuides.Url12 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url13":
                            if (mGuides.Url13 != newValue)
                            {
                                mGuides.Url13 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url14":
                            if (mGuides.Url14 != newValue)
                            {
                                mGuides.Url14 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url15":
                            if (mGuides.Url15 != newValue)
                            {
                                mGuides.Url15 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url16":
                            if (mGuides.Url16 != newValue)
                            {
                                mGuides.Url16 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url17":
                            if (mGuides.Url17 != newValue)
                            {
                                mGuides.Url17 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url18":
                            if (mGuides.Url18 != newValue)
                            {
                                mGuides.Url18 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url19":
                            if (mGuides.Url19 != newValue)
                            {
                                mGuides.Url19 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url110":
                            if (mGuides.Url110 != newValue)
                            {
                                mGuides.Url110 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url21":
                            if (mGuides.Url21 != newValue)
                            {
                                mGuides.Url21 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url22":
                            if (mGuides.Url22 != newValue)
                            {
                                mGuides.Url22 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url23":
                            if (mGuides.Url23 != newValue)
                            {
                                mGuides.Url23 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url24":
                            if (mGuides.Url24 != newValue)
                            {
                                mGuides.Url24 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url25":
                            if (mGuides.Url25 != newValue)
                            {
                                mGuides.Url25 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url26":
                            if (mGuides.Url26 != newValue)
                            {
                                mGuides.Url26 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url27":
                            if (mGuides.Url27 != newValue)
                            {
                                mGuides.Url27 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url28":
                            if (mGuides.Url28 != newValue)
                            {
                                mGuides.Url28 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url29":
                            if (mGuides.Url29 != newValue)
                            {
                                mGuides.Url29 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url210":
                            if (mGuides.Url210 != newValue)
                            {
                                mGuides.Url210 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url31":
                            if (mGuides.Url31 != newValue)
                            {
                                mGuides.Url31 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url32":
                            if (mGuides.Url32 != newValue)
                            {
                                mGuides.Url32 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url33":
                            if (mGuides.Url33 != newValue)
                            {
                                mGuides.Url33 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url34":
                            if (mGuides.Url34 != newValue)
                            {
                                mGuides.Url34 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url35":
                            if (mGuides.Url35 != newValue)
                            {
                                mGuides.Url35 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url36":
                            if (mGuides.Url36 != newValue)
                            {
                                mGuides.Url36 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url37":
                            if (mGuides.Url37 != newValue)
                            {
                                mGuides.Url37 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url38":
                            if (mGuides.Url38 != newValue)
                            {
                                mGuides.Url38 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url39":
                            if (mGuides.Url39 != newValue)
                            {
                                mGuides.Url39 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url310":
                            if (mGuides.Url310 != newValue)
                            {
                                mGuides.Url310 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                    }
                }


                else
                {
                    // Multi-select edits compare against mMultiGuides, which only records what
                    // this panel has sent for the current selection, not the stored values of the
                    // rows.
                    switch (fieldName)
                    {
                        // Example: with ids [10, 20] selected, typing a title sends it once for
                        // both ids. Typing the same title again sends nothing, because
                        // mMultiGuides now holds it.
                        case "Title1":
                            if (mMultiGuides.Title1 != newValue)
                            {
                                // Storing the value in mMultiGuides is what suppresses duplicate
                                // sends. A new selection key replaces this object, so the same
                                // text would be sent again for a different selection.
                                mMultiGuides.Title1 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Title2":
                            if (mMultiGuides.Title2 != newValue)
                            {
                                mMultiGuides.Title2 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Title3":
                            if (mMultiGuides.Title3 != newValue)
                            {
                                mMultiGuides.Title3 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text11":
                            if (mMultiGuides.Text11 != newValue)
                            {
                                mMultiGuides.Text11 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text12":
                            if (mMultiGuides.Text12 != newValue)
                            {
                                mMultiGuides.Text12 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text13":
                            if (mMultiGuides.Text13 != newValue)
                            {
                                mMultiGuides.Text13 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text14":
                            if (mMultiGuides.Text14 != newValue)
                            {
                                mMultiGuides.Text14 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text15":
                            if (mMultiGuides.Text15 != newValue)
                            {
                                mMultiGuides.Text15 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text16":
                            if (mMultiGuides.Text16 != newValue)
                            {
                                mMultiGuides.Text16 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text17":
                            if (mMultiGuides.Text17 != newValue)
                            {
                                mMultiGuides.Text17 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text18":
                            if (mMultiGuides.Text18 != newValue)
                            {
                                mMultiGuides.Text18 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text19":
                            if (mMultiGuides.Text19 != newValue)
                            {
                                mMultiGuides.Text19 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text110":
                            if (mMultiGuides.Text110 != newValue)
                            {
                                mMultiGuides.Text110 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text21":
                            if (mMultiGuides.Text21 != newValue)
                            {
                                mMultiGuides.Text21 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text22":
                            if (mMultiGuides.Text22 != newValue)
                            {
                                mMultiGuides.Text22 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text23":
                            if (mMultiGuides.Text23 != newValue)
                            {
                                mMultiGuides.Text23 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text24":
                            if (mMultiGuides.Text24 != newValue)
                            {
                                mMultiGuides.Text24 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text25":
                            if (mMultiGuides.Text25 != newValue)
                            {
                                mMultiGuides.Text25 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text26":
                            if (mMultiGuides.Text26 != newValue)
                            {
                                mMultiGuides.Text26 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text27":
                            if (mMultiGuides.Text27 != newValue)
                            {
                                mMultiGuides.Text27 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text28":
                            if (mMultiGuides.Text28 != newValue)
                            {
                                mMultiGuides.Text28 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text29":
                            if (mMultiGuides.Text29 != newValue)
                            {
                                mMultiGuides.Text29 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text210":
                            if (mMultiGuides.Text210 != newValue)
                            {
                                mMultiGuides.Text210 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text31":
                            if (mMultiGuides.Text31 != newValue)
                            {
                                mMultiGuides.Text31 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text32":
                            if (mMultiGuides.Text32 != newValue)
                            {
                                mMultiGuides.Text32 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text33":
                            if (mMultiGuides.Text33 != newValue)
                            {
                                mMultiGuides.Text33 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text34":
                            if (mMultiGuides.Text34 != newValue)
                            {
                                mMultiGuides.Text34 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text35":
                            if (mMultiGuides.Text35 != newValue)
                            {
                                mMultiGuides.Text35 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text36":
                            if (mMultiGuides.Text36 != newValue)
                            {
                                mMultiGuides.Text36 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text37":
                            if (mMultiGuides.Text37 != newValue)
                            {
                                mMultiGuides.Text37 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text38":
                            if (mMultiGuides.Text38 != newValue)
                            {
                                mMultiGuides.Text38 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text39":
                            if (mMultiGuides.Text39 != newValue)
                            {
                                mMultiGuides.Text39 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Text310":
                            if (mMultiGuides.Text310 != newValue)
                            {
                                mMultiGuides.Text310 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        // The URL cases in multi-select mode mirror the single-record ones field
                        // for field.
                        case "Url11":
                            if (mMultiGuides.Url11 != newValue)
                            {
                                mMultiGuides.Url11 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url12":
                            if (mMultiGuides.Url12 != newValue)
                            {
                                mMultiGuides.Url12 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url13":
                            if (mMultiGuides.Url13 != newValue)
                            {
                                mMultiGuides.Url13 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url14":
                            if (mMultiGuides.Url14 != newValue)
                            {
                                mMultiGuides.Url14 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url15":
                            if (mMultiGuides.Url15 != newValue)
                            {
                                mMultiGuides.Url15 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url16":
                            if (mMultiGuides.Url16 != newValue)
                            {
                                mMultiGuides.Url16 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url17":
                            if (mMultiGuides.Url17 != newValue)
                            {
                                mMultiGuides.Url17 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url18":
                            if (mMultiGuides.Url18 != newValue)
                            {
                                mMultiGuides.Url18 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url19":
                            if (mMultiGuides.Url19 != newValue)
                            {
                                mMultiGuides.Url19 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url110":
                            if (mMultiGuides.Url110 != newValue)
                            {
                                mMultiGuides.Url110 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url21":
                            if (mMultiGuides.Url21 != newValue)
                            {
                                mMultiGuides.Url21 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url22":
                            if (mMultiGuides.Url22 != newValue)
                            {
                                mMultiGuides.Url22 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url23":
                            if (mMultiGuides.Url23 != newValue)
                            {
                                mMultiGuides.Url23 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url24":
                            if (mMultiGuides.Url24 != newValue)
                            {
                                mMultiGuides.Url24 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url25":
                            if (mMultiGuides.Url25 != newValue)
                            {
                                mMultiGuides.Url25 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url26":
                            if (mMultiGuides.Url26 != newValue)
                            {
                                mMultiGuides.Url26 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url27":
                            if (mMultiGuides.Url27 != newValue)
                            {
                                mMultiGuides.Url27 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url28":
                            if (mMultiGuides.Url28 != newValue)
                            {
                                mMultiGuides.Url28 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url29":
                            if (mMultiGuides.Url29 != newValue)
                            {
                                mMultiGuides.Url29 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url210":
                            if (mMultiGuides.Url210 != newValue)
                            {
                                mMultiGuides.Url210 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url31":
                            if (mMultiGuides.Url31 != newValue)
                            {
                                mMultiGuides.Url31 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url32":
                            if (mMultiGuides.Url32 != newValue)
                            {
                                mMultiGuides.Url32 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url33":
                            if (mMultiGuides.Url33 != newValue)
                            {
                                mMultiGuides.Url33 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url34":
                            if (mMultiGuides.Url34 != newValue)
                            {
                                mMultiGuides.Url34 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url35":
                            if (mMultiGuides.Url35 != newValue)
                            {
                                mMultiGuides.Url35 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url36":
                            if (mMultiGuides.Url36 != newValue)
                            {
                                mMultiGuides.Url36 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url37":
                            if (mMultiGuides.Url37 != newValue)
                            {
                                mMultiGuides.Url37 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url38":
                            if (mMultiGuides.Url38 != newValue)
                            {
                                mMultiGuides.Url38 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url39":
                            if (mMultiGuides.Url39 != newValue)
                            {
                                mMultiGuides.Url39 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                        case "Url310":
                            if (mMultiGuides.Url310 != newValue)
                            {
                                mMultiGuides.Url310 = newValue;
                                EditCommand.Guides_Edit(mKey, mSelectedUuid, fieldName, newValue);
                            }
                            break;
                    }
                }


            }
            catch (Exception ex)
            {
                // Failures anywhere in the switch are logged with a fixed message and the
                // exception. The cached value may already have been updated by then.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("\u0047\u0075\u0069\u0064\u0065\u0073\u005f\u786e\u5b9a\u4fee\u6539\u6570\u636e\u65f6\u51fa\u9519\uff0c\u8f93\u5165\u53c2\u6570\uff1a", ex);

            }
        }

        /// <summary>
        /// Handed to every text box as GetDBKey, so the boxes read the live key, including the null
        /// left by ToClear.
        /// </summary>
        private DBKey GetCurrentKey()
        {
            return mKey;
        }

        /// <summary>
        /// Returns true only when Init completed, a load finished, at least one id is selected and
        /// a key is present. Both change handlers check it first, and it is public so that the
        /// owner can make the same test.
        /// </summary>
        public bool EditCheck()
        {
            try
            {
                // mLoaded and mInited are checked first. During ToLoadData and an empty-selection
                // load, mLoaded alone decides the answer.
                if (mLoaded && mInited)
                {
                    // Even after a load, an emptied selection list or a null key, as ToClear
                    // leaves them, makes this false.
                    if (mSelectedUuid != null && mSelectedUuid.Count > 0 && mKey != null)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the helper to its cleared state and then empties the controls. The state is
        /// reset first, so any change event raised by emptying the controls meets a null key and an
        /// empty list in EditCheck.
        /// </summary>
        public void ToClear()
        {
            // Nulling the key alone makes EditCheck refuse edits, and GetCurrentKey now returns
            // null to the boxes.
            mKey = null;
            // Clear empties the same list instance that LoadData received from GetSelectedUuid; it
            // does not replace it.
            mSelectedUuid.Clear();
            mGuides = null;
            mSelectionKey = "";
            mMultiGuides = null;
            // The error list is emptied before the controls, so the panel never shows old errors
            // beside cleared fields.
            SetErrors(null);
            ClearControlData();
        }

        /// <summary>
        /// Enables or disables the whole panel. The write goes through InvokeHelper.Invoke with
        /// mControl, like every control update made from the task-timer path.
        /// </summary>
        public void EnableControl(bool value)
        {
            try
            {
                // The lambda captures value, so the requested state is applied even though the
                // call itself is routed through InvokeHelper.
                Editor.Domain.Common.InvokeHelper.Invoke(mControl, () => { mControl.IsEnabled = value; });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// Builds the error messages for one record and shows them on Record_Error. A null record
        /// shows an empty list, which LoadData uses for multi-select and ToClear for clearing.
        /// </summary>
        private void SetErrors(MGuides aGuides)
        {
            try
            {
                if (aGuides == null)
                {
                    // A new empty list is assigned rather than clearing the existing source.
                    InvokeHelper.Invoke(mControl, () => { mControl.Record_Error.ErrorSource = new List<string>(); });
                }
                else
                {
                    // The message list is built before the invoke and handed over complete, so the
                    // control never sees a partly filled list.
                    List<string> errors = new List<string>();
                    // A status of zero means no error. Any other value is looked up through
                    // ErrorManager and its message is added.
                    if (aGuides.ConflictsStatus != 0)
                    {
                        errors.Add(ErrorManager.GetValidationResult(aGuides.ConflictsStatus).Message);
                    }
                    // The repeat status follows the conflict message. For a record with both set,
                    // the conflict message comes first and the repeat message second.
                    if (aGuides.RepeatStatus != 0)
                    {
                        errors.Add(ErrorManager.GetValidationResult(aGuides.RepeatStatus).Message);
                    }
                    // LocalStatus holds a JSON array of LocalStatusModel. A null result or an
                    // empty array adds nothing.
                    var localStatus = MyJson.Deserialize<List<LocalStatusModel>>(aGuides.LocalStatus);
                    if (localStatus != null && localStatus.Count > 0)
                    {
                        foreach (var item in localStatus)
                        {
                            // One message is added per entry, in array order. Conflict 0, repeat 0
                            // and two local entries give exactly two messages.
                            errors.Add(ErrorManager.GetValidationResult(item.ErrorCode).Message);
                        }
                    }
                    // The finished list replaces the control's error source in a single
                    // assignment.
                    InvokeHelper.Invoke(mControl, () => { mControl.Record_Error.ErrorSource = errors; });
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }


        /// <summary>
        /// 清楚控件数据
        /// </summary>
        public void ClearControlData()
        {
            // Empties the Text and DefaultText of all 63 boxes, the status label and the pause
            // selection, in one invoked delegate. It is public, so the owner can also clear the
            // display without touching the helper's state.
            try
            {
                // Everything is done in one delegate, so the panel changes from filled to empty in
                // a single UI update.
                InvokeHelper.Invoke(mControl, () =>
                {
                    mControl.TextBox_Title1.Text = "";
                    mControl.TextBox_Title2.Text = "";
                    mControl.TextBox_Title3.Text = "";
                    // DefaultText is cleared as well as Text, so the multi-select placeholder does
                    // not remain in boxes emptied after a multi-selection.
                    mControl.TextBox_Title1.DefaultText = "";
                    mControl.TextBox_Title2.DefaultText = "";
                    mControl.TextBox_Title3.DefaultText = "";
                    mControl.TextBox_Text11.Text = "";
                    mControl.TextBox_Text12.Text = "";
                    mControl.TextBox_Text13.Text = "";
                    mControl.TextBox_Text14.Text = "";
                    mControl.TextBox_Text15.Text = "";
                    mControl.TextBox_Text16.Text = "";
                    mControl.TextBox_Text17.Text = "";
                    mControl.TextBox_Text18.Text = "";
                    mControl.TextBox_Text19.Text = "";
                    mControl.TextBox_Text110.Text = "";
                    mControl.TextBox_Text21.Text = "";
                    mControl.TextBox_Text22.Text = "";
                    mControl.TextBox_Text23.Text = "";
                    mControl.TextBox_Text24.Text = "";
                    mControl.TextBox_Text25.Text = "";
                    mControl.TextBox_Text26.Text = "";
                    mControl.TextBox_Text27.Text = "";
                    mControl.TextBox_Text28.Text = "";
                    mControl.TextBox_Text29.Text = "";
                    mControl.TextBox_Text210.Text = "";
                    mControl.TextBox_Text31.Text = "";
                    mControl.TextBox_Text32.Text = "";
                    mControl.TextBox_Text33.Text = "";
                    mControl.TextBox_Text34.Text = "";
                    mControl.TextBox_Text35.Text = "";
                    mControl.TextBox_Text36.Text = "";
                    mControl.TextBox_Text37.Text = "";
                    mControl.TextBox_Text38.Text = "";
                    mControl.TextBox_Text39.Text = "";
                    mControl.TextBox_Text310.Text = "";
                    mControl.TextBox_Text11.DefaultText = "";
                    mControl.TextBox_Text12.DefaultText = "";
                    mControl.TextBox_Text13.DefaultText = "";
                    mControl.TextBox_Text14.DefaultText = "";
                    mControl.TextBox_Text15.DefaultText = "";
                    mControl.TextBox_Text16.DefaultText = "";
                    mControl.TextBox_Text17.DefaultText = "";
                    mControl.TextBox_Text18.DefaultText = "";
                    mControl.TextBox_Text19.DefaultText = "";
                    mControl.TextBox_Text110.DefaultText = "";
                    mControl.TextBox_Text21.DefaultText = "";
                    mControl.TextBox_Text22.DefaultText = "";
                    mControl.TextBox_Text23.DefaultText = "";
                    mControl.TextBox_Text24.DefaultText = "";
                    mControl.TextBox_Text25.DefaultText = "";
                    mControl.TextBox_Text26.DefaultText = "";
                    mControl.TextBox_Text27.DefaultText = "";
                    mControl.TextBox_Text28.DefaultText = "";
                    mControl.TextBox_Text29.DefaultText = "";
                    mControl.TextBox_Text210.DefaultText = "";
                    mControl.TextBox_Text31.DefaultText = "";
                    mControl.TextBox_Text32.DefaultText = "";
                    mControl.TextBox_Text33.DefaultText = "";
                    mControl.TextBox_Text34.DefaultText = "";
                    mControl.TextBox_Text35.DefaultText = "";
                    mControl.TextBox_Text36.DefaultText = "";
                    mControl.TextBox_Text37.DefaultText = "";
                    mControl.TextBox_Text38.DefaultText = "";
                    mControl.TextBox_Text39.DefaultText = "";
                    mControl.TextBox_Text310.DefaultText = "";
                    mControl.TextBox_Url11.Text = "";
                    mControl.TextBox_Url12.Text = "";
                    mControl.TextBox_Url13.Text = "";
                    mControl.TextBox_Url14.Text = "";
                    mControl.TextBox_Url15.Text = "";
                    mControl.TextBox_Url16.Text = "";
                    mControl.TextBox_Url17.Text = "";
                    mControl.TextBox_Url18.Text = "";
                    mControl.TextBox_Url19.Text = "";
                    mControl.TextBox_Url110.Text = "";
                    mControl.TextBox_Url21.Text = "";
                    mControl.TextBox_Url22.Text = "";
                    mControl.TextBox_Url23.Text = "";
                    mControl.TextBox_Url24.Text = "";
                    mControl.TextBox_Url25.Text = "";
                    mControl.TextBox_Url26.Text = "";
                    mControl.TextBox_Url27.Text = "";
                    mControl.TextBox_Url28.Text = "";
                    mControl.TextBox_Url29.Text = "";
                    mControl.TextBox_Url210.Text = "";
                    mControl.TextBox_Url31.Text = "";
                    mControl.TextBox_Url32.Text = "";
                    mControl.TextBox_Url33.Text = "";
                    mControl.TextBox_Url34.Text = "";
                    mControl.TextBox_Url35.Text = "";
                    mControl.TextBox_Url36.Text = "";
                    mControl.TextBox_Url37.Text = "";
                    mControl.TextBox_Url38.Text = "";
                    mControl.TextBox_Url39.Text = "";
                    mControl.TextBox_Url310.Text = "";
                    mControl.TextBox_Url11.DefaultText = "";
                    mControl.TextBox_Url12.DefaultText = "";
                    mControl.TextBox_Url13.DefaultText = "";
                    mControl.TextBox_Url14.DefaultText = "";
                    mControl.TextBox_Url15.DefaultText = "";
                    mControl.TextBox_Url16.DefaultText = "";
                    mControl.TextBox_Url17.DefaultText = "";
                    mControl.TextBox_Url18.DefaultText = "";
                    mControl.TextBox_Url19.DefaultText = "";
                    mControl.TextBox_Url110.DefaultText = "";
                    mControl.TextBox_Url21.DefaultText = "";
                    mControl.TextBox_Url22.DefaultText = "";
                    mControl.TextBox_Url23.DefaultText = "";
                    mControl.TextBox_Url24.DefaultText = "";
                    mControl.TextBox_Url25.DefaultText = "";
                    mControl.TextBox_Url26.DefaultText = "";
                    mControl.TextBox_Url27.DefaultText = "";
                    mControl.TextBox_Url28.DefaultText = "";
                    mControl.TextBox_Url29.DefaultText = "";
                    mControl.TextBox_Url210.DefaultText = "";
                    mControl.TextBox_Url31.DefaultText = "";
                    mControl.TextBox_Url32.DefaultText = "";
                    mControl.TextBox_Url33.DefaultText = "";
                    mControl.TextBox_Url34.DefaultText = "";
                    mControl.TextBox_Url35.DefaultText = "";
                    mControl.TextBox_Url36.DefaultText = "";
                    mControl.TextBox_Url37.DefaultText = "";
                    mControl.TextBox_Url38.DefaultText = "";
                    mControl.TextBox_Url39.DefaultText = "";
                    mControl.TextBox_Url310.DefaultText = "";
                    // The status label is emptied so that neither an online status nor the
                    // multi-select placeholder remains.
                    mControl.Label_Status.Content = "";
                    // A null selection reaches the pause handler only as a no-op, because that
                    // handler ignores a null SelectedItem.
                    mControl.ComboBox_Pause.SelectedItem = null;
                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 控件设置多选
        /// </summary>
        public void SetControlMulti()
        {
            // Puts the panel into multi-select display: every box gets empty Text and the
            // placeholder as DefaultText, the status label shows the placeholder, and the pause
            // selection is reset. LoadData calls it only when the selection key changes, so text
            // typed for an unchanged multi-selection stays in the boxes.
            try
            {
                // As with clearing, the whole mode switch is done in one invoked delegate, so no
                // box shows an old record's value next to a placeholder.
                InvokeHelper.Invoke(mControl, () =>
                {
                    mControl.TextBox_Title1.Text = "";
                    mControl.TextBox_Title2.Text = "";
                    mControl.TextBox_Title3.Text = "";
                    // Text is emptied first so that DefaultText is what the box shows. Any box
                    // left with text would hide the placeholder.
                    mControl.TextBox_Title1.DefaultText = mMultiText;
                    mControl.TextBox_Title2.DefaultText = mMultiText;
                    mControl.TextBox_Title3.DefaultText = mMultiText;
                    mControl.TextBox_Text11.Text = "";
                    mControl.TextBox_Text12.Text = "";
                    mControl.TextBox_Text13.Text = "";
                    mControl.TextBox_Text14.Text = "";
                    mControl.TextBox_Text15.Text = "";
                    mControl.TextBox_Text16.Text = "";
                    mControl.TextBox_Text17.Text = "";
                    mControl.TextBox_Text18.Text = "";
                    mControl.TextBox_Text19.Text = "";
                    mControl.TextBox_Text110.Text = "";
                    mControl.TextBox_Text21.Text = "";
                    mControl.TextBox_Text22.Text = "";
                    mControl.TextBox_Text23.Text = "";
                    mControl.TextBox_Text24.Text = "";
                    mControl.TextBox_Text25.Text = "";
                    mControl.TextBox_Text26.Text = "";
                    mControl.TextBox_Text27.Text = "";
                    mControl.TextBox_Text28.Text = "";
                    mControl.TextBox_Text29.Text = "";
                    mControl.TextBox_Text210.Text = "";
                    mControl.TextBox_Text31.Text = "";
                    mControl.TextBox_Text32.Text = "";
                    mControl.TextBox_Text33.Text = "";
                    mControl.TextBox_Text34.Text = "";
                    mControl.TextBox_Text35.Text = "";
                    mControl.TextBox_Text36.Text = "";
                    mControl.TextBox_Text37.Text = "";
                    mControl.TextBox_Text38.Text = "";
                    mControl.TextBox_Text39.Text = "";
                    mControl.TextBox_Text310.Text = "";
                    mControl.TextBox_Text11.DefaultText = mMultiText;
                    mControl.TextBox_Text12.DefaultText = mMultiText;
                    mControl.TextBox_Text13.DefaultText = mMultiText;
                    mControl.TextBox_Text14.DefaultText = mMultiText;
                    mControl.TextBox_Text15.DefaultText = mMultiText;
                    mControl.TextBox_Text16.DefaultText = mMultiText;
                    mControl.TextBox_Text17.DefaultText = mMultiText;
                    mControl.TextBox_Text18.DefaultText = mMultiText;
                    mControl.TextBox_Text19.DefaultText = mMultiText;
                    mControl.TextBox_Text110.DefaultText = mMultiText;
                    mControl.TextBox_Text21.DefaultText = mMultiText;
                    mControl.TextBox_Text22.DefaultText = mMultiText;
                    mControl.TextBox_Text23.DefaultText = mMultiText;
                    mControl.TextBox_Text24.DefaultText = mMultiText;
                    mControl.TextBox_Text25.DefaultText = mMultiText;
                    mControl.TextBox_Text26.DefaultText = mMultiText;
                    mControl.TextBox_Text27.DefaultText = mMultiText;
                    mControl.TextBox_Text28.DefaultText = mMultiText;
                    mControl.TextBox_Text29.DefaultText = mMultiText;
                    mControl.TextBox_Text210.DefaultText = mMultiText;
                    mControl.TextBox_Text31.DefaultText = mMultiText;
                    mControl.TextBox_Text32.DefaultText = mMultiText;
                    mControl.TextBox_Text33.DefaultText = mMultiText;
                    mControl.TextBox_Text34.DefaultText = mMultiText;
                    mControl.TextBox_Text35.DefaultText = mMultiText;
                    mControl.TextBox_Text36.DefaultText = mMultiText;
                    mControl.TextBox_Text37.DefaultText = mMultiText;
                    mControl.TextBox_Text38.DefaultText = mMultiText;
                    mControl.TextBox_Text39.DefaultText = mMultiText;
                    mControl.TextBox_Text310.DefaultText = mMultiText;
                    mControl.TextBox_Url11.Text = "";
                    mControl.TextBox_Url12.Text = "";
                    mControl.TextBox_Url13.Text = "";
                    mControl.TextBox_Url14.Text = "";
                    mControl.TextBox_Url15.Text = "";
                    mControl.TextBox_Url16.Text = "";
                    mControl.TextBox_Url17.Text = "";
                    mControl.TextBox_Url18.Text = "";
                    mControl.TextBox_Url19.Text = "";
                    mControl.TextBox_Url110.Text = "";
                    mControl.TextBox_Url21.Text = "";
                    mControl.TextBox_Url22.Text = "";
                    mControl.TextBox_Url23.Text = "";
                    mControl.TextBox_Url24.Text = "";
                    mControl.TextBox_Url25.Text = "";
                    mControl.TextBox_Url26.Text = "";
                    mControl.TextBox_Url27.Text = "";
                    mControl.TextBox_Url28.Text = "";
                    mControl.TextBox_Url29.Text = "";
                    mControl.TextBox_Url210.Text = "";
                    mControl.TextBox_Url31.Text = "";
                    mControl.TextBox_Url32.Text = "";
                    mControl.TextBox_Url33.Text = "";
                    mControl.TextBox_Url34.Text = "";
                    mControl.TextBox_Url35.Text = "";
                    mControl.TextBox_Url36.Text = "";
                    mControl.TextBox_Url37.Text = "";
                    mControl.TextBox_Url38.Text = "";
                    mControl.TextBox_Url39.Text = "";
                    mControl.TextBox_Url310.Text = "";
                    mControl.TextBox_Url11.DefaultText = mMultiText;
                    mControl.TextBox_Url12.DefaultText = mMultiText;
                    mControl.TextBox_Url13.DefaultText = mMultiText;
                    mControl.TextBox_Url14.DefaultText = mMultiText;
                    mControl.TextBox_Url15.DefaultText = mMultiText;
                    mControl.TextBox_Url16.DefaultText = mMultiText;
                    mControl.TextBox_Url17.DefaultText = mMultiText;
                    mControl.TextBox_Url18.DefaultText = mMultiText;
                    mControl.TextBox_Url19.DefaultText = mMultiText;
                    mControl.TextBox_Url110.DefaultText = mMultiText;
                    mControl.TextBox_Url21.DefaultText = mMultiText;
                    mControl.TextBox_Url22.DefaultText = mMultiText;
                    mControl.TextBox_Url23.DefaultText = mMultiText;
                    mControl.TextBox_Url24.DefaultText = mMultiText;
                    mControl.TextBox_Url25.DefaultText = mMultiText;
                    mControl.TextBox_Url26.DefaultText = mMultiText;
                    mControl.TextBox_Url27.DefaultText = mMultiText;
                    mControl.TextBox_Url28.DefaultText = mMultiText;
                    mControl.TextBox_Url29.DefaultText = mMultiText;
                    mControl.TextBox_Url210.DefaultText = mMultiText;
                    mControl.TextBox_Url31.DefaultText = mMultiText;
                    mControl.TextBox_Url32.DefaultText = mMultiText;
                    mControl.TextBox_Url33.DefaultText = mMultiText;
                    mControl.TextBox_Url34.DefaultText = mMultiText;
                    mControl.TextBox_Url35.DefaultText = mMultiText;
                    mControl.TextBox_Url36.DefaultText = mMultiText;
                    mControl.TextBox_Url37.DefaultText = mMultiText;
                    mControl.TextBox_Url38.DefaultText = mMultiText;
                    mControl.TextBox_Url39.DefaultText = mMultiText;
                    mControl.TextBox_Url310.DefaultText = mMultiText;
                    // The status label reuses the placeholder, since there is no single
                    // OnlineStatus to show.
                    mControl.Label_Status.Content = mMultiText;
                    // No pause is preselected for a multi-selection. Choosing one in the combo box
                    // then sends it for every selected id.
                    mControl.ComboBox_Pause.SelectedItem = null;
                });
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }

        /// <summary>
        /// 数据改变的时候，给控件赋值
        /// </summary>
        /// <param name="aSource">原数据</param>
        /// <param name="aTarget">新数据</param>
        private void SetControlData(MGuides aSource, MGuides aTarget)
        {
            // Shows a single record (aTarget) in the panel, rewriting only the fields that differ
            // from aSource, the record shown before. A null aSource, after clearing or
            // multi-select mode, rewrites every field. aTarget must be non-null, as LoadData
            // ensures.
            try
            {
                // All control writes are done inside one invoked delegate, which has its own try
                // so that an error on a field is logged inside the delegate.
                InvokeHelper.Invoke(mControl, () =>
                {
                    // The inner catch handles exceptions thrown while writing the controls. The
                    // outer catch only sees exceptions from InvokeHelper.Invoke itself.
                    try
                    {
                        // Placeholders are reset on every box unconditionally, even for fields
                        // whose Text is left as is, so nothing left over from multi-select mode
                        // stays visible.
                        mControl.TextBox_Title1.DefaultText = "";
                        mControl.TextBox_Title2.DefaultText = "";
                        mControl.TextBox_Title3.DefaultText = "";
                        mControl.TextBox_Text11.DefaultText = "";
                        mControl.TextBox_Text12.DefaultText = "";
                        mControl.TextBox_Text13.DefaultText = "";
                        mControl.TextBox_Text14.DefaultText = "";
                        mControl.TextBox_Text15.DefaultText = "";
                        mControl.TextBox_Text16.DefaultText = "";
                        mControl.TextBox_Text17.DefaultText = "";
                        mControl.TextBox_Text18.DefaultText = "";
                        mControl.TextBox_Text19.DefaultText = "";
                        mControl.TextBox_Text110.DefaultText = "";
                        mControl.TextBox_Text21.DefaultText = "";
                        mControl.TextBox_Text22.DefaultText = "";
                        mControl.TextBox_Text23.DefaultText = "";
                        mControl.TextBox_Text24.DefaultText = "";
                        mControl.TextBox_Text25.DefaultText = "";
                        mControl.TextBox_Text26.DefaultText = "";
                        mControl.TextBox_Text27.DefaultText = "";
                        mControl.TextBox_Text28.DefaultText = "";
                        mControl.TextBox_Text29.DefaultText = "";
                        mControl.TextBox_Text210.DefaultText = "";
                        mControl.TextBox_Text31.DefaultText = "";
                        mControl.TextBox_Text32.DefaultText = "";
                        mControl.TextBox_Text33.DefaultText = "";
                        mControl.TextBox_Text34.DefaultText = "";
                        mControl.TextBox_Text35.DefaultText = "";
                        mControl.TextBox_Text36.DefaultText = "";
                        mControl.TextBox_Text37.DefaultText = "";
                        mControl.TextBox_Text38.DefaultText = "";
                        mControl.TextBox_Text39.DefaultText = "";
                        mControl.TextBox_Text310.DefaultText = "";
                        mControl.TextBox_Url11.DefaultText = "";
                        mControl.TextBox_Url12.DefaultText = "";
                        mControl.TextBox_Url13.DefaultText = "";
                        mControl.TextBox_Url14.DefaultText = "";
                        mControl.TextBox_Url15.DefaultText = "";
                        mControl.TextBox_Url16.DefaultText = "";
                        mControl.TextBox_Url17.DefaultText = "";
                        mControl.TextBox_Url18.DefaultText = "";
                        mControl.TextBox_Url19.DefaultText = "";
                        mControl.TextBox_Url110.DefaultText = "";
                        mControl.TextBox_Url21.DefaultText = "";
                        mControl.TextBox_Url22.DefaultText = "";
                        mControl.TextBox_Url23.DefaultText = "";
                        mControl.TextBox_Url24.DefaultText = "";
                        mControl.TextBox_Url25.DefaultText = "";
                        mControl.TextBox_Url26.DefaultText = "";
                        mControl.TextBox_Url27.DefaultText = "";
                        mControl.TextBox_Url28.DefaultText = "";
                        mControl.TextBox_Url29.DefaultText = "";
                        mControl.TextBox_Url210.DefaultText = "";
                        mControl.TextBox_Url31.DefaultText = "";
                        mControl.TextBox_Url32.DefaultText = "";
                        mControl.TextBox_Url33.DefaultText = "";
                        mControl.TextBox_Url34.DefaultText = "";
                        mControl.TextBox_Url35.DefaultText = "";
                        mControl.TextBox_Url36.DefaultText = "";
                        mControl.TextBox_Url37.DefaultText = "";
                        mControl.TextBox_Url38.DefaultText = "";
                        mControl.TextBox_Url39.DefaultText = "";
                        mControl.TextBox_Url310.DefaultText = "";
                        // A field is rewritten when there is no previous record or when its value
                        // changed. For example, if only Title1 differs between two records, only
                        // TextBox_Title1 gets new text, and edits in progress in other boxes are
                        // left alone.
                        if (aSource == null || aSource.Title1 != aTarget.Title1)
                        {
                            mControl.TextBox_Title1.Text = aTarget.Title1;
                        }
                        if (aSource == null || aSource.Title2 != aTarget.Title2)
                        {
                            mControl.TextBox_Title2.Text = aTarget.Title2;
                        }
                        if (aSource == null || aSource.Title3 != aTarget.Title3)
                        {
                            mControl.TextBox_Title3.Text = aTarget.Title3;
                        }
                        if (aSource == null || aSource.Text11 != aTarget.Text11)
                        {
                            mControl.TextBox_Text11.Text = aTarget.Text11;
                        }
                        if (aSource == null || aSource.Text12 != aTarget.Text12)
                        {
                            mControl.TextBox_Text12.Text = aTarget.Text12;
                        }
                        if (aSource == null || aSource.Text13 != aTarget.Text13)
                        {
                            mControl.TextBox_Text13.Text = aTarget.Text13;
                        }
                        if (aSource == null || aSource.Text14 != aTarget.Text14)
                        {
                            mControl.TextBox_Text14.Text = aTarget.Text14;
                        }
                        if (aSource == null || aSource.Text15 != aTarget.Text15)
                        {
                            mControl.TextBox_Text15.Text = aTarget.Text15;
                        }
                        if (aSource == null || aSource.Text16 != aTarget.Text16)
                        {
                            mControl.TextBox_Text16.Text = aTarget.Text16;
                        }
                        if (aSource == null || aSource.Text17 != aTarget.Text17)
                        {
                            mControl.TextBox_Text17.Text = aTarget.Text17;
                        }
                        if (aSource == null || aSource.Text18 != aTarget.Text18)
                        {
                            mControl.TextBox_Text18.Text = aTarget.Text18;
                        }
                        if (aSource == null || aSource.Text19 != aTarget.Text19)
                        {
                            mControl.TextBox_Text19.Text = aTarget.Text19;
                        }
                        if (aSource == null || aSource.Text110 != aTarget.Text110)
                        {
                            mControl.TextBox_Text110.Text = aTarget.Text110;
                        }
                        if (aSource == null || aSource.Text21 != aTarget.Text21)
                        {
                            mControl.TextBox_Text21.Text = aTarget.Text21;
                        }
                        if (aSource == null || aSource.Text22 != aTarget.Text22)
                        {
                            mControl.TextBox_Text22.Text = aTarget.Text22;
                        }
                        if (aSource == null || aSource.Text23 != aTarget.Text23)
                        {
                            mControl.TextBox_Text23.Text = aTarget.Text23;
                        }
                        if (aSource == null || aSource.Text24 != aTarget.Text24)
                        {
                            mControl.TextBox_Text24.Text = aTarget.Text24;
                        }
                        if (aSource == null || aSource.Text25 != aTarget.Text25)
                        {
                            mControl.TextBox_Text25.Text = aTarget.Text25;
                        }
                        if (aSource == null || aSource.Text26 != aTarget.Text26)
                        {
                            mControl.TextBox_Text26.Text = aTarget.Text26;
                        }
                        if (aSource == null || aSource.Text27 != aTarget.Text27)
                        {
                            mControl.TextBox_Text27.Text = aTarget.Text27;
                        }
                        if (aSource == null || aSource.Text28 != aTarget.Text28)
                        {
                            mControl.TextBox_Text28.Text = aTarget.Text28;
                        }
                        if (aSource == null || aSource.Text29 != aTarget.Text29)
                        {
                            mControl.TextBox_Text29.Text = aTarget.Text29;
                        }
                        if (aSource == null || aSource.Text210 != aTarget.Text210)
                        {
                            mControl.TextBox_Text210.Text = aTarget.Text210;
                        }
                        if (aSource == null || aSource.Text31 != aTarget.Text31)
                        {
                            mControl.TextBox_Text31.Text = aTarget.Text31;
                        }
                        if (aSource == null || aSource.Text32 != aTarget.Text32)
                        {
                            mControl.TextBox_Text32.Text = aTarget.Text32;
                        }
                        if (aSource == null || aSource.Text33 != aTarget.Text33)
                        {
                            mControl.TextBox_Text33.Text = aTarget.Text33;
                        }
                        if (aSource == null || aSource.Text34 != aTarget.Text34)
                        {
                            mControl.TextBox_Text34.Text = aTarget.Text34;
                        }
                        if (aSource == null || aSource.Text35 != aTarget.Text35)
                        {
                            mControl.TextBox_Text35.Text = aTarget.Text35;
                        }
                        if (aSource == null || aSource.Text36 != aTarget.Text36)
                        {
                            mControl.TextBox_Text36.Text = aTarget.Text36;
                        }
                        if (aSource == null || aSource.Text37 != aTarget.Text37)
                        {
                            mControl.TextBox_Text37.Text = aTarget.Text37;
                        }
                        if (aSource == null || aSource.Text38 != aTarget.Text38)
                        {
                            mControl.TextBox_Text38.Text = aTarget.Text38;
                        }
                        if (aSource == null || aSource.Text39 != aTarget.Text39)
                        {
                            mControl.TextBox_Text39.Text = aTarget.Text39;
                        }
                        if (aSource == null || aSource.Text310 != aTarget.Text310)
                        {
                            mControl.TextBox_Text310.Text = aTarget.Text310;
                        }
                        // The URL boxes use the same rule, comparing each UrlNN of source and
                        // target with the string != operator.
                        if (aSource == null || aSource.Url11 != aTarget.Url11)
                        {
                            mControl.TextBox_Url11.Text = aTarget.Url11;
                        }
                        if (aSource == null || aSource.Url12 != aTarget.Url12)
                        {
                            mControl.TextBox_Url12.Text = aTarget.Url12;
                        }
                        if (aSource == null || aSource.Url13 != aTarget.Url13)
                        {
                            mControl.TextBox_Url13.Text = aTarget.Url13;
                        }
                        if (aSource == null || aSource.Url14 != aTarget.Url14)
                        {
                            mControl.TextBox_Url14.Text = aTarget.Url14;
                        }
                        if (aSource == null || aSource.Url15 != aTarget.Url15)
                        {
                            mControl.TextBox_Url15.Text = aTarget.Url15;
                        }
                        if (aSource == null || aSource.Url16 != aTarget.Url16)
                        {
                            mControl.TextBox_Url16.Text = aTarget.Url16;
                        }
                        if (aSource == null || aSource.Url17 != aTarget.Url17)
                        {
                            mControl.TextBox_Url17.Text = aTarget.Url17;
                        }
                        if (aSource == null || aSource.Url18 != aTarget.Url18)
                        {
                            mControl.TextBox_Url18.Text = aTarget.Url18;
                        }
                        if (aSource == null || aSource.Url19 != aTarget.Url19)
                        {
                            mControl.TextBox_Url19.Text = aTarget.Url19;
                        }
                        if (aSource == null || aSource.Url110 != aTarget.Url110)
                        {
                            mControl.TextBox_Url110.Text = aTarget.Url110;
                        }
                        if (aSource == null || aSource.Url21 != aTarget.Url21)
                        {
                            mControl.TextBox_Url21.Text = aTarget.Url21;
                        }
                        if (aSource == null || aSource.Url22 != aTarget.Url22)
                        {
                            mControl.TextBox_Url22.Text = aTarget.Url22;
                        }
                        if (aSource == null || aSource.Url23 != aTarget.Url23)
                        {
                            mControl.TextBox_Url23.Text = aTarget.Url23;
                        }
                        if (aSource == null || aSource.Url24 != aTarget.Url24)
                        {
                            mControl.TextBox_Url24.Text = aTarget.Url24;
                        }
                        if (aSource == null || aSource.Url25 != aTarget.Url25)
                        {
                            mControl.TextBox_Url25.Text = aTarget.Url25;
                        }
                        if (aSource == null || aSource.Url26 != aTarget.Url26)
                        {
                            mControl.TextBox_Url26.Text = aTarget.Url26;
                        }
                        if (aSource == null || aSource.Url27 != aTarget.Url27)
                        {
                            mControl.TextBox_Url27.Text = aTarget.Url27;
                        }
                        if (aSource == null || aSource.Url28 != aTarget.Url28)
                        {
                            mControl.TextBox_Url28.Text = aTarget.Url28;
                        }
                        if (aSource == null || aSource.Url29 != aTarget.Url29)
                        {
                            mControl.TextBox_Url29.Text = aTarget.Url29;
                        }
                        if (aSource == null || aSource.Url210 != aTarget.Url210)
                        {
                            mControl.TextBox_Url210.Text = aTarget.Url210;
                        }
                        if (aSource == null || aSource.Url31 != aTarget.Url31)
                        {
                            mControl.TextBox_Url31.Text = aTarget.Url31;
                        }
                        if (aSource == null || aSource.Url32 != aTarget.Url32)
                        {
                            mControl.TextBox_Url32.Text = aTarget.Url32;
                        }
                        if (aSource == null || aSource.Url33 != aTarget.Url33)
                        {
                            mControl.TextBox_Url33.Text = aTarget.Url33;
                        }
                        if (aSource == null || aSource.Url34 != aTarget.Url34)
                        {
                            mControl.TextBox_Url34.Text = aTarget.Url34;
                        }
                        if (aSource == null || aSource.Url35 != aTarget.Url35)
                        {
                            mControl.TextBox_Url35.Text = aTarget.Url35;
                        }
                        if (aSource == null || aSource.Url36 != aTarget.Url36)
                        {
                            mControl.TextBox_Url36.Text = aTarget.Url36;
                        }
                        if (aSource == null || aSource.Url37 != aTarget.Url37)
                        {
                            mControl.TextBox_Url37.Text = aTarget.Url37;
                        }
                        if (aSource == null || aSource.Url38 != aTarget.Url38)
                        {
                            mControl.TextBox_Url38.Text = aTarget.Url38;
                        }
                        if (aSource == null || aSource.Url39 != aTarget.Url39)
                        {
                            mControl.TextBox_Url39.Text = aTarget.Url39;
                        }
                        if (aSource == null || aSource.Url310 != aTarget.Url310)
                        {
                            mControl.TextBox_Url310.Text = aTarget.Url310;
                        }
                        // OnlineStatus is only displayed. Its text comes from
                        // EnumExtensions.GetAttachBinderData for the enum value, and no handler
                        // here edits it.
                        if (aSource == null || aSource.OnlineStatus != aTarget.OnlineStatus)
                        {
                            mControl.Label_Status.Content = Pro.Common.EnumExtensions.GetAttachBinderData(aTarget.OnlineStatus);
                        }
                        // The pause selection is located by value, not by index, so the order of
                        // PauseSource does not matter.
                        if (aSource == null || aSource.Pause != aTarget.Pause)
                        {
                            // Each item is cast to CommonControlItem by the foreach, and its Value
                            // to EPause, as in the selection handler.
                            foreach (CommonControlItem item in mControl.ComboBox_Pause.ItemsSource)
                            {
                                if ((EPause)item.Value == aTarget.Pause)
                                {
                                    // Setting SelectedItem raises the pause handler, which does
                                    // not send the value during a load, since mLoaded is still
                                    // false until LoadData ends. When no item matches, the
                                    // previous selection stays.
                                    mControl.ComboBox_Pause.SelectedItem = item;
                                    break;
                                }
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        // The fixed log message plus the exception are all that record which field
                        // write failed. The remaining fields after the failure are left unwritten.
                        Pro.Common.LogCenter.LogHelper.Instance.Print.Error("\u0047\u0075\u0069\u0064\u0065\u0073\u004d\u0075\u006c\u0074\u0069\u0045\u0064\u0069\u0074\u0065\u0072\u0065\u0094\u500f失败\u003a数据为\u0020\u002d\u002d\u002d", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                // Reached only if InvokeHelper.Invoke itself throws. The delegate's own errors are
                // logged by the inner catch.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(ex);
            }
        }




        /// <summary>
        /// Moves logical focus from the panel to its nearest focusable ancestor, within fe's focus
        /// scope. The walk and the focus change run through InvokeHelper.Invoke with mControl.
        /// </summary>
        private void FocusParent(FrameworkElement fe)
        {
            // The check is on mControl rather than fe, because the invoke targets mControl. The
            // mouse handler passes mControl as fe.
            if (mControl != null)
            {
                InvokeHelper.Invoke(mControl, () =>
                {
                    // The walk starts at fe's Parent and climbs while the element is not
                    // focusable. Each Parent is cast to FrameworkElement, so the chain must
                    // consist of FrameworkElement instances.
                    var control = (FrameworkElement)fe.Parent;
                    while (control != null && control != null && !control.Focusable) control = (FrameworkElement)control.Parent;
                    // The focused element is set in the scope that contains fe. When no focusable
                    // ancestor exists, control is null, and null is passed as the focused element.
                    FocusManager.SetFocusedElement(FocusManager.GetFocusScope(fe), control);
                });
            }
        }
        #endregion
    }
}
