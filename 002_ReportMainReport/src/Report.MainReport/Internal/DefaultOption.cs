/*
 * Internal enum with a single member, None, equal to 0.
 */
namespace Report.MainReport.Internal
{
	internal enum DefaultOption
	{
		None
	}
}
