/*
 * A combo box of the twelve months ending with EndDate's month, newest first. Picking an item sets
 * the range to that month, clipped at EndDate. Rebuilding the list selects the newest month, which
 * also sets the range.
 */
using System;
using System.Windows.Controls;

namespace Report.ExControls.Controls.Date
{
    /// <summary>选月：列出到 EndDate 为止的最近 12 个月；所选范围为该月 1 日到月末（不晚于 EndDate）。</summary>
    public class MonthPicker : DateRangeControl
    {
        private readonly ComboBox _box = new ComboBox { MinWidth = 120 };
        private bool _sync;

        public MonthPicker()
        {
            Content = _box;
            _box.SelectionChanged += (s, e) => Pick();
            OnEndDateChanged();
        }

        protected override void OnEndDateChanged()
        {
            _sync = true;
            _box.Items.Clear();
            // Each item's Tag is the first day of its month, and Pick reads that value.
            var first = new DateTime(EndDate.Year, EndDate.Month, 1);
            for (int i = 0; i < 12; i++)
            {
                DateTime m = first.AddMonths(-i);
                _box.Items.Add(new ComboBoxItem { Content = m.ToString("yyyy年MM月"), Tag = m });
            }
            _sync = false;
            // This is set after _sync is cleared, so the selection change runs Pick. Clear left
            // the index at −1, so setting 0 always counts as a change.
            _box.SelectedIndex = 0;
        }

        /// <summary>
        /// Left empty, so a range set from outside does not move the combo selection.
        /// </summary>
        protected override void OnSelectionChanged()
        {
        }

        private void Pick()
        {
            var item = _box.SelectedItem as ComboBoxItem;
            if (_sync || item == null) return;
            DateTime m = (DateTime)item.Tag;
            // Example: if EndDate is the 15th of a 30-day month, that month's item gives the 1st
            // to the 15th.
            DateTime last = m.AddMonths(1).AddDays(-1);
            SelectedStartDate = m;
            SelectedEndDate = last > EndDate.Date ? EndDate.Date : last;
        }
    }
}
