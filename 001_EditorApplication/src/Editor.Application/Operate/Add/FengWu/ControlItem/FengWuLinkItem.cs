/*
 * One link row used inside larger input controls: an optional title label, text and address boxes,
 * and a delete button. The owning control listens to DeleteEvent and removes the row itself,
 * because this control never removes itself. The two text boxes are public so owners can read and
 * fill them directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editor.Domain.Common;

namespace Editor.Application.Operate.Add.FengWu.ControlItem
{
    /// <summary>凤舞输入中的一个链接（FengWuSublink、FengWuShortGuidesItem）：说明、文字、地址和删除按钮。</summary>
    public class FengWuLinkItem : UserControl
    {
        public DBKey mKey = new DBKey();
        public Window mOwner;
        public readonly TextBox TextBox_Text = new TextBox { Width = 150, Margin = new Thickness(2) };
        public readonly TextBox TextBox_Url = new TextBox { Width = 220, Margin = new Thickness(2) };
        private readonly Label Label_Title = new Label();

        /// <summary>由删除按钮触发，sender 为该项。</summary>
        public event RoutedEventHandler DeleteEvent;

        public FengWuLinkItem()
        {
            var delete = new Button { Content = "删除", Margin = new Thickness(2) };
            // The event passes this item as sender, not the button, so the owner can remove it
            // directly. With no subscriber the click does nothing.
            delete.Click += (s, e) => { if (DeleteEvent != null) DeleteEvent(this, e); };
            var row = new WrapPanel();
            // The controls appear left to right in the order given here.
            foreach (UIElement c in new UIElement[] { Label_Title, new Label { Content = "文字" }, TextBox_Text, new Label { Content = "网址" }, TextBox_Url, delete }) row.Children.Add(c);
            Content = row;
        }

        public string Title
        {
            // Convert.ToString turns empty label content into an empty string rather than null.
            get { return Convert.ToString(Label_Title.Content); }
            set { Label_Title.Content = value; }
        }
    }
}
