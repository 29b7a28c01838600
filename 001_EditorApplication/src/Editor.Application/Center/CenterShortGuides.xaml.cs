/*
 * Code-behind for a XAML view whose constructor just builds the elements declared in markup.
 */
using System.ComponentModel;
using System.Windows;
using Pro.Common;
using Editor.BLL;
using Editor.Domain;
using log4net;
using Editor.Application.Operate.ActionPanel;
using Application = System.Windows.Application;
using Editor.Application.Center;

namespace Editor.Application.Center
{
    /// <summary>
    /// CenterShortGuides.xaml 的交互逻辑
    /// </summary>
    public partial class CenterShortGuides
    {
        public CenterShortGuides()
        {
            // InitializeComponent loads the XAML and assigns its named elements, so it must run
            // before any of them are touched.
            InitializeComponent();
        }
    }
}
