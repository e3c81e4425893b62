using Ixbenix.Helper;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Ixbenix.Dankort
{
    /// <summary>
    /// The Yomani terminal through PointWare, which reads a command file and writes its answer to
    /// an answer file. A command is "key=value" lines (Command, and Amount in minor units or the
    /// Password); the answer has a Result line, "OK" when the command succeeded, otherwise the
    /// error, and the terminal's other lines. The answer file is removed before each command, so
    /// the one that appears belongs to it.
    /// </summary>
    public class PointWareEkspedient
    {
        private const int AnswerTimeoutMilliseconds = 120000;
        private readonly string _commandFile;
        private readonly string _answerFile;

        public PointWareEkspedient() : this(GlobalInfo.VeriFoneKommandoFile, GlobalInfo.VeriFoneSvarFile)
        {
        }

        public PointWareEkspedient(string commandFile, string answerFile)
        {
            _commandFile = commandFile;
            _answerFile = answerFile;
        }

        /// <summary>
        /// Starts a card transaction; the sale screen reads the answer when the file appears.
        /// </summary>
        public void StartTransaction(string type, string amountInMinorUnits)
        {
            WriteCommand("Command=" + type, "Amount=" + amountInMinorUnits);
        }

        /// <summary>
        /// Runs an administrative command such as "endofday" and waits for its answer: "" when it
        /// succeeded, otherwise the error.
        /// </summary>
        public string AdministrationCommand(string command, string password)
        {
            WriteCommand("Command=" + command, "Password=" + password);
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < AnswerTimeoutMilliseconds)
            {
                // The answer counts once its Result line is written.
                var result = File.Exists(_answerFile) ? ReadResult() : "";
                if (result != "")
                    return result == "OK" ? "" : result;
                Thread.Sleep(250);
            }
            return "PointWare did not answer.";
        }

        /// <summary>
        /// The Result line of the answer file, or "" when it has none.
        /// </summary>
        public string ReadResult()
        {
            foreach (var line in ReadAnswer())
            {
                if (line.StartsWith("Result="))
                    return line.Substring("Result=".Length);
            }
            return "";
        }

        /// <summary>
        /// The lines of the answer file; PointWare may still hold it open, so it is read shared.
        /// </summary>
        private string[] ReadAnswer()
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    using var reader = new StreamReader(new FileStream(_answerFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                    return reader.ReadToEnd().Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
                }
                catch (IOException) when (attempt < 20)
                {
                    Thread.Sleep(100);
                }
            }
        }

        private void WriteCommand(params string[] lines)
        {
            if (File.Exists(_answerFile))
                File.Delete(_answerFile);
            File.WriteAllLines(_commandFile, lines);
        }
    }
}
