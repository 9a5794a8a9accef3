// Stand-in for System.Data.SqlClient, used by the tests and the example only: SQL Server cannot run on
// these machines, so each member that the project calls hands its work on to MySqlConnector and a MariaDB
// server in its MSSQL mode (see stubs/mariadb.sh).
using MySqlConnector;

namespace System.Data.SqlClient
{
    public class SqlConnection : IDisposable
    {
        internal readonly MySqlConnection Inner;

        public SqlConnection(string connectionString) { Inner = new MySqlConnection(connectionString); }

        public void Open()
        {
            Inner.Open();
            // MSSQL mode reads the [bracketed] names and N'...' strings that ImportDataBase writes.
            new MySqlCommand("SET SESSION sql_mode = 'MSSQL,STRICT_ALL_TABLES'", Inner).ExecuteNonQuery();
        }

        public void Dispose() { Inner.Dispose(); }
    }

    public class SqlParameterCollection
    {
        private readonly MySqlParameterCollection inner;

        internal SqlParameterCollection(MySqlParameterCollection parameters) { inner = parameters; }

        public MySqlParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            return inner.Add(parameterName, Enum.Parse<MySqlDbType>(sqlDbType.ToString()));
        }
    }

    public class SqlCommand
    {
        private readonly MySqlCommand inner;

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            inner = new MySqlCommand(cmdText, connection.Inner);
            Parameters = new SqlParameterCollection(inner.Parameters);
        }

        public CommandType CommandType { set { inner.CommandType = value; } }

        public SqlParameterCollection Parameters { get; }

        public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
    }

    public class SqlDataAdapter
    {
        private readonly MySqlDataAdapter inner;

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            inner = new MySqlDataAdapter(selectCommandText, selectConnection.Inner);
        }

        public int Fill(DataSet dataSet, string srcTable) { return inner.Fill(dataSet, srcTable); }

        public int Fill(DataTable dataTable) { return inner.Fill(dataTable); }
    }
}
