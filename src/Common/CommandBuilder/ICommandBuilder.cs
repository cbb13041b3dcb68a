/*
 * Contract for a disposable builder that exposes a data adapter and an identifier quote prefix and
 * suffix, derives command parameters, refreshes schema and yields insert, update and delete
 * commands.
 */
using System;
using System.CodeDom;
using System.Data;
using System.Data.Common;
using System.Web.Security;
using System.Data.OleDb;

namespace Kingdee.ERP.BI.Common.CommandBuilder
{
	/// <summary>
	/// ICommandBuilder
	/// </summary>
	public interface ICommandBuilder : IDisposable
	{
		#region 公用
		System.Data.Common.DbDataAdapter DataAdapter{get;set;}
		string QuotePrefix{get;set;}
		string QuoteSuffix{get;set;}
		void DeriveParameters(IDbCommand command);
		IDbCommand GetInsertCommand();
		IDbCommand GetUpdateCommand();
		IDbCommand GetDeleteCommand();
		void RefreshSchema();
		#endregion
	}
}
