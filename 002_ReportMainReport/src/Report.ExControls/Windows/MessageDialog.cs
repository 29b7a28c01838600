/*
 * Offers MessageBox-style static Show methods that display MessageWindow modally and return the
 * button the user chose. The overloads without an owner pass a null owner down to the
 * four-argument form, and the two shortest ones also supply the default caption and OK buttons.
 * Each owner-taking overload builds a new window, chooses what to anchor it to, blocks on
 * ShowDialog and then reads the window's Result.
 */
using System.Windows;
using Report.ExControls.Controls;

namespace Report.ExControls.Windows
{
	public class MessageDialog
	{
        /// <summary>
        /// Holds the most recently created dialog; each owner-taking Show assigns a new one before
        /// showing it.
        /// </summary>
        private static MessageWindow _messsage;

        /// <summary>
        /// Uses the default caption and an OK button, with no explicit owner.
        /// </summary>
        public static MessageBoxResult	Show( string messageBoxText)
		{
			return	MessageDialog.Show(null, messageBoxText, "提示", MessageBoxButton.OK);
		}

		public static MessageBoxResult	Show( string messageBoxText, 	string caption)
		{
			return	MessageDialog.Show( null,  messageBoxText , caption, MessageBoxButton.OK);
		}

		public static MessageBoxResult	Show( string messageBoxText, 
			string caption, 
			MessageBoxButton	button )
		{
			return	MessageDialog.Show( null,  messageBoxText, caption , button );
		}

        /// <summary>
        /// Fixed caption and OK button; the other owner-taking overloads repeat the same placement
        /// rules.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText)
        {
            _messsage = new MessageWindow();
            _messsage.Desc = messageBoxText;
            _messsage.Title = "提示";
            _messsage.ButtonType = MessageBoxButton.OK;

            // Placement order: a loaded explicit owner, then the loaded application main window,
            // else the centre of the screen. A window is used as owner only if it is loaded.
            if (owner != null && owner.IsLoaded)
            {
                _messsage.Owner = owner;
                _messsage.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                _messsage.Owner = Application.Current.MainWindow;
                _messsage.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                _messsage.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            // ShowDialog blocks until the window closes, so Result is read only after the user has
            // answered.
            _messsage.ShowDialog();
            return _messsage.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
        {
            _messsage = new MessageWindow();
            _messsage.Desc = messageBoxText;
            _messsage.Title = caption;
            _messsage.ButtonType = MessageBoxButton.OK;

            if (owner != null && owner.IsLoaded)
            {
                _messsage.Owner = owner;
                _messsage.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                _messsage.Owner = Application.Current.MainWindow;
                _messsage.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                _messsage.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            _messsage.ShowDialog();
            return _messsage.Result;
        }

        /// <summary>
        /// General form: the caption and button set both come from the caller.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            _messsage = new MessageWindow();
            _messsage.Desc = messageBoxText;
            _messsage.Title = caption;
            _messsage.ButtonType = button;

            if (owner != null && owner.IsLoaded)
            {
                _messsage.Owner = owner;
                _messsage.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                _messsage.Owner = Application.Current.MainWindow;
                _messsage.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                _messsage.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            _messsage.ShowDialog();
            return _messsage.Result;
        }
	}
}
