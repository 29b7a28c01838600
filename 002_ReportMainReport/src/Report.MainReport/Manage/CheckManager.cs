/*
 * Checks the account's permission record for the QH360Report product and shows a modal notice
 * owned by the main window when access should be refused, nearing its end date, or needs payment.
 * GeneralCheck runs the not-purchased check and then the expiry check, stopping at the first
 * failure, so one call shows at most one notice. Each check fetches the record again through
 * BLLManager.AccountManager.GetPermission rather than sharing one copy. The check methods catch
 * their own exceptions, log them and report false. ShowPaymentWindow uses CheckPayment to choose
 * between the account manager's payment delegate and a WebsitePayWindow.
 */
using System;
using System.Windows;
using Jwsem.MainSDK;
using Jwsem.MainSDK.Models;
using Jwsem.MainSDK.Models.DetailPermission;
using Report.Bll;
using Report.MainReport.NoticeWindow;
using Report.Model;
using Report.Model.Common;
using Report.Model.Log;


namespace Report.MainReport.Manage
{
    public class CheckManager
    {
        /// <summary>
        /// 常规检查，可自定义检查内容
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool GeneralCheck()
        {
            // The not-purchased check comes first so that an account with no purchase gets that
            // notice rather than the expired one; ExpiredCheck also skips its date test for
            // EUserType.Unknown, which only UnPurchasedCheck rejects.
            try
            {
                //1.未购买检查
                if (!UnPurchasedCheck()) { return false; }

                //2.授权过期检查
                if (!ExpiredCheck()) { return false; }

                return true;
            }
            catch(Exception ex)
            {
                // Any exception is logged with an empty message and counts as a failed check, so
                // callers never go on after an error.
                MyLog.Log.Print.Error("",ex);
                return false;
            }
        }

        /// <summary>
        /// 过期检查
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ExpiredCheck()
        {
            try
            {
                // The record is fetched again on every call; nothing is cached between this check
                // and the others.
                ResPermissions aPermissions = Bll.BLLManager.AccountManager.GetPermission.Invoke(EProduct.QH360Report);
                if (aPermissions == null)
                {
                    // A null record only logs and returns false here with no notice. Through
                    // GeneralCheck, UnPurchasedCheck has already shown its notice for a null
                    // record.
                    MyLog.Log.Print.Error("授权为空.");
                    return false;
                }

                //检查权限是否完整
                bool isInValid = false;
                // Only known user types are tested against their end date; for EUserType.Unknown
                // isInValid stays false and the method returns true.
                if (aPermissions.UT != EUserType.Unknown)
                {
                    // Comparing the .Date parts drops the time of day, so the EDate day itself
                    // still passes. With EDate on day N, a CDate at any hour of day N is valid and
                    // day N+1 is expired.
                    if (aPermissions.CDate.Date > aPermissions.EDate.Date)
                    {
                        isInValid = true;
                    }
                }
                if (isInValid)
                {
                    // The expired notice is parented to the application's main window and centered
                    // on it.
                    InvokeHelper.InvokeOnCheck(null, () =>
                    {
                        NoticeWindow.PermissionNotEnough wnd = new NoticeWindow.PermissionNotEnough(NotEnoughType.Expired)
                        {
                            Owner = Application.Current.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        wnd.ShowDialog();
                    });
                    // Returns false even after the user closes the notice, so the caller must stop
                    // the guarded action.
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("授权检查失败.", ex);
                return false;
            }
        }

        /// <summary>
        /// 剩余7天检查
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool Left7DaysCheck()
        {
            try
            {
                // This method does not test the record for null before reading UT.
                ResPermissions aPermissions = Bll.BLLManager.AccountManager.GetPermission.Invoke(EProduct.QH360Report);
                // Only CashOneYear and CashFiveYears accounts whose CDate falls between BDate and
                // EDate, both ends inclusive, are checked. Any other case falls through to true
                // with no notice.
                if (aPermissions.UT == EUserType.CashOneYear || aPermissions.UT == EUserType.CashFiveYears)
                    if (aPermissions.CDate.Date >= aPermissions.BDate.Date)
                        if (aPermissions.CDate.Date <= aPermissions.EDate.Date)
                        {
                            // Adding 1 counts the final day as well. If EDate is six days after
                            // CDate, the count is 7 and the notice shows. If EDate equals CDate,
                            // the count is 1. If EDate is seven days after CDate, the count is 8
                            // and nothing is shown.
                            int _LeftDay = (aPermissions.EDate.Date - aPermissions.CDate.Date).Days + 1;
                            if (_LeftDay <= 7)
                            {
                                InvokeHelper.InvokeOnCheck(null, () =>
                                {
                                    // The remaining day count is passed so the notice can display
                                    // it.
                                    NoticeWindow.PermissionNotEnough wnd = new NoticeWindow.PermissionNotEnough(NotEnoughType.Left7Days, _LeftDay)
                                    {
                                        Owner = Application.Current.MainWindow,
                                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                                    };
                                    wnd.ShowDialog();
                                });
                            }
                        }
                // Returns true whether or not the reminder appeared, so the reminder never blocks
                // the caller.
                return true;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("Left7DaysCheck", ex);
                return false;
            }
        }

        /// <summary>
        /// 未购买检查
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool UnPurchasedCheck()
        {
            try
            {
                ResPermissions aPermissions = Bll.BLLManager.AccountManager.GetPermission.Invoke(EProduct.QH360Report);
                bool isUnPurchased = false;
                // Counts as not purchased when there is no record, when UT is EUserType.Unknown,
                // or when a cash account's CDate is still before BDate. Any other user type is
                // accepted here.
                if (aPermissions == null) { isUnPurchased = true; }
                else if (aPermissions.UT == EUserType.Unknown) { isUnPurchased = true; }
                else if (aPermissions.UT == EUserType.CashOneYear || aPermissions.UT == EUserType.CashFiveYears)
                {
                    // Only dates are compared, so a cash account becomes purchased from the BDate
                    // day onward, at any hour.
                    if (aPermissions.CDate.Date < aPermissions.BDate.Date) { isUnPurchased = true; }
                }

                if (isUnPurchased)
                {
                    InvokeHelper.InvokeOnCheck(null, () =>
                    {
                        NoticeWindow.PermissionNotEnough wnd = new NoticeWindow.PermissionNotEnough(NotEnoughType.NotPurchased)
                        {
                            Owner = Application.Current.MainWindow,
                            WindowStartupLocation = WindowStartupLocation.CenterOwner
                        };
                        wnd.ShowDialog();
                    });
                    return false;
                }
                return true;
            }
            catch(Exception ex)
            {
               MyLog.Log.Print.Error("未购买检查失败." ,ex);
                return false;
            }
        }


        /// <summary>
        /// Returns true only when the account manager's ShowPaymentWindow delegate is set and
        /// itself returns true. A null delegate or any exception leaves the result false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ShowPaymentWindow(bool aWithPayCheck = true)
        {
            bool isOK = false;
            try
            {
                // With aWithPayCheck false, the account manager's delegate is called directly
                // without consulting CheckPayment.
                if (aWithPayCheck)
                {
                    if (CheckPayment())
                    {
                        if (Bll.BLLManager.AccountManager.ShowPaymentWindow != null)
                            isOK = Bll.BLLManager.AccountManager.ShowPaymentWindow();
                    }
                    else
                    {
                        // When CheckPayment is false, a WebsitePayWindow is shown instead. The
                        // result stays false however that window is closed.
                        InvokeHelper.Invoke(null, () =>
                        {
                            // This inner try logs a failure from the window separately, so it does
                            // not leave the dispatched delegate.
                            try
                            {
                                NoticeWindow.WebsitePayWindow showWindow = new NoticeWindow.WebsitePayWindow()
                                {
                                    Owner = Application.Current.MainWindow,
                                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                                };
                                showWindow.ShowDialog();
                            }
                            catch (Exception wndEx)
                            {
                                MyLog.Log.Print.Error("支付窗口异常：", wndEx);
                            }
                        }, System.Windows.Threading.DispatcherPriority.Normal);
                        isOK = false;
                    }

                }
                else
                {
                    if (Bll.BLLManager.AccountManager.ShowPaymentWindow != null)
                        isOK = Bll.BLLManager.AccountManager.ShowPaymentWindow();
                }
            }
            catch(Exception ex)
            {
                MyLog.Log.Print.Error("支付流程异常：", ex);
            }
            return isOK;
        }

        /// <summary>
        /// 检查是否显示支付按钮
        /// </summary>
        /// <param name="aPermissions"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool CheckPayment(ResPermissions aPermissions = null)
        {
            try
            {
                bool isPayState = false;
                // A caller that already holds a record can pass it in and avoid a second fetch.
                if (aPermissions==null)
                {
                    aPermissions = Bll.BLLManager.AccountManager.GetPermission.Invoke(EProduct.QH360Report);
                }
                if (aPermissions!=null)
                {
                    // Returns true only when Details is a PermissionQH360Report with PAY set. A
                    // null record, another detail type or PAY false all give false.
                    PermissionQH360Report qhPer = aPermissions.Details as PermissionQH360Report;
                    if(qhPer!=null)
                    { 
                        if(qhPer.PAY)
                        {
                            isPayState = true;
                        }
                    }
                }
                return isPayState;
            }
            catch(Exception ex)
            {
                MyLog.Log.Print.Error("Payment", ex);
                return false;
            }
        }

    }
}
