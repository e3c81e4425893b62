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

        /// <summary>
        /// Rows are mapped to models by column name, so a column a model has no property for is
        /// silently lost (a customer's password, an offer's price).
        /// </summary>
        [Fact]
        public void EveryColumnAReadReturnsHasAPropertyInItsModel()
        {
            var root = new DirectoryInfo(Directory.GetCurrentDirectory());
            while (!File.Exists(Path.Combine(root.FullName, "Ixbenix.sln")))
                root = root.Parent;

            var columns = new Dictionary<string, List<string>>();
            foreach (var file in Directory.GetFiles(Path.Combine(root.FullName, "db"), "*.sql"))
            {
                using var reader = new StreamReader(file);
                var script = new TSql160Parser(true).Parse(reader, out _);
                foreach (var procedure in ((TSqlScript)script).Batches.SelectMany(b => b.Statements).OfType<CreateProcedureStatement>())
                {
                    var selects = new SelectCollector();
                    procedure.Accept(selects);
                    columns[procedure.ProcedureReference.Name.BaseIdentifier.Value] = selects.Columns;
                }
            }

            var models = typeof(Ixbenix.Repository.GetData).Assembly;
            var missing = new List<string>();
            foreach (Match call in new Regex(@"ExecuteStoredProcedureAsync<(?:global::)?([\w.]+)>\(\s*""(\w+)""")
                         .Matches(File.ReadAllText(Path.Combine(root.FullName, "src", "Repository", "GetData.cs"))))
            {
                var model = models.GetType(call.Groups[1].Value) ?? models.GetType("Ixbenix.Models." + call.Groups[1].Value);
                if (model == null || !columns.TryGetValue(call.Groups[2].Value, out var names)) continue;
                missing.AddRange(names.Where(n => model.GetProperty(n, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase) == null)
                    .Select(n => call.Groups[2].Value + "." + n));
            }
            Assert.Empty(missing.Distinct());
        }

        /// <summary>
        /// A table's order is stored anew on each park: clearing it leaves the table itself, a
        /// line sent to the kitchen stays marked through the table type (whose columns match the
        /// model's properties by position), and a line read back has the VAT percent it is counted with.
        /// </summary>
        [Fact]
        public void ATableOrderKeepsItsTableItsKitchenMarkAndItsVat()
        {
            var root = new DirectoryInfo(Directory.GetCurrentDirectory());
            while (!File.Exists(Path.Combine(root.FullName, "Ixbenix.sln")))
                root = root.Parent;
            var statements = new List<TSqlStatement>();
            foreach (var file in Directory.GetFiles(Path.Combine(root.FullName, "db"), "*.sql"))
            {
                using var reader = new StreamReader(file);
                statements.AddRange(((TSqlScript)new TSql160Parser(true).Parse(reader, out _)).Batches.SelectMany(b => b.Statements));
            }
            NameCollector Of(string procedure)
            {
                var names = new NameCollector();
                statements.OfType<CreateProcedureStatement>().Single(p => p.ProcedureReference.Name.BaseIdentifier.Value == procedure).Accept(names);
                return names;
            }

            Assert.DoesNotContain("Tables", Of("Tables_DeleteByTableName").Deleted);
            var type = statements.OfType<CreateTypeTableStatement>().Single(t => t.Name.BaseIdentifier.Value == "SaleLineToDBModel");
            Assert.Equal(typeof(Ixbenix.Models.SaleLineToDBModel).GetProperties().Select(p => p.Name), type.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value));
            Assert.Contains("IsPrinted", Of("ImmediateBilagLines_Add").Selected);
            Assert.Contains("TaxPercent", Of("ImmediateBilagLines_Get").Selected);
        }

        private class NameCollector : TSqlFragmentVisitor
        {
            public readonly List<string> Selected = new List<string>(), Deleted = new List<string>();

            public override void Visit(SelectScalarExpression node) =>
                Selected.Add(node.ColumnName?.Value ?? (node.Expression as ColumnReferenceExpression)?.MultiPartIdentifier.Identifiers.Last().Value);

            public override void Visit(DeleteSpecification node) =>
                Deleted.Add((node.Target as NamedTableReference)?.SchemaObject.BaseIdentifier.Value);
        }

        private class SelectCollector : TSqlFragmentVisitor
        {
            public readonly List<string> Columns = new List<string>();

            public override void Visit(SelectStatement node)
            {
                var query = node.QueryExpression;
                while (query is BinaryQueryExpression union)
                    query = union.FirstQueryExpression;
                if (query is QuerySpecification specification)
                    Columns.AddRange(specification.SelectElements.OfType<SelectScalarExpression>()
                        .Select(e => e.ColumnName?.Value ?? (e.Expression as ColumnReferenceExpression)?.MultiPartIdentifier.Identifiers.Last().Value)
                        .Where(n => n != null));
            }
        }
    }
}
