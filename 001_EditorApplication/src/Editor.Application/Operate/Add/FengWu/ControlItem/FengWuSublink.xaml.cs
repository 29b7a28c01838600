/*
 * A WPF panel that holds up to ten link rows, each with a text box and a URL box, and converts
 * between those rows and a list of SublinksType. Adding a row goes through CreateGuideItem, from
 * the Add button or from SetControlValue; deleting a row goes through the row's DeleteEvent. Both
 * paths renumber the titles and show or hide the Add button at the ten-row limit. GetDataModel
 * reads the rows back in panel order. Every row receives this control's mKey and mOwner.
 */
using Editor.Domain.Common;
using Pro.QH360API.Model.Request.FengWuRequest;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace Editor.Application.Operate.Add.FengWu.ControlItem
{
	public partial class FengWuSublink : UserControl
    {
        /// <summary>
        /// One key object is created per control and handed to every row, so all rows share the
        /// same instance.
        /// </summary>
        public DBKey mKey;
        /// <summary>
        /// Rows created by CreateGuideItem copy this value at creation time, so it must be set
        /// before rows are added.
        /// </summary>
        public Window mOwner;
        public FengWuSublink()
		{
            // The key is created before InitializeComponent, so it already exists when OnLoaded
            // hands it to the rows.
            mKey = new DBKey();
			InitializeComponent();
            // XAML 里现成的链接行也接上删除
            foreach (FengWuLinkItem item in Panel_Source.Children) item.DeleteEvent += Item_DeleteEvent;

            Button_Add.Click += Button_Add_Click;
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Past ten rows, the item is created but not added to the panel, and it is still returned.
        /// Null is returned only if an exception occurs.
        /// </summary>
        FengWuLinkItem CreateGuideItem()
        {
            try
            {
                FengWuLinkItem item = new FengWuLinkItem();
                if (Panel_Source.Children.Count < 10)
                {
                    item.DeleteEvent += Item_DeleteEvent;
                    item.mKey = mKey;
                    item.mOwner = mOwner;
                    Panel_Source.Children.Add(item);
                    updateTitle();
                }
                // Checked again after adding, so the tenth row hides the Add button immediately.
                if (Panel_Source.Children.Count >= 10)
                {
                    Button_Add.Visibility = Visibility.Collapsed;
                }
                return item;
            }
            catch (Exception ex)
            {
                //Log
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("FengWuSublink.Add",ex);
                return null;
            }
        }

        /// <summary>
        /// Titles follow panel order. For example, after deleting the second of three rows, the
        /// remaining two become "Gif Url 1" and "Gif Url 2".
        /// </summary>
        void updateTitle()
        {
            int index = 1;
            foreach (FengWuLinkItem item in Panel_Source.Children)
            {
                item.Title = "Gif Url " + index;
                index += 1;
            }
        }
		
        /// <summary>
        /// Passes the key and owner to the four named guide items once the control has loaded.
        /// </summary>
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Item1_Guides1.mKey = mKey;
                Item1_Guides1.mOwner = mOwner;

                Item1_Guides2.mKey = mKey;
                Item1_Guides2.mOwner = mOwner;

                Item1_Guides3.mKey = mKey;
                Item1_Guides3.mOwner = mOwner;
                Item1_Guides4.mKey = mKey;
                Item1_Guides4.mOwner = mOwner;

            }
            catch (Exception ex)
            {
                //Log
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("FengWuSublink.OnLoaded", ex);
            }
        }
        void Button_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                 CreateGuideItem();
            }
            catch (Exception ex)
            {
                //Log
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("FengWuSublink..Button_Add_Click", ex);
            }
        }

        /// <summary>
        /// If the sender is not in the panel, nothing is removed. The Add button still reappears
        /// whenever fewer than ten rows remain.
        /// </summary>
        void Item_DeleteEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                FengWuLinkItem item = sender as FengWuLinkItem;
                if (Panel_Source.Children.Contains(item))
                {
                    Panel_Source.Children.Remove(item);
                    updateTitle();
                }
                if (Panel_Source.Children.Count < 10)
                {
                    Button_Add.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                //Log
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("FengWuSublink.Item_DeleteEvent", ex);
            }
        }
        /// <summary>
        /// Returns an empty list when the panel has no rows, and null if reading any row throws.
        /// </summary>
        public List<SublinksType> GetDataModel()
        {
            try
            {
                List<SublinksType> lstrules = new List<SublinksType>();
                foreach (FengWuLinkItem item in Panel_Source.Children)
                {
                    SublinksType data = new SublinksType();

                    data.text =  item.TextBox_Text.Text.Trim();
                    string urlPath = item.TextBox_Url.Text.Trim();
                    // URLs are normalised before they are stored, but text values are only
                    // trimmed.
                    Meikaq_Http(ref urlPath);
                    data.url = urlPath;
                    lstrules.Add(data);
                }
                return lstrules;
            }
            catch (Exception ex)
            {
                //Log
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("FengWuSublink..GetDataModel", ex);
                return null;
            }
        }

        /// <summary>
        /// Null or empty input leaves the rows untouched. Rows beyond aData.Count are neither
        /// removed nor cleared, so they keep their old values.
        /// </summary>
        public void SetControlValue(List<SublinksType> aData)
        {
            if (aData != null)
            {
                try
                {
                    if (aData == null || aData.Count == 0)
                    {
                        return;
                    }
                    else
                    {
                        for (int i = 0; i < aData.Count; i++)
                        {
                            FengWuLinkItem item = null;
                            // Existing rows are reused in order, and new ones are created only
                            // when the data is longer than the panel.
                            if (Panel_Source.Children.Count > i)
                            {
                                item = Panel_Source.Children[i] as FengWuLinkItem;

                            }
                            else
                            {
                                item = CreateGuideItem();
                            }
                            if (item != null)
                            {
                                item.TextBox_Text.Text = aData[i].text;
                                item.TextBox_Url.Text = aData[i].url;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    //Log
                    Pro.Common.LogCenter.LogHelper.Instance.Print.Error("FengWuSublink.Item_DeleteEvent", ex);
                }
            }
        }
        void Meikaq_Http(ref string strValue)
        {
            try
            {
                if (!string.IsNullOrEmpty(strValue) && !strValue.StartsWith("http") && !strValue.StartsWith("http"))
                {
                    strValue = "http://" + strValue;
                }
            }
            catch (Exception ex)
            {
                //Log
                 Pro.Common.LogCenter.LogHelper.Instance.Print.Error("FengWuSublink.Meikaq_Http", ex);
            }
        }
    }
}
