/*
 * A user control that takes over its ad control's click handling: a click whose action is opening
 * an HTTP link shows the payment window instead, and a click statistic is sent only when that
 * window reports true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Editor.Application.Manager;
using Jwsem.AdSDK;
using Jwsem.AdSDK.Model.Response;

namespace Editor.Application.NoticeWindow
{
    /// <summary>
    ///     AdvancedCreativeAD.xaml 的交互逻辑
    /// </summary>
    public partial class AdvancedCreativeAD : UserControl
    {
        public AdvancedCreativeAD()
        {
            InitializeComponent();
            Load();
        }

        private void Load()
        {
            try
            {
                // From here on every ad click goes through Action_ClickAD, which always returns
                // Handled.
                MyAdControl.AdClickCallback = Action_ClickAD;
            }
            catch (Exception exd)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("打开高级创意工具失败!", exd);
            }
        }

        private Jwsem.AdSDK.MyEnum.EActionResult Action_ClickAD(Res_Ad_Conf aAdConf, Res_Ad_Get aAdGet)
        {
            var action = aAdGet.action;
            if (action == (int) Jwsem.AdSDK.MyEnum.EAInsActionType.打开HTTP链接)
            {
                // The result is Handled either way; only the Stats call depends on this return
                // value.
                if (CheckManager.ShowPaymentWindow("高级创意模板"))
                {
                    AdOperate.Stats(aAdConf, aAdGet, Jwsem.AdSDK.MyEnum.EStatsType.Click);
                    return Jwsem.AdSDK.MyEnum.EActionResult.Handled;
                }
                return Jwsem.AdSDK.MyEnum.EActionResult.Handled;
            }
            return Jwsem.AdSDK.MyEnum.EActionResult.Handled;
        }
    }
}
