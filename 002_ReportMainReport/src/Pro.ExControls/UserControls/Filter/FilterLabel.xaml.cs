/*
 * Shows one filter condition as a coloured header followed by its text, with a close button that
 * hides the label and raises ConditionCloseEvent. Setting FilterContext rebuilds the text and
 * decides visibility: a null or empty condition collapses the control, and anything else shows it.
 * FilterHeader rebuilds the text only while the control is visible, so a header set while hidden
 * takes effect at the next FilterContext assignment.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Report.Model.Config;

namespace Pro.ExControls.UserControls.Filter
{
    /// <summary>
    /// FilterLabel.xaml 的交互逻辑
    /// </summary>
    public partial class FilterLabel : UserControl
    {
        /// <summary>
        /// 关闭事件
        /// </summary>
        public event RoutedEventHandler ConditionCloseEvent;

        private string mFilterHeader = "";
        /// <summary>
        /// 过滤条件头部
        /// </summary>
        public string FilterHeader
        {
            get { return mFilterHeader; }
            set
            {
                mFilterHeader = value;
                // A hidden label skips the rebuild. This path appends only "：" to the header,
                // while the FilterContext setter appends a longer suffix.
                if (this.Visibility == Visibility.Visible)
                {
                    ConditionLabel.Inlines.Clear();
                    ConditionLabel.Inlines.Add(new Run(mFilterHeader + "：") { Foreground = new SolidColorBrush(Color.FromRgb(231, 167, 147)) });
                    ConditionLabel.Inlines.Add(new Run(mFilterContext));
                    // The tooltip joins header and condition with no separator between them.
                    ConditionLabel.ToolTip = mFilterHeader + mFilterContext;
                }
            }
        }

        private string mFilterContext = "";
        /// <summary>
        /// 过滤条件
        /// </summary>
        public string FilterContext
        {
            get { return mFilterContext; }
            set
            {
                mFilterContext = value;
                // Inlines are cleared even when the new condition is empty, so a collapsed label
                // keeps no old text.
                ConditionLabel.Inlines.Clear();
                if (!string.IsNullOrEmpty(mFilterContext))
                {
                    ConditionLabel.Inlines.Add(new Run(mFilterHeader + "筛选条件：") { Foreground = new SolidColorBrush(Color.FromRgb(231, 167, 147)) });
                    ConditionLabel.Inlines.Add(new Run(mFilterContext));
                    ConditionLabel.ToolTip = mFilterHeader + mFilterContext;
                    this.Visibility = Visibility.Visible;
                }
                else
                {
                    this.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Only stored; nothing in this control reads it.
        /// </summary>
        private FilterType mType;
        /// <summary>
        /// 过滤类型
        /// </summary>
        public FilterType Type
        {
            get { return mType; }
            set { mType = value; }
        }

        /// <summary>
        /// 构造
        /// </summary>
        public FilterLabel()
        {
            InitializeComponent();
        }

        private void ConditionClose_Click(object sender, RoutedEventArgs e)
        {
            // The label is hidden before listeners are notified, so handlers see it already
            // collapsed; the click's routed args are passed on unchanged.
            this.Visibility = Visibility.Collapsed;
            if (ConditionCloseEvent != null)
                this.ConditionCloseEvent(this, e);
        }
    }
}
