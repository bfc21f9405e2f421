using System.Windows;

namespace AvlF8101
{
	/// <summary>
	/// ICOM の参照コード
	/// </summary>
	public partial class CivWindow : Window
	{
		/// <summary>
		/// ICOM の参照コード
		/// </summary>
		public CivWindow()
		{
			// The controls are bound to the Avl given as DataContext; the window has no behaviour of its own.
			InitializeComponent();
		}
	}
}
