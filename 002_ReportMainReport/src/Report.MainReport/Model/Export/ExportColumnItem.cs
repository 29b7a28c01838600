/*
 * Mutable holder pairing a column key with a title; both properties wrap private fields that start
 * out null.
 */
namespace Report.MainReport.Model.Export
{
    public class ExportColumnItem
    {
        private string column;
        private string title;

        public string Column
        {
            get { return column; }
            set { column = value; }
        }
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
    }
}
