/*
 * Static permission and account gates for the editor UI. Most Permission_ methods follow one path.
 * They take a ResPermissions object, or fetch one from AccountManager.GetPermission when none is
 * given, and cast its Details to PermissionQH360Edit. They then test one flag or numeric limit on
 * it. On refusal they either return false or, when aShowDlg is true, route a prompt through
 * ShowPermissionDenied, whose bool becomes the check's result. Every prompt goes through a
 * delegate held on AccountManager and is only raised when that delegate is assigned. Apart from
 * AdvEditResultCheck, every method catches exceptions, logs them through LogHelper and returns
 * false.
 */
namespace Editor.Application.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using Editor.Domain.CommEnum;
    using Editor.BLL;
    using Editor.BLL.Factory;
    using Editor.BLL.BllPermissions;
    using Pro.Common;
    using Pro.ExControls.Windows;
    using Report.ExControls.Windows;
    using Editor.Domain.Common;
    using Editor.Application.NoticeWindow;

    using Jwsem.MainSDK;
    using Jwsem.MainSDK.Models;
    using Jwsem.MainSDK.Models.DetailPermission;

    /// <summary>
    /// 检查管理器
    /// </summary>
    public class CheckManager
    {
        /// <summary>
        /// 通用检查
        /// </summary>
        /// <returns></returns>
        public static bool GeneralCheck()
        {
            // AccountEmptyCheck goes first, so when MainManager.CurrentDBKey is null the user sees
            // its dialog and LocalAccountDeniedCheck never runs; the && style early returns mean
            // at most one of the two gates can prompt per call.
            try
            {
                //账户为空检查
                if (!AccountEmptyCheck())
                {
                    return false;
                }

                //无用户检查：有账户名为空的云账户，提示用户登录
                if (!LocalAccountDeniedCheck())
                {
                    return false;
                }

                return true;
            }
            catch(Exception ex)
            {
                // Both inner checks already catch their own exceptions and return false, so this
                // handler only covers failures outside them; any exception here is logged and
                // counts as a failed gate.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76740), ex);
                return false;
            }
        }

        /// <summary>
        /// 是否付费检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <returns></returns>
        public static bool CheckPayment(ResPermissions aPermissions = null)
        {
            // No dialog is ever shown here: the result is true only when the details are a
            // PermissionQH360Edit with PAY set, and missing permissions, details of another type
            // or a thrown exception all give false.
            try
            {
                bool _Result = false;

                //获取权限数据
                if (aPermissions == null)
                {
                    // When the caller passes nothing, fresh permissions are fetched on every call;
                    // a caller running several checks in a row can fetch once and pass the same
                    // object so all of them judge the same data.
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                if (aPermissions != null)
                {
                    // The as cast yields null for any other details type, which the following test
                    // treats exactly like an unpaid account.
                    PermissionQH360Edit _QHConfig = aPermissions.Details as PermissionQH360Edit;
                    if (_QHConfig != null && _QHConfig.PAY)
                    {
                        _Result = true;
                    }
                }

                return _Result;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as not paid, so a failure can never unlock
                // paid behaviour through this method.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76778), ex);
                return false;
            }
        }

        /// <summary>
        /// 当前账户是否已过期检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool ExpiredCheck(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            // Unlike the Permission_ methods, true here means the account is expired, so a caller
            // gating an action has to negate the result.
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //过期检查
                bool _IsExpired = false;
                // Accounts whose UT equals EUserType.Offical are never judged expired, nor is a
                // missing permission object. Only the date parts of CDate and EDate are compared,
                // so times of day are ignored. Example: EDate the 10th and CDate the 10th at 23:59
                // is not expired; CDate the 11th is.
                if (aPermissions != null && aPermissions.UT != EUserType.Offical)
                {
                    if (aPermissions.CDate.Date > aPermissions.EDate.Date)
                    {
                        _IsExpired = true;
                    }
                }

                //过期
                if (_IsExpired)
                {
                    // The expiry window is raised only when the caller allows it and
                    // AccountManager.ShowExpiredWindow is assigned; what happens in that window
                    // does not change the returned value.
                    if (aShowDlg && AccountManager.ShowExpiredWindow != null)
                    {
                        AccountManager.ShowExpiredWindow();
                    }
                }

                return _IsExpired;
            }
            catch (Exception ex)
            {
                // A failure reads as not expired, because false is this method's "still valid"
                // answer.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76806), ex);
                return false;
            }
        }

        /// <summary>
        /// 剩余使用天数（大于等于0，小于等于7）检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Left7DaysCheck(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            // Every path that does not throw returns true, so the result only says the check ran;
            // whether a warning was raised is visible only through
            // AccountManager.ShowLeft7DaysWindow.
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //剩余使用天数
                bool _IsLked = false;
                int _LeftDays = 0;
                if (aPermissions != null)
                {
                    // Only accounts whose UT differs from EUserType.Offical are examined, and only
                    // while the current date lies between BDate and EDate inclusive, compared by
                    // date alone; before BDate or after EDate no warning is raised.
                    if (aPermissions.UT != EUserType.Offical)
                    {
                        if (aPermissions.CDate.Date >= aPermissions.BDate.Date)
                        {
                            if (aPermissions.CDate.Date <= aPermissions.EDate.Date)
                            {
                                // The +1 counts the end date as a usable day. Example: CDate the
                                // 10th and EDate the 12th give 2 + 1 = 3, within 7, so the warning
                                // fires; CDate equal to EDate gives 1; EDate seven days after
                                // CDate gives 8 and no warning.
                                _LeftDays = (aPermissions.EDate.Date - aPermissions.CDate.Date).Days + 1;
                                if (_LeftDays <= 7)
                                {
                                    _IsLked = true;
                                }
                            }
                        }
                    }
                }

                //小于7天
                if (_IsLked && AccountManager.ShowLeft7DaysWindow != null)
                {
                    //显示
                    AccountManager.ShowLeft7DaysWindow(_LeftDays);
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76834), ex);
                // This is the only path that returns false, so false means the check itself failed
                // rather than that days are short.
                return false;
            }
        }

        /// <summary>
        /// 大小导入限制检查（单位B）
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_ImportSize(double aFileSize, ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            // aFileSize is compared with IFZ as raw numbers, so both must be in the same unit
            // (bytes per the summary); a size exactly equal to IFZ passes.
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //大小导入限制检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // -1 has to be handled before the size comparison, because as a plain number it
                // would make every file count as too large.
                if (_QHPermission != null && _QHPermission.IFZ == -1)
                {
                    return true;
                }

                // Missing permissions or details of another type count as refused, the same as an
                // oversized file. Example: IFZ 1048576 and a 2000000-byte file is refused; a
                // 1048576-byte file passes.
                if (_QHPermission == null || aFileSize > _QHPermission.IFZ)
                {
                    if (aShowDlg)
                    {
                        // The limit is formatted into the caption, and the method returns whatever
                        // ShowPermissionDenied returns instead of a fixed false, so the dialog's
                        // answer decides the outcome.
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76868), _QHPermission.IFZ);
                        return ShowPermissionDenied(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76894), _Caption, U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76912));
                    }

                    // With the dialog suppressed a refusal is a plain false and nothing is shown.
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76930), ex);
                return false;
            }
        }

        /// <summary>
        /// 平台导入限制检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_ImportType(EPlatformType aPlatformType, ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                // Starts as refused; only a matching platform case whose flag is set turns it to
                // true.
                bool _Result = false;

                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //平台导入限制检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;

                    if (_QHPermission != null)
                    {
                        // The four handled platforms each map to their own flag: QH360 to ITQH,
                        // BaiduSearch to ITBD, Sogou_1 to ITSM and Sogou_2 to ITSG. Any other
                        // EPlatformType value matches no case and stays refused.
                        switch (aPlatformType)
                        {
                            case EPlatformType.QH360:
                                if (_QHPermission.ITQH)
                                    _Result = true;
                                break;
                            case EPlatformType.BaiduSearch:
                                if (_QHPermission.ITBD)
                                    _Result = true;
                                break;
                            case EPlatformType.Sogou_1:
                                if (_QHPermission.ITSM)
                                    _Result = true;
                                break;
                            case EPlatformType.Sogou_2:
                                if (_QHPermission.ITSG)
                                    _Result = true;
                                break;
                        }
                    }
                }

                // A refusal with aShowDlg false falls through to the final return and gives false
                // without a prompt.
                if (!_Result)
                {
                    if (aShowDlg)
                    {
                        // The platform's display text comes from GetAttachBinderData on the enum
                        // value; the content title is left empty, and the dialog's bool replaces
                        // the false result.
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76976), aPlatformType.GetAttachBinderData());
                        return ShowPermissionDenied(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(76998), _Caption, "");
                    }
                }

                return _Result;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77016), ex);
                return false;
            }
        }

        /// <summary>
        /// 后台任务限制检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_BackgroundTask(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            // Refused when the permission object is missing, its details are not a
            // PermissionQH360Edit, or BT is false; the dialog's answer becomes the result when
            // allowed, otherwise false.
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //后台任务限制检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }
                if (_QHPermission == null || !_QHPermission.BT)
                {
                    if (aShowDlg)
                    {
                        // string.Format is called with no arguments, so the format text itself is
                        // the result, and the same string serves as both the prompt source and its
                        // content with an empty content title.
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77058));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77070), ex);
                return false;
            }
        }

        /// <summary>
        /// 复制条数限制检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_CopyCount(ref List<long> aUuidList, ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            // aUuidList is passed by ref because a refusal can replace the caller's list with a
            // shorter one; the returned bool says whether the whole list may be used.
            try
            {
                // An empty or null list is always allowed, and the permission data is not loaded
                // at all in that case.
                if (aUuidList == null || aUuidList.Count == 0)
                {
                    return true;
                }

                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //复制条数限制检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // A CC of -1 skips the count limit entirely, before any comparison.
                if (_QHPermission != null && _QHPermission.CC == -1)
                {
                    return true;
                }

                // The limit is exceeded only when the list is strictly longer than CC. Example: CC
                // 4 with 10 ids is over the limit; CC 10 with 10 ids passes and the list is left
                // untouched.
                if (_QHPermission == null || _QHPermission.CC < aUuidList.Count)
                {
                    if (aShowDlg)
                    {
                        string _Content = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77104), _QHPermission.CC);
                        // The dialog's answer decides what happens: true keeps the full list and
                        // returns true, false trims the list and returns false.
                        bool _IsContinue = ShowPermissionDenied(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77128), _Content, U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77142));

                        //取消
                        if (!_IsContinue)
                        {
                            //只取剩余个数
                            aUuidList = aUuidList.GetRange(0, _QHPermission.CC);
                        }

                        return _IsContinue;
                    }
                    else
                    {
                        //只取剩余个数
                        aUuidList = aUuidList.GetRange(0, _QHPermission.CC);
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77160), ex);
                return false;
            }
        }

        /// <summary>
        /// 删除-添加限制检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_DeleteAdd(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //删除-添加限制检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // Refused when the permission object is missing, its details are of another type,
                // or DA is false; the dialog, when allowed, supplies the result instead of false.
                if (_QHPermission == null || !_QHPermission.DA)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77194));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77206), ex);
                return false;
            }
        }

        /// <summary>
        /// 是否有丰武下载权限
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_FengwuBatch(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // FB must be set for this gate to pass; missing or foreign details are refused in
                // the same way, with the dialog's answer returned when prompting is allowed.
                if (_QHPermission == null || !_QHPermission.FB)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77240));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77260), ex);
                return false;
            }
        }

        /// <summary>
        /// 图片空间使用权限、是否付费 - 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_PicHouse(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // PV is tested with == false, which behaves the same as the ! form used by the
                // sibling checks; a refusal returns the dialog's bool or plain false.
                if (_QHPermission == null || _QHPermission.PV == false)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77294));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77306), ex);
                return false;
            }
        }

        /// <summary>
        /// 本地账户权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_LocalAccount(string aAccountName, ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // LA must be set for the local account to be allowed; this is the gate
                // LocalAccountDeniedCheck relies on.
                if (_QHPermission == null || !_QHPermission.LA)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77340));
                        // Unlike most checks, the prompt's content is the account name passed in
                        // and the formatted caption goes into the content title slot, while the
                        // source comes from a separate string.
                        return ShowPermissionDenied(
                            string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77368)),
                            aAccountName,  
                            _Caption);
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77380), ex);
                return false;
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_Import(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // IMP must be set for the import gate to pass; missing or foreign details are
                // refused the same way as an unset flag.
                if (_QHPermission == null || !_QHPermission.IMP)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77414));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77422), ex);
                return false;
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_Export(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }
                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // EXP must be set for the export gate to pass; a refusal returns the dialog's
                // answer or plain false.
                if (_QHPermission == null || !_QHPermission.EXP)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77456));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77464), ex);
                return false;
            }
        }

        /// <summary>
        /// 用户批量编辑 权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_BatchEdit(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }


                // BE must be set; this only tests whether the feature is allowed, while
                // Permission_BatchEditCount separately limits how many items one batch may touch.
                if (_QHPermission == null || !_QHPermission.BE)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77498));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77510), ex);
                return false;
            }
        }

        /// <summary>
        /// 用户高级修改 权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_AdvancedEdit(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // AE must be set; as with BE, the per-batch size is limited separately by
                // Permission_AdvancedEditCount.
                if (_QHPermission == null || _QHPermission.AE == false)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77544));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77556), ex);
                return false;
            }
        }

        /// <summary>
        /// 用户高级创意 权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_AdvancedCreative(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }


                // AC must be set for this gate; a refusal returns the dialog's bool when prompting
                // is allowed.
                if (_QHPermission == null || _QHPermission.AC == false)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77590));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77610), ex);
                return false;
            }
        }

        /// <summary>
        /// 是否可重置限额（红点工具）权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_ResetQuotas(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }


                // RQ must be set; missing permissions or details of another type are refused the
                // same way.
                if (_QHPermission == null || _QHPermission.RQ == false)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77668));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77678), ex);
                return false;
            }
        }

        /// <summary>
        /// 重复关键词功能（红点工具）权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_RepeatKeyword(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }



                // RK must be set for the gate to pass; the refusal path is the same as the other
                // flag checks.
                if (_QHPermission == null || _QHPermission.RK == false)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77712));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77730), ex);
                return false;
            }
        }

        /// <summary>
        /// 取词工具（红点工具）权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_TemplateSearch(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // TS must be set for the gate to pass; the dialog's answer becomes the result when
                // it is shown.
                if (_QHPermission == null || _QHPermission.TS == false)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77764));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77780), ex);
                return false;
            }
        }

        /// <summary>
        /// 查看排名（红点工具）权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_LookRank(ResPermissions aPermissions = null, bool aShowDlg = false)
        {
            // aShowDlg defaults to false here, unlike the sibling checks, so a call that leaves it
            // out refuses silently when LR is not set.
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                if (_QHPermission == null || _QHPermission.LR == false)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77814));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77826), ex);
                return false;
            }
        }

        /// <summary>
        /// 每天查询价格（红点工具）权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_QueryPrice(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }


                // SP must be set for the gate to pass; missing or foreign details are refused and
                // prompt only when allowed.
                if (_QHPermission == null || _QHPermission.SP == false)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77868));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77884), ex);
                return false;
            }
        }

        /// <summary>
        /// 设置取词追踪定时器（红点工具）权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_SetUrlTrack(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // SUT must be set for the gate to pass; the refusal path matches the other flag
                // checks.
                if (_QHPermission == null || _QHPermission.SUT == false)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77930));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77948), ex);
                return false;
            }
        }

        /// <summary>
        /// 排名（红点工具）权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_MaxLookRankCount(int aCount, ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                // A count of zero passes before permissions are loaded; any other count, including
                // a negative one, goes through the limits below.
                if (aCount == 0)
                {
                    return true;
                }

                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // Only when both RC and MRC are -1 does the call pass at once; if just one is -1,
                // that limit is skipped below while the other is still enforced.
                if (_QHPermission != null && _QHPermission.RC == -1 && _QHPermission.MRC == -1)
                {
                    return true;
                }

                // Without usable details neither limit can be judged, so this is a refusal; the
                // dialog's bool is returned when prompting is allowed.
                if (_QHPermission == null)
                {
                    if (aShowDlg)
                    {
                        string _Caption = U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(77994);
                        return ShowPermissionDenied(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78020), _Caption, U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78036));
                    }

                    return false;
                }

                // RC is checked before MRC, so when both are exceeded only the RC prompt appears.
                // Example: RC 50, MRC 20, count 60 gives the RC prompt; RC 50, MRC 20, count 30
                // passes RC and fails at MRC.
                if (_QHPermission.RC != -1 && _QHPermission.RC < aCount)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78054), _QHPermission.RC);
                        return ShowPermissionDenied(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78084), _Caption, U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78100));
                    }

                    return false;
                }

                // Exceeding MRC always returns false: this branch shows a plain MessageDialog
                // instead of ShowPermissionDenied, so the user's response cannot change the
                // outcome. Example: RC -1, MRC 5, count 8 skips RC and is refused here.
                if (_QHPermission.MRC != -1 && _QHPermission.MRC < aCount)
                {
                    if (aShowDlg)
                    {
                        MessageDialog.Show(string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78118), _QHPermission.MRC), U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78156));
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78164), ex);
                return false;
            }
        }

        /// <summary>
        /// 导入账户权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_ImportAccount(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // IMP_Acc must be set; it is separate from the IMP flag tested by
                // Permission_Import, so either can be allowed without the other.
                if (_QHPermission == null || !_QHPermission.IMP_Acc)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78198));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78216), ex);
                return false;
            }
        }

        /// <summary>
        /// 用户表格批量编辑权限 检查
        /// </summary>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_BatchEditFile(ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }


                // BE_File must be set; it is separate from the BE flag checked by
                // Permission_BatchEdit.
                if (_QHPermission == null || !_QHPermission.BE_File)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78250));
                        return ShowPermissionDenied(_Caption, _Caption, "");
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78274), ex);
                return false;
            }
        }

        /// <summary>
        /// 批量编辑次数检查
        /// </summary>
        /// <param name="aCount">数量</param>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_BatchEditCount(int aCount, ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                // A count of zero passes before any permission lookup.
                if (aCount == 0)
                {
                    return true;
                }

                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // A BEC of -1 means no limit and passes before the comparison.
                if (_QHPermission != null && _QHPermission.BEC == -1)
                {
                    return true;
                }

                // The count fails only when it is larger than BEC. Example: BEC 100 with 150 items
                // is refused; BEC 100 with exactly 100 passes.
                if (_QHPermission == null || _QHPermission.BEC < aCount)
                {
                    if (aShowDlg)
                    {
                        // The limit is formatted into the caption, and the dialog's bool is
                        // returned instead of false.
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78308), _QHPermission.BEC);
                        return ShowPermissionDenied(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78336), _Caption, U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78354));
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78372), ex);
                return false;
            }
        }

        /// <summary>
        /// 高级修改次数检查
        /// </summary>
        /// <param name="aCount">数量</param>
        /// <param name="_Permissions">权限数据</param>
        /// <param name="aShowDlg">是否显示权限不足弹窗</param>
        /// <returns></returns>
        public static bool Permission_AdvancedEditCount(int aCount, ResPermissions aPermissions = null, bool aShowDlg = true)
        {
            try
            {
                // A count of zero passes before permissions are loaded.
                if (aCount == 0)
                {
                    return true;
                }

                //获取权限数据
                if (aPermissions == null)
                {
                    aPermissions = AccountManager.GetPermission();
                }

                //检查
                PermissionQH360Edit _QHPermission = null;
                if (aPermissions != null)
                {
                    _QHPermission = aPermissions.Details as PermissionQH360Edit;
                }

                // An AEC of -1 means no limit and passes before the comparison.
                if (_QHPermission != null && _QHPermission.AEC == -1)
                {
                    return true;
                }

                // The count fails only when it exceeds AEC. Example: AEC 20 with 21 items is
                // refused; 20 passes.
                if (_QHPermission == null || _QHPermission.AEC < aCount)
                {
                    if (aShowDlg)
                    {
                        string _Caption = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78406), _QHPermission.AEC);
                        return ShowPermissionDenied(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78434), _Caption, U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78452));
                    }

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78470), ex);
                return false;
            }
        }

        /// <summary>
        /// 账户为空检查
        /// </summary>
        /// <returns></returns>
        public static bool AccountEmptyCheck()
        {
            try
            {
                // When MainManager.CurrentDBKey is null the AccountEmpty window is shown, and
                // false is returned whatever the user does in it.
                if (MainManager.CurrentDBKey == null)
                { 
                    // ShowDialog is modal and blocks until the window closes, so the false is only
                    // returned afterwards.
                    new AccountEmpty
                        { 
                            // Setting Owner to the main window is what lets CenterOwner place the
                            // dialog over it; without Application.Current the exception is caught
                            // and false returned.
                            Owner = System.Windows.Application.Current.MainWindow, 
                            WindowStartupLocation = WindowStartupLocation.CenterOwner 
                        }
                        .ShowDialog();

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78504), ex);
                return false;
            }
        }

        /// <summary>
        /// 无用户检查：有账户名为空的云账户，提示用户登录
        /// </summary>
        /// <returns></returns>
        public static bool LocalAccountDeniedCheck()
        {
            try
            {
                //无用户检查：有账户名为空的云账户，提示用户登录
                if (MainManager.CurrentUser != null)
                {
                    // Only users whose ShenmaData.IsCloud is 0 go through Permission_LocalAccount;
                    // any other value passes without a permission lookup.
                    if (MainManager.CurrentUser.ShenmaData.IsCloud == 0)
                    {
                        // Permission_LocalAccount runs with its defaults, so it loads fresh
                        // permissions and may prompt with this account name; its bool is returned
                        // unchanged.
                        if (Permission_LocalAccount(MainManager.CurrentUser.AccName))
                        {
                            return true;
                        }

                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78542), ex);
                return false;
            }
        }

        /// <summary>
        /// 是否有选中数据检查
        /// </summary>
        /// <returns></returns>
        public static bool SelectCheck(List<long> aSelectUuids)
        { 
            try
            {
                // Without a data key the method refuses without a message, so the selection prompt
                // only appears when CurrentDBKey is set.
                if (MainManager.CurrentDBKey == null)
                {
                    return false;
                }

                // Null and empty lists are treated alike; the message is owned by the main window.
                if (aSelectUuids == null || aSelectUuids.Count == 0)
                {
                    MessageDialog.Show(System.Windows.Application.Current.MainWindow, U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78580));
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78610), ex);
                return false;
            }
        }

        /// <summary>
        /// 批量高级修改结果检查及提示
        /// </summary>
        /// <param name="_Result"></param>
        /// <returns></returns>
        public static bool AdvEditResultCheck(AdvEditResult _Result)
        {
            // There is no try/catch here, so an exception from the dialog calls reaches the
            // caller; a null result gives false with no message.
            if (_Result == null)
                return false;

            // Zero successes shows one message and returns false; any other value of SuccessCount
            // shows a message with the count formatted in and returns true.
            if (_Result.SuccessCount == 0)
            {
                var message = U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78636);
                // The text is computed before the lambda, and the dialog call itself is passed to
                // InvokeHelper.Invoke with a null first argument.
                InvokeHelper.Invoke(null, () => MessageDialog.Show(message, U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(149256), MessageBoxButton.OK));
                return false;
            }
            else
            {
                // Example: a SuccessCount of 12 is formatted into the message and the method
                // returns true.
                var message = string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78694), _Result.SuccessCount);
                InvokeHelper.Invoke(null, () => MessageDialog.Show(message, U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(149264), MessageBoxButton.OK));
                return true;
            }
        }

        /// <summary>
        /// 显示付费窗口
        /// </summary>
        /// <returns></returns>
        public static bool ShowPaymentWindow(string aSourceDesc = "")
        { 
            // Stays false unless AccountManager.ShowPaymentWindow is assigned and returns true;
            // aSourceDesc is passed through unchanged.
            bool _Result = false;

            try
            {
                if (AccountManager.ShowPaymentWindow != null)
                {
                    _Result = AccountManager.ShowPaymentWindow(aSourceDesc);
                }
            }
            catch (Exception ex)
            {
                // A failure inside the payment window is logged and reported as false.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78726), ex);
            }

            return _Result;
        }

        /// <summary>
        /// 提示无权限
        /// </summary>
        /// <param name="aSource"></param>
        public static bool ShowPermissionDenied(string aSource, string aContent, string aContentTitle = "", bool aWithPayCheck = true)
        {
            // Every denial prompt in this class except the MRC one passes through here, and the
            // Permission_ methods hand this bool straight back to their callers. With no delegate
            // assigned, or when it throws, the result is false, so the refusal stands.
            bool _Result = false;

            try
            {
                if (AccountManager.ShowPermissionDenied != null)
                {
                    // aWithPayCheck is forwarded as given; every call in this class leaves it at
                    // its default of true.
                    _Result = AccountManager.ShowPermissionDenied(aSource, aContent, aContentTitle, aWithPayCheck);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the result stays false, so a failure while prompting
                // keeps the refusal.
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(string.Format(U4AaApWbpqF63l1tfm.iAQCEmoKx8LIx7coVW.Dg4X7O1r8DS(78764)), ex);
            }

            return _Result;
        }
    }
}
