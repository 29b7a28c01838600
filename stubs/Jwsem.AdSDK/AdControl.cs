// 替身：代替宿主的广告条控件（Jwsem.AdSDK.AdControl）：不显示广告，也不占位置。
using System;
using System.Windows;
using System.Windows.Controls;
using Jwsem.AdSDK.Model.Response;
using Jwsem.AdSDK.MyEnum;

namespace Jwsem.AdSDK
{
    /// <summary>编辑器放置的广告条；从不加载广告，所以回调从不触发。</summary>
    public class AdControl : UserControl
    {
        public AdControl()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>用户点击广告时调用（参数为广告位配置、广告数据），返回宿主是否已处理。</summary>
        public Func<Res_Ad_Conf, Res_Ad_Get, EActionResult> AdClickCallback { get; set; }
    }
}
