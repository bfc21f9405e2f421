using System.Windows;

namespace AvlF8101
{
    public partial class App : Application
    {
        /// <summary>
        /// Shows the main window, which opens the log and radio-command windows itself; closing
        /// it ends the program.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainWindow = new MainWindow();
            MainWindow.Show();
        }
    }
}
