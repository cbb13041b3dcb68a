/*
 * Tests the DbUpdate and DbInfo components against a counts table rebuilt before each test.
 * Activated creates a component and calls its non-public Activate by reflection, and Invoke calls
 * Deactivate the same way after use, so each test's calls sit between the two. DbUpdate is checked
 * running plain text, a batch made by MakeCommand and parameterised text. DbInfo is checked
 * returning scalars, DataTables and DataSets.
 */
using System;
using System.Data;
using System.EnterpriseServices;
using System.Reflection;
using Kingdee.ERP.BI.Data;
using Xunit;

namespace ERP.BI.Tests.Data
{
    /// <summary>
    /// DbInfo and DbUpdate get their connection in Activate, which COM+ calls and Mono never does:
    /// the tests do COM+'s part.
    /// </summary>
    public class ServicedComponentTests
    {
        public ServicedComponentTests()
        {
            TestDatabase.Use(
                "DROP TABLE IF EXISTS T_Counts",
                "CREATE TABLE T_Counts (Id INT NOT NULL, Amount INT NULL)");
        }

        private static T Activated<T>() where T : ServicedComponent, new()
        {
            // The new() constraint lets the helper construct any component type before activating
            // it.
            T component = new T();
            Invoke(component, "Activate");
            return component;
        }

        private static void Invoke(ServicedComponent component, string method)
        {
            // Activate and Deactivate are not public, hence the NonPublic instance lookup. A wrong
            // name would make GetMethod return null, and the Invoke call would then throw.
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(component, null);
        }

        [Fact]
        public void DbUpdateRunsTextCommandsAndTextWithParameters()
        {
            DbUpdate update = Activated<DbUpdate>();
            update.RunCommand("INSERT INTO T_Counts VALUES (1, 10)");
            update.RunCommand(DbUtils.MakeCommand(new[] { "INSERT INTO T_Counts VALUES (2, 20)", "INSERT INTO T_Counts VALUES (3, 30)" }));
            update.RunCommand("UPDATE T_Counts SET Amount = ? WHERE Id = ?", DbUtils.MakeInt32InParam("Amount", 11), DbUtils.MakeInt32InParam("Id", 1));
            // Deactivate is called before the sum is read through a separate DbUtils call.
            Invoke(update, "Deactivate");

            // After the update the amounts are 11 + 20 + 30 = 61. Convert.ToDecimal accepts
            // whatever numeric type SUM comes back as.
            Assert.Equal(61m, Convert.ToDecimal(DbUtils.RunScalarCommand("SELECT SUM(Amount) FROM T_Counts")));
        }

        [Fact]
        public void DbInfoRunsScalarsAndSelects()
        {
            TestDatabase.Use("INSERT INTO T_Counts VALUES (1, 10), (2, 20)");
            DbInfo info = Activated<DbInfo>();

            // The count compares equal to the int 2, and the parameter picks the row whose Amount
            // is 20.
            Assert.Equal(2, info.RunScalarCommand("SELECT COUNT(*) FROM T_Counts"));
            Assert.Equal(20, info.RunScalarCommand("SELECT Amount FROM T_Counts WHERE Id = ?", DbUtils.MakeInt32InParam("Id", 2)));

            DataTable table;
            info.RunSelectCommand("SELECT Id FROM T_Counts ORDER BY Id", out table);
            Assert.Equal(2, table.Rows.Count);
            // Only id 2 has an Amount above 15.
            info.RunSelectCommand("SELECT Id FROM T_Counts WHERE Amount > ?", out table, DbUtils.MakeInt32InParam("Amount", 15));
            Assert.Equal(2, table.Rows[0]["Id"]);

            DataSet set;
            // The DataSet overloads put the result in the set's first table.
            info.RunSelectCommand("SELECT Id FROM T_Counts", out set);
            Assert.Equal(2, set.Tables[0].Rows.Count);
            info.RunSelectCommand("SELECT Id FROM T_Counts WHERE Id = ?", out set, DbUtils.MakeInt32InParam("Id", 1));
            Assert.Equal(1, set.Tables[0].Rows[0]["Id"]);
            Invoke(info, "Deactivate");
        }
    }
}
