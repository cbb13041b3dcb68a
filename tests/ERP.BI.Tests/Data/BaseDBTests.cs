/*
 * Tests the BaseDB table helper through a subclass bound to a staff table with an auto-increment
 * key, rebuilt before each test. An insert fills a row of EmptyTable with a placeholder key and
 * calls Save, after which CurrentKeyValue holds the new key. The same Save also writes edits to
 * rows read back by GetEntityData. Further tests cover EmptyTable's column schema, Delete, and the
 * field checks done by Exist and IsDuplicate.
 */
using System;
using System.Data;
using Kingdee.ERP.BI.Common.Exceptions;
using Kingdee.ERP.BI.Data;
using Xunit;

namespace ERP.BI.Tests.Data
{
    public class BaseDBTests
    {
        /// <summary>
        /// A caller's data class, naming its table and key.
        /// </summary>
        private class StaffDB : BaseDB
        {
            /// <summary>
            /// These overrides name the table and key column created in the constructor, and
            /// EmptyTable comes back with T_Staff as its TableName.
            /// </summary>
            public override string TableName { get { return "T_Staff"; } }
            public override string PrimaryKeyName { get { return "StaffId"; } }
        }

        private readonly StaffDB db = new StaffDB();

        public BaseDBTests()
        {
            TestDatabase.Use(
                "DROP TABLE IF EXISTS T_Staff",
                "CREATE TABLE T_Staff (StaffId INT NOT NULL AUTO_INCREMENT PRIMARY KEY, Name NVARCHAR(50) NOT NULL, Remark NVARCHAR(200) NULL)");
        }

        private int Insert(string name, string remark)
        {
            DataTable table = db.EmptyTable;
            // The key column allows no null, so 0 stands in until the database assigns the real
            // key. A null remark is passed as DBNull.
            table.Rows.Add(0, name, (object)remark ?? DBNull.Value);
            db.Save(table);
            // Read right after Save, this is the key the database just assigned.
            return db.CurrentKeyValue;
        }

        [Fact]
        public void EmptyTableDescribesTheColumns()
        {
            DataTable table = db.EmptyTable;

            Assert.Equal("T_Staff", table.TableName);
            Assert.Equal(0, table.Rows.Count);
            Assert.Equal(typeof(int), table.Columns["StaffId"].DataType);
            Assert.False(table.Columns["StaffId"].AllowDBNull);
            Assert.Equal(typeof(string), table.Columns["Name"].DataType);
            Assert.False(table.Columns["Name"].AllowDBNull);
            Assert.True(table.Columns["Remark"].AllowDBNull);
        }

        [Fact]
        public void SaveInsertsWithTheNewKeyThenUpdatesAndDeleteRemoves()
        {
            int first = Insert("Ann", null);
            int second = Insert("Bob", "night shift");
            // Keys come from the auto-increment column, so the second insert gets the larger one.
            Assert.True(second > first);
            // SQL Server reads the backslash as itself, so the quote stays inside the key.
            db.Delete("\\' OR 1=1 -- ");

            DataTable table = db.GetEntityData(first.ToString());
            table.Rows[0]["Remark"] = "day shift";
            db.Save(table);

            Assert.Equal("day shift", db.GetEntityData(first.ToString()).Rows[0]["Remark"]);
            // Two rows remain, so the Delete with a key matching no row removed nothing.
            Assert.Equal(2, db.GetEntityDatas().Rows.Count);

            db.Delete(first.ToString());
            Assert.Equal(0, db.GetEntityData(first.ToString()).Rows.Count);
            Assert.Equal(1, db.GetEntityDatas().Rows.Count);
        }

        [Fact]
        public void ExistAndIsDuplicateCompareFieldValues()
        {
            int ann = Insert("Ann", "day shift");
            int bob = Insert("Bob", null);

            // The field name matches the Name column despite the surrounding spaces and the
            // lowercase.
            Assert.True(db.Exist(" name ", "Ann"));
            Assert.False(db.Exist("Name", "Cid"));
            Assert.True(db.Exist(new[] { "Name", "Remark" }, new[] { "Ann", "day shift" }));
            // Bob's Remark is null, so asking for a null value finds no row.
            Assert.False(db.Exist(new[] { "Name", "Remark" }, new[] { "Bob", null }));

            // IsDuplicate leaves out the row whose key is passed: Ann checked against her own key
            // is no duplicate, but checked against Bob's key she is.
            Assert.False(db.IsDuplicate(null, "Name", "Ann", ann.ToString()));
            Assert.True(db.IsDuplicate(null, "Name", "Ann", bob.ToString()));

            // An unknown field name raises BaseDBException instead of returning false.
            Assert.Throws<BaseDBException>(() => db.Exist("NoSuchField", "x"));
        }
    }
}
