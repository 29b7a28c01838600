namespace Editor.Domain.Common
{
    /// <summary>One entry of a row's LocalStatus JSON: an error that local validation or the platform's refusal recorded.</summary>
    public class LocalStatusModel
    {
        public long ErrorCode { get; set; }
    }
}
