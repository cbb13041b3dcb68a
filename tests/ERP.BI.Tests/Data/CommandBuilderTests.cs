/*
 * Tests the OLE DB command builder and the DbUtils adapter helpers against a two-row items table
 * rebuilt before each test. An adapter made from a plain select lets the builder generate insert,
 * update and delete text with positional ? markers. The same adapter and builder pair saves an
 * edited DataTable through adapter.Update. It also checks that parameters are read from a stored
 * procedure, and that the OLE DB and SQL builders refuse each other's adapters and commands with
 * ArgumentException.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Kingdee.ERP.BI.Common.CommandBuilder;
using Kingdee.ERP.BI.Data;
using Xunit;
using SqlCommandBuilder = Kingdee.ERP.BI.Common.CommandBuilder.SqlCommandBuilder;

namespace ERP.BI.Tests.Data
{
    public class CommandBuilderTests
    {
        public CommandBuilderTests()
        {
            TestDatabase.Use(
                "DROP TABLE IF EXISTS T_Items",
                "CREATE TABLE T_Items (Id INT NOT NULL PRIMARY KEY, Name NVARCHAR(20) NULL)",
                "INSERT INTO T_Items VALUES (1, 'one'), (2, 'two')");
        }

        private static DbDataAdapter Adapter()
        {
            // The builders derive their commands from this select, which includes the key column
            // Id. The connection is attached before the adapter is made.
            IDbCommand select = DbUtils.MakeCommand("SELECT Id, Name FROM T_Items");
            select.Connection = DbUtils.GetConnection();
            return DbUtils.GetDataAdapter(select);
        }

        [Fact]
        public void GeneratesInsertUpdateAndDeleteForTheSelect()
        {
            using (ICommandBuilder builder = new OleDbCommandBuilder(Adapter()))
            {
                // The WHERE clause matches the key, then for the nullable Name either null against
                // null (the flag marker set to 1) or equal values. That makes three markers after
                // the SET list.
                const string where = @"WHERE \(\(Id = \?\) AND \(\(\? = 1 AND Name IS NULL\) OR \(Name = \?\)\)\)$";
                // The optional erpbi. prefix allows the table name to come back qualified.
                Assert.Matches(@"^INSERT INTO (erpbi\.)?T_Items \(Id, Name\) VALUES \(\?, \?\)$", builder.GetInsertCommand().CommandText);
                Assert.Matches(@"^UPDATE (erpbi\.)?T_Items SET Id = \?, Name = \? " + where, builder.GetUpdateCommand().CommandText);
                Assert.Matches(@"^DELETE FROM (erpbi\.)?T_Items " + where, builder.GetDeleteCommand().CommandText);
            }
        }

        [Fact]
        public void AdapterAndBuilderSaveAChangedTable()
        {
            DbDataAdapter adapter = Adapter();
            DataTable table = new DataTable();
            adapter.Fill(table);
            // The builder stays undisposed until Update has run, since Update needs the insert,
            // update and delete commands it supplies.
            using (DbUtils.GetCommandBuilder(adapter))
            {
                table.Rows[0]["Name"] = "uno";
                table.Rows[1].Delete();
                table.Rows.Add(3, "three");
                // One Update sends the edit, the delete and the insert: row 1 becomes uno, row 2
                // goes and id 3 arrives, so reading by Id gives uno then three.
                adapter.Update(table);
            }

            DataTable saved;
            DbUtils.RunSelectCommand("SELECT Name FROM T_Items ORDER BY Id", out saved);
            Assert.Equal(new object[] { "uno", "three" }, new[] { saved.Rows[0][0], saved.Rows[1][0] });
        }

        [Fact]
        public void DeriveParametersReadsTheProcedure()
        {
            TestDatabase.Use("DROP PROCEDURE IF EXISTS RenameItem",
                "CREATE PROCEDURE RenameItem(IN ItemId INT, IN NewName NVARCHAR(20)) UPDATE T_Items SET Name = NewName WHERE Id = ItemId");
            IDbCommand command = DbUtils.MakeCommand("RenameItem");
            command.CommandType = CommandType.StoredProcedure;
            command.Connection = DbUtils.GetConnection();

            // Parameters are filled from the procedure's declared IN parameters in declaration
            // order, so NewName is second.
            new OleDbCommandBuilder().DeriveParameters(command);

            Assert.Equal(2, command.Parameters.Count);
            // Any leading @ is trimmed, so the check holds whether or not the provider reports the
            // name with one.
            Assert.Equal("NewName", ((IDbDataParameter)command.Parameters[1]).ParameterName.TrimStart('@'));
        }

        [Fact]
        public void BuildersRefuseAnotherProvidersAdapterAndCommand()
        {
            // Each OLE DB path rejects SqlClient objects with ArgumentException rather than an
            // invalid cast.
            Assert.Throws<ArgumentException>(() => DbUtils.GetCommandBuilder(new SqlDataAdapter()));
            Assert.Throws<ArgumentException>(() => DbUtils.GetDataAdapter(new SqlCommand()));
            Assert.Throws<ArgumentException>(() => new OleDbCommandBuilder().DeriveParameters(new SqlCommand()));

            // The SQL builder in turn refuses the OLE DB adapter, both in its constructor and
            // through the DataAdapter setter, and refuses an OLE DB command in DeriveParameters.
            Assert.Throws<ArgumentException>(() => new SqlCommandBuilder(Adapter()));
            SqlCommandBuilder sql = new SqlCommandBuilder(new SqlDataAdapter());
            Assert.Throws<ArgumentException>(() => sql.DataAdapter = Adapter());
            Assert.Throws<ArgumentException>(() => sql.DeriveParameters(DbUtils.MakeCommand("x")));
        }
    }
}
