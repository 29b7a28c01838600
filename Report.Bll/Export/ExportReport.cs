/*
 * Writes each value in the sequence as the next field of the CsvWriter's current record and leaves
 * that record open. An empty sequence writes nothing.
 */
using System.Collections.Generic;
using CsvHelper;

namespace Report.Bll.Export
{
    /// <summary>通过 CsvHelper 写出基础报表的导出文件（CSV）。</summary>
    public static class ExportReport
    {
        /// <summary>将各值写为当前记录的字段；由调用方以 NextRecord 结束该记录。</summary>
        public static void SaveDataToCSV(IEnumerable<string> aValues, CsvWriter aWriter)
        {
            foreach (var value in aValues)
                aWriter.WriteField(value);
        }
    }
}
