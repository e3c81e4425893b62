/*
 * Runs SQL through Dapper and supplies helpers that turn values into SQL literal text for
 * statements that callers build by interpolation. Each query method opens a new SqlConnection from
 * GlobalInfo.ConnectionString per call and materializes the rows into a list. On any error it
 * appends one line to a log file and returns null, so null is the failure signal that callers such
 * as DeleteData test for.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Ixbenix.Helper;

namespace Ixbenix.Repository
{
    public class IxbenixDataContext : DataContext
    {
        /// <summary>
        /// The string given here becomes the LINQ to SQL connection that the singleton opens;
        /// neither query method below uses it.
        /// </summary>
        public IxbenixDataContext(string connectionString) : base(connectionString)
        {
        }

        public async Task<List<T>> ExecuteQueryAsync<T>(string query)
        {
            try
            {
                using (var connection = new SqlConnection(GlobalInfo.ConnectionString))
                {
                    await connection.OpenAsync().ConfigureAwait(false);
                    // The timeout is 120 seconds; no parameters are passed, so any values must
                    // already be embedded in the query text.
                    var result = await connection.QueryAsync<T>(query, commandTimeout: 120).ConfigureAwait(false);
                    return result.ToList();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    using (var myfile =
                        new StreamWriter(GlobalInfo.EvmeBexLogFilePath, true))
                    {
                        // Each failure adds a line of local time, the full query text and the
                        // exception message, joined by semicolons; if the log file cannot be
                        // written, that error is dropped and null is still returned.
                        myfile.WriteLine(DateTime.Now + ";query:" + query + ";" + ex.Message);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                return null;
            }
        }
        public async Task<List<T>> ExecuteStoredProcedureAsync<T>(string query,object parameters=null)
        {
            try
            {
                using (var connection = new SqlConnection(GlobalInfo.ConnectionString))
                {
                    await connection.OpenAsync().ConfigureAwait(false);
                    // Here query is a procedure name, and Dapper passes the object's properties as
                    // named arguments; no timeout is given, so the provider's default applies.
                    var result = await connection.QueryAsync<T>(query, param: parameters,
                        commandType: CommandType.StoredProcedure);
                    return result.ToList();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    using (var myfile =
                        new StreamWriter(GlobalInfo.EvmeBexLogFilePath, true))
                    {
                        myfile.WriteLine(DateTime.Now + ";query:" + query + ";" + ex.Message);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                return null;
            }
        }
        public string GetDatabaseDateFormat(DateTime? date)
        {
            if (date == null)
            {
                return "NULL";
            }
            // The value prints quoted, with a 24-hour time and no fraction of a second, ready to
            // drop into a statement.
            return $"'{date:yyyy-MM-dd HH:mm:ss}'";
        }
        public string GetPrice(int unitId,string price)
        {
            var priceCal = TryParse.ReturnDecimalFromText(price);
            // Weight prices are divided by 1000, so a parsed 2500 gives 2.5; other units keep the
            // price as it is.
            var unitFactor = unitId == (int)Enums.UnitMainModel.Weight ? 1000 : 1;
             // ToString uses the current culture, so a comma decimal separator is swapped for a
             // point, turning 2,5 into 2.5 for SQL.
             return (priceCal/unitFactor).ToString().Replace(',','.');
        }
        public decimal GetDecimalPrice(int unitId, string price)
        {
            var priceCal  = TryParse.ReturnDecimalFromText(price);
            var unitFactor = unitId == (int)Enums.UnitMainModel.Weight ? 1000 : 1;
            return  priceCal/unitFactor;
        }
        public string GetNullIfStringIsEmpty(string input)
        {
            // Wraps the text in quotes, doubling embedded quotes; blank or whitespace input becomes
            // NULL.
            return string.IsNullOrWhiteSpace(input) ? "NULL" : "'" + input.Replace("'", "''") + "'";
        }
        public string GetNumberValue(string value)
        {
            // Blank input becomes 0; otherwise the text is read as a number (0 when it is none) and
            // written with a decimal point.
            if (string.IsNullOrWhiteSpace(value))
            {
                return "0";
            }
            return value.ReturnDecimalFromText().ToString(CultureInfo.InvariantCulture);
        }
        public int GetIntValue(string value)
        {
            int result = 0;
            // A failed parse, including null or text like 12a, leaves result at 0.
            int.TryParse(value, out result);
            return result;
        }

        public string GetNullIfBoolIsEmpty(bool? data)
        {
            // Yields 1, 0 or NULL, with no quotes.
            return data == null ? "NULL" : data == true ? "1" : "0";
        }
    }
}
