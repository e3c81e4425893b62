using System;
using System.IO.Ports;

namespace Ixbenix.Helper
{
    /// <summary>
    /// The customer display (two lines of 20 characters) on a serial port, as sold with RADWAG
    /// scales: clearing it and showing a text with its amounts.
    /// </summary>
    public class RADWAG_Weight
    {
        private const int LineLength = 20;
        private const char ClearDisplay = '\x0C';
        private readonly string _portName;

        public RADWAG_Weight(string portName)
        {
            _portName = portName;
        }

        public void clearDisplay()
        {
            Write(ClearDisplay.ToString());
        }

        /// <summary>
        /// The text with the first amount on the top line and the second amount on the bottom
        /// line, both right-aligned.
        /// </summary>
        public void writeTextToLedDisplay(string text, string amount, string total)
        {
            var top = (text ?? "").PadRight(LineLength - (amount ?? "").Length) + amount;
            Write(ClearDisplay + Fit(top) + Fit((total ?? "").PadLeft(LineLength)));
        }

        private static string Fit(string line)
        {
            return line.Length > LineLength ? line.Substring(line.Length - LineLength) : line;
        }

        private void Write(string data)
        {
            using var port = new SerialPort(_portName, 9600, Parity.None, 8, StopBits.One);
            port.Open();
            port.Write(data);
        }
    }
}
