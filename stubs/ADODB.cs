// Stand-in for the ADODB COM interop assembly, which no registry serves and which needs COM.
// It holds only the members the library calls and does the work through System.Data.OleDb
// (itself the OLE DB stand-in off Windows): Open opens an OleDbConnection on the connection
// string, and Execute reads the command's rows into a client-side Recordset.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace ADODB
{
    public enum ConnectModeEnum { adModeRead }

    public enum CursorLocationEnum { adUseClient }

    public enum BookmarkEnum { adBookmarkCurrent }

    public enum ParameterDirectionEnum { adParamUnknown, adParamInput, adParamOutput, adParamInputOutput, adParamReturnValue }

    public enum DataTypeEnum
    {
        adEmpty, adTinyInt, adSmallInt, adInteger, adBigInt, adSingle, adDouble, adCurrency, adDecimal,
        adNumeric, adBoolean, adError, adVariant, adIDispatch, adIUnknown, adGUID, adDate, adDBDate,
        adDBTime, adDBTimeStamp, adBSTR, adChar, adVarChar, adLongVarChar, adWChar, adVarWChar,
        adLongVarWChar, adBinary, adVarBinary, adLongVarBinary, adFileTime, adPropVariant, adVarNumeric
    }

    public interface Connection
    {
        string ConnectionString { get; set; }
        ConnectModeEnum Mode { get; set; }
        int ConnectionTimeout { get; set; }
        CursorLocationEnum CursorLocation { get; set; }
        void Open(string ConnectionString, string UserID, string Password, int Options);
        Recordset Execute(string CommandText, out object RecordsAffected, int Options);
        void Close();
    }

    public class ConnectionClass : Connection
    {
        private OleDbConnection connection;

        public string ConnectionString { get; set; }
        public ConnectModeEnum Mode { get; set; }
        public int ConnectionTimeout { get; set; }
        public CursorLocationEnum CursorLocation { get; set; }

        public void Open(string ConnectionString, string UserID, string Password, int Options)
        {
            if (!string.IsNullOrEmpty(ConnectionString))
                this.ConnectionString = ConnectionString;
            connection = new OleDbConnection(this.ConnectionString);
            connection.Open();
        }

        public Recordset Execute(string CommandText, out object RecordsAffected, int Options)
        {
            if (connection == null)
                throw new InvalidOperationException("The connection is not open.");
            using (OleDbCommand command = new OleDbCommand(CommandText, connection))
            using (IDataReader reader = command.ExecuteReader())
            {
                Recordset recordset = new Recordset(reader);
                RecordsAffected = reader.RecordsAffected;
                return recordset;
            }
        }

        public void Close()
        {
            if (connection == null)
                throw new InvalidOperationException("The connection is not open.");
            connection.Close();
            connection = null;
        }
    }

    /// <summary>
    /// Client-side recordset: every row is read when it is made, and the cursor moves over them.
    /// </summary>
    public class Recordset
    {
        private readonly List<object[]> rows = new List<object[]>();
        private int position;

        internal Recordset(IDataReader reader)
        {
            string[] names = new string[reader.FieldCount];
            for (int i = 0; i < names.Length; i++)
                names[i] = reader.GetName(i);
            while (reader.Read())
            {
                object[] values = new object[names.Length];
                reader.GetValues(values);
                rows.Add(values);
            }
            Fields = new Fields(this, names);
        }

        public Fields Fields { get; private set; }

        /// <summary>
        /// No move here goes before the first record, so BOF is true only when there is none.
        /// </summary>
        public bool BOF
        {
            get { return rows.Count == 0; }
        }

        public bool EOF
        {
            get { return position >= rows.Count; }
        }

        public void MoveFirst()
        {
            if (rows.Count == 0)
                throw new InvalidOperationException("Either BOF or EOF is True: the recordset is empty.");
            position = 0;
        }

        public void MoveNext()
        {
            if (EOF)
                throw new InvalidOperationException("Either BOF or EOF is True.");
            position++;
        }

        /// <summary>
        /// A move past the last record leaves the recordset at EOF; one that starts at EOF, or goes
        /// before the first record, throws.
        /// </summary>
        public void Move(int NumRecords, BookmarkEnum Start)
        {
            int target = position + NumRecords;
            if (target < 0 || (EOF && NumRecords > 0))
                throw new InvalidOperationException("Either BOF or EOF is True.");
            position = Math.Min(target, rows.Count);
        }

        internal object ValueAt(int index)
        {
            if (EOF)
                throw new InvalidOperationException("Either BOF or EOF is True.");
            return rows[position][index];
        }
    }

    public class Fields
    {
        private readonly Field[] fields;

        internal Fields(Recordset recordset, string[] names)
        {
            fields = new Field[names.Length];
            for (int i = 0; i < names.Length; i++)
                fields[i] = new Field(recordset, i, names[i]);
        }

        public int Count
        {
            get { return fields.Length; }
        }

        public Field this[object Index]
        {
            get { return fields[Convert.ToInt32(Index)]; }
        }
    }

    public class Field
    {
        private readonly Recordset recordset;
        private readonly int index;

        internal Field(Recordset recordset, int index, string name)
        {
            this.recordset = recordset;
            this.index = index;
            Name = name;
        }

        public string Name { get; private set; }

        public object Value
        {
            get { return recordset.ValueAt(index); }
        }
    }
}
