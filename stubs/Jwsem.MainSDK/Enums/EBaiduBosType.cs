// 替身：代替宿主 SDK（Jwsem.MainSDK.Enums）：云存储桶的类别。
namespace Jwsem.MainSDK.Enums
{
    public enum EBaiduBosType
    {
        Default
    }
}
