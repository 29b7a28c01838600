/*
 * A ComboBox filled through Items with MAccountSelect entries. ToSelect syncs Items with the
 * host's account list and selects the requested account. Every non-null selection raises
 * SelectedChanged with its AccounID.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Report.Bll.BLLManager;
using Report.Model.Common;

namespace Report.MainReport.Controls
{
    /// <summary>账户选择框：列出宿主的账户，ToSelect 选中（不在列表中的先加入），选择变化时报出账户ID。</summary>
    public class AccountSelectComboBox : ComboBox
    {
        public event Action<long> SelectedChanged;

        public AccountSelectComboBox()
        {
            DisplayMemberPath = "AccountName";
            SelectionChanged += (s, e) => { if (SelectedItem != null) SelectedChanged?.Invoke(SelectedItem.AccounID); };
        }

        public new MAccountSelect SelectedItem
        {
            get { return base.SelectedItem as MAccountSelect; }
        }

        public void ToSelect(MoudleAccountViewModel aAccount)
        {
            if (aAccount == null) return;
            var list = AccountManager.D_GetAccountList?.Invoke();
            if (list != null)
            {
                // Items missing from the host list are removed, then cloud accounts (IsCloud 1)
                // not yet listed are added. The ToList copy lets removal happen after filtering.
                // If no host list is available, both steps are skipped.
                foreach (var gone in Items.Cast<MAccountSelect>().Where(i => !list.Any(b => b.AccID == i.AccounID)).ToList()) Items.Remove(gone);
                foreach (var acc in list.Where(b => b.QH360Data.IsCloud == 1 && !Items.Cast<MAccountSelect>().Any(i => i.AccounID == b.AccID)))
                    Items.Add(new MAccountSelect { AccounID = acc.AccID, AccountName = acc.AccName });
            }
            var item = Items.Cast<MAccountSelect>().FirstOrDefault(i => i.AccounID == aAccount.VAccountID);
            // An account absent even after syncing is added, so it can still be shown as selected.
            if (item == null) Items.Add(item = new MAccountSelect { AccounID = aAccount.VAccountID, AccountName = aAccount.VAccountName });
            base.SelectedItem = item;
        }

        public void ToClear()
        {
            // Clearing the selection first raises SelectionChanged with a null item, which the
            // handler ignores.
            base.SelectedItem = null;
            Items.Clear();
        }
    }
}
