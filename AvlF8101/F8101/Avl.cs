/*
 * Sends command frames to a serial-attached device and exposes its state for data binding. Each
 * command builds a byte frame from a fixed header beginning FE FE 8A DF, an optional payload and a
 * closing 0xFD, then sends it through rs232cWriteData, which turns write failures into message-box
 * calls. Incoming serial data is handed to RxLog, whose events append text to Log and pass
 * positions to the host's moveMarker script.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace AvlF8101.F8101
{
	/// <summary>
	/// F8101 AVL for .NET Framework
	/// </summary>
	public class Avl : INotifyPropertyChanged
	{
		/// <summary>
		/// Default settings apply until Port, BaudRate, DataBits, Parity or StopBits overwrite
		/// them; the empty PortName must be replaced before Open can use a real port.
		/// </summary>
		Rs232c.Rs232c _rs232c = new Rs232c.Rs232c()
		{
			PortName = "",
			BaudRate = 38400,
			DataBits = 8,
			Parity = System.IO.Ports.Parity.None,
			StopBits = System.IO.Ports.StopBits.One,
		};
		RxLog _rxLog;
		InvokeScriptHandler _invokeScript;
		string _log;
		string _channel = "";
		string _priorityNetwork = "";
		SelcallCallType _selcallCallType;
		string _selcallId = "";
		string _phone = "";
		string _pin = "";
		string _selcallMessage = "";
		AleCallType _aleCallType;
		string _aleId = "";
		string _aleMessage = "";
		InvokeMessageBoxHandler _invokeMessageBox;

		/// <summary>
		/// メッセージボックスを呼び出すデザリゲートです。
		/// </summary>
		/// <param name="message"></param>
		public delegate void InvokeMessageBoxHandler(string message);

		/// <summary>
		/// スクリプトを呼び出すデリゲートです。
		/// </summary>
		/// <param name="scriptName"></param>
		/// <param name="args"></param>
		public delegate void InvokeScriptHandler(string scriptName, params object[] args);

		/// <summary>
		/// F8101 AVL for .NET Framework
		/// </summary>
		public Avl(InvokeScriptHandler invokeScript, InvokeMessageBoxHandler invokeMessageBox)
		{
			_invokeScript = invokeScript;
			_invokeMessageBox = invokeMessageBox;
			// The order of wiring is receive chain first, then commands. Serial DataReceived feeds
			// RxLog, and RxLog's text and position events feed appendLog and updateMarker.
			_rxLog = new RxLog();
			_rxLog.TextReceived += appendLog;
                        _rxLog.PositionReceived += updateMarker;
			_rs232c.DataReceived += _rxLog.AnalizeReceiveData;

			ClearLogCommand = new DelegateCommand(() => Log = "");
			SelectChannelCommand = new DelegateCommand(selectChannel);
			SetOnPriorityNetworkCommand = new DelegateCommand(setOnPriorityNetwork);
			SetOffPriorityNetworkCommand = new DelegateCommand(setOffPriorityNetwork);
			StopScanCommand = new DelegateCommand(stopScan);
			StartScanCommand = new DelegateCommand(startScan);
			HungUpCommand = new DelegateCommand(hungUp);
			SelcallCommand = new DelegateCommand(selcall);
			AleCommand = new DelegateCommand(ale);
		}

                private void updateMarker(string id, double latitude, double longitude)
                {
                        // Positions arrive in degrees-and-minutes form and are converted before
                        // they reach the script.
                        _invokeScript("moveMarker", id, dmmToDd(latitude), dmmToDd(longitude));
                }

		double dmmToDd(double position)
		{
                        // The hundreds part is whole degrees and the remainder is minutes. For
                        // example, 3541.5 gives 35 + 41.5 / 60 = 35.6917; a negative value keeps
                        // its sign in both parts, so -3541.5 gives -35.6917.
                        return (int)(position / 100) + position % 100 / 60.0;
		}

		void appendLog(string value)
		{
			// Log grows with each received chunk until ClearLogCommand resets it to empty;
			// concatenating onto the initial null yields the chunk itself.
			Log += value;
		}

		public string Log
		{
			get { return _log; }
			set
			{
				_log = value;
				NotifyPropertyChanged("Log");
			}
		}

		public string Channel
		{
			get { return _channel; }
			set
			{
				_channel = value;
				NotifyPropertyChanged("Channel");
			}
		}

		public ICommand ClearLogCommand { get; private set; }

		void selectChannel()
		{
			var code = new byte[] { 0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x38 };
			// The channel text is sent as ASCII between the header and 0xFD, so Channel "12"
			// becomes FE FE 8A DF 1A 38 31 32 FD.
			rs232cWriteData(code.Concat(System.Text.Encoding.ASCII.GetBytes(_channel)).Concat(new byte[] { 0xFD }).ToArray());
		}

		public ICommand SelectChannelCommand { get; set; }

		public string PriorityNetwork
		{
			get { return _priorityNetwork; }
			set
			{
				_priorityNetwork = value;
				NotifyPropertyChanged("PriorityNetwork");
			}
		}

		void setOnPriorityNetwork()
		{
			setPriorityNetwork(true);
		}

		public ICommand SetOnPriorityNetworkCommand { get; set; }

		void setOffPriorityNetwork()
		{
			setPriorityNetwork(false);
		}

		public ICommand SetOffPriorityNetworkCommand { get; set; }

		void setPriorityNetwork(bool value)
		{
			var code = new byte[] { 0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x50 };
			// Payload is a flag byte, 0x01 for on and 0x00 for off, followed by the network name
			// in ASCII.
			var setValue = value ? new byte[] { 0x01 } : new byte[] { 0x00 };
			rs232cWriteData(code.Concat(setValue).Concat(System.Text.Encoding.ASCII.GetBytes(_priorityNetwork)).Concat(new byte[] { 0xFD }).ToArray());
		}

		void stopScan()
		{
			rs232cWriteData(new byte[] {
 0xFE, 0xFE, 0x8A, 0xDF, 0x0E, 0x00, 0xFD
			});
		}

		public ICommand StopScanCommand { get; set; }

		void startScan()
		{
			rs232cWriteData(new byte[] {
 0xFE, 0xFE, 0x8A, 0xDF, 0x0E, 0x01, 0xFD
			});
		}

		public ICommand HungUpCommand { get; set; }

		void hungUp()
		{
			rs232cWriteData(new byte[] {
 0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x40, 0xFD
			});
		}

		public ICommand StartScanCommand { get; set; }

		public SelcallCallType SelcallCallType
		{
			get { return _selcallCallType; }
			set
			{
				_selcallCallType = value;
				NotifyPropertyChanged("SelcallCallType");
			}
		}

		public string SelcallId
		{
			get { return _selcallId; }
			set
			{
				_selcallId = value;
				NotifyPropertyChanged("SelcallId");
			}
		}

		public string Phone
		{
			get { return _phone; }
			set
			{
				_phone = value;
				NotifyPropertyChanged("Phone");
			}
		}

		public string Pin
		{
			get { return _pin; }
			set
			{
				_pin = value;
				NotifyPropertyChanged("Pin");
			}
		}

		public string SelcallMessage
		{
			get { return _selcallMessage; }
			set
			{
				_selcallMessage = value;
				NotifyPropertyChanged("SelcallMessage");
			}
		}

		void selcall()
		{
			// With no call type chosen, nothing is sent and no message is shown.
			if (SelcallCallType == null)
			{
				return;
			}
			var code = new byte[] { 0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x42 };
			// The call type supplies the payload from all four fields, each type using only the
			// ones it needs.
			rs232cWriteData(code.Concat(SelcallCallType.MakeCommand(_selcallId, _phone, _pin, _selcallMessage)).Concat(new byte[] { 0xFD }).ToArray());
		}

		public ICommand SelcallCommand { get; set; }

		public AleCallType AleCallType
		{
			get { return _aleCallType; }
			set
			{
				_aleCallType = value;
				NotifyPropertyChanged("AleCallType");
			}
		}

		public string AleId
		{
			get { return _aleId; }
			set
			{
				_aleId = value;
				NotifyPropertyChanged("AleId");
			}
		}

		public string AleMessage
		{
			get { return _aleMessage; }
			set
			{
				_aleMessage = value;
				NotifyPropertyChanged("AleMessage");
			}
		}

		void ale()
		{
			if (_aleCallType == null)
			{
				return;
			}
			var code = new byte[] { 0xFE, 0xFE, 0x8A, 0xDF, 0x1A, 0x41 };
			// Same framing as selcall: header, the payload built by the chosen ALE call type from
			// the id and message, then 0xFD.
			rs232cWriteData(code.Concat(_aleCallType.MakeCommand(_aleId, _aleMessage)).Concat(new byte[] { 0xFD }).ToArray());
		}

		public ICommand AleCommand { get; set; }

		void rs232cWriteData(byte[] data)
		{
			try
			{
				// Exceptions are caught here so that a failed write surfaces as a message box
				// instead of escaping from the command.
				_rs232c.WriteData(data);
			}
			catch (Exception ex)
			{
				_invokeMessageBox(ex.Message);
			}
		}

		bool _isOpen = false;

		public bool IsOpen
		{
			get { return _isOpen; }
		}

		public void Open()
		{
			try
			{
				_rs232c.Open();
				// _isOpen becomes true only if Open returned without throwing; IsOpen is notified
				// in both cases.
				_isOpen = true;
			}
			catch (Exception ex)
			{
				_invokeMessageBox(ex.Message);
			}
			NotifyPropertyChanged("IsOpen");
		}

		public void Close()
		{
			try
			{
				_rs232c.Close();
			}
			catch (Exception ex)
			{
				_invokeMessageBox(ex.Message);
			}
			// The port is marked closed even when Close threw.
			_isOpen = false;
			NotifyPropertyChanged("IsOpen");
		}

		public string Port
		{
			// These pass straight through to the serial settings and raise no change notification.
			get { return _rs232c.PortName; }
			set { _rs232c.PortName = value; }
		}

		public int BaudRate
		{
			get { return _rs232c.BaudRate; }
			set { _rs232c.BaudRate = value; }
		}

		public int DataBits
		{
			get { return _rs232c.DataBits; }
			set { _rs232c.DataBits = value; }
		}

		public System.IO.Ports.Parity Parity
		{
			get { return _rs232c.Parity; }
			set { _rs232c.Parity = value; }
		}

		public System.IO.Ports.StopBits StopBits
		{
			get { return _rs232c.StopBits; }
			set { _rs232c.StopBits = value; }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void NotifyPropertyChanged(params string[] names)
		{
			// With no subscribers, the notification is skipped; otherwise one event is raised per
			// name.
			if (PropertyChanged != null)
			{
				foreach (var name in names)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(name));
				}
			}
		}
	}
}
