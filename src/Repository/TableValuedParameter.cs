using System.Data;
using System.Data.SqlClient;
using Dapper;

namespace Ixbenix.Repository
{
    /// <summary>
    /// Hands a table to a stored procedure as its table-valued parameter @List; the table's
    /// TableName is the SQL table type.
    /// </summary>
    public class TableValuedParameter<T> : SqlMapper.IDynamicParameters where T : DataTable
    {
        private readonly T _table;

        public TableValuedParameter(T table)
        {
            _table = table;
        }

        public void AddParameters(IDbCommand command, SqlMapper.Identity identity)
        {
            var parameter = ((SqlCommand)command).Parameters.AddWithValue("@List", _table);
            parameter.SqlDbType = SqlDbType.Structured;
            parameter.TypeName = _table.TableName;
        }
    }
}
