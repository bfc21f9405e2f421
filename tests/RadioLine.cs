using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using AvlF8101.F8101;

namespace AvlF8101.Tests
{
    /// <summary>
    /// The COM line to a stand-in radio: a socat pseudo-terminal pair, Avl on one end as
    /// MainWindow creates it, and the test playing the radio on the other.
    /// </summary>
    public sealed class RadioLine : IDisposable
    {
        readonly string _folder = Path.Combine(Path.GetTempPath(), "avl-" + Guid.NewGuid().ToString("N"));
        readonly Process _socat;
        readonly SerialPort _radio;

        public readonly List<object[]> Scripts = new List<object[]>();
        public readonly List<string> Messages = new List<string>();
        public readonly Avl Avl;

        public RadioLine()
        {
            Directory.CreateDirectory(_folder);
            string com = Path.Combine(_folder, "com"), radio = Path.Combine(_folder, "radio");
            _socat = Process.Start(new ProcessStartInfo("socat",
                "pty,raw,echo=0,link=" + com + " pty,raw,echo=0,link=" + radio) { UseShellExecute = false });
            for (int i = 0; i < 500 && !(File.Exists(com) && File.Exists(radio)); i++) Thread.Sleep(10);

            Avl = new Avl((name, args) => Scripts.Add(new object[] { name, args }), Messages.Add);
            Avl.Port = com;
            Avl.Open();
            _radio = new SerialPort(radio, 38400, Parity.None, 8, StopBits.One) { ReadTimeout = 5000 };
            _radio.Open();
        }

        /// <summary>
        /// The bytes that reached the radio, read until count have come.
        /// </summary>
        public byte[] ReadAtRadio(int count)
        {
            var data = new byte[count];
            for (int read = 0; read < count; ) read += _radio.Read(data, read, count - read);
            return data;
        }

        /// <summary>
        /// The radio sends bytes; once they wait at Avl's port they are handed on in one read.
        /// </summary>
        public void SendFromRadio(byte[] data)
        {
            _radio.Write(data, 0, data.Length);
            var rs232c = (Rs232c.Rs232c)typeof(Avl).GetField("_rs232c", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Avl);
            var port = (SerialPort)typeof(Rs232c.Rs232c).GetField("myPort", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rs232c);
            for (int i = 0; i < 500 && port.BytesToRead < data.Length; i++) Thread.Sleep(10);
            // Mono never raises SerialPort.DataReceived, so the test calls ReceiveData in place of
            // that event.
            rs232c.ReceiveData(port, null);
        }

        public void Dispose()
        {
            Avl.Close();
            _radio.Close();
            _socat.Kill();
            _socat.WaitForExit();
            Directory.Delete(_folder, true);
        }
    }
}
