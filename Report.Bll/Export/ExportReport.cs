using System.Collections.Generic;
using CsvHelper;

namespace Report.Bll.Export
{
    /// <summary>Writes the base report exports (CSV) through CsvHelper.</summary>
    public static class ExportReport
    {
        /// <summary>Writes the values as the fields of the current record; the caller ends it with NextRecord.</summary>
        public static void SaveDataToCSV(IEnumerable<string> aValues, CsvWriter aWriter)
        {
            foreach (var value in aValues)
                aWriter.WriteField(value);
        }
    }
}
