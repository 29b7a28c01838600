// 替身：代替非泛型的 ZXing.BarcodeWriter（输出 System.Drawing.Bitmap），ZXing.Net 只在
// .NET Framework 版本中提供它；此处包源的 ZXing.Net 0.16.11 net5+ 库只有
// BarcodeWriter<TOutput>。把编码后的矩阵绘成白底黑码的 Bitmap。
using System.Drawing;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    /// <summary>把条码写成 Bitmap。</summary>
    public class BarcodeWriter : BarcodeWriter<Bitmap>
    {
        public BarcodeWriter()
        {
            Renderer = new BitmapRenderer();
        }
    }

    /// <summary>把位矩阵绘成像素：置位为黑，未置位为白。</summary>
    public class BitmapRenderer : IBarcodeRenderer<Bitmap>
    {
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        /// <summary>
        /// This stub ignores options, unlike ZXing.Net's BitmapRenderer, which uses them to print
        /// the content text under 1D codes.
        /// </summary>
        public Bitmap Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            var bitmap = new Bitmap(matrix.Width, matrix.Height);
            for (int y = 0; y < matrix.Height; y++)
                for (int x = 0; x < matrix.Width; x++)
                    bitmap.SetPixel(x, y, matrix[x, y] ? Color.Black : Color.White);
            return bitmap;
        }
    }
}
