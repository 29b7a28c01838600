namespace Editor.Domain.Common
{
    /// <summary>行的 LocalStatus JSON 中的一项：本地校验或平台拒绝所记录的错误。</summary>
    public class LocalStatusModel
    {
        public long ErrorCode { get; set; }
    }
}
