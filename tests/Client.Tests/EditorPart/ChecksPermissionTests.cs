/*
 * Tests CheckManager's permission rules against answers stored through
 * HostSdk.SetPermissionForTest. The constructor makes AccountManager read permissions from a
 * HostSdk, and replaces the denial window with a delegate that records its content and returns
 * false. Each refusal that shows a window therefore adds one message to denied. Dispose clears the
 * stored answer, so a test that never calls Set sees the unpurchased default.
 */
using System;
using System.Collections.Generic;
using Editor.Application.Manager;
using Editor.BLL.Factory;
using Jwsem.MainSDK;
using Jwsem.MainSDK.Models;
using Jwsem.MainSDK.Models.DetailPermission;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>CheckManager 对授权应答的规则；应答由测试经宿主替身设置（其窗口换成记录器）。</summary>
    public class ChecksPermissionTests : IDisposable
    {
        private readonly List<string> denied = new List<string>();

        public ChecksPermissionTests()
        {
            var sdk = new HostSdk();
            AccountManager.GetPermission = () => sdk.GetPermission(EProduct.QH360Edit);
            AccountManager.ShowPermissionDenied = (source, content, title, pay) => { denied.Add(content); return false; };
        }

        public void Dispose()
        {
            HostSdk.SetPermissionForTest(EProduct.QH360Edit, null);
        }

        private static void Set(PermissionQH360Edit aDetails)
        {
            // The user type and date range are always the same; only Details changes between
            // tests.
            HostSdk.SetPermissionForTest(EProduct.QH360Edit, new ResPermissions
            { UT = EUserType.CashOneYear, CDate = DateTime.Today, BDate = DateTime.Today.AddDays(-10), EDate = DateTime.Today.AddDays(100), Details = aDetails });
        }

        [Fact]
        public void Not_purchased_by_default_denies_export_and_names_it()
        {
            Assert.False(CheckManager.Permission_Export());
            Assert.False(CheckManager.CheckPayment());
            // Both checks fail, but only the export refusal shows a window, so exactly one message
            // is recorded.
            Assert.Equal(new[] { "当前权限不支持导出" }, denied);
        }

        [Fact]
        public void Purchased_export_and_payment_pass_without_a_window()
        {
            Set(new PermissionQH360Edit { EXP = true, PAY = true });
            Assert.True(CheckManager.Permission_Export());
            Assert.True(CheckManager.CheckPayment());
            Assert.Empty(denied);
        }

        [Fact]
        public void Copy_over_the_count_keeps_only_the_allowed_rows_when_refused()
        {
            Set(new PermissionQH360Edit { CC = 2 });
            var uuids = new List<long> { 1, 2, 3, 4, 5 };
            // The list is passed by ref and is expected to be cut to the first CC entries, here 1
            // and 2, when the check is refused.
            Assert.False(CheckManager.Permission_CopyCount(ref uuids));
            Assert.Equal(new List<long> { 1, 2 }, uuids);
            Assert.Equal("复制条数超出限制，当前权限最多复制 2 条", denied[0]);
        }

        [Fact]
        public void Not_purchased_by_default_shows_the_count_message_with_zero()
        {
            // With no purchase, the limit shown in the message is 0.
            Assert.False(CheckManager.Permission_BatchEditCount(3));
            Assert.Equal(new[] { "批量编辑条数超出限制，当前权限最多 0 条" }, denied);
        }
    }
}
