/*
 * Internal enum whose only named member, Header, is -1, so the default value 0 has no name.
 */
namespace Report.MainReport.Rows
{
	internal enum RowKind
	{
		Header = -1
	}
}
