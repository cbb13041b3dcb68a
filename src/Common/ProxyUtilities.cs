/*
 * Enumerates interval units from Second to Year, including WorkDay, and the supported database
 * server kinds.
 */
using System.Runtime.Remoting;

namespace Kingdee.ERP.BI.Common
{
    public enum TimeUnit
    {
        Second,
        Minute,
        Hour,
        Day,
        Week,
        WorkDay,
        Month,
        Year
    }

    public enum DbServerType
    {
        SqlServer,
        Oracle
    }
}
