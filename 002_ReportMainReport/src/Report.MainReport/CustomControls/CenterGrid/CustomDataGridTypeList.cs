namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>表格当前的鼠标选择方式（CustomDataGrid）。</summary>
    public enum CustomDataGridTypeList { Normal, LeftNormal, LeftClick, LeftRightClick, LeftShiftClick, LeftShiftNormal }
}
