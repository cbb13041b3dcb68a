/*
 * Static helpers for classic ADO used through COM interop.
 */
using System;
using ADODB;

namespace Kingdee.ERP.BI.Data
{
	/// <summary>
	/// ADO 工具类。
	/// </summary>
	public class ADOUtils
	{
		/// <summary>
		/// 构造器。
		/// </summary>
		public ADOUtils()
		{
		}

		public static ADODB.Connection CreateConnection(string connectionString)
		{
			// The connection only receives its string here, and the caller must open it.
			ADODB.Connection connection=new ADODB.ConnectionClass();
			connection.ConnectionString = connectionString;
			return connection;
		}

		public static ADODB.Recordset Excute(string strSqlCommand)
		{
			// Runs the SQL through DbUtils.GetRecordSet, using the connection string that DbUtils
			// holds.
			return DbUtils.GetRecordSet(DbUtils.ConnectionString, strSqlCommand);
		}
	}
}
