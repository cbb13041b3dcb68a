/*
 * Delegate signatures accepted by the RunInTransaction overloads: no arguments, a connection,
 * connection info, a parameter array, or a connection with a parameter array.
 */
using System.Data;

namespace Kingdee.ERP.BI.Common
{
    public delegate void RunInTransactionDelegate();

    public delegate void RunInTransactionWithConnAndParamsDelegate(IDbConnection connection, params object[] list);

    public delegate void RunInTransactionWithConnDelegate(IDbConnection connection);

    public delegate void RunInTransactionWithConnInfoDelegate(BIConnectionInfo connectionInfo);

    public delegate void RunInTransactionWithParamsDelegate(params object[] list);
}
