/*
 * String extension methods that delegate to MyConvert, so text converts with the same rules: 0 for
 * blank, unparsable or out-of-range input.
 */
namespace Pro.Common
{
    /// <summary>按 MyConvert 的方式把文字转为数字（空白、无效或超出范围：0），供编辑器中 `text.ToInt()` 的调用方使用。</summary>
    public static class MyConvertExtensions
    {
        public static int ToInt(this string value)
        {
            return MyConvert.ToInt(value);
        }

        public static short ToInt16(this string value)
        {
            int v = MyConvert.ToInt(value);
            // Narrows the int result, mapping anything outside short range to 0; for example,
            // "40000" gives 0.
            return v < short.MinValue || v > short.MaxValue ? (short)0 : (short)v;
        }

        public static long ToInt64(this string value)
        {
            return MyConvert.ToLong(value);
        }
    }
}
