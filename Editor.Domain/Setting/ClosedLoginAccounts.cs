namespace Editor.Domain.Setting
{
    /// <summary>用户已关闭登录的账户（由 EditorSettingManager 存为 JSON 列表；编辑器部分不读取任何字段）。</summary>
    public class ClosedLoginAccounts { }
}
