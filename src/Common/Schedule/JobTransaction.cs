/*
 * Runs a caller-supplied delegate inside a COM+ transaction, passing along an optional DataTable
 * or parameter array; with AutoComplete, a normal return votes to commit and an exception aborts
 * the work.
 */
using System.Data;
using System.EnterpriseServices;

namespace Kingdee.ERP.BI.Common.Schedule
{
    [Transaction(TransactionOption.Required)]
    public class JobTransaction : ServicedComponent
    {
        public JobTransaction()
        {

        }
        [AutoComplete]
        public void RunInTransaction(RunInTransaction run)
        {
            run();
        }

        [AutoComplete]
        public void RunInTransaction(RunInTransactionWithDataTable run, DataTable table)
        {
            run(table);
        }

        [AutoComplete]
        public void RunInTransaction(RunInTransactionWithParams run, params object[] list)
        {
            run(list);
        }
    }

}
