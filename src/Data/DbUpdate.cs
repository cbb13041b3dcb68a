using System.Data;
using System.Data.OleDb;
using System.EnterpriseServices;
namespace Kingdee.ERP.BI.Data
{
    /// <summary>
    /// Summary description for DbUpdate.
    /// </summary>
    [Transaction(TransactionOption.Required)]
    public sealed class DbUpdate : ServicedComponent {
        /// <summary>
        /// This method is called by the system when the object is activated.
        /// We'll use this to create the ADO.NET database connection.
        /// </summary>
        protected override void Activate() {
            OleDbConnection cn = new OleDbConnection(DbUtils.ConnectionString);
            IDbCommand cmd = new OleDbCommand(DbUtils.SET_ISOLATION_SQL, cn);
            cmd.Connection.Open();
            // This runs inside the required transaction context, so every command on this
            // connection uses the isolation level set here.
            cmd.ExecuteNonQuery();
            m_connection = cn;
        }

        /// <summary>
        /// This method is called when the server deactivates the object.
        /// We'll use it to cleanup the database connection.
        /// </summary>
        protected override void Deactivate() {
            if (m_connection != null) {
                m_connection.Dispose();  // close the database connection
                m_connection = null;
            }
        }

        /// <summary>
        /// Run sql command that does not return feedback(update, delete, insert).
        /// </summary>
        /// <param name="commandString">The sql command.</param>
        [
        AutoComplete()
        ]
        public void RunCommand(string commandString) {
            IDbCommand cmd = new OleDbCommand(commandString, this.m_connection);    // create command
            // Zero removes the timeout, so large updates can run until the server completes them.
            cmd.CommandTimeout = 0;

            if (cmd.Connection.State != ConnectionState.Open)
                cmd.Connection.Open();

            cmd.ExecuteNonQuery();  // run sql command that does not return feedback

            cmd.Connection.Close();
            cmd.Dispose();
        }


        /// <summary>
        /// Run sql commands that does not return feedback(update, delete, insert).
        /// </summary>
        /// <param name="commands">The sql commands.</param>
        [
        AutoComplete()
        ]
        public void RunCommand(params IDbCommand[] commands) {
            // A null array does nothing; an empty array still opens and closes the connection.
            if (commands != null) {
                if (this.m_connection.State != ConnectionState.Open)
                    this.m_connection.Open();

                foreach (IDbCommand cmd in commands) {
                    // Each command is moved onto this component's connection so it runs inside the
                    // component's transaction, whatever connection it was built with.
                    cmd.Connection = this.m_connection;
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                    // Each command is disposed here, so callers must not reuse it after the call;
                    // a failing command stops the loop, and later commands neither run nor get
                    // disposed.
                    cmd.Dispose();
                }

                // Closed only after every command succeeds; after a failure the connection stays
                // open until Deactivate.
                this.m_connection.Close();
            }
        }


        /// <summary>
        /// Run sql command with parameters that does not return feedback(update, delete, insert).
        /// </summary>
        /// <param name="commandString">The sql command.</param>
        /// <param name="prams">The parameters when running the sql command.</param>
        [
        AutoComplete()
        ]
        public void RunCommand(string commandString, params IDbDataParameter[] prams) {
            IDbCommand cmd = new OleDbCommand(commandString, this.m_connection);    // build command
            cmd.CommandTimeout = 0;

            // add parameters, if any
            if (prams != null) {
                // Parameters are bound by position under OLE DB, so their order must match the
                // placeholders.
                foreach (IDbDataParameter p in prams)
                    cmd.Parameters.Add(p);
            }

            if (cmd.Connection.State != ConnectionState.Open)
                cmd.Connection.Open();

            cmd.ExecuteNonQuery();  // run command

            cmd.Connection.Close(); // close database connection
            cmd.Dispose();
        }

        /// <summary>
        /// The OleDbConnection  of the class.
        /// </summary>
        private OleDbConnection m_connection = null;
    }
}
