/*
 * Wraps System.Data.SqlClient.SqlCommandBuilder behind ICommandBuilder in the same way as the OLE
 * DB version. Any adapter or command passed in is narrowed to its SqlClient type, and anything
 * else, null included, throws ArgumentException. The parameterless constructor leaves the builder
 * without an adapter, so DataAdapter must be set before the Get...Command methods can produce SQL.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
namespace Kingdee.ERP.BI.Common.CommandBuilder
{



	/// <summary>
	/// 用于自动生成命令的工具。
	/// </summary>
	public class SqlCommandBuilder : ICommandBuilder, IDisposable
	{
		/// <summary>
		/// CommandBuilder
		/// </summary>
		private System.Data.SqlClient.SqlCommandBuilder m_commandBuilder;

				
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="adapter"></param>
		public SqlCommandBuilder(DbDataAdapter adapter)
		{
			SqlDataAdapter sqlAdapter = adapter as SqlDataAdapter;
			if (sqlAdapter == null) throw new ArgumentException();
			m_commandBuilder = new System.Data.SqlClient.SqlCommandBuilder(sqlAdapter);
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		public SqlCommandBuilder()
		{
			m_commandBuilder = new System.Data.SqlClient.SqlCommandBuilder();
		}

		
		#region Properties
		/// <summary>
		/// DataAdapter
		/// </summary>
		public DbDataAdapter DataAdapter
		{
			get 
			{
				return this.m_commandBuilder.DataAdapter;
			}
			set 
			{ 
				// A value that is not a SqlDataAdapter, or is null, throws here and leaves the
				// current adapter in place.
				SqlDataAdapter sqlAdapter= value as SqlDataAdapter;
				if (sqlAdapter == null) throw new ArgumentException();
				this.m_commandBuilder.DataAdapter = sqlAdapter;
			}
		} 
		

		public string QuotePrefix
		{
			get { return m_commandBuilder.QuotePrefix;}
			set	{ m_commandBuilder.QuotePrefix = value;}
		}

		public string QuoteSuffix
		{
			get { return m_commandBuilder.QuoteSuffix;}
			set	{ m_commandBuilder.QuoteSuffix = value;}
		}
		
		#endregion

		#region ICommandBuilder Members

		public void DeriveParameters(IDbCommand command)
		{
			SqlCommand sqlCommand = CheckType(command);
			// This static provider call asks the server for the stored procedure's parameters and
			// adds them to the command's Parameters collection.
			System.Data.SqlClient.SqlCommandBuilder.DeriveParameters(sqlCommand);
		}

		public IDbCommand GetInsertCommand()
		{
			// The generated INSERT, UPDATE and DELETE commands are built from the adapter's
			// SelectCommand, which must return a key or unique column for update and delete.
			return m_commandBuilder.GetInsertCommand();
		}

		public IDbCommand GetUpdateCommand()
		{
			return m_commandBuilder.GetUpdateCommand();
		}

		public IDbCommand GetDeleteCommand()
		{
			return m_commandBuilder.GetDeleteCommand();
		}

		public void RefreshSchema()
		{
			m_commandBuilder.RefreshSchema();
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// 释放资源
		/// </summary>
		public void Dispose()
		{
			m_commandBuilder.Dispose();
		}

		#endregion

		private SqlCommand CheckType(IDbCommand command)
		{
			SqlCommand sqlCommand = command as SqlCommand;
			if (sqlCommand == null) throw new ArgumentException();
			return sqlCommand;
		}



		
	}
}
