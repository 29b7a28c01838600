/*
 * Base class for the range pickers: three DateTime dependency properties whose callbacks forward
 * to two abstract hooks. An EndDate change calls OnEndDateChanged so subclasses rebuild their
 * choices. A change to either selected date calls OnSelectionChanged so they redraw. Both selected
 * dates bind two-way by default, so a subclass writing them also updates the bound source.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Report.ExControls.Controls.Date
{
    /// <summary>
    /// 日期范围控件的共同部分：SelectedStartDate..SelectedEndDate 为所选范围（只取日期），EndDate 为可选的最晚日期。
    /// </summary>
    public abstract class DateRangeControl : UserControl
    {
        /// <summary>
        /// Plain PropertyMetadata, so EndDate binds one-way by default. DateTime.Today is read
        /// once, when the type is initialized.
        /// </summary>
        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register(
            "EndDate", typeof(DateTime), typeof(DateRangeControl), new PropertyMetadata(DateTime.Today, OnEndDateChanged));

        /// <summary>
        /// The default range is the seven days ending yesterday: Today−7 to Today−1.
        /// </summary>
        public static readonly DependencyProperty SelectedStartDateProperty = DependencyProperty.Register(
            "SelectedStartDate", typeof(DateTime), typeof(DateRangeControl),
            new FrameworkPropertyMetadata(DateTime.Today.AddDays(-7), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectionChanged));

        public static readonly DependencyProperty SelectedEndDateProperty = DependencyProperty.Register(
            "SelectedEndDate", typeof(DateTime), typeof(DateRangeControl),
            new FrameworkPropertyMetadata(DateTime.Today.AddDays(-1), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectionChanged));

        public DateTime EndDate
        {
            get { return (DateTime)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        public DateTime SelectedStartDate
        {
            get { return (DateTime)GetValue(SelectedStartDateProperty); }
            // The setters drop the time of day. Bindings and styles call SetValue directly and
            // bypass these setters, so their values are not truncated.
            set { SetValue(SelectedStartDateProperty, value.Date); }
        }

        public DateTime SelectedEndDate
        {
            get { return (DateTime)GetValue(SelectedEndDateProperty); }
            set { SetValue(SelectedEndDateProperty, value.Date); }
        }

        /// <summary>EndDate 改了：重建可选项。</summary>
        protected abstract void OnEndDateChanged();

        /// <summary>所选范围从外部改了：同步界面。</summary>
        protected abstract void OnSelectionChanged();

        /// <summary>
        /// Static callbacks required by the metadata. They cast to the base type and call the
        /// instance hooks, which share the name but have no parameters.
        /// </summary>
        private static void OnEndDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateRangeControl)d).OnEndDateChanged();
        }

        private static void OnSelectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DateRangeControl)d).OnSelectionChanged();
        }
    }
}
