using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.Application.Manager
{
    /// <summary>Loads what the screens of an opened account read from memory: its tabs (标签) into CommonDataSource.TabsSource.</summary>
    public static class CacheManager
    {
        public static void PreloadCache(DBKey aKey)
        {
            if (aKey == null) return;
            var tabs = DalFactory.EditorDB.Tabs.Select<MTabs>(DalFactory.DBManager.DBConn.GetConn(aKey), null);
            InvokeHelper.Invoke(MainManager.Main, () =>
            {
                CommonDataSource.TabsSource.Clear();
                foreach (var t in tabs) CommonDataSource.TabsSource.Add(t);
            });
        }
    }
}
