/*
 * Reads an account's tab rows from its database on the calling thread. It then replaces the
 * contents of the shared TabsSource collection with them, running that update through InvokeHelper
 * on the main window.
 */
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;

namespace Editor.Application.Manager
{
    /// <summary>加载已打开账户的各界面从内存读取的数据：把其标签载入 CommonDataSource.TabsSource。</summary>
    public static class CacheManager
    {
        public static void PreloadCache(DBKey aKey)
        {
            // A null key leaves the existing tabs in place.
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
