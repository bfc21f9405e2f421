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
			// This window has no controls or behaviour of its own.
			InitializeComponent();
		}
	}
}
