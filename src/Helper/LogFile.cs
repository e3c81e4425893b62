using System;
using System.IO;

namespace Ixbenix.Helper
{
    /// <summary>
    /// Appends a failure to the program's log file, as GlobalFunctions.WriteLog does, for code
    /// that runs off the UI thread. A failure to write the log is ignored.
    /// </summary>
    public static class LogFile
    {
        public static void Write(string info, Exception ex)
        {
            try
            {
                using var outputFile = new StreamWriter(GlobalInfo.EvmeBexLogFilePath, true);
                outputFile.WriteLine($"{DateTime.Now};query:{info};{ex?.Message}");
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
