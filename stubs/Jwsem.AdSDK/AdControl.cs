// Stand-in for the host's ad strip control (Jwsem.AdSDK.AdControl): it shows no ad and takes no space.
using System;
using System.Windows;
using System.Windows.Controls;
using Jwsem.AdSDK.Model.Response;
using Jwsem.AdSDK.MyEnum;

namespace Jwsem.AdSDK
{
    /// <summary>Ad strip placed by the editor; no ad is ever loaded, so the callback is never raised.</summary>
    public class AdControl : UserControl
    {
        public AdControl()
        {
            Visibility = Visibility.Collapsed;
        }

        /// <summary>Called when the user clicks an ad (config, ad data) and returns whether the host handled it.</summary>
        public Func<Res_Ad_Conf, Res_Ad_Get, EActionResult> AdClickCallback { get; set; }
    }
}
