using Ixbenix.View;
using System;
using System.IO;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Threading;
namespace Ixbenix.Helper
{
    // ************************************************************
    /// <summary>
    /// Weight class, reads value of a serial weight scale
    /// </summary>
    // ************************************************************
    class Weight
    {
        private string pName;
        private string wName;
        /// <summary>
        /// The port name is replaced with pName before every Open. The 4800 baud rate is kept for
        /// every scale type except CAS-PRPLUS-B, which switches it to 9600.
        /// </summary>
        private SerialPort sp = new SerialPort("COM15", 4800);
        private string ACS_A_Data = "";
        private readonly GlobalFunctions _globalFunctions;
        public Weight(String portName, String weightName)
        {
            pName = portName;
            wName = weightName;
            _globalFunctions = new GlobalFunctions();
        }

        // ************************************************************
        /// <summary>
        /// Gets the Weight
        /// </summary>
        // ************************************************************
        public float getWeight()
        {

            String rData;
            bool go = false;
            float retVal;

            try
            {
                rData = "ingen ting";
                if (wName == "ACS-A")
                {
                    ACS_A_Data = "";
                    retVal = 0f;
                    try
                    {
                        // ACS-A opens its own port at 9600 8N1. The data handler stores the reply
                        // and closes this port; it is closed here too when no reply comes.
                        using SerialPort s = new SerialPort(pName, 9600, Parity.None, 8, StopBits.One);
                        s.Open();
                        s.DataReceived += SerialPort_DataReceived;

                        // Polls every 100 ms, up to 6 times. If the scale has not replied by then,
                        // ACS_A_Data is still empty and Convert.ToSingle throws, which is caught
                        // and logged below.
                        for (int i = 0; ACS_A_Data == "" && i < 6; i++)  // wait max 600 ms
                        {
                            Thread.Sleep(100);
                        }
                        string[] array = ACS_A_Data.Split(' ');
                        if (array.Length > 0)
                        {
                            // Convert.ToSingle uses the current culture, so the decimal separator
                            // in the scale's text must match the machine's culture.
                            retVal = Convert.ToSingle(array[0]);

                        }
                    }
                    catch (Exception e)
                    {
                        _globalFunctions.WriteLog("Read weight from ACS-A", e);
                    }
                }
                else
                {
                    sp.PortName = pName;
                    sp.Open();
                    sp.ReadTimeout = 500;
                    rData = "ingen ting";
                    go = false;
                    switch (wName)
                    {
                        case "DIBAL":
                            sp.Write("W\r\n");
                            Thread.Sleep(100);
                            rData = sp.ReadExisting();
                            break;
                        // The port is already open at the constructor's baud rate, so it has to be
                        // closed before BaudRate is changed and then reopened.
                        case "CAS-PRPLUS-B":
                            sp.Close();
                            sp.PortName = pName;
                            sp.BaudRate = 9600;
                            sp.Open();
                            sp.ReadTimeout = 500;
                            sp.Write("W1\r\n");
                            Thread.Sleep(100);
                            rData = sp.ReadExisting();
                            break;
                        case "aeADAM":
                            sp.Write("P\r\n");
                            Thread.Sleep(100);
                            rData = sp.ReadExisting();
                            break;
                        case "RADWAG":
                            // Sends the request up to 10 times, 150 ms apart, until a reply longer
                            // than 20 characters arrives; shorter replies are treated as
                            // incomplete.
                            for (int i = 0; !go && i < 10; i++)
                            {
                                sp.Write("SUI\r\n");
                                Thread.Sleep(150);
                                rData = sp.ReadExisting();
                                if (rData.Length > 20)
                                {
                                    go = true;
                                    i = 10;
                                }
                            }
                            break;
                        // For unknown scale names nothing is sent, so rData stays "ingen ting" and
                        // cleans to "0".
                        default:
                            break;

                    }
                    // getCleanMeasurement switches to a comma decimal separator, so this parse
                    // assumes a culture that uses comma decimals.
                    retVal = Convert.ToSingle(getCleanMeasurement(rData)) * 1000;
                }
            }
            catch (Exception e2)
            {
                _ = new MessageBoxCustom(e2.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                retVal = 0;
            }
            finally
            {
                sp.Close(); // det er vigtigt at lukke porten ellere kommer den ikke til brug næste gang
            }
            return retVal;
        }

        // ************************************************************
        /// <summary>
        /// Resets the Weight function
        /// </summary>
        // ************************************************************
        public void zero()
        {
            try
            {
                sp.PortName = pName;
                sp.Open();
                sp.Write("Z\r\n");
            }
            catch (Exception e)
            {
                log(e.Message);
            }
            finally
            {
                sp.Close(); // det er vigtigt at lukke porten ellere kommer den ikke til brug næste gang
            }
        }
        /// <summary>
        /// Sends the tare command. Errors are written to the log file rather than shown to the
        /// user.
        /// </summary>
        public void tare()
        {
            try
            {
                sp.PortName = pName;
                sp.Open();
                sp.Write("T\r\n");
            }
            catch (Exception e)
            {
                log(e.Message);
            }
            finally
            {
                sp.Close(); // det er vigtigt at lukke porten ellere kommer den ikke til brug næste gang
            }
        }

        // ************************************************************
        // Data internal use methods
        // ************************************************************

        private string getCleanMeasurement(string data)
        {

            String newData = "";


            Regex r = new Regex("^[-+]?[0-9]?[.]*\\.?[0-9]+$");
            for (int t = 0; t < data.Length; t++)
            {
                if (r.IsMatch(Convert.ToString(data[t])) || (data[t] == '.') || (data[t] == '-' && newData == ""))
                {
                    newData = newData + Convert.ToString(data[t]);
                }
            }

            if (newData.Length < 4)
            {
                newData = "0";
            }
            newData = newData.Replace(".", ",");
            return newData;
        }




        // ************************************************************
        /// <summary>
        /// Var for error handling og test purposes
        /// </summary>
        // ************************************************************
        private void log(String strLogText)
        {
            StreamWriter log;

            if (!File.Exists("Weight_logfile.txt"))
            {
                log = new StreamWriter("Weight_logfile.txt");
            }
            else
            {
                log = File.AppendText("Weight_logfile.txt");
            }

            // Write to the file:
            log.WriteLine(DateTime.Now);
            log.WriteLine(strLogText);
            log.WriteLine();

            // Close the stream:
            log.Close();
        }
        /// <summary>
        /// Runs on a serial-port thread. It stores the trimmed reply for getWeight to poll, then
        /// closes and unsubscribes the port so that it reacts only once.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            ACS_A_Data = sp.ReadExisting().Trim();

            Console.WriteLine("Raw Data: " + ACS_A_Data);

            // Close the port when done
            sp.Close();

            // Unsubscribe to avoid multiple events
            sp.DataReceived -= SerialPort_DataReceived;
        }
    }
}
