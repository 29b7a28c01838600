using System;
using System.Text;

namespace Pro.Common
{
    public static class MyTools
    {
        public static string NewGuid()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>中文 ANSI 代码页 GBK（936）：第一版在 .NET Framework 上的 Encoding.Default，一个汉字 2 字节（.NET 上须先登记 CodePagesEncodingProvider）。</summary>
        public static Encoding Gbk
        {
            get
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                return Encoding.GetEncoding(936);
            }
        }
    }
}
