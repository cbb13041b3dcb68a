/*
 * Adapts the OLE DB provider's command builder to ICommandBuilder by holding one
 * System.Data.OleDb.OleDbCommandBuilder and forwarding each call to it. Every entry point that
 * takes a general adapter or command first narrows it to its OLE DB type and throws
 * ArgumentException when it is some other type, so the inner builder only ever receives OLE DB
 * objects.
 */
using System;
using System.Data.OleDb;
using System.Data;
using System.Data.Common;
namespace Kingdee.ERP.BI.Common.CommandBuilder
{

	public class OleDbCommandBuilder : ICommandBuilder, IDisposable
	{
		private System.Data.OleDb.OleDbCommandBuilder m_commandBuilder;
		
		public OleDbCommandBuilder(DbDataAdapter adapter)
		{
			OleDbDataAdapter oleDbAdapter = adapter as OleDbDataAdapter;
			// A null adapter also fails this cast and throws the same ArgumentException.
			if (oleDbAdapter == null) throw new ArgumentException();
			m_commandBuilder = new System.Data.OleDb.OleDbCommandBuilder(oleDbAdapter);
		}

		public OleDbCommandBuilder()
		{
			m_commandBuilder = new System.Data.OleDb.OleDbCommandBuilder();
		}

		public DbDataAdapter DataAdapter
		{
			get { return m_commandBuilder.DataAdapter;}
			set 
			{ 				
				OleDbDataAdapter oleDbAdapter= value as OleDbDataAdapter;
				if (oleDbAdapter == null) throw new ArgumentException();
				m_commandBuilder.DataAdapter = oleDbAdapter;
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

		#region ICommandBuilder Members

		public void DeriveParameters(IDbCommand command)
		{
			OleDbCommand oleDbCommand = CheckType(command);
			// The provider's static DeriveParameters fills the command's Parameters from the
			// stored procedure it names, so the command needs a usable connection.
			System.Data.OleDb.OleDbCommandBuilder.DeriveParameters(oleDbCommand);
		}

		public IDbCommand GetInsertCommand()
		{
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
			// Drops the cached schema so the next Get...Command call regenerates its SQL after the
			// adapter's select command has changed.
			m_commandBuilder.RefreshSchema();
		}
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			m_commandBuilder.Dispose();
		}

		#endregion

		private OleDbCommand CheckType(IDbCommand command)
		{
			OleDbCommand oleDbCommand = command as OleDbCommand;
			if (oleDbCommand == null) throw new ArgumentException();
			return oleDbCommand;
		}

	}
}
