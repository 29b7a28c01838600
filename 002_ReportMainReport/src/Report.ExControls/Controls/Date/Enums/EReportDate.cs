/*
 * Ten members numbered 0 to 9 in declared order, from None to UserSelf; an unset value is None.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Report.ExControls.Controls.Date
{
    public enum EReportDate
    {
        None,
        Today,
        Yesterday,
        CurrentWeek,
        PreWeek,
        SevenDays,
        CurrentMonth,
        PreMonth,
        ThirtyDays,
        UserSelf
    }
}
