// Stand-in for the host SDK (Jwsem.MainSDK.Enums): cloud storage bucket kind.
namespace Jwsem.MainSDK.Enums
{
    public enum EBaiduBosType
    {
        Default
    }
}
