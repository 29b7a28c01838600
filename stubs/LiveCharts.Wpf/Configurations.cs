// 替身：代替 LiveCharts.Configurations（LiveCharts 0.9，此处包源不提供）：映射器，告诉序列
// 如何从模型行读取 X 和 Y。保留它是为了让图表代码能运行；不绘制任何东西。
using System;

namespace LiveCharts.Configurations
{
    /// <summary>创建映射器。</summary>
    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }

    /// <summary>序列如何读取 X（由行及其序号）和 Y（由行）。</summary>
    public class CartesianMapper<T>
    {
        public Func<T, int, double> XSelector { get; private set; }
        public Func<T, double> YSelector { get; private set; }

        /// <summary>
        /// Accepts only the index form; LiveCharts also accepts Func&lt;T, double&gt;.
        /// </summary>
        public CartesianMapper<T> X(Func<T, int, double> selector)
        {
            XSelector = selector;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> selector)
        {
            YSelector = selector;
            return this;
        }
    }
}
