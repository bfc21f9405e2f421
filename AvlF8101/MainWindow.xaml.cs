/*
 * Main window that wires the map page, an Avl instance and two extra windows. The constructor
 * gives the view model the map file path and the direct InvokeScript. It gives Avl
 * dispatcher-queued variants for script calls and message boxes, then shows the log and CIV
 * windows sharing that Avl as their DataContext. The OpenCom toggle opens and closes Avl. The
 * settings dialog unchecks the toggle first, copies the five serial settings in, and on OK copies
 * them back before checking the toggle again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AvlF8101.F8101;
using System.Windows.Threading;

namespace AvlF8101
{
    public partial class MainWindow : Window
    {
        private Avl _avl;
        private LogWindow _logWindow;
        private CivWindow _civWindow;

        public MainWindow()
        {
            InitializeComponent();
            // The map page lies beside the exe.
            DataContext = new MainWindowViewModel(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "map.html"), InvokeScript);
            _avl = new Avl(DispatchInvokeScript, DispatchInvokeMessageBox);
            _logWindow = new LogWindow {DataContext = _avl };
            _logWindow.Show();
            _civWindow = new CivWindow {DataContext = _avl };
            _civWindow.Show();
        }

        public void InvokeScript(string scriptName, params object[] args)
        {
            _webBrowser.InvokeScript(scriptName, args);
        }

        public void DispatchInvokeScript(string scriptName, params object[] args)
        {
            // Queues the call on the window's dispatcher at idle priority and returns without
            // waiting, so a caller on any thread can reach the browser, which must be used on its
            // own thread.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => InvokeScript(scriptName, args)));
        }

        public void DispatchInvokeMessageBox(string message)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => MessageBox.Show(message)));
        }

        private void OpenCom_Checked(object sender, RoutedEventArgs e)
        {
            _avl.Open();
        }

        private void OpenCom_Unchecked(object sender, RoutedEventArgs e)
        {
            _avl.Close();
        }

        private void SettingCom_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking raises OpenCom_Unchecked, which closes the port before its settings
            // change; if the toggle was already off, nothing is raised.
            OpenCom.IsChecked = false;

            var window = new ComSettingWindow();
            window.Port = _avl.Port;
            window.BaudRate = _avl.BaudRate;
            window.DataBits = _avl.DataBits;
            window.Parity = _avl.Parity;
            window.StopBits = _avl.StopBits;

            if(window.ShowDialog() == true)
            {
                _avl.Port = window.Port;
                _avl.BaudRate = window.BaudRate;
                _avl.DataBits = window.DataBits;
                _avl.Parity = window.Parity;
                _avl.StopBits = window.StopBits;
                // Checking again reopens the port through OpenCom_Checked; on cancel it stays
                // closed.
                OpenCom.IsChecked = true;
            }
        }
    }
}
