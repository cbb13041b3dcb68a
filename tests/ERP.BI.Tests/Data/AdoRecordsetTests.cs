/*
 * Tests the conversion of ADO recordsets into DataTables on a five-row ledger table. Whole
 * conversion keeps the rows and the column types. Paged conversion takes a zero-based page index
 * and a page size, and a page past the end yields no rows. It also checks that an empty recordset
 * still yields its columns, and that a null in the first row doesn't stop later strings from
 * coming through. ADOUtils is checked opening a connection with the given string and running a
 * query without being handed a connection.
 */
using System;
using System.Data;
using System.Linq;
using Kingdee.ERP.BI.Data;
using Xunit;

namespace ERP.BI.Tests.Data
{
    public class AdoRecordsetTests
    {
        public AdoRecordsetTests()
        {
            // xUnit makes a new instance per test, so the table is dropped and refilled before
            // each one, and the null written in a later test doesn't leak into the others.
            TestDatabase.Use(
                "DROP TABLE IF EXISTS T_Ledger",
                "CREATE TABLE T_Ledger (Id INT NOT NULL, Item NVARCHAR(20) NULL)",
                "INSERT INTO T_Ledger VALUES (1, 'a'), (2, 'b'), (3, 'c'), (4, 'd'), (5, 'e')");
        }

        [Fact]
        public void RecordSetConvertsWholeAndByPage()
        {
            DataTable whole = DbUtils.ConvertToDataTable(DbUtils.GetRecordSet(TestDatabase.ConnectionString, "SELECT Id, Item FROM T_Ledger ORDER BY Id"));
            Assert.Equal(5, whole.Rows.Count);
            Assert.Equal(typeof(int), whole.Columns["Id"].DataType);
            Assert.Equal("e", whole.Rows[4]["Item"]);

            // Page 1 of size 2 skips 1 × 2 = 2 rows and takes ids 3 and 4. Page 2 leaves only id
            // 5, and page 3 starts past the last row.
            DataTable page = DbUtils.ConvertToDataTable(DbUtils.GetRecordSet(TestDatabase.ConnectionString, "SELECT Id, Item FROM T_Ledger ORDER BY Id"), 1, 2);
            Assert.Equal(new object[] { 3, 4 }, new[] { page.Rows[0]["Id"], page.Rows[1]["Id"] });
            DataTable last = DbUtils.ConvertToDataTable(DbUtils.GetRecordSet(TestDatabase.ConnectionString, "SELECT Id FROM T_Ledger ORDER BY Id"), 2, 2);
            Assert.Equal(5, Assert.Single(last.Rows.Cast<DataRow>())["Id"]);
            Assert.Empty(DbUtils.ConvertToDataTable(DbUtils.GetRecordSet(TestDatabase.ConnectionString, "SELECT Id FROM T_Ledger ORDER BY Id"), 3, 2).Rows);
        }

        [Fact]
        public void AnEmptyRecordSetGivesAnEmptyTableAndAFirstRowNullTakesLaterValues()
        {
            const string none = "SELECT Id FROM T_Ledger WHERE Id < 0";
            // With no rows, the column names still come from the recordset's fields.
            DataTable empty = DbUtils.ConvertToDataTable(DbUtils.GetRecordSet(TestDatabase.ConnectionString, none));
            Assert.Equal("Id", empty.Columns[0].ColumnName);
            Assert.Empty(empty.Rows);
            Assert.Empty(DbUtils.ConvertToDataTable(DbUtils.GetRecordSet(TestDatabase.ConnectionString, none), 1, 2).Rows);

            DbUtils.RunCommand("UPDATE T_Ledger SET Item = NULL WHERE Id = 1");
            // After the update row 1 holds null, so the first value read is DBNull, and the next
            // row must still arrive as the string b.
            DataTable table = DbUtils.ConvertToDataTable(DbUtils.GetRecordSet(TestDatabase.ConnectionString, "SELECT Item FROM T_Ledger ORDER BY Id"));
            Assert.Equal(new object[] { DBNull.Value, "b" }, new[] { table.Rows[0]["Item"], table.Rows[1]["Item"] });
        }

        [Fact]
        public void AdoUtilsConnectsAndExecutesOnTheCurrentConnection()
        {
            ADODB.Connection connection = ADOUtils.CreateConnection(TestDatabase.ConnectionString);
            Assert.Equal(TestDatabase.ConnectionString, connection.ConnectionString);
            object affected;
            // The returned connection is opened here with the same string and with empty user and
            // password before Execute runs on it.
            connection.Open(TestDatabase.ConnectionString, "", "", 0);
            Assert.Equal("e", connection.Execute("SELECT Item FROM T_Ledger WHERE Id = 5", out affected, 0).Fields[0].Value);
            connection.Close();

            // Excute takes only SQL text, yet it reads the test table: the row for id 2 gives b.
            ADODB.Recordset recordset = ADOUtils.Excute("SELECT Item FROM T_Ledger WHERE Id = 2");
            Assert.Equal("Item", recordset.Fields[0].Name);
            Assert.Equal("b", recordset.Fields[0].Value);
        }
    }
}
