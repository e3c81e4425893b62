using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

namespace Ixbenix.Tests
{
    public class DatabaseScriptTests
    {
        private static readonly Regex[] ProcedureCalls =
        {
            new(@"""\s*EXEC\s+(?:dbo\.)?(\w+)", RegexOptions.IgnoreCase),
            new(@"(?:SqlCommand|new)\s*\(\s*""(?:dbo\.)?(\w+)""\s*,"),
            new(@"\b(?:proc|procName)\s*=\s*""(\w+)"""),
            new(@"ExecuteStoredProcedureAsync<[^>]+>\(\s*""(\w+)"""),
        };

        [Fact]
        public void TheScriptParsesAndCreatesEveryProcedureTheProgramCalls()
        {
            var root = new DirectoryInfo(Directory.GetCurrentDirectory());
            while (!File.Exists(Path.Combine(root.FullName, "Ixbenix.sln")))
                root = root.Parent;

            var created = new HashSet<string>();
            foreach (var file in Directory.GetFiles(Path.Combine(root.FullName, "db"), "*.sql").OrderBy(f => f))
            {
                using var reader = new StreamReader(file);
                var script = new TSql160Parser(true).Parse(reader, out IList<ParseError> errors);
                Assert.True(errors.Count == 0, Path.GetFileName(file) + ": " + string.Join("; ", errors.Select(e => $"line {e.Line}: {e.Message}")));
                foreach (var procedure in ((TSqlScript)script).Batches.SelectMany(b => b.Statements).OfType<CreateProcedureStatement>())
                    created.Add(procedure.ProcedureReference.Name.BaseIdentifier.Value);
            }

            var called = Directory.GetFiles(Path.Combine(root.FullName, "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => ProcedureCalls.SelectMany(r => r.Matches(File.ReadAllText(f)).Cast<Match>()))
                .Select(m => m.Groups[1].Value)
                .Distinct();
            Assert.Empty(called.Where(name => !created.Contains(name)).OrderBy(n => n));
        }
    }
}
