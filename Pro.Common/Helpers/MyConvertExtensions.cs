namespace Pro.Common
{
    /// <summary>Text to number as MyConvert reads it (blank, junk or out of range: 0), for the editor's `text.ToInt()` callers.</summary>
    public static class MyConvertExtensions
    {
        public static int ToInt(this string value) { return MyConvert.ToInt(value); }
        public static short ToInt16(this string value) { int v = MyConvert.ToInt(value); return v < short.MinValue || v > short.MaxValue ? (short)0 : (short)v; }
        public static long ToInt64(this string value) { return MyConvert.ToLong(value); }
    }
}
