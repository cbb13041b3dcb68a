// Stand-in for System.Data.OleDb, whose every type throws NotImplementedException under Mono.
// Only the members the library calls are here, handed on to MySqlConnector, with MariaDB standing
// in for SQL Server:
// - the connection string keeps its OLE DB form; Provider is dropped and the other keys
//   (Data Source, Initial Catalog, User ID, Password) go to MySqlConnector as they are;
// - text commands bind their parameters to `?` by position, stored procedures by name;
// - `SELECT TOP n ...` is sent as `SELECT ... LIMIT n`;
// - SQL Server reads a backslash in a quoted literal as itself and MariaDB as an escape, so each
//   backslash inside the text's single-quoted literals is doubled;
// - SQL Server returns COUNT(*) as int and MariaDB as bigint, so a COUNT query's scalar is handed
//   back as Int32.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Empty, BigInt, Binary, Boolean, BSTR, Char, Currency, Date, DBDate, DBTime, DBTimeStamp, Decimal,
        Double, Error, Filetime, Guid, IDispatch, Integer, IUnknown, LongVarBinary, LongVarChar,
        LongVarWChar, Numeric, PropVariant, Single, SmallInt, TinyInt, VarBinary, VarChar, Variant,
        VarNumeric, VarWChar, WChar
    }

    public sealed class OleDbConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();
        private string connectionString;

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = value;
                builder.Remove("Provider");
                Inner.ConnectionString = builder.ConnectionString;
            }
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(null, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbCommand : DbCommand
    {
        private static readonly Regex TopQuery = new Regex(@"^(\s*SELECT\s+)TOP\s+(\d+)\s+(.*?)[\s;]*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex QuotedLiteral = new Regex(@"'(?:[^']|'')*'");
        private static readonly Regex CountQuery = new Regex(@"^\s*SELECT\s+COUNT\s*\(", RegexOptions.IgnoreCase);
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();
        private OleDbConnection connection;

        public OleDbCommand(string cmdText) : this(cmdText, null) { }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            CommandTimeout = 30;
            CommandType = CommandType.Text;
            this.connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        /// <summary>
        /// DesignTimeVisible here starts false, while the real OleDbCommand starts with it true.
        /// </summary>
        public override bool DesignTimeVisible { get; set; }
        /// <summary>
        /// UpdatedRowSource here starts as None, while the real OleDbCommand starts with Both.
        /// </summary>
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbTransaction DbTransaction { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (OleDbConnection)value; }
        }

        /// <summary>
        /// Cancel does nothing in this stub; the real OleDbCommand tries to cancel a running
        /// command.
        /// </summary>
        public override void Cancel() { }
        /// <summary>
        /// Prepare does nothing in this stub; the real OleDbCommand prepares the command on the
        /// data source and throws if the connection is not open.
        /// </summary>
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        public override int ExecuteNonQuery()
        {
            using (MySqlCommand command = ToMySql())
                return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (MySqlCommand command = ToMySql())
            {
                object result = command.ExecuteScalar();
                if (result is long && CountQuery.IsMatch(CommandText))
                    return Convert.ToInt32(result);
                return result;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ToMySql().ExecuteReader(behavior);
        }

        private MySqlCommand ToMySql()
        {
            bool procedure = CommandType == CommandType.StoredProcedure;
            string text = procedure ? CommandText : QuotedLiteral.Replace(TopQuery.Replace(CommandText, "$1$3 LIMIT $2"), m => m.Value.Replace(@"\", @"\\"));
            MySqlCommand command = new MySqlCommand(text, connection.Inner, (MySqlTransaction)DbTransaction);
            command.CommandType = CommandType;
            command.CommandTimeout = CommandTimeout;
            foreach (OleDbParameter p in parameters)
            {
                MySqlParameter parameter = new MySqlParameter();
                if (procedure)
                    parameter.ParameterName = p.ParameterName;
                parameter.Direction = p.Direction;
                parameter.Value = p.Value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }

    public sealed class OleDbParameter : DbParameter
    {
        public OleDbParameter()
        {
            Direction = ParameterDirection.Input;
            SourceVersion = DataRowVersion.Current;
        }

        public OleDbParameter(string name, OleDbType dataType) : this()
        {
            ParameterName = name;
            // Setting OleDbType here leaves DbType as it was, while in the real OleDbParameter
            // each of the two sets the other.
            OleDbType = dataType;
        }

        public OleDbParameter(string name, OleDbType dataType, int size) : this(name, dataType)
        {
            Size = size;
        }

        public OleDbType OleDbType { get; set; }
        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }

        /// <summary>
        /// ResetDbType does nothing in this stub; the real OleDbParameter resets the type so it is
        /// again inferred from Value.
        /// </summary>
        public override void ResetDbType() { }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return items; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }

        public override int Add(object value)
        {
            // A null is added here without complaint, while the real OleDbParameterCollection
            // throws ArgumentNullException.
            items.Add((OleDbParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                Add(value);
        }

        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as OleDbParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as OleDbParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { items.Insert(index, (OleDbParameter)value); }
        /// <summary>
        /// A parameter that is not in the collection is ignored here, while the real
        /// OleDbParameterCollection throws ArgumentException.
        /// </summary>
        public override void Remove(object value) { items.Remove((OleDbParameter)value); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        /// <summary>
        /// An unknown name reaches List.RemoveAt(-1) here and throws ArgumentOutOfRangeException,
        /// while the real collection throws IndexOutOfRangeException.
        /// </summary>
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OleDbParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (OleDbParameter)value; }
    }

    public delegate void OleDbRowUpdatedEventHandler(object sender, OleDbRowUpdatedEventArgs e);

    public sealed class OleDbRowUpdatedEventArgs : RowUpdatedEventArgs
    {
        public OleDbRowUpdatedEventArgs(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(dataRow, command, statementType, tableMapping)
        {
        }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
            : this(new OleDbCommand(selectCommandText, selectConnection))
        {
        }

        public event OleDbRowUpdatedEventHandler RowUpdated;

        /// <summary>
        /// Raised before each row is sent; OleDbCommandBuilder supplies the missing command here.
        /// </summary>
        internal event EventHandler<RowUpdatingEventArgs> RowUpdating;

        protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
        {
            return new OleDbRowUpdatedEventArgs(dataRow, command, statementType, tableMapping);
        }

        protected override void OnRowUpdated(RowUpdatedEventArgs value)
        {
            if (RowUpdated != null)
                RowUpdated(this, (OleDbRowUpdatedEventArgs)value);
        }

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            if (RowUpdating != null)
                RowUpdating(this, value);
        }
    }

    /// <summary>
    /// Builds insert, update and delete commands with `?` placeholders from the adapter's select,
    /// through DbCommandBuilder and the key information the select's reader gives.
    /// </summary>
    public sealed class OleDbCommandBuilder : DbCommandBuilder
    {
        public OleDbCommandBuilder() { }

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            DataAdapter = adapter;
        }

        /// <summary>
        /// Fills the stored procedure command's parameters from the server; its connection must be
        /// open.
        /// </summary>
        public static void DeriveParameters(OleDbCommand command)
        {
            // The command is treated as a stored procedure whatever its CommandType, while the
            // real OleDbCommandBuilder throws InvalidOperationException for other types; only
            // name, direction and DbType are copied back.
            MySqlCommand procedure = new MySqlCommand(command.CommandText, ((OleDbConnection)command.Connection).Inner);
            procedure.CommandType = CommandType.StoredProcedure;
            MySqlCommandBuilder.DeriveParameters(procedure);
            command.Parameters.Clear();
            foreach (MySqlParameter p in procedure.Parameters)
            {
                OleDbParameter parameter = new OleDbParameter();
                parameter.ParameterName = p.ParameterName;
                parameter.Direction = p.Direction;
                parameter.DbType = p.DbType;
                command.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// This does nothing here; the real OleDbCommandBuilder sets each parameter's type, size,
        /// precision and scale from the schema row.
        /// </summary>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
        protected override string GetParameterName(int parameterOrdinal) { return "p" + parameterOrdinal; }
        protected override string GetParameterName(string parameterName) { return parameterName; }
        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "?"; }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            OleDbDataAdapter oleDbAdapter = (OleDbDataAdapter)adapter;
            if (adapter == DataAdapter)
                oleDbAdapter.RowUpdating -= OnRowUpdating;
            else
                oleDbAdapter.RowUpdating += OnRowUpdating;
        }

        private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
        {
            RowUpdatingHandler(e);
        }
    }
}
