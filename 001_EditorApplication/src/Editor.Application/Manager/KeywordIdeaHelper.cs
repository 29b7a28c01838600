/*
 * Static helpers for keyword rank checking: one fills a keyword rank's IdeaUrls list, and two
 * write and read a per-user text file under the application directory. LoadIdeaUrls either takes
 * the supplied second URLs or queries the idea table for the rank's group and adds each usable
 * display URL. WriteLocalConfig and ReadLocalConfig build their folder path in the same steps,
 * from the base directory, an optional DBKey.UserIndex folder and fixed names, and create the
 * folder if it is missing. Both use Encoding.Default, so text written by one is read back the same
 * way by the other.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Editor.Application.Manager;
using System.Runtime.CompilerServices;
using U4AaApWbpqF63l1tfm;
namespace Editor.Application.Manager
{
    /// <summary>
    /// 查词广告创意及本地data配置文件
    /// </summary>
    internal class KeywordIdeaHelper
    {
#region "查词外广告创意"
        /// <summary>
        /// 查词外部广告创意
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadIdeaUrls(BLL.CheckRank.MKeywordRank aKeywordRank, List<String> asecondUrl)
        {


// All the work runs only when AntiControlInvade.CheckCode(2408) returns true. Otherwise the method
// returns without touching aKeywordRank.
if(AntiControlInvade.CheckCode(2408))
{
            try
            {
                #region "处理依赖该创意的词"

                List<String> aIndependentUrl = asecondUrl;

                // The supplied URLs are used only when the list is non-empty and the rank has
                // IsSecoundURL set. In that case they are appended and no query runs. A non-empty
                // list on a rank without the flag is ignored, and the query below runs.
                if (aIndependentUrl != null && aIndependentUrl.Count > 0)
                {
                    if (aKeywordRank.IsSecoundURL)
                    {
                        aKeywordRank.IdeaUrls.AddRange(aIndependentUrl);

                        return;
                    }
                }
                #endregion

                // Selects ideas whose column, named by the CheckCode call, equals the rank's
                // GroupId, joined with AND.
                var aWhere = new Domain.SQL.Model.SqlWhere()
                {
                    ColumnName = _AntiClassInvade.CheckCode("i94FEkykDnyP3i0ENb.CNsbmgsKrfiQa13PEM.hEdD4wEj3h",8401),
                    Connection = Domain.SQL.Enum.ESqlConnectionSign.AND,
                    Value = aKeywordRank.GroupId,
                    Search = Domain.SQL.Enum.ESqlSearchSign.Equal
                };
                var aIdea = BLL.EditorDB.BIdea.GetList(aKeywordRank.DBkey, new List<Domain.SQL.Model.SqlWhere>() { aWhere });
                // With no URLs collected yet and no ideas found, the method returns and IdeaUrls
                // stays empty.
                if (aKeywordRank.IdeaUrls.Count <= 0)
                {
                    if (aIdea == null || aIdea.Count <= 0) return;
                }
                foreach (var item in aIdea)
                {
                    // An idea adds its ShowUrl only when both ShowUrl and VisitUrl are set. For
                    // example, an idea with a ShowUrl but an empty VisitUrl is skipped. Duplicate
                    // URLs are not removed.
                    if (String.IsNullOrEmpty(item.ShowUrl)) continue;
                    if (String.IsNullOrEmpty(item.VisitUrl)) continue;
                    aKeywordRank.IdeaUrls.Add(item.ShowUrl);
                }
            }
catch(Exception ex){Pro.Common.LogCenter.LogHelper.Instance.Print.Error(_AntiClassInvade.CheckCode("i94FEkykDnyP3i0ENb.CNsbmgsKrfiQa13PEM.hEdD4wEj3h",8951), ex);}

}
        }
#endregion

        /// <summary>
        /// 写入本地date配置文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WriteLocalConfig(String aContent)
        {
            String filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _AntiClassInvade.CheckCode("i94FEkykDnyP3i0ENb.CNsbmgsKrfiQa13PEM.jhoDsGUZAg",25551));

            filePath = System.IO.Path.Combine(filePath, "");
            // With a UserIndex the file goes in a per-user subfolder. Without one, every run that
            // has no UserIndex uses the same path.
            if (!String.IsNullOrEmpty(Domain.Common.DBKey.UserIndex)) { filePath = System.IO.Path.Combine(filePath, Domain.Common.DBKey.UserIndex); }
            filePath = System.IO.Path.Combine(filePath, _AntiClassInvade.CheckCode("i94FEkykDnyP3i0ENb.CNsbmgsKrfiQa13PEM.jhoDsGUZAg",26041));
            // The folder is created first so that WriteAllText can succeed on a first run. This
            // method has no try/catch, so IO errors reach the caller.
            if (!Directory.Exists(filePath)) { Directory.CreateDirectory(filePath); }
            string fileName = System.IO.Path.Combine(filePath, _AntiClassInvade.CheckCode("i94FEkykDnyP3i0ENb.CNsbmgsKrfiQa13PEM.jhoDsGUZAg",23209));
            // WriteAllText replaces any existing content of the file.
            System.IO.File.WriteAllText(fileName, aContent,Encoding.Default);
           

        }
        /// <summary>
        /// 本地data配置文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String ReadLocalConfig()
        {
            try
            {
                String filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _AntiClassInvade.CheckCode("i94FEkykDnyP3i0ENb.CNsbmgsKrfiQa13PEM.foMDFHXO3m",18934));

                filePath = System.IO.Path.Combine(filePath, "");
                if (!String.IsNullOrEmpty(Domain.Common.DBKey.UserIndex)) { filePath = System.IO.Path.Combine(filePath, Domain.Common.DBKey.UserIndex); }
                filePath = System.IO.Path.Combine(filePath, _AntiClassInvade.CheckCode("i94FEkykDnyP3i0ENb.CNsbmgsKrfiQa13PEM.foMDFHXO3m",19451));
                // The folder is created even on a read, so a first read leaves an empty folder
                // behind.
                if (!Directory.Exists(filePath)) { Directory.CreateDirectory(filePath); }
                string fileName = System.IO.Path.Combine(filePath, _AntiClassInvade.CheckCode("i94FEkykDnyP3i0ENb.CNsbmgsKrfiQa13PEM.foMDFHXO3m",19983));
                if (File.Exists(fileName))
                {
                    return System.IO.File.ReadAllText(fileName, Encoding.Default);
                }
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error(_AntiClassInvade.CheckCode("i94FEkykDnyP3i0ENb.CNsbmgsKrfiQa13PEM.foMDFHXO3m",20432), ex);
            }
            // A missing file, or any failure while building the path or reading, returns null, so
            // callers must treat null as no saved content.
            return null;
        }
    }
}
