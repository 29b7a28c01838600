/*
 * Builds key and text pairs from enums for the report page's drop-downs. Each property creates a
 * new list on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pro.Common;
using Report.Model;
using Report.Model.MReportClient;

namespace Report.MainReport.Model
{
    /// <summary>报告页下拉框的数据源（Key = 枚举值，Value = 显示文字）。</summary>
    public static class CommonDataSource
    {
        /// <summary>报告类型：全部 + ReportCatagory</summary>
        public static List<KeyValuePair<int, string>> OptimizeReportTypeSource
        {
            // The "全部" entry with key 0 is always first.
            get { return new[] { new KeyValuePair<int, string>(0, "全部") }.Concat(Source<ReportCatagory>()).ToList(); }
        }

        /// <summary>报告文件列表的设备</summary>
        public static List<KeyValuePair<int, string>> GL_DeviceTypeSource
        {
            get { return Source<DeviceType>(); }
        }

        /// <summary>概览的设备</summary>
        public static List<KeyValuePair<int, string>> DeviceTypeSource
        {
            get { return Source<DeviceType>(); }
        }

        private static List<KeyValuePair<int, string>> Source<T>() where T : Enum
        {
            // Values come in Enum.GetValues order. The key is each value's integer and the text
            // comes from GetAttachBinderData.
            return Enum.GetValues(typeof(T)).Cast<T>().Select(v => new KeyValuePair<int, string>(Convert.ToInt32(v), v.GetAttachBinderData())).ToList();
        }
    }
}
