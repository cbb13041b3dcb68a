/*
 * Delegate shapes for job work run in a transaction: none, DataTable, or parameters.
 */
using System.Data;

namespace Kingdee.ERP.BI.Common.Schedule
{
    public delegate void RunInTransaction();

    public delegate void RunInTransactionWithDataTable(DataTable table);

    public delegate void RunInTransactionWithParams(params object[] list);
}
