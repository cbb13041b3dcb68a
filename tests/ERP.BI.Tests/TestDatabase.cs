using System;
using Kingdee.ERP.BI.Data;
using Xunit;

// The library keeps its connection string in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ERP.BI.Tests
{
    /// <summary>
    /// The database that stubs/sqlserver.sh makes, named in OLE DB form as callers write it.
    /// ERPBI_CONNECTION overrides it.
    /// </summary>
    internal static class TestDatabase
    {
        public static readonly string ConnectionString =
            Environment.GetEnvironmentVariable("ERPBI_CONNECTION")
            ?? "Provider=SQLOLEDB;Data Source=localhost;Initial Catalog=erpbi;User ID=erpbi;Password=erpbi";

        /// <summary>
        /// Points the library at the test database and runs the given statements on it.
        /// </summary>
        public static void Use(params string[] statements)
        {
            DbUtils.ConnectionString = ConnectionString;
            foreach (string statement in statements)
                DbUtils.RunCommand(statement);
        }
    }
}
