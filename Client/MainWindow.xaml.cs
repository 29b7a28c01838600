using System.Windows;

namespace Client
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Button_SaveEditorSetting.Click += (s, e) => MyEditorSetting.SaveConfig();
        }

        /// <summary>The editor's settings page (its LoadConfig/SaveConfig are the host's to call): shows the current values.</summary>
        private void MyEditorSetting_Loaded(object sender, RoutedEventArgs e) { MyEditorSetting.LoadConfig(); }
    }
}
