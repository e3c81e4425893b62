/*
 * Checks the SQL scripts in db/ against the C# sources in src/: the scripts are parsed with the
 * ScriptDom T-SQL parser, and the sources are searched with regular expressions. Root and the
 * shared Statements list are built once, when the class is first used. Each test then reads
 * procedures, tables and table types from those statements, using the two visitors to pull column
 * names, DELETE targets, select expressions and WHERE text out of a procedure.
 */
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
        /// <summary>
        /// Each pattern captures a procedure name in group 1, with any dbo. dropped: an EXEC string
        /// literal, a SqlCommand or new( call whose first argument is a quoted name, an assignment
        /// to proc or procName, and an ExecuteStoredProcedureAsync call. The parameter test skips
        /// the EXEC pattern and reads EXEC texts with its own regex.
        /// </summary>
        private static readonly Regex[] ProcedureCalls =
        {
            new(@"""\s*EXEC\s+(?:dbo\.)?(\w+)", RegexOptions.IgnoreCase),
            new(@"(?:SqlCommand|new)\s*\(\s*""(?:dbo\.)?(\w+)""\s*,"),
            new(@"\b(?:proc|procName)\s*=\s*""(\w+)"""),
            new(@"ExecuteStoredProcedureAsync<[^>]+>\(\s*""(\w+)"""),
        };

        /// <summary>
        /// Declared above Statements because static fields initialize in text order and Statements
        /// needs Root.
        /// </summary>
        private static readonly DirectoryInfo Root = FindRoot();

        /// <summary>
        /// The statements of every script in db/.
        /// </summary>
        private static readonly List<TSqlStatement> Statements = Directory.GetFiles(Path.Combine(Root.FullName, "db"), "*.sql")
            .SelectMany(file =>
            {
                // The statements are listed inside the lambda, before the using disposes the
                // reader. Parse errors are dropped here; the first test asserts them.
                using var reader = new StreamReader(file);
                return ((TSqlScript)new TSql160Parser(true).Parse(reader, out _)).Batches.SelectMany(b => b.Statements).ToList();
            }).ToList();

        /// <summary>
        /// Walks up from the working directory to the folder holding Ixbenix.sln; if no ancestor
        /// holds it, Parent reaches null and FullName throws.
        /// </summary>
        private static DirectoryInfo FindRoot()
        {
            var root = new DirectoryInfo(Directory.GetCurrentDirectory());
            while (!File.Exists(Path.Combine(root.FullName, "Ixbenix.sln")))
                root = root.Parent;
            return root;
        }

        [Fact]
        public void TheScriptParsesAndCreatesEveryProcedureTheProgramCalls()
        {
            var created = new HashSet<string>();
            // Each file is parsed again here so its own errors can be asserted, in sorted order so
            // the files are checked in the same order every time.
            foreach (var file in Directory.GetFiles(Path.Combine(Root.FullName, "db"), "*.sql").OrderBy(f => f))
            {
                using var reader = new StreamReader(file);
                var script = new TSql160Parser(true).Parse(reader, out IList<ParseError> errors);
                Assert.True(errors.Count == 0, Path.GetFileName(file) + ": " + string.Join("; ", errors.Select(e => $"line {e.Line}: {e.Message}")));
                foreach (var procedure in ((TSqlScript)script).Batches.SelectMany(b => b.Statements).OfType<CreateProcedureStatement>())
                    created.Add(procedure.ProcedureReference.Name.BaseIdentifier.Value);
            }

            // Takes group 1 of every pattern's matches across all of src/. The comparison with
            // created is case-sensitive, so a name cased differently from its CREATE PROCEDURE is
            // reported.
            var called = Directory.GetFiles(Path.Combine(Root.FullName, "src"), "*.cs", SearchOption.AllDirectories)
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
            var columns = new Dictionary<string, List<string>>();
            foreach (var procedure in Statements.OfType<CreateProcedureStatement>())
            {
                var selects = new SelectCollector();
                procedure.Accept(selects);
                columns[procedure.ProcedureReference.Name.BaseIdentifier.Value] = selects.Columns;
            }

            var models = typeof(Ixbenix.Repository.GetData).Assembly;
            var missing = new List<string>();
            // Reads only the calls in GetData.cs: group 1 is the model type with any global::
            // dropped, and group 2 is the procedure. A generic model such as List<T> does not
            // match [\w.]+ and is not read.
            foreach (Match call in new Regex(@"ExecuteStoredProcedureAsync<(?:global::)?([\w.]+)>\(\s*""(\w+)""")
                         .Matches(File.ReadAllText(Path.Combine(Root.FullName, "src", "Repository", "GetData.cs"))))
            {
                // The type name is tried as written, then under Ixbenix.Models, so a short type
                // name resolves too.
                var model = models.GetType(call.Groups[1].Value) ?? models.GetType("Ixbenix.Models." + call.Groups[1].Value);
                if (model == null || !columns.TryGetValue(call.Groups[2].Value, out var names)) continue;
                // Case is ignored, so a column NAME matches a property Name; each miss is reported
                // as Procedure.Column.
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
            // Deleted holds the DELETE targets anywhere in the procedure; none of them may be
            // Tables.
            Assert.DoesNotContain("Tables", Of("Tables_DeleteByTableName").Deleted);
            var type = Statements.OfType<CreateTypeTableStatement>().Single(t => t.Name.BaseIdentifier.Value == "SaleLineToDBModel");
            // Compared as ordered sequences, so a renamed, missing or moved column fails.
            Assert.Equal(typeof(Ixbenix.Models.SaleLineToDBModel).GetProperties().Select(p => p.Name), type.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value));
            // Selected covers every select list in the procedure, subqueries and INSERT ... SELECT
            // included, so an _Add procedure passes when one of them yields IsPrinted.
            Assert.Contains("IsPrinted", Of("ImmediateBilagLines_Add").Selected);
            Assert.Contains("TaxPercent", Of("ImmediateBilagLines_Get").Selected);
            Assert.Contains("IsPrinted", Of("SaleLines_Add").Selected);
            Assert.Contains("IsPrinted", Of("SaleLines_Get").Selected);
        }

        /// <summary>
        /// The till leaves no part of a sale unpaid, so CreditAmount is a stored 0 and not the cash
        /// rounding; the texts the prints draw as they come are never NULL; and an item of a group
        /// the shop never gets is not held back for that group.
        /// </summary>
        [Fact]
        public void ReceiptsReadBackAsThePrintsAndTheShopNeedThem()
        {
            var creditAmount = Statements.OfType<CreateTableStatement>().Single(t => t.SchemaObjectName.BaseIdentifier.Value == "SaleHeader")
                .Definition.ColumnDefinitions.Single(c => c.ColumnIdentifier.Value == "CreditAmount");
            Assert.Null(creditAmount.ComputedColumnExpression);
            Assert.NotNull(creditAmount.DefaultConstraint);

            // Expressions is keyed by the selected name, so a column the procedure does not select
            // throws KeyNotFoundException. The ISNULL match is case-sensitive, so isnull written
            // in lower case fails.
            foreach (var (procedure, column) in new[] { ("SaleHeader_GetById", "Kommentar"), ("CompanyInformation_GetById", "Email"), ("CompanyInformation_GetById", "Hjemmeside"),
                         ("SaleLines_Get", "Comment"), ("SaleLines_Get", "UnitName"), ("ImmediateBilagLines_Get", "Comment"), ("ImmediateBilagLines_Get", "UnitName") })
                Assert.True(Of(procedure).Expressions[column] is FunctionCall { FunctionName: { Value: "ISNULL" } }, procedure + "." + column);

            // Filter joins the token text of all WHERE clauses, whitespace included, so the
            // spacing must match the script exactly.
            Assert.Contains("g.IsActive = 0 OR", Of("WordPress_Item_GetNotSent").Filter);
        }

        private static NameCollector Of(string procedure)
        {
            var names = new NameCollector();
            Statements.OfType<CreateProcedureStatement>().Single(p => p.ProcedureReference.Name.BaseIdentifier.Value == procedure).Accept(names);
            return names;
        }

        /// <summary>
        /// Parameters go by name, so a name the procedure lacks, or a parameter without a default
        /// left out, fails only on the server. Read per member: the dictionaries, SqlCommand
        /// parameters and anonymous objects passed with a procedure name, and the EXEC texts
        /// (with the ", @X =" pieces added to them; positional values fill the first parameters).
        /// </summary>
        [Fact]
        public void EveryCallPassesTheParametersItsProcedureTakes()
        {
            // Names are lowercased and stripped of @; a parameter is required when it declares no
            // default value.
            var procedures = new Dictionary<string, List<(string Name, bool Required)>>();
            foreach (var procedure in Statements.OfType<CreateProcedureStatement>())
                procedures[procedure.ProcedureReference.Name.BaseIdentifier.Value] = procedure.Parameters.Select(p => (p.VariableName.Value.TrimStart('@').ToLowerInvariant(), p.Value == null)).ToList();

            // Matches the inside of a C# string literal: doubled quotes, backslash escapes,
            // interpolation holes without nested braces, or any character other than a quote,
            // backslash or brace.
            const string literal = @"(?:""""|\\.|\{[^{}]*\}|[^""\\{])*";
            // Group 1 is the procedure and group 2 is the rest of the text up to the closing
            // quote, carried across concatenations. For "EXEC P @a = 1" + ", @b = 2", group 2
            // holds both assignments.
            var exec = new Regex(@"""\s*EXEC\s+(?:dbo\.)?(\w+)(" + literal + @"(?:""\s*\+\s*\$?@?""" + literal + @")*)""", RegexOptions.IgnoreCase);
            List<string> Names(string text, string pattern) => Regex.Matches(text, pattern).Cast<Match>().Select(m => m.Groups[1].Value.ToLowerInvariant()).ToList();
            var calls = new List<(string Procedure, List<string> Names)>();
            foreach (var file in Directory.GetFiles(Path.Combine(Root.FullName, "src"), "*.cs", SearchOption.AllDirectories))
                foreach (var member in Regex.Split(File.ReadAllText(file), @"\n\s*(?:public|private|protected|internal)\s"))
                {
                    foreach (Match call in exec.Matches(member).Cast<Match>().Where(m => procedures.ContainsKey(m.Groups[1].Value)))
                    {
                        var names = Names(call.Groups[2].Value, @"@(\w+)\s*=");
                        // Positional values fill the first parameters in order. For EXEC P 5, 'a',
                        // the text left is " 5, 'a'", which splits into two pieces on commas, so
                        // the first two parameters count as passed.
                        if (names.Count == 0 && call.Groups[2].Value.Trim().Length > 0)
                            names = procedures[call.Groups[1].Value].Take(call.Groups[2].Value.Split(',').Length).Select(p => p.Name).ToList();
                        // Also counts ", @X =" pieces anywhere in the member, which are
                        // concatenated onto the EXEC text.
                        calls.Add((call.Groups[1].Value, names.Concat(Names(member, @"""\s*,\s*@(\w+)\s*=")).ToList()));
                    }
                    // Collects names passed outside EXEC texts: quoted keys after {, Add(,
                    // AddWithValue( or SqlParameter(, with or without @; the property names of
                    // anonymous new { } objects, where (?!=) keeps == out; and list when the
                    // member uses a TableValuedParameter.
                    var passed = Names(member, @"(?:\{\s*|Add\(\s*|AddWithValue\(\s*|SqlParameter\(\s*)""@?(\w+)""")
                        .Concat(Names(string.Join(",", Names(member, @"new\s*\{([^{}]*)\}")), @"(\w+)\s*=(?!=)"))
                        .Concat(member.Contains("TableValuedParameter<") ? new[] { "list" } : new string[0]).ToList();
                    // Each procedure that the other three patterns find in the member gets this
                    // one set of names, shared by all of its calls there.
                    foreach (var name in ProcedureCalls.Skip(1).SelectMany(r => r.Matches(member).Cast<Match>()).Select(m => m.Groups[1].Value).Distinct().Where(procedures.ContainsKey))
                        calls.Add((name, passed));
                }

            // Reports each passed name the procedure does not declare and each required parameter
            // that is not passed. The list is distinct and sorted, so a repeated call gives one
            // line.
            Assert.Empty(calls.SelectMany(c => c.Names.Where(n => procedures[c.Procedure].All(p => p.Name != n)).Select(n => c.Procedure + " has no @" + n)
                    .Concat(procedures[c.Procedure].Where(p => p.Required && !c.Names.Contains(p.Name)).Select(p => c.Procedure + " misses @" + p.Name)))
                .Distinct().OrderBy(x => x));
        }

        private class NameCollector : TSqlFragmentVisitor
        {
            public readonly List<string> Selected = new List<string>(), Deleted = new List<string>();
            public readonly Dictionary<string, ScalarExpression> Expressions = new Dictionary<string, ScalarExpression>();
            public string Filter = "";

            /// <summary>
            /// The token range runs from the first index to the last inclusive, hence the + 1;
            /// token texts are appended as written.
            /// </summary>
            public override void Visit(WhereClause node) =>
                Filter += string.Concat(node.ScriptTokenStream.Skip(node.FirstTokenIndex).Take(node.LastTokenIndex - node.FirstTokenIndex + 1).Select(t => t.Text));

            public override void Visit(SelectScalarExpression node)
            {
                // Uses the alias if one is given, otherwise the last part of a column reference
                // (h.Comment gives Comment); any other unnamed expression adds null.
                Selected.Add(node.ColumnName?.Value ?? (node.Expression as ColumnReferenceExpression)?.MultiPartIdentifier.Identifiers.Last().Value);
                // A null name is stored under the empty key. A name selected again replaces the
                // earlier expression, so the last one visited wins.
                Expressions[Selected.Last() ?? ""] = node.Expression;
            }

            public override void Visit(DeleteSpecification node) =>
                Deleted.Add((node.Target as NamedTableReference)?.SchemaObject.BaseIdentifier.Value);
        }

        private class SelectCollector : TSqlFragmentVisitor
        {
            public readonly List<string> Columns = new List<string>();

            public override void Visit(SelectStatement node)
            {
                var query = node.QueryExpression;
                // A UNION or similar query takes its column names from its first branch, so the
                // walk follows the left side.
                while (query is BinaryQueryExpression union)
                    query = union.FirstQueryExpression;
                // Any other query shape, such as a parenthesized one, adds nothing; SELECT *,
                // variable assignments and unnamed expressions are skipped.
                if (query is QuerySpecification specification)
                    Columns.AddRange(specification.SelectElements.OfType<SelectScalarExpression>()
                        .Select(e => e.ColumnName?.Value ?? (e.Expression as ColumnReferenceExpression)?.MultiPartIdentifier.Identifiers.Last().Value)
                        .Where(n => n != null));
            }
        }
    }
}
