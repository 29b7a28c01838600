/*
 * Four members numbered 0 to 3; NotPurchased, at 0, is the default.
 */
using System.Windows.Controls;

namespace Report.MainReport.NoticeWindow
{
    public enum NotEnoughType
    {
        NotPurchased,       //未购买
        Expired,            //已过期
        Left7Days,          //剩余7天
        NotOpen,
    }
}
