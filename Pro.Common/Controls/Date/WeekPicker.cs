/*
 * A combo box of the twelve Monday-to-Sunday weeks ending with the week that contains EndDate,
 * newest first. Picking an item sets the range to that week, clipped at EndDate. Rebuilding the
 * list selects the current week.
 */
using System;
using System.Windows.Controls;

namespace Report.ExControls.Controls.Date
{
    /// <summary>选周：列出到 EndDate 为止的最近 12 周（周一到周日）；所选范围为该周，不晚于 EndDate。</summary>
    public class WeekPicker : DateRangeControl
    {
        private readonly ComboBox _box = new ComboBox { MinWidth = 180 };
        private bool _sync;

        public WeekPicker()
        {
            Content = _box;
            _box.SelectionChanged += (s, e) => Pick();
            OnEndDateChanged();
        }

        protected override void OnEndDateChanged()
        {
            _sync = true;
            _box.Items.Clear();
            DateTime end = EndDate.Date;
            // This steps back to Monday. DayOfWeek counts Sunday as 0, so (d+6)%7 is the number of
            // days since Monday: a Sunday gives 6 and a Monday gives 0.
            DateTime monday = end.AddDays(-(((int)end.DayOfWeek + 6) % 7));
            for (int i = 0; i < 12; i++)
            {
                DateTime m = monday.AddDays(-7 * i);
                _box.Items.Add(new ComboBoxItem { Content = m.ToString("yyyy-MM-dd") + " 至 " + m.AddDays(6).ToString("yyyy-MM-dd"), Tag = m });
            }
            _sync = false;
            // This runs after _sync is cleared, so Pick sets the range to the current week.
            _box.SelectedIndex = 0;
        }

        protected override void OnSelectionChanged()
        {
        }

        private void Pick()
        {
            var item = _box.SelectedItem as ComboBoxItem;
            if (_sync || item == null) return;
            DateTime m = (DateTime)item.Tag;
            DateTime last = m.AddDays(6);
            SelectedStartDate = m;
            // Only the newest week can be clipped. With EndDate on a Wednesday, picking it gives
            // Monday to Wednesday, though its label still ends on Sunday.
            SelectedEndDate = last > EndDate.Date ? EndDate.Date : last;
        }
    }
}
