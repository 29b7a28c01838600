/*
 * Two DatePickers edit the inherited selected range. Once both pickers have a date, a pick in
 * either one writes an ordered start and end back to the dependency properties. Changes made from
 * outside flow the other way through OnSelectionChanged. The _sync flag keeps the two directions
 * from triggering each other.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Report.ExControls.Controls.Date
{
    /// <summary>自定义日期范围：开始、结束两个日期框，都不能晚于 EndDate；开始晚于结束时两者对调。</summary>
    public class CalendarFrame : DateRangeControl
    {
        private readonly DatePicker _start = new DatePicker { MinWidth = 110 };
        private readonly DatePicker _end = new DatePicker { MinWidth = 110 };
        /// <summary>
        /// True while this class writes to the pickers, so their SelectedDateChanged events are
        /// ignored.
        /// </summary>
        private bool _sync;

        public CalendarFrame()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(_start);
            panel.Children.Add(new TextBlock { Text = " 至 ", VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(_end);
            Content = panel;
            _start.SelectedDateChanged += OnPicked;
            _end.SelectedDateChanged += OnPicked;
            // These calls apply the current EndDate limit and the initial range, because property
            // callbacks do not fire for default values.
            OnEndDateChanged();
            OnSelectionChanged();
        }

        protected override void OnEndDateChanged()
        {
            _start.DisplayDateEnd = EndDate.Date;
            _end.DisplayDateEnd = EndDate.Date;
        }

        protected override void OnSelectionChanged()
        {
            if (_sync) return;
            _sync = true;
            _start.SelectedDate = SelectedStartDate.Date;
            _end.SelectedDate = SelectedEndDate.Date;
            _sync = false;
        }

        private void OnPicked(object sender, SelectionChangedEventArgs e)
        {
            if (_sync || !_start.SelectedDate.HasValue || !_end.SelectedDate.HasValue) return;
            DateTime s = _start.SelectedDate.Value, t = _end.SelectedDate.Value;
            // Example: picking a start on the 10th and an end on the 3rd stores the 3rd to the
            // 10th.
            if (s > t)
            {
                DateTime x = s;
                s = t;
                t = x;
            }
            SelectedStartDate = s;
            SelectedEndDate = t;
            // SetValue runs OnSelectionChanged only when a value really changes. This explicit
            // call also rewrites the pickers when the swapped dates equal the stored ones but the
            // pickers still show the reversed order.
            OnSelectionChanged();
        }
    }
}
