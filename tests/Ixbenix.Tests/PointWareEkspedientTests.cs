/*
 * Plays the terminal program through two files in a fresh temp folder for each test. The code
 * under test writes a command file and reads an answer file, and Answer waits for the command
 * before writing the reply.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Ixbenix.Dankort;
using Xunit;

namespace Ixbenix.Tests
{
    public class PointWareEkspedientTests
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private string CommandFile => Path.Combine(_folder, "kommando.txt");
        private string AnswerFile => Path.Combine(_folder, "svar.txt");

        public PointWareEkspedientTests()
        {
            Directory.CreateDirectory(_folder);
        }

        /// <summary>
        /// Plays PointWare: waits for the command (its two lines, as the file may be seen before
        /// it is written), then writes the answer.
        /// </summary>
        private string[] Answer(string answer)
        {
            // Polls every 20 ms until the command file exists and holds both lines.
            while (!File.Exists(CommandFile) || File.ReadAllLines(CommandFile).Length < 2)
                Thread.Sleep(20);
            var command = File.ReadAllLines(CommandFile);
            File.WriteAllText(AnswerFile, answer);
            return command;
        }

        [Fact]
        public async Task AnAdministrationCommandWaitsForItsOwnAnswer()
        {
            var pointWare = new PointWareEkspedient(CommandFile, AnswerFile);
            // A stale answer is already in place, so the result must come from the answer written
            // after the command.
            File.WriteAllText(AnswerFile, "Result=OK\n");

            var endOfDay = Task.Run(() => pointWare.AdministrationCommand("endofday", "1234"));
            Assert.Equal(new[] { "Command=endofday", "Password=1234" }, Answer("Terminal=42\nResult=Terminal offline\n"));
            // The text after Result= is returned; other lines such as Terminal= are passed over.
            Assert.Equal("Terminal offline", await endOfDay);

            // Deleted so that Answer waits for the new command instead of reading the old one.
            File.Delete(CommandFile);
            var again = Task.Run(() => pointWare.AdministrationCommand("endofday", "1234"));
            // Result=OK gives an empty string, even with CRLF line endings.
            Answer("Result=OK\r\n");
            Assert.Equal("", await again);
        }

        [Fact]
        public void ATransactionWritesItsCommandAndClearsTheLastAnswer()
        {
            File.WriteAllText(AnswerFile, "Result=OK");

            new PointWareEkspedient(CommandFile, AnswerFile).StartTransaction("PURCHASE", "12550");

            Assert.Equal(new[] { "Command=PURCHASE", "Amount=12550" }, File.ReadAllLines(CommandFile));
            // Starting a transaction removes the previous answer, so it cannot be read as this
            // transaction's answer.
            Assert.False(File.Exists(AnswerFile));
        }
    }
}
