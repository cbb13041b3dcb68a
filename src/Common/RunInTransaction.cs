/*
 * A COM+ serviced component marked TransactionOption.Required, so each Run call executes inside a
 * distributed transaction, joining the caller's transaction if one exists. Each overload only
 * invokes the supplied delegate with the given arguments. AutoComplete votes to commit when the
 * method returns normally and aborts the transaction if the delegate throws.
 */
using System.EnterpriseServices;
using System.Data;

namespace Kingdee.ERP.BI.Common
{
    /// <summary>
    /// 事务嵌套
    /// </summary>
    [Transaction(TransactionOption.Required)]
    public class RunInTransaction : ServicedComponent
    {
        public RunInTransaction()
        {
        }

        [AutoComplete]
        public void Run(RunInTransactionWithConnInfoDelegate run, BIConnectionInfo connectionInfo)
        {
            run(connectionInfo);
        }

        [AutoComplete]
        public void Run(RunInTransactionDelegate run)
        {
            run();
        }

        [AutoComplete]
        public void Run(RunInTransactionWithParamsDelegate run, params object[] list)
        {
            run(list);
        }

        [AutoComplete]
        public void Run(RunInTransactionWithConnDelegate run, IDbConnection connection)
        {
            run(connection);
        }

        [AutoComplete]
        public void Run(RunInTransactionWithConnAndParamsDelegate run, IDbConnection connection, params object[] list)
        {
            run(connection, list);
        }
    }
}
