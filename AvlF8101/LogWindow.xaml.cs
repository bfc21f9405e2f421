/*
 * Window that only loads its markup; MainWindow sets its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace AvlF8101
{
    public partial class LogWindow : Window
    {
        public LogWindow()
        {
            InitializeComponent();
        }
    }
}
