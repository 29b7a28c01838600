namespace Editor.Domain.Setting
{
    /// <summary>An account whose sign-in the user closed (stored as JSON list by EditorSettingManager; no field is read by the editor part).</summary>
    public class ClosedLoginAccounts { }
}
