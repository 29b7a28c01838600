using System.ComponentModel;
using System.Windows;
using Pro.Common;
using Editor.BLL;
using Editor.Application.Model.Conditions;
using Editor.Application.Resource.Columns.Base;
using Editor.Application.Resource.Operate_Icon;
using Editor.Busines.Factory;
using Editor.Domain;
using log4net;
using Editor.Application.Operate.ActionPanel;
using Application = System.Windows.Application;
using Editor.Application.MenuArgument;
using ColumnCommand=Editor.Application.Resource.Columns.ColumnCommand;
using Editor.Application.CrossCutting;
using Editor.Application.Resource;
using Editor.Application.Model.Base;
using Editor.Application.ViewModel;
using Editor.Application.ViewModel.Pages;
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
            InitializeComponent();
        }
    }
}
