/*
 * Drives EntryCollection through a small subclass, People, that keeps Person entries as rows of
 * its own DataTable, and tests it through IList. The tests cover adding, inserting, finding and
 * removing entries, an enumerator that fails after a change, the read-only message, CopyTo and
 * Clear, and building from a table or a reader.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.BI.Common;
using Xunit;

namespace ERP.BI.Tests.Common
{
    public class EntryCollectionTests
    {
        /// <summary>
        /// Minimal IEntry: CopyTo writes ID and Name into the columns that People.InitDataTable
        /// defines.
        /// </summary>
        private class Person : IEntry
        {
            public Person(Guid id, string name)
            {
                ID = id;
                Name = name;
            }

            public Guid ID { get; private set; }
            public string Name { get; private set; }

            public void CopyTo(DataRow dataRow)
            {
                dataRow["ID"] = ID;
                dataRow["Name"] = Name;
            }
        }

        /// <summary>
        /// A caller's collection of Person entries.
        /// </summary>
        private class People : EntryCollection
        {
            public People() { }
            public People(DataTable data) : base(data) { }
            public People(IDataReader reader) : base(reader) { }

            /// <summary>
            /// The base class keeps its entries in m_data, so this column layout must match both
            /// Person.CopyTo and GetItem.
            /// </summary>
            protected override void InitDataTable()
            {
                m_data = new DataTable();
                m_data.Columns.Add("ID", typeof(Guid));
                m_data.Columns.Add("Name", typeof(string));
            }

            /// <summary>
            /// A new Person is built from the row on each read, so an item read back is never the
            /// instance that was added.
            /// </summary>
            protected override object GetItem(int index)
            {
                DataRow row = m_data.Rows[index];
                return new Person((Guid)row["ID"], (string)row["Name"]);
            }

            protected override void SetItem(int index, object value)
            {
                ((IEntry)value).CopyTo(m_data.Rows[index]);
            }

            /// <summary>
            /// Setting _readOnlyErrorMsg is enough to make IsReadOnly true, and the changes tried
            /// afterwards throw with this message.
            /// </summary>
            public void MakeReadOnly(string message)
            {
                _readOnlyErrorMsg = message;
            }
        }

        /// <summary>
        /// Joins the names in enumeration order, so a, b, c stored as c, a, b give "cab".
        /// </summary>
        private static string Names(IEnumerable people)
        {
            string names = "";
            foreach (Person person in people)
                names += person.Name;
            return names;
        }

        private readonly Person ann = new Person(Guid.NewGuid(), "a");
        private readonly Person bob = new Person(Guid.NewGuid(), "b");
        private readonly Person cid = new Person(Guid.NewGuid(), "c");

        [Fact]
        public void AddInsertFindAndRemoveEntries()
        {
            People people = new People();
            IList list = people;
            Assert.Equal(0, list.Add(ann));
            Assert.Equal(1, list.Add(bob));
            // Inserting at 0 moves ann to index 1 and bob to index 2, hence "cab" and IndexOf(ann)
            // == 1.
            list.Insert(0, cid);

            Assert.Equal("cab", Names(people));
            Assert.Equal(1, list.IndexOf(ann));
            Assert.True(list.Contains(bob));
            Assert.Equal("b", ((Person)list[2]).Name);

            list.Remove(ann);
            // Removing an entry that is not present leaves the collection unchanged and does not
            // throw.
            list.Remove(new Person(Guid.NewGuid(), "absent"));
            Assert.False(list.Contains(ann));
            Assert.Equal(-1, list.IndexOf(ann));
            Assert.Equal("cb", Names(people));

            Assert.Throws<ArgumentNullException>(() => list.Add(null));
            // The null cases throw different exception types: Add throws ArgumentNullException and
            // Contains throws ArgumentException.
            Assert.Throws<ArgumentException>(() => list.Contains(null));
        }

        [Fact]
        public void EnumeratorFailsOnceTheCollectionChanges()
        {
            People people = new People();
            IList list = people;
            list.Add(ann);
            list.Add(bob);
            IEnumerator enumerator = people.GetEnumerator();
            // Current throws until the first MoveNext.
            Assert.Throws<InvalidOperationException>(() => enumerator.Current);
            Assert.True(enumerator.MoveNext());

            // RemoveAt followed by Add leaves the count at 2, yet the enumerator still fails, so
            // it notices the changes and not only a different count.
            people.RemoveAt(1);
            list.Add(cid);

            Assert.Throws<InvalidOperationException>(() => enumerator.MoveNext());
        }

        [Fact]
        public void ReadOnlyCollectionRefusesChanges()
        {
            People people = new People();
            IList list = people;
            list.Add(ann);
            people.MakeReadOnly("locked");

            Assert.True(people.IsReadOnly);
            Assert.Equal("locked", Assert.Throws<Exception>(() => list.Add(bob)).Message);
            Assert.Equal("locked", Assert.Throws<Exception>(() => list.Insert(0, bob)).Message);
            Assert.Equal("locked", Assert.Throws<Exception>(() => list.Remove(ann)).Message);
            // The refused calls did not change the contents, and ann is still the only entry.
            Assert.Single(people);
        }

        [Fact]
        public void CopyToFillsFromTheIndexAndClearEmpties()
        {
            People people = new People();
            ((IList)people).Add(ann);
            ((IList)people).Add(bob);
            object[] array = new object[3];

            // Copying begins at index 1, so slot 0 stays null and slots 1 and 2 get ann and bob.
            people.CopyTo(array, 1);
            Assert.Null(array[0]);
            Assert.Equal("ab", ((Person)array[1]).Name + ((Person)array[2]).Name);
            Assert.Throws<ArgumentException>(() => people.CopyTo(null, 0));
            // A two-dimensional array is refused with exactly System.Exception.
            Assert.Throws<Exception>(() => people.CopyTo(new object[2, 2], 0));

            people.Clear();
            Assert.Empty(people);
        }

        [Fact]
        public void BuiltFromACopiedTableOrFromAReader()
        {
            People source = new People();
            ((IList)source).Add(ann);
            ((IList)source).Add(bob);

            People copy = new People(source.Data);
            // Changing the source's table does not reach copy, so the constructor copies the rows
            // rather than sharing the table.
            source.Data.Rows[0]["Name"] = "changed";
            Assert.Equal("ab", Names(copy));
            // copy never received bob as an object, so Contains must find bob by something other
            // than the instance that was added.
            Assert.True(((IList)copy).Contains(bob));

            // A reader over copy's table gives the same rows in the same order.
            People read = new People(copy.Data.CreateDataReader());
            Assert.Equal("ab", Names(read));
            Assert.Equal(1, ((IList)read).IndexOf(bob));

            Assert.Throws<ArgumentException>(() => new People((DataTable)null));
        }
    }
}
