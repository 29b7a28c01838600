/*
 * Code-behind for the tree picker control; the constructor only loads the XAML content, which
 * EditorSelectTreeHelper then drives.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.CompilerServices;

namespace Editor.Application.MainWindow
{
    public partial class EditorSelectTree : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EditorSelectTree()
            : base()
        {
            this.InitializeComponent();
        }
    }
}
