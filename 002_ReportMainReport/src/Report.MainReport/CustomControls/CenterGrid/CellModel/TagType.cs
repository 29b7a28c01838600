/*
 * Four members in declared order, from None at 0 to Delete at 3.
 */
namespace Report.MainReport.CustomControls.CenterGrid.CellModel
{
    public enum TagType
    {
        None,
        Add,
        Update,
        Delete,
    }
}
