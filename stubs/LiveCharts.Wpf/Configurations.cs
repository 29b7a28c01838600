// Stand-in for LiveCharts.Configurations (LiveCharts 0.9, not served here): the mapper that tells a
// series how to read X and Y from a model row. Kept so the charts' code runs; nothing is plotted.
using System;

namespace LiveCharts.Configurations
{
    /// <summary>Builds mappers.</summary>
    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>() { return new CartesianMapper<T>(); }
    }

    /// <summary>How a series reads X (from the row and its index) and Y (from the row).</summary>
    public class CartesianMapper<T>
    {
        public Func<T, int, double> XSelector { get; private set; }
        public Func<T, double> YSelector { get; private set; }

        public CartesianMapper<T> X(Func<T, int, double> selector) { XSelector = selector; return this; }
        public CartesianMapper<T> Y(Func<T, double> selector) { YSelector = selector; return this; }
    }
}
