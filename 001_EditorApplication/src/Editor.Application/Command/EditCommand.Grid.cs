using Editor.Application.Manager;
using Editor.Domain.Common;

namespace Editor.Application.Command
{
    public static partial class EditCommand
    {
        /// <summary>The list and the tree show the edited rows again.</summary>
        static partial void RefreshGrid(DBKey aKey)
        {
            MainManager.ToDisplayCenter(aKey);
            MainManager.ToDisplayTree(aKey);
        }
    }
}
