/*
 * Wraps a serial port. Callers set the five connection properties and then call Open, which builds
 * the port from them and hooks ReceiveData so that incoming bytes are raised through DataReceived.
 * WriteData and ReceiveData use the port that Open creates, so Open must be called first.
 */
using System;
using System.IO.Ports;

namespace Rs232c
{
    public class Rs232c
    {
        private SerialPort myPort;
        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public Parity Parity { get; set; }
        public int DataBits { get; set; }
        public StopBits StopBits { get; set; }
        /// <summary>
        /// Starts with an empty delegate so that ReceiveData can raise the event even when nothing
        /// is subscribed.
        /// </summary>
        public event DataReceivedHandler DataReceived = delegate { };
        public delegate void DataReceivedHandler(byte[] data);

        public void Open()
        {
            // The properties are read only here, so later changes take effect only on the next
            // Open.
            myPort = new SerialPort(PortName, BaudRate, Parity, DataBits, StopBits);
            myPort.DataReceived +=new SerialDataReceivedEventHandler(ReceiveData);
            try
            {
                myPort.Open();
            }
            catch (Exception)
            {
   
                throw;
            }
        }
        public void WriteData(byte[] buffer)
        {
            if (buffer == null)
            {
                throw new NullReferenceException();
            }
            try
            {
                myPort.Write(buffer, 0, buffer.Length);
            }
            catch (Exception)
            {
            
                throw;
            }
        }

        public void ReceiveData(object sender, SerialDataReceivedEventArgs e)
        {
            // Takes only the bytes buffered when the event fires, so one message may arrive split
            // across several calls, on the port's own event thread.
            byte[] data = new byte[myPort.BytesToRead];
            myPort.Read(data, 0, data.Length);
            DataReceived(data);
        }

        public void Close()
        {
            if(myPort != null)
            {
                myPort.Close();
            }
        }
    }
}
