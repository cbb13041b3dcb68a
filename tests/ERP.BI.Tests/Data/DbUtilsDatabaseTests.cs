/*
 * Runs the DbUtils text-command, scalar, select and stored-procedure helpers against a notes table
 * rebuilt before each test. Text commands bind parameters by position through ? markers. Stored
 * procedures are called with parameters in a different order from their declaration, so they are
 * matched by name. Each helper has overloads that either use the default connection or take a
 * connection string first. Failures arrive as a plain Exception whose message carries the SQL text
 * or procedure name. An empty Guid, DateTime.MinValue and a null string are all stored as NULL.
 */
using System;
using System.Data;
using System.Linq;
using Kingdee.ERP.BI.Data;
using Xunit;

namespace ERP.BI.Tests.Data
{
    public class DbUtilsDatabaseTests
    {
        public DbUtilsDatabaseTests()
        {
            TestDatabase.Use(
                "DROP TABLE IF EXISTS T_Notes",
                "CREATE TABLE T_Notes (Id INT NOT NULL, Note NVARCHAR(50) NULL, Tag CHAR(36) NULL, Made DATETIME NULL)");
        }

        [Fact]
        public void CommandScalarAndSelectsRunWithPositionalParameters()
        {
            // The ? markers are filled in the order the parameters are passed. The first note is
            // non-ASCII text bound as NVarChar.
            DbUtils.RunCommand("INSERT INTO T_Notes (Id, Note) VALUES (?, ?)", DbUtils.MakeInt32InParam("Id", 1), DbUtils.MakeNVarCharInParam("Note", "一", 50));
            DbUtils.RunCommand(TestDatabase.ConnectionString, "INSERT INTO T_Notes (Id, Note) VALUES (?, ?)", DbUtils.MakeInt32InParam("Id", 2), DbUtils.MakeNVarCharInParam("Note", "two", 50));

            // Assert.Equal compares boxed values, so the count must come back as an Int32, not as
            // a 64-bit number.
            Assert.Equal(2, DbUtils.RunScalarCommand("SELECT COUNT(*) FROM T_Notes"));
            Assert.Equal("two", DbUtils.RunScalarCommand("SELECT Note FROM T_Notes WHERE Id = ?", DbUtils.MakeInt32InParam("Id", 2)));

            DataTable table;
            DbUtils.RunSelectCommand("SELECT Id, Note FROM T_Notes WHERE Id > ? ORDER BY Id", out table, DbUtils.MakeInt32InParam("Id", 0));
            Assert.Equal(2, table.Rows.Count);
            // The non-ASCII note from the first insert reads back unchanged.
            Assert.Equal("一", table.Rows[0]["Note"]);

            IDataReader reader;
            // This overload hands back an open reader. Closing it is left to the caller, here
            // through the using block.
            DbUtils.RunSelectCommand("SELECT Id, Note FROM T_Notes ORDER BY Id DESC", out reader);
            using (reader)
            {
                Assert.True(reader.Read());
                Assert.Equal(2, reader.GetInt32(0));
                Assert.Equal("two", reader.GetString(1));
            }

            // Closing a reader gives its connection back: a pool of one serves each select in turn.
            string poolOfOne = TestDatabase.ConnectionString + ";Max Pool Size=1;Connect Timeout=3";
            // The three-second connect timeout makes a connection still held by an unclosed reader
            // show up quickly as a failure on the next select, rather than as a long wait.
            DbUtils.RunSelectCommand(poolOfOne, "SELECT Id FROM T_Notes", out reader);
            reader.Close();
            DbUtils.RunSelectCommand(poolOfOne, "SELECT Id FROM T_Notes WHERE Id = ?", out reader, DbUtils.MakeInt32InParam("Id", 1));
            reader.Close();
            DbUtils.RunSelectCommand(poolOfOne, "SELECT Id FROM T_Notes", out reader);
            reader.Close();
        }

        [Fact]
        public void SelectIntoDataTableWrapsAFailureWithTheSqlText()
        {
            DataTable table;
            // The message is exactly the SQL text, and the provider's own error is kept as the
            // inner exception.
            Exception error = Assert.Throws<Exception>(() => DbUtils.RunSelectCommand("SELECT NoSuchColumn FROM T_Notes", out table));
            Assert.Equal("SELECT NoSuchColumn FROM T_Notes", error.Message);
            Assert.NotNull(error.InnerException);
        }

        [Fact]
        public void InParametersStoreValuesAndTheirNullMarkersAsNull()
        {
            Guid tag = Guid.NewGuid();
            DateTime made = new DateTime(2026, 3, 4, 5, 6, 7);
            const string insert = "INSERT INTO T_Notes (Id, Note, Tag, Made) VALUES (?, ?, ?, ?)";
            DbUtils.RunCommand(insert, DbUtils.MakeInt32InParam("Id", 1), DbUtils.MakeVarCharInParam("Note", "kept", 50),
                DbUtils.MakeGuidInParam("Tag", tag), DbUtils.MakeDateTimeInParam("Made", made));
            // A null string, Guid.Empty and DateTime.MinValue each count as no value and are sent
            // as NULL, as the second row's asserts show.
            DbUtils.RunCommand(insert, DbUtils.MakeInt32InParam("Id", 2), DbUtils.MakeNVarCharInParam("Note", null, 50),
                DbUtils.MakeGuidInParam("Tag", Guid.Empty), DbUtils.MakeDateTimeInParam("Made", DateTime.MinValue));

            DataTable table;
            DbUtils.RunSelectCommand("SELECT Note, Tag, Made FROM T_Notes ORDER BY Id", out table);
            DataRow kept = table.Rows[0], empty = table.Rows[1];
            Assert.Equal("kept", DbUtils.GetStringValue(kept["Note"]));
            Assert.Equal(tag, DbUtils.GetGuidValue(kept["Tag"]));
            // The time has no fractional seconds, so the comparison doesn't depend on the column
            // keeping them.
            Assert.Equal(made, DbUtils.GetDateTimeValue(kept["Made"]));
            Assert.Equal(DBNull.Value, empty["Note"]);
            Assert.Equal(DBNull.Value, empty["Tag"]);
            Assert.Equal(DBNull.Value, empty["Made"]);
        }

        [Fact]
        public void StoredProceduresTakeParametersByNameAndReturnATable()
        {
            TestDatabase.Use(
                "DROP PROCEDURE IF EXISTS AddNote",
                "CREATE PROCEDURE AddNote(IN NoteId INT, IN NoteText NVARCHAR(50)) INSERT INTO T_Notes (Id, Note) VALUES (NoteId, NoteText)",
                "DROP PROCEDURE IF EXISTS NotesFrom",
                "CREATE PROCEDURE NotesFrom(IN FirstId INT) SELECT Id, Note FROM T_Notes WHERE Id >= FirstId ORDER BY Id",
                "DROP PROCEDURE IF EXISTS AllNotes",
                "CREATE PROCEDURE AllNotes() SELECT Id, Note FROM T_Notes ORDER BY Id");

            // NoteText is passed before NoteId, the reverse of the declared order, so the call
            // relies on matching by name.
            DbUtils.RunStoredProcedure("AddNote", DbUtils.MakeNVarCharInParam("NoteText", "first", 50), DbUtils.MakeInt32InParam("NoteId", 1));
            DbUtils.RunStoredProcedure(TestDatabase.ConnectionString, "AddNote", DbUtils.MakeInt32InParam("NoteId", 2), DbUtils.MakeNVarCharInParam("NoteText", "second", 50));

            DataTable table;
            // The out overload fills a table from the procedure's result set. FirstId 2 leaves
            // only the second note.
            DbUtils.RunStoredProcedure("NotesFrom", out table, DbUtils.MakeInt32InParam("FirstId", 2));
            Assert.Equal("second", Assert.Single(table.Rows.Cast<DataRow>())["Note"]);
            DbUtils.RunStoredProcedure("AllNotes", out table);
            Assert.Equal(2, table.Rows.Count);

            // The wrapped error's message begins with the procedure name and a colon.
            Exception error = Assert.Throws<Exception>(() => DbUtils.RunStoredProcedure("NoSuchProcedure"));
            Assert.StartsWith("NoSuchProcedure:", error.Message);
        }
    }
}
