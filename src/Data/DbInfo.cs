using System;
using System.Data;
using System.Data.OleDb;
using System.EnterpriseServices;
namespace Kingdee.ERP.BI.Data
{

	/// <summary>
	/// Summary description for DbInfo.
	/// </summary>
	[Transaction(TransactionOption.Supported)]
	public sealed class DbInfo : ServicedComponent
	{        
		/// <summary>
		/// This method is called by the system when the object is activated.
		/// We'll use this to create the ADO.NET database connection.
		/// </summary>
		protected override void Activate() 
		{
			// The connection is opened here so the isolation statement runs first; every later
			// command on this connection inherits that isolation level until the connection is
			// closed.
			OleDbConnection cn = new OleDbConnection(DbUtils.ConnectionString);
            IDbCommand cmd = new OleDbCommand(DbUtils.SET_ISOLATION_SQL, cn);
			cmd.Connection.Open();
			cmd.ExecuteNonQuery();
			// The field is set only after the isolation statement succeeds, so a failed activation
			// leaves it null and Deactivate skips disposal.
			m_connection = cn;
		}

		/// <summary>
		/// This method is called when the server deactivates the object.
		/// We'll use it to cleanup the database connection.
		/// </summary>
		protected override void Deactivate() 
		{
			// Null when Activate threw before assignment, or when Deactivate already ran.
			if (m_connection != null)
			{
				m_connection.Dispose();  // close the database connection
				m_connection = null;
			}
		}

        /// <summary>
        /// Execute a command and return a scalar value.
        /// </summary>
        /// <param name="commandString">The command to execute.</param>
        /// <returns>
        /// Returns the first column of the first row of the result
        /// set as an object.
        /// </returns>
        [AutoComplete()]
        public object RunScalarCommand(string commandString)
        {
            OleDbConnection cn = this.m_connection; // access DB connection
            OleDbCommand cmd = new OleDbCommand(commandString, cn);
            // Zero means no timeout: long report queries wait until the server finishes.
            cmd.CommandTimeout = 0;
            // An earlier call on this object closes the connection, so each call reopens it; a
            // reopened connection does not rerun the isolation statement from Activate.
            if (cmd.Connection.State != ConnectionState.Open)
                cmd.Connection.Open();

            
            // Returns null when the result set is empty, and DBNull.Value when the first cell
            // holds a database null.
            object scalar = cmd.ExecuteScalar();    // execute the command
            // The connection is closed only on success; if ExecuteScalar throws, it stays open
            // until Deactivate disposes it.
            cmd.Connection.Close(); // close database connection
            cmd.Dispose();
            return scalar;
        }

        /// <summary>
        /// Execute a command with some parameters and return a scalar value.
        /// </summary>
        /// <param name="commandString">The command to execute.</param>
        /// <param name="prams">The parameters when executing the command.</param>
        /// <returns>
        /// Returns the first column of the first row of the result
        /// set as an object.
        /// </returns>
        [AutoComplete()]
        public object RunScalarCommand(string commandString, params IDbDataParameter[] prams)
        {
            OleDbConnection cn = this.m_connection; // access the DB connection

            IDbCommand cmd = new OleDbCommand(commandString, cn);   // build command
            cmd.CommandTimeout = 0;

            // add parameters, if any
            if (prams != null) 
            {
                // Every element must be an OleDbParameter; any other IDbDataParameter throws
                // InvalidCastException here. A null element also throws, when Add receives it.
                foreach (OleDbParameter p in prams)
                    cmd.Parameters.Add(p);
            }

            if (cmd.Connection.State != ConnectionState.Open)
                cmd.Connection.Open();

            object scalar = cmd.ExecuteScalar();    // execute the command

            // Runs only when ExecuteScalar succeeds; on an exception the connection stays open
            // until deactivation.
            cmd.Connection.Close(); // close DB connection
            cmd.Dispose();

            return scalar;
        }

        /// <summary>
        /// Retrieve data into a DataTable, based on a command string.
        /// </summary>
        /// <param name="commandString">The command string to execute.</param>
        /// <param name="datatable">The data table that needs to be filled.</param>
		[AutoComplete()]
		public void RunSelectCommand(string commandString, out DataTable datatable)
		{
			DataTable dt = new DataTable();
			
            // No explicit open: Fill opens a closed connection itself and closes it again
            // afterwards, and leaves an open one open.
            OleDbDataAdapter da = new OleDbDataAdapter(commandString, this.m_connection);
            da.SelectCommand.CommandTimeout = 0;

			da.Fill(dt);
			
			// The caller gets the filled table; a query that returns no rows still yields an empty
			// DataTable, never null.
			datatable = dt;
			da.SelectCommand.Dispose();

		}

        /// <summary>
        /// Retrieve data into a DataSet, based on a command string.
        /// </summary>
        /// <param name="commandString">The command string to execute.</param>
        /// <param name="dataSet">The DataSet that needs to be filled.</param>
		[AutoComplete()]
		public void RunSelectCommand(string commandString, out DataSet dataSet) 
		{
			DataSet ds = new DataSet();
			
			OleDbDataAdapter da = new OleDbDataAdapter(commandString, this.m_connection);		
            da.SelectCommand.CommandTimeout = 0;

			// A query that returns several result sets fills one table per set, named Table,
			// Table1 and so on.
			da.Fill(ds);
			
			dataSet = ds;
			da.SelectCommand.Dispose();
		
		}
	
        /// <summary>
        /// Retrieve data into a DataTable, based on a command string and parameters.
        /// </summary>
        /// <param name="commandString">The command string.</param>
        /// <param name="dataTable">The DataTable that needs to be filled.</param>
        /// <param name="prams">The parameters when executing the command.</param>
		[AutoComplete()]
		public void RunSelectCommand(string commandString, out DataTable dataTable, params IDbDataParameter[] prams)
		{
			IDbDataAdapter da = new OleDbDataAdapter(commandString, this.m_connection);			 
            da.SelectCommand.CommandTimeout = 0;

			if (prams != null)
			{
				// An OLE DB command binds parameters by position, not by name, so prams must
				// follow the order of the placeholders in commandString.
				foreach (IDbDataParameter p in prams)
					da.SelectCommand.Parameters.Add(p);
			}

			DataSet ds = new DataSet();

            try {
				da.Fill(ds);

				// Only the first result set is returned; any further sets are filled into ds and
				// discarded.
				dataTable = ds.Tables[0];
				da.SelectCommand.Dispose();
			}catch(Exception ex)
            {
                // The SQL text becomes the message and the original error becomes the inner
                // exception, so failures can be traced to the query.
                throw new Exception(commandString, ex);
            }     
		}
	
        /// <summary>
        /// Retrieve data into a DataSet, based on a command string and parameters.
        /// </summary>
        /// <param name="commandString">The command string to execute.</param>
        /// <param name="dataSet">The DataSet that needs to be filled.</param>
        /// <param name="prams">The parameters when executing the command.</param>
		
		[AutoComplete()]
		public void RunSelectCommand(string commandString, out DataSet dataSet, params IDbDataParameter[] prams)
		{
			DataSet ds = new DataSet();	
            OleDbDataAdapter da = new OleDbDataAdapter(commandString, this.m_connection);
            da.SelectCommand.CommandTimeout = 0;

			if (prams != null)
			{
				foreach (IDbDataParameter p in prams)
					da.SelectCommand.Parameters.Add(p);
			}
			// If Fill throws, the command is not disposed and no message wrapping is applied,
			// unlike the DataTable overload.
			da.Fill(ds);
			da.SelectCommand.Dispose();
			dataSet = ds;
		}

        /// <summary>
        /// The OleDbConnection of the class.
        /// </summary>
        private OleDbConnection m_connection = null;
    }
}
