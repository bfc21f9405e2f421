/*
 * Dialog for choosing serial port settings. Each combo box fills itself in its Loaded handler and
 * preselects the matching property, so Port, BaudRate, DataBits, Parity and StopBits need their
 * values before the window loads. The OK handler copies the choices back into the same properties
 * and closes with a true result.
 */
using System.IO.Ports;
using System.Windows;

namespace AvlF8101
{
	/// <summary>
	/// COM通信ウィンドウです。
	/// </summary>
	public partial class ComSettingWindow : Window
	{
                /// <summary>
                /// Fixed baud rate choices; a BaudRate that is not in this list leaves the box with
                /// no selection.
                /// </summary>
                readonly int[] _BaudRateArray = new int[] {
                    110, 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400,
                    57600, 115200, 230400, 460800, 921600
            };
	readonly int[] _DataBitsArray = new int[] { 7, 8 };
        readonly Parity[] _ParityArray = new Parity[] {
                    Parity.Even, Parity.Mark, Parity.None, Parity.Odd, Parity.Space
            };
        readonly StopBits[] _StopBitsArray = new StopBits[] {
                    StopBits.One, StopBits.OnePointFive, StopBits.Two
            };

		/// <summary>
		/// COM通信ウィンドウです。
		/// </summary>
		public ComSettingWindow()
		{
			InitializeComponent();
		}

		public string Port { get; set; }

		public int BaudRate { get; set; }

		public int DataBits { get; set; }

		public Parity Parity { get; set; }

		public StopBits StopBits { get; set; }

		private void PortComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			// Port names come from the serial ports present when the box loads; if Port is not
			// among them, nothing is selected.
			foreach (var port in SerialPort.GetPortNames())
			{
				PortComboBox.Items.Add(port);
			}
			PortComboBox.SelectedItem = Port;
		}

		private void BaudrateComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			foreach (var baudRate in _BaudRateArray)
			{
				BaudrateComboBox.Items.Add(baudRate);
			}
			BaudrateComboBox.SelectedItem = BaudRate;
		}

		private void DataComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			foreach (var dataBit in _DataBitsArray)
			{
				DataComboBox.Items.Add(dataBit);
			}
			DataComboBox.SelectedItem = DataBits;
		}

		private void ParityComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			foreach (var parity in _ParityArray)
			{
				ParityComboBox.Items.Add(parity);
			}
			ParityComboBox.SelectedValue = Parity;
		}

		private void StopComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			foreach (var stopBit in _StopBitsArray)
			{
				StopComboBox.Items.Add(stopBit);
			}
			StopComboBox.SelectedValue = StopBits;
		}

		/// <summary>
		/// The int and enum casts need a selection in those boxes, because a null item cannot be
		/// unboxed. Setting DialogResult closes the dialog so that the caller can read the
		/// properties.
		/// </summary>
		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			Port = (string)PortComboBox.SelectedItem;
			BaudRate = (int)BaudrateComboBox.SelectedItem;
			DataBits = (int)DataComboBox.SelectedItem;
			Parity = (Parity)ParityComboBox.SelectedValue;
			StopBits = (StopBits)StopComboBox.SelectedValue;
			DialogResult = true;
		}
	}
}
