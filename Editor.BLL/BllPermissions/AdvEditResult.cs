namespace Editor.BLL.BllPermissions
{
    /// <summary>Outcome of an advanced edit, as CheckManager.AdvEditResultCheck reports it: how many rows were changed.</summary>
    public class AdvEditResult
    {
        public int SuccessCount { get; set; }
    }
}
