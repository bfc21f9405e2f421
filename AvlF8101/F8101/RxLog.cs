/*
 * Reassembles STX/ETX-framed ASCII text from raw received bytes and raises callbacks for it.
 * AnalizeReceiveData appends each chunk to a shared buffer, then pulls complete frames out one at
 * a time through AnalyzeText, passing each to TextReceived and then to AnalyzeLog. AnalyzeLog
 * picks out position notifications and converts their latitude and longitude fields, signed by the
 * hemisphere letter, before raising PositionReceived. Both callbacks start as empty lambdas, so
 * they can be invoked without null checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace AvlF8101.F8101
{
    public class RxLog
    {
        public delegate void TextReceivedHandler(string value);
        public delegate void PositionReceivedHandler(string id, double latitude, double longitude);

        public TextReceivedHandler TextReceived = value => { };
        public PositionReceivedHandler PositionReceived = (id, latitude, longitude) => { };

        private List<byte> ReceiveBuffer = new List<byte>();

        public RxLog()
        {
        }

        public void AnalizeReceiveData(byte[] data)
        {
            ReceiveBuffer.AddRange(data);
            // Past 1000 bytes the whole buffer is dropped, including any partial frame, so a frame
            // that never closes cannot grow it without bound.
            if (1000 < ReceiveBuffer.Count) ReceiveBuffer.Clear();

            // Loops until no complete frame is left, because one chunk may hold several frames.
            for (string text = AnalyzeText(); text != null; text = AnalyzeText())
            {
                TextReceived(text);
                AnalyzeLog(text);
            }
        }

        private string AnalyzeText()
        {
            int start = ReceiveBuffer.IndexOf(0x02);
            int end = ReceiveBuffer.IndexOf(0x03, start + 1);
            // Returns null when no STX exists or no ETX follows it; the bytes stay buffered for the
            // next call. An empty frame gives an empty text.
            if (start < 0 || end < 0) return null;

            string text = Encoding.ASCII.GetString(ReceiveBuffer.GetRange(start + 1, end - start - 1).ToArray());
            // Removes the frame and any bytes before its STX.
            ReceiveBuffer.RemoveRange(0, end + 1);
            return text;
        }

        private void AnalyzeLog(string text)
        {
            // Only frames containing this tag are parsed; the id is column 5, latitude column 6
            // and longitude column 7.
            if (0 > text.IndexOf("NTF,SEL,RXMSG,POS,")) return;
            if (0 < text.IndexOf("No GPS")) return;
            string[] columns = text.Split(',');
            if (columns.Length < 8) return;
            PositionReceived(columns[5], AnalizeLat(columns[6]), AnalizeLng(columns[7]));
        }

        private double AnalizeLat(string text)
        {
            bool inv = false;

            int index = text.IndexOf('N');
            if (index < 0)
            {
                index = text.IndexOf('S');
                inv = true;
            }

            // For example, "35.5N" gives 35.5 and "35.5S" gives -35.5. Text with neither letter
            // leaves index at -1, and Substring throws.
            double value = double.Parse(text.Substring(0, index), CultureInfo.InvariantCulture);
            return inv ? value * -1 : value;
        }

        private double AnalizeLng(string text)
        {
            bool inv = false;

            int index = text.IndexOf('E');
            if (index < 0)
            {
                index = text.IndexOf('W');
                inv = true;
            }

            double value = double.Parse(text.Substring(0, index), CultureInfo.InvariantCulture);
            return inv ? value * -1 : value;
        }
    }
}
