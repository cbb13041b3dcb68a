/*
 * Adapts a SQL statement to a database server type: for SQL Server the text is returned as given,
 * while Oracle and every other DbServerType value raise an Exception instead of a result.
 */
using System;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.Data
{
    public class SqlUtils
    {
        public static string Convert(string strSql, DbServerType serverType)
        {
            switch (serverType)
            {
                case DbServerType.SqlServer:
                    {
                        
                        return strSql;
                    }
                case DbServerType.Oracle:
                    {
                        throw new Exception("TODO");
                    }
                default:
                    {
                        throw new Exception("TODO");
                    }
            }
        }
    }
}
