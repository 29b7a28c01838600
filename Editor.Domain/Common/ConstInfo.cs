namespace Editor.Domain.Common
{
    public static class ConstInfo
    {
        /// <summary>True when the program runs (the short guides panel sets itself up only then; false would be a designer preview).</summary>
        public static bool IsInitData { get; set; } = true;
    }
}
