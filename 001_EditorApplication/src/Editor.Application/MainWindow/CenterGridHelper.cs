using System.Collections.Generic;
using System.Windows;
using Editor.Application.Center;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Common.Filter;
using Editor.Domain.SQL.Model;

namespace Editor.Application.MainWindow
{
    /// <summary>
    /// Drives the centre of the editor window. It shows the account screen (CenterAccount); the list screens of plans, groups,
    /// keywords, ideas, ... (Center&lt;X&gt;Helper, issue 16) are not hooked in yet, so their calls here do nothing.
    /// </summary>
    public class CenterGridHelper
    {
        private readonly CenterGrid _Control;
        private readonly CenterAccountHelper _Account;

        public CenterGridHelper(CenterGrid aControl)
        {
            _Control = aControl;
            _Account = new CenterAccountHelper(aControl.MyCenterAccount);
        }

        public void ToDisplayCenter(DBKey aKey) { _Account.ToDisplayCenter(aKey); }
        public void ToClearCenter() { _Account.ToClearCenter(); }
        public void ToAccountLoadEditData(DBKey aKey) { _Account.ToLoadEditData(aKey); }
        public void ToAccountLoadReportData(DBKey aKey, bool aIsJump) { _Account.ToLoadReportData(true); }
        public void ToAccountSetStatus(DBKey aKey, EOnlineStatus aStatus) { _Account.ToSetStatus(aKey, aStatus); }
        public void SetCenterDisplay(bool aIsDisplay) { InvokeHelper.Invoke(_Control, () => _Control.Visibility = aIsDisplay ? Visibility.Visible : Visibility.Collapsed); }

        public void SetNeedReload(EDataType aType) { }
        public void SetNeedReloadAll() { }
        public void ToDisplayKeywordCenter(DBKey aKey, List<SqlWhere> aWhere) { }
        public void SetCenterAdDisplay(bool aIsDisplay) { }
        public void ToUpdateItems(DBKey aKey, EDataType aType, List<long> aUuids) { }
        public void ToRemoveItems(DBKey aKey, EDataType aType, List<long> aUuids) { }
        public void SetHeaderSearchDesc(EDataType aType, string aIndexFlag, string aDesc) { }
        public void SetHeaderSearchVisibility(EDataType aType, string aIndexFlag, Visibility aVisibility) { }
        public void SetTemplateSearchDesc(EDataType aType, MTemplateSearch aSearch) { }
        public void SetTemplateSearchVisibility(EDataType aType, Visibility aVisibility) { }
        public void SetSeniorTemplateSearchDesc(EDataType aType, string aSearch) { }
        public void SetSeniorTemplateSearchVisibility(EDataType aType, Visibility aVisibility) { }
        public void SetTextSearchDesc(EDataType aType, MTextSearch aSearch) { }
        public void SetTextSearchVisibility(EDataType aType, Visibility aVisibility) { }
    }
}
