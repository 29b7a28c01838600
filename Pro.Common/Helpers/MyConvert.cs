using System;
using System.Globalization;

namespace Pro.Common
{
    /// <summary>
    /// 安全转换：null、DBNull、空串或无法解析的值得到 0 / DateTime.MinValue，不抛异常。
    /// </summary>
    public static class MyConvert
    {
        /// <summary>
        /// Returns the trimmed invariant-culture text, or null for null, DBNull or whitespace-only
        /// values, so each converter tests a single case.
        /// </summary>
        private static string Text(object value)
        {
            if (value == null || value is DBNull) return null;
            string s = Convert.ToString(value, CultureInfo.InvariantCulture);
            return string.IsNullOrWhiteSpace(s) ? null : s.Trim();
        }

        public static int ToInt(object value)
        {
            double d = ToDouble(value);
            // The cast truncates toward zero, so "3.9" gives 3 and "-3.9" gives -3. Values outside
            // int range give 0 instead of wrapping.
            if (double.IsNaN(d) || d > int.MaxValue || d < int.MinValue) return 0;
            return (int)d;
        }

        public static long ToLong(object value)
        {
            if (value is long) return (long)value;
            string s = Text(value);
            if (s == null) return 0;
            long l;
            // Integer parsing comes first and keeps full 64-bit precision ("1,234" gives 1234).
            // Only text such as "1.5e3" falls through to the double path, which truncates and
            // returns 0 at or beyond the bound below.
            if (long.TryParse(s, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out l)) return l;
            double d = ToDouble(s);
            if (double.IsNaN(d) || d >= 9.2233720368547758E+18 || d <= -9.2233720368547758E+18) return 0;
            return (long)d;
        }

        public static double ToDouble(object value)
        {
            if (value is double) return (double)value;
            if (value is bool) return (bool)value ? 1 : 0;
            string s = Text(value);
            if (s == null) return 0;
            double d;
            // Invariant culture is tried before the current culture. With AllowThousands, "1,5"
            // therefore parses as 15 before the current culture is ever consulted. A parsed NaN or
            // infinity becomes 0.
            if (double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d)
                || double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d))
                return double.IsNaN(d) || double.IsInfinity(d) ? 0 : d;
            return 0;
        }

        /// <summary>按 format 解析（为空时按常见格式），失败得到 DateTime.MinValue。</summary>
        public static DateTime ToDateTime(object value, string format)
        {
            if (value is DateTime) return (DateTime)value;
            string s = Text(value);
            if (s == null) return DateTime.MinValue;
            DateTime d;
            // An exact match on a non-empty format wins. Otherwise current-culture parsing is
            // tried, then invariant-culture parsing.
            if (!string.IsNullOrEmpty(format)
                && DateTime.TryParseExact(s, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
                || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return DateTime.MinValue;
        }
    }
}
