/*
 * Wraps OLE DB and ADODB access in static helpers that build typed input parameters, run SQL text
 * and stored procedures, and convert database values to and from CLR types. Every command path
 * gets its connection from GetConnection, which resolves the shared static connection string,
 * opens the connection and runs the isolation statement before handing it over; the non-reader
 * paths dispose it afterwards. The parameter builders and value readers share one convention:
 * DBNull stands for null, Guid.Empty, DateTime.MinValue and, in some builders, the empty string.
 * Types and sizes in several builders depend on the database server type, which is read from
 * runtime settings on every call. ADODB recordsets can also be copied into DataTables, whole or
 * one page at a time.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Data.OleDb;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Common.CommandBuilder;

namespace Kingdee.ERP.BI.Data
{
	/// <summary>
	/// 封装一些常用的数据访问方法，提供完整的数据访问层
	/// </summary>
	public sealed class DbUtils
	{
        /// <summary>
        /// GetConnection runs this statement on every connection right after opening it and before
        /// any caller's command. It is a public static field and not readonly, so a new value
        /// assigned anywhere applies to every connection opened afterwards in the process.
        /// </summary>
        public static string SET_ISOLATION_SQL = "SET TRANSACTION ISOLATION LEVEL READ COMMITTED";
        
        /// <summary>
        /// Backing value for ConnectionString, shared by all callers in the process; null or empty
        /// means the runtime setting is used instead.
        /// </summary>
        private static string _connectionString;
        /// <summary>
        /// Opens a read-mode ADODB connection with a client-side cursor and returns the recordset
        /// that Execute produces for strSql. The connection string is both assigned to the property
        /// and passed to Open with an empty user id and password, so any credentials must be inside
        /// the string itself. Nothing here closes conn, so the recordset comes back with its
        /// connection still open, ready for ConvertToDataTable.
        /// </summary>
        public static ADODB.Recordset GetRecordSet(string connectionString,string strSql)
            {
                ADODB.ConnectionClass conn = new ADODB.ConnectionClass();
                conn.ConnectionString = connectionString;
                conn.Mode = ADODB.ConnectModeEnum.adModeRead;
                // ADO counts this timeout in seconds, so opening may wait up to 100 seconds before
                // failing.
                conn.ConnectionTimeout = 100;
                conn.CursorLocation=ADODB.CursorLocationEnum.adUseClient;//设置客户端指针模式,确保查询后返回客户端带有结果集的完整连接对象
                conn.Open(connectionString,"","", 0);//打开
                
                ADODB.Recordset rcSet;
                object rcObj;
                // The affected-record count arrives in rcObj and is not used.
                rcSet = conn.Execute(strSql,out rcObj,0);//执行
                
                return rcSet;
            }

            /// <summary>
            /// Copies the whole recordset into a new DataTable: one column per field, in field
            /// order and named after the field, then one row per record from the first record to
            /// EOF. Reading leaves the recordset at EOF, so reading it a second time depends on the
            /// MoveFirst at the top. Two fields with the same name make Columns.Add throw
            /// DuplicateNameException.
            /// </summary>
            public static DataTable ConvertToDataTable(ADODB.Recordset adoRecordSet)
            {
                // MoveFirst throws on an empty recordset (BOF and EOF both true), so it is skipped
                // there and the table has columns but no rows.
                if (!(adoRecordSet.BOF && adoRecordSet.EOF))
                    adoRecordSet.MoveFirst();

                DataTable dt = new DataTable();
                for (int i = 0; i < adoRecordSet.Fields.Count; i++)
                {
                    string fieldName = adoRecordSet.Fields[i].Name;
                    // Column types come from the first row's values; a DBNull there, or no row at
                    // all, gives an object column, which takes any later value.
                    object value = adoRecordSet.EOF ? DBNull.Value : adoRecordSet.Fields[i].Value;
                    Type type = value is DBNull ? typeof(object) : value.GetType();
                    dt.Columns.Add(fieldName, type);
                }

                // Values are copied by position, so column i of each row holds field i of the
                // record.
                while (!adoRecordSet.EOF)
                {
                    DataRow dr = dt.NewRow();
                    for (int i = 0; i < adoRecordSet.Fields.Count; i++)
                    {
                        dr[i] = adoRecordSet.Fields[i].Value;
                    }
                    dt.Rows.Add(dr);
                    adoRecordSet.MoveNext();
                }

                return dt;
            }

        /// <summary>
        /// Maps an ADO.NET parameter direction to the ADODB direction with the same meaning. A
        /// value outside the four ParameterDirection members, such as an int cast to the enum,
        /// falls through to adParamUnknown instead of throwing.
        /// </summary>
        public static ADODB.ParameterDirectionEnum GetAdoDirection(OleDbParameter pram)
        {
            switch (pram.Direction)
            {
                case ParameterDirection.Input:
                    return ADODB.ParameterDirectionEnum.adParamInput;
                case ParameterDirection.InputOutput:
                    return ADODB.ParameterDirectionEnum.adParamInputOutput;
                case ParameterDirection.Output:
                    return ADODB.ParameterDirectionEnum.adParamOutput;
                case ParameterDirection.ReturnValue:
                    return ADODB.ParameterDirectionEnum.adParamReturnValue;
            }
            return ADODB.ParameterDirectionEnum.adParamUnknown;
        }

        /// <summary>
        /// Maps each OleDbType to the ADODB data type of the same name. Unsigned types such as
        /// UnsignedTinyInt, UnsignedSmallInt, UnsignedInt and UnsignedBigInt have no case and reach
        /// the exception at the end; unlike GetAdoDirection, there is no fallback value.
        /// </summary>
        public static ADODB.DataTypeEnum  GetAdoDataType(OleDbParameter pram)
        {
            switch (pram.OleDbType)
            {
                case OleDbType.BigInt:
                    return ADODB.DataTypeEnum.adBigInt;
                case OleDbType.Binary:
                    return ADODB.DataTypeEnum.adBinary;
                case OleDbType.Boolean:
                    return ADODB.DataTypeEnum.adBoolean;
                case OleDbType.BSTR:
                    return ADODB.DataTypeEnum.adBSTR;
                case OleDbType.Char:
                    return ADODB.DataTypeEnum.adChar;
                case OleDbType.Currency:
                    return ADODB.DataTypeEnum.adCurrency;
                case OleDbType.Date:
                    return ADODB.DataTypeEnum.adDate;
                case OleDbType.DBDate:
                    return ADODB.DataTypeEnum.adDBDate;
                case OleDbType.DBTime:
                    return ADODB.DataTypeEnum.adDBTime;
                case OleDbType.DBTimeStamp:
                    return ADODB.DataTypeEnum.adDBTimeStamp;
                case OleDbType.Decimal:
                    return ADODB.DataTypeEnum.adDecimal;
                case OleDbType.Double:
                    return ADODB.DataTypeEnum.adDouble;
                case OleDbType.Empty:
                    return ADODB.DataTypeEnum.adEmpty;
                case OleDbType.Error:
                    return ADODB.DataTypeEnum.adError;
                case OleDbType.Filetime:
                    return ADODB.DataTypeEnum.adFileTime;
                case OleDbType.Guid:
                    return ADODB.DataTypeEnum.adGUID;
                case OleDbType.IDispatch:
                    return ADODB.DataTypeEnum.adIDispatch;
                case OleDbType.Integer:
                    return ADODB.DataTypeEnum.adInteger;
                case OleDbType.IUnknown:
                    return ADODB.DataTypeEnum.adIUnknown;
                case OleDbType.LongVarBinary:
                    return ADODB.DataTypeEnum.adLongVarBinary;
                case OleDbType.LongVarChar:
                    return ADODB.DataTypeEnum.adLongVarChar;
                case OleDbType.LongVarWChar:
                    return ADODB.DataTypeEnum.adLongVarWChar;
                case OleDbType.Numeric:
                    return ADODB.DataTypeEnum.adNumeric;
                case OleDbType.PropVariant:
                    return ADODB.DataTypeEnum.adPropVariant;
                case OleDbType.Single:
                    return ADODB.DataTypeEnum.adSingle;
                case OleDbType.SmallInt:
                    return ADODB.DataTypeEnum.adSmallInt;
                case OleDbType.TinyInt:
                    return ADODB.DataTypeEnum.adTinyInt;
                case OleDbType.VarBinary:
                    return ADODB.DataTypeEnum.adVarBinary;
                case OleDbType.VarChar:
                    return ADODB.DataTypeEnum.adVarChar;
                case OleDbType.Variant:
                    return ADODB.DataTypeEnum.adVariant;
                case OleDbType.VarNumeric:
                    return ADODB.DataTypeEnum.adVarNumeric;
                case OleDbType.VarWChar:
                    return ADODB.DataTypeEnum.adVarWChar;
                case OleDbType.WChar:
                    return ADODB.DataTypeEnum.adWChar;
            }
            throw new Exception("Can not convert.");
        }

        /// <summary>
        /// Copies one page of the recordset. Unlike the unpaged overload, every column is typed
        /// object and allows DBNull, so no single row decides the column types and mixed value
        /// types all fit. pageIndex is zero-based: with 120 records, pageSize 50 and pageIndex 2,
        /// the first 100 records are skipped and records 100 to 119 give a 20-row table.
        /// </summary>
        public static DataTable ConvertToDataTable(ADODB.Recordset adoRecordSet, int pageIndex, int pageSize)
        {
            // An empty recordset has no first record to move to; it gives an empty page.
            if (!(adoRecordSet.BOF && adoRecordSet.EOF))
                adoRecordSet.MoveFirst();

            DataTable dt = new DataTable();
            DataRow dr;
            DataColumn dc;

            int count = adoRecordSet.Fields.Count;
            for (int i = 0; i < count; i++)
            {
                dc = new DataColumn(adoRecordSet.Fields[i].Name, typeof(object));
                dc.AllowDBNull = true;
                dt.Columns.Add(dc);
            }

            // Skips pageIndex * pageSize rows from the first row, e.g. page 2 of size 50 starts at
            // row 100 (zero-based); moving past the end leaves the recordset at EOF.
            if (!adoRecordSet.EOF)
                adoRecordSet.Move(pageIndex * pageSize, ADODB.BookmarkEnum.adBookmarkCurrent);

            // The loop always runs pageSize times but adds a row only while records remain, so the
            // last page comes back short, and a pageSize of 0 gives a table with columns and no
            // rows.
            for (int i = 0; i < pageSize; i++)
                if (!adoRecordSet.EOF)
                {
                    dr = dt.NewRow();
                    for (int j = 0; j < count; j++)
                        dr[j] = adoRecordSet.Fields[j].Value;
                    dt.Rows.Add(dr);
                    adoRecordSet.MoveNext();
                }

            return dt;
        }

		#region IDbDataAccess Members
       
        /// <summary>
        /// Builds an OleDbCommand with no connection, so the caller must attach one before
        /// executing it. Each parameter is cast to OleDbParameter, so any other IDbDataParameter
        /// throws InvalidCastException; the Make*Param builders here all return OleDbParameters.
        /// OLE DB text commands bind parameters by position rather than by name, so their order
        /// must follow the placeholders in commandString. A call with only a string binds to the
        /// single-argument overload below, because C# prefers it over the expanded params form.
        /// </summary>
        public static IDbCommand MakeCommand(string commandString, params IDbDataParameter[] prams)
        {
            OleDbCommand command = new OleDbCommand(commandString);

            // prams is null only when a caller passes null explicitly; an empty params list
            // arrives as an empty array and adds nothing.
            if(prams != null)
            {
                OleDbParameter pm;
                foreach (IDbDataParameter par in prams)
                {
                    pm = (OleDbParameter)par;
                    command.Parameters.Add(pm);
                }
            }
            return command;
        }
        public static IDbCommand MakeCommand(string commandString)
        {
            OleDbCommand command = new OleDbCommand(commandString);
            return command;
        }
        /// <summary>
        /// Makes one connectionless command per string, at the same index. A null array gives null,
        /// and an empty array gives an empty array.
        /// </summary>
        public static IDbCommand[] MakeCommand(string[] commandStrings)
        {
            if(commandStrings==null)return null;
            OleDbCommand[] commands = new OleDbCommand[commandStrings.Length];
            for (int i=0;i<commandStrings.Length;i++)
            {
                commands[i]=new OleDbCommand(commandStrings[i]);
            }
            return commands;
        }

        /// <summary>
        /// Guid.Empty is sent as DBNull. This is the reverse of GetGuidValue, which reads DBNull as
        /// Guid.Empty, so an empty Guid survives a write and a read. The size of 16 is the byte
        /// length of a Guid.
        /// </summary>
        public static IDbDataParameter MakeGuidInParam(string ParamName, Guid value)
        {
            object val;
            if (value!=Guid.Empty)
                val=value;
            else
                val=System.DBNull.Value;
            return MakeOleDbParam(ParamName, OleDbType.Guid, 16, ParameterDirection.Input, val);
        }

        /// <summary>
        /// Same type and size as the overload above, always with a DBNull value.
        /// </summary>
        public static IDbDataParameter MakeGuidInParam(string ParamName)
        {
            return MakeOleDbParam(ParamName, OleDbType.Guid, 16, ParameterDirection.Input, DBNull.Value);
        }

        /// <summary>
        /// DateTime.MinValue is sent as DBNull. This is the reverse of GetDateTimeValue, which
        /// reads DBNull as DateTime.MinValue, so "no date" survives a write and a read. Every other
        /// value, however small, is sent as it is.
        /// </summary>
        public static IDbDataParameter MakeDateTimeInParam(string ParamName, DateTime value)
        {
            if (value==DateTime.MinValue)
                return MakeOleDbParam(ParamName, OleDbType.Date, 8, ParameterDirection.Input, DBNull.Value);
            else
                return MakeOleDbParam(ParamName, OleDbType.Date, 8, ParameterDirection.Input, value);
        }

        #region Char
        /// <summary>
        /// Only null becomes DBNull; an empty string is sent as an empty string, unlike in
        /// MakeTextInParam. The size depends on the server type read on this call: SQL Server gets
        /// the size as given, and Oracle gets it doubled, so 50 becomes 100. Any other server type
        /// throws.
        /// </summary>
        public static IDbDataParameter MakeNVarCharInParam(string ParamName, string value, int size)
        {
            object val;
            if(value == null)
                val = DBNull.Value;
            else
                val = value;
            switch(DbServerType)
            {
                case DbServerType.SqlServer:
                    return MakeOleDbParam(ParamName, OleDbType.VarWChar, size, ParameterDirection.Input, val);
                case DbServerType.Oracle:
                    return MakeOleDbParam(ParamName, OleDbType.VarWChar, size * 2,ParameterDirection.Input, val);
                default:
                    throw new Exception(HRMSRuntime.FormatResourceString("DbServerType not supported"));
            }
        }
        /// <summary>
        /// Both null and an empty string become DBNull. The parameter type follows the server type,
        /// LongVarWChar for SQL Server and BSTR for Oracle, and no size is set. The direction stays
        /// at the OleDbParameter default, Input.
        /// </summary>
        public static IDbDataParameter MakeTextInParam(string Name, string Value)
        {
            object o;
            if(Value == null||Value==string.Empty)
                o = DBNull.Value;
            else
                o = Value;
            IDbDataParameter p;
            switch(DbServerType)
            {
                case DbServerType.SqlServer:
                    p = new OleDbParameter(Name, OleDbType.LongVarWChar);
                    p.Value = o;
                    break;
                case DbServerType.Oracle:
                    p = new OleDbParameter(Name, OleDbType.BSTR);
                    p.Value = o;
                    break;
                default:
                    throw new Exception(HRMSRuntime.FormatResourceString("DbServerType not supported"));
            }
            return p;
                
        }
        /// <summary>
        /// A null or zero-length array is sent as DBNull with no size. Otherwise the size equals
        /// the array length, so a 1024-byte array gives size 1024. The result does not depend on
        /// the server type.
        /// </summary>
        public static IDbDataParameter MakeLongVarBinaryInParam(string ParamName, byte[] value)
        {
            OleDbParameter p;
            if(value == null || value.Length == 0)
            {
                p = new OleDbParameter(ParamName,OleDbType.LongVarBinary);
                p.Value = DBNull.Value;
            }
            else
            {
                p= new OleDbParameter(ParamName,OleDbType.LongVarBinary,value.Length);
                p.Value = value;
            }
            p.Direction = ParameterDirection.Input;
            return p;
        }
        /// <summary>
        /// Only null becomes DBNull; an empty string is sent as it is. The size is taken from
        /// length unchanged, with no doubling for any server type.
        /// </summary>
        public static IDbDataParameter MakeLongVarWCharInParam(string ParamName, string value, int length)
        {
            OleDbParameter p;
            object o;
            if(value == null)
                o = DBNull.Value;
            else
                o = value;
            p = new OleDbParameter(ParamName, OleDbType.LongVarWChar, length);
            p.Direction = ParameterDirection.Input;
            p.Value = o;
            return p;
        }
        /// <summary>
        /// Same as the overload above, but with Size left unset.
        /// </summary>
        public static IDbDataParameter MakeLongVarWCharInParam(string ParamName, string value)
        {
            OleDbParameter p;
            object o;
            if(value == null)
                o = DBNull.Value;
            else
                o = value;
            p = new OleDbParameter(ParamName, OleDbType.LongVarWChar);
            p.Direction = ParameterDirection.Input;
            p.Value = o;
            return p;
        }
        /// <summary>
        /// Builds the same LongVarWChar parameter as MakeLongVarWCharInParam with a length, except
        /// that an empty string is also sent as DBNull.
        /// </summary>
        public static IDbDataParameter MakeLongVarCharInParam(string ParamName, string value, int length)
        {
            OleDbParameter p;
            object o;
            if(value == null||value==string.Empty)
                o = DBNull.Value;
            else
                o = value;
            p = new OleDbParameter(ParamName, OleDbType.LongVarWChar, length);
            p.Direction = ParameterDirection.Input;
            p.Value = o;
            return p;
        }

        /// <summary>
        /// Uses VarWChar with the caller's size on every server type: unlike MakeNVarCharInParam,
        /// Oracle gets no doubling and unknown server types do not throw. Only null becomes DBNull,
        /// and a size of 0 or less leaves Size unset through MakeOleDbParam.
        /// </summary>
        public static IDbDataParameter MakeVarCharInParam(string ParamName, string value, int size)
        {
            object val;
            if(value == null)
                val = DBNull.Value;
            else
                val = value;
            return MakeOleDbParam(ParamName, OleDbType.VarWChar, size ,ParameterDirection.Input, val);
        }
        /// <summary>
        /// The size follows the array length. A null array passes 0, so MakeOleDbParam leaves Size
        /// unset, and a null or empty array is sent as DBNull.
        /// </summary>
        public static IDbDataParameter MakeBinaryInParam(string ParamName, byte[] value)
        {
            object val;
            if(value == null||value.Length == 0)
                val = DBNull.Value;
            else
                val = value;
            return MakeOleDbParam(ParamName, OleDbType.Binary, value == null ? 0 : value.Length, ParameterDirection.Input, val);
        }

        /// <summary>
        /// The size is the caller's, whatever the array length; null and empty arrays are sent as
        /// DBNull.
        /// </summary>
        public static IDbDataParameter MakeVarBinaryInParam(string ParamName, byte[] value, int size)
        {
            object val;
            if(value == null ||value.Length == 0)
                val = DBNull.Value;
            else
                val = value;
            return MakeOleDbParam(ParamName, OleDbType.VarBinary, size, ParameterDirection.Input, val);
        }
        /// <summary>
        /// Fixed-length counterpart of MakeNVarCharInParam with the same sizing: Oracle doubles the
        /// size, so 10 becomes 20, and other server types throw.
        /// </summary>
        public static IDbDataParameter MakeNCharInParam(string ParamName, string value, int size)
        {
            object val;
            if(value == null)
                val = DBNull.Value;
            else
                val = value;
            switch(DbServerType)
            {
                case DbServerType.SqlServer:
                    return MakeOleDbParam(ParamName, OleDbType.WChar, size, ParameterDirection.Input, val);
                
                case DbServerType.Oracle:
                    return MakeOleDbParam(ParamName, OleDbType.WChar, size*2, ParameterDirection.Input , val);
                default:
                    throw new Exception(HRMSRuntime.FormatResourceString("DbServerType not supported"));
            }
        }

        /// <summary>
        /// Uses WChar with the caller's size on every server type, with no doubling and no server
        /// check.
        /// </summary>
        public static IDbDataParameter MakeCharInParam(string ParamName, string value, int size)
        {
            object val;
            if(value == null)
                val = DBNull.Value;
            else
                val = value;
            return MakeOleDbParam(ParamName, OleDbType.WChar, size, ParameterDirection.Input, val);
        }

        #endregion

        #region Bool

        /// <summary>
        /// Accepts only null, DBNull or a bool; anything else, including the int 1 or the string
        /// "1", throws ArgumentException before the server type is read. SQL Server gets a Boolean
        /// parameter. Oracle gets a one-character Char of "1" or "0", which GetBooleanValue reads
        /// back as true or false through its string branch.
        /// </summary>
        public static IDbDataParameter MakeBitInParam(string ParamName, object value)
        {

            bool isNull = false;
            // b matters only when isNull stays false, so its starting value of true never reaches
            // a parameter.
            bool b = true;
            if (value == null || value is DBNull)
                isNull = true;
            else if (value is bool)
                b = (bool)value;
            else
                 throw new ArgumentException("value");

            switch (DbServerType)
            {
                case DbServerType.SqlServer:
                    if (isNull)
                        return MakeOleDbParam(ParamName, OleDbType.Boolean, 1, ParameterDirection.Input, DBNull.Value);
                    else
                        return MakeOleDbParam(ParamName, OleDbType.Boolean, 1, ParameterDirection.Input, b);
                case DbServerType.Oracle:
                    if (isNull)
                        return MakeOleDbParam(ParamName, OleDbType.Char, 1, ParameterDirection.Input, DBNull.Value);
                    else
                        return MakeOleDbParam(ParamName, OleDbType.Char, 1, ParameterDirection.Input, b ? "1" : "0");
                default:
                    throw new Exception(HRMSRuntime.FormatResourceString("DbServerType not supported"));
            }
        }

        #endregion 

        #region Byte
        /// <summary>
        /// SQL Server gets a one-byte TinyInt; Oracle gets a four-byte Integer, which still carries
        /// the boxed byte value.
        /// </summary>
        public static IDbDataParameter MakeByteInParam(string ParamName, byte value)
        {
            switch (DbServerType)
            {
                case DbServerType.SqlServer:
                    return MakeOleDbParam(ParamName, OleDbType.TinyInt, 1, ParameterDirection.Input, value);
                case DbServerType.Oracle:
                    return MakeOleDbParam(ParamName, OleDbType.Integer, 4 , ParameterDirection.Input, value);
                default:
                    throw new Exception(HRMSRuntime.FormatResourceString("DbServerType not supported"));
            }
        }

        #endregion

        #region Int16

        /// <summary>
        /// SQL Server gets a two-byte SmallInt; Oracle gets a four-byte Integer.
        /// </summary>
        public static IDbDataParameter MakeInt16InParam(string ParamName, short value)
        {
            switch(DbServerType)
            {
                case DbServerType.SqlServer:
                    return MakeOleDbParam(ParamName, OleDbType.SmallInt, 2 , ParameterDirection.Input , value);
                case DbServerType.Oracle:
                    return MakeOleDbParam(ParamName, OleDbType.Integer, 4 , ParameterDirection.Input , value);
                default:
                    throw new Exception(HRMSRuntime.FormatResourceString("DbServerType not supported"));
            }
        }

        /// <summary>
        /// Same types and sizes as the overload above, with DBNull as the value.
        /// </summary>
        public static IDbDataParameter MakeInt16InParam(string ParamName)
        {
            switch(DbServerType)
            {
                case DbServerType.SqlServer:
                    return MakeOleDbParam(ParamName, OleDbType.SmallInt, 2 , ParameterDirection.Input , DBNull.Value);
                case DbServerType.Oracle:
                    return MakeOleDbParam(ParamName, OleDbType.Integer, 4 , ParameterDirection.Input , DBNull.Value);
                default:
                    throw new Exception(HRMSRuntime.FormatResourceString("DbServerType not supported"));
            }
        }

        #endregion

        #region Int32

        /// <summary>
        /// A four-byte Integer on every server type, with no server check.
        /// </summary>
        public static IDbDataParameter MakeInt32InParam(string ParamName, int value)
        {
            return MakeOleDbParam(ParamName, OleDbType.Integer, 4 , ParameterDirection.Input , value);
        }

        public static IDbDataParameter MakeInt32InParam(string ParamName)
        {
            return MakeOleDbParam(ParamName, OleDbType.Integer, 4 , ParameterDirection.Input , DBNull.Value);
        }

        #endregion

        #region Int64

        /// <summary>
        /// The value is converted to decimal and sent as a Decimal parameter of size 8. A decimal
        /// holds every Int64 exactly, so even Int64.MaxValue, 9223372036854775807, is not rounded.
        /// </summary>
        public static IDbDataParameter MakeInt64InParam(string ParamName, Int64 value)
        {
            return MakeOleDbParam(ParamName, OleDbType.Decimal, 8 , ParameterDirection.Input , (decimal)value);
        }

        public static IDbDataParameter MakeInt64InParam(string ParamName)
        {
            return MakeOleDbParam(ParamName, OleDbType.Decimal, 8 , ParameterDirection.Input , DBNull.Value);
        }

        #endregion

        /// <summary>
        /// A Decimal parameter of size 9 on every server type; precision and scale are not set
        /// here.
        /// </summary>
        public static IDbDataParameter MakeDecimalInParam(string ParamName, decimal value)
        {
            return MakeOleDbParam(ParamName, OleDbType.Decimal, 9, ParameterDirection.Input, value);
        }

        public static IDbDataParameter MakeDecimalInParam(string ParamName)
        {
            return MakeOleDbParam(ParamName, OleDbType.Decimal, 9, ParameterDirection.Input, DBNull.Value);
        }


        #region Float

        /// <summary>
        /// Typed as Double with size 9, while the value stays a boxed float.
        /// </summary>
        public static IDbDataParameter MakeFloatInParam(string ParamName, float value)
        {
            return MakeOleDbParam(ParamName, OleDbType.Double, 9, ParameterDirection.Input, value);
        }

        #endregion

        /// <summary>
        /// Shorthand for MakeOleDbParam with the direction fixed at Input.
        /// </summary>
        private static OleDbParameter MakeOleDbInParam(string ParamName, OleDbType DbType, int Size, Object Value)
        {
            return MakeOleDbParam(ParamName, DbType, Size, ParameterDirection.Input, Value);
        }

        /// <summary>
        /// Every builder that passes a type and size ends up here. A size above 0 selects the sized
        /// constructor; 0 or less leaves Size unset, which MakeBinaryInParam relies on for null
        /// arrays. Value is assigned in every case except an Output parameter with a null value,
        /// which keeps the parameter's default value.
        /// </summary>
        private static OleDbParameter MakeOleDbParam(string ParamName, OleDbType DbType, int Size, ParameterDirection Direction, object Value)
        {
            OleDbParameter param;
            if(Size>0)
                param = new OleDbParameter(ParamName, DbType, Size);
            else
                param = new OleDbParameter(ParamName, DbType);
           
            param.Direction = Direction;
            if (!(Direction == ParameterDirection.Output && Value == null))
                param.Value = Value;
            return param;
        }
	
		#endregion

        #region 数据转换
        /// <summary>
        /// Turns the values this class treats as empty into DBNull before they are written: null,
        /// DateTime.MinValue, Guid.Empty and the empty string. Whitespace strings, 0 and false pass
        /// through unchanged. The Guid case compares after a round trip through the Guid's string
        /// form, which gives the same result as comparing the Guid directly.
        /// </summary>
        public static object GetNullValue(object obj)
        {
            if (obj == null) return DBNull.Value;
            else if(obj is DateTime){
                DateTime date=(DateTime)obj;
                    return date==DateTime.MinValue?DBNull.Value:obj;
            }
            else if(obj is Guid)
                return new Guid(obj.ToString())==Guid.Empty?DBNull.Value:obj;
            else if(obj is String)
                return (obj.ToString() == string.Empty) ? DBNull.Value : obj;
            else return obj;
        }

        /// <summary>
        /// DBNull becomes null; every other value, null included, comes back unchanged.
        /// </summary>
        public static object GetValue(object inValue)
        {
            if (Convert.IsDBNull(inValue))
                return null;
            else
                return inValue;
        }
        /// <summary>
        /// DBNull and null both give an empty string, so after reading, a stored empty string and a
        /// NULL look the same. This matches MakeTextInParam and GetNullValue, which write an empty
        /// string as DBNull.
        /// </summary>
        public static string GetStringValue(object inValue)
        {
            if (Convert.IsDBNull(inValue) || inValue==null)
                return string.Empty;
            else
                return inValue.ToString();
        }
        /// <summary>
        /// Same as above, with the caller's fallback in place of the empty string; an empty string
        /// in the column still comes back as an empty string.
        /// </summary>
        public static string GetStringValue(object inValue, string defalutValue)
        {
            if (Convert.IsDBNull(inValue) || inValue == null)
                return defalutValue;
            else
                return inValue.ToString();
        }

        /// <summary>
        /// DBNull gives null, and null passes through the cast as null. Any value that is not a
        /// byte array throws InvalidCastException.
        /// </summary>
        public static byte[] GetBinaryValue(object inValue)
        {
            if (Convert.IsDBNull(inValue))
                return null;
            else
                return (byte[])inValue;
        }

        /// <summary>
        /// Has no fallback, so a DBNull or null inValue throws through GetBooleanValue.
        /// </summary>
        public static void GetValue(object inValue, out bool outValue)
        {
            outValue = GetBooleanValue(inValue);
        }

        /// <summary>
        /// Only DBNull is replaced by defaultValue; null comes back as null.
        /// </summary>
        public static object GetValue(object inValue, object defaultValue)
        {
            if (Convert.IsDBNull(inValue))
                return defaultValue;
            else
                return inValue;
        }

        /// <summary>
        /// Unlike the overload with a default, DBNull here throws, and null throws
        /// NullReferenceException in the error message.
        /// </summary>
        public static Int64 GetInt64Value(object inValue)
        {
            // A decimal is rounded to the nearest integer, with halves going to the even one: 2.5
            // gives 2 and 3.5 gives 4. A string is parsed with the current culture and must hold a
            // whole number, so "1.0" throws FormatException. Types that are not listed, such as
            // byte or double, throw.
            if (inValue is Int64)
                return (Int64)inValue;
            else if(inValue is decimal)
                return Convert.ToInt64((decimal)inValue);
            else if(inValue is int)
                return Convert.ToInt64((int)inValue);
            else if(inValue is Int16)
                return Convert.ToInt64((Int16)inValue);
            else if (inValue is string)
                return Int64.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName +" long");
        }
        /// <summary>
        /// Only DBNull is replaced by defaultValue. null skips every type check and throws
        /// NullReferenceException while the error message is built.
        /// </summary>
        public static Int64 GetInt64Value(object inValue, Int64 defaultValue)
        {
            if (Convert.IsDBNull(inValue))
                return defaultValue;
            else if (inValue is Int64)
                return (Int64)inValue;
            else if (inValue is decimal)
                return Convert.ToInt64((decimal)inValue);
            else if (inValue is int)
                return Convert.ToInt64((int)inValue);
            else if (inValue is Int16)
                return Convert.ToInt64((Int16)inValue);
            else if (inValue is string)
                return Int64.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " long");

        }

        /// <summary>
        /// DBNull gives 0 here, but null throws NullReferenceException while the error message is
        /// built. Int64 and byte values are not handled and throw, so a bigint column read through
        /// this method fails. A decimal is rounded with halves going to even, so 2.5 gives 2, and a
        /// decimal outside the Int32 range throws OverflowException.
        /// </summary>
        public static Int32 GetInt32Value(object inValue)
        {
            if (inValue is Int32)
                return (Int32)inValue;
            else if (inValue is Int16)
                return Convert.ToInt32((Int16)inValue);
            else if (inValue is string)
                return Int32.Parse((string)inValue);
            else if (inValue is decimal)
                return Convert.ToInt32((decimal)inValue);
            else if (inValue is DBNull)
                return 0;
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " int");
        }

        /// <summary>
        /// Both DBNull and null give defaultValue. Otherwise the rules match the overload above,
        /// including the rounding of decimals and the lack of an Int64 case.
        /// </summary>
        public static Int32 GetInt32Value(object inValue, Int32 defaultValue)
        {
            if (Convert.IsDBNull(inValue))
                return defaultValue;
            else if (inValue == null)
                return defaultValue;
            else if (inValue is Int32)
                return (Int32)inValue;
            else if (inValue is Int16)
                return Convert.ToInt32((Int16)inValue);
            else if (inValue is decimal)
                return Convert.ToInt32((decimal)inValue);
            else if (inValue is string)
                return Int32.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " int");
        }

        /// <summary>
        /// null and DBNull give defaultValue, and Int16 and Int32 values widen exactly. A string is
        /// parsed with the current culture, so "1,5" and "1.5" read differently depending on the
        /// thread's culture, while FormatToString always writes the invariant form. Int64, double
        /// and byte values throw.
        /// </summary>
        public static decimal GetDecimalValue(object inValue, decimal defaultValue)
        {
            if (inValue == null || Convert.IsDBNull(inValue))
                return defaultValue;
            else if (inValue is decimal)
                return (decimal)inValue;
            else if (inValue is Int16)
                return (decimal)(Int16)inValue;
            else if (inValue is Int32)
                return (decimal)(Int32)inValue;
            else if (inValue is string)
                return Decimal.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " short");
        }
        /// <summary>
        /// Same as the overload above, with 0 as the fallback.
        /// </summary>
        public static decimal GetDecimalValue(object inValue)
        {
            if (inValue == null || Convert.IsDBNull(inValue))
                return 0m;
            else if (inValue is decimal)
                return (decimal)inValue;
            else if (inValue is Int16)
                return (decimal)(Int16)inValue;
            else if (inValue is Int32)
                return (decimal)(Int32)inValue;
            else if (inValue is string)
                return Decimal.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " short");
        }

        /// <summary>
        /// Only DBNull is replaced by defaultValue. null passes to the overload below and throws
        /// NullReferenceException there while the message is built.
        /// </summary>
        public static float GetFloatValue(object inValue, float defaultValue)
        {
            if (Convert.IsDBNull(inValue))
                return defaultValue;
            else
                return GetFloatValue(inValue);
        }
        /// <summary>
        /// A double is converted by printing it and parsing the text in the same culture rather
        /// than by a cast, so 0.1 as a double comes out as 0.1f. A decimal is cast directly. DBNull
        /// is not handled and throws.
        /// </summary>
        public static float GetFloatValue(object inValue)
        {
            if (inValue is float)
                return (float)inValue;
            else if (inValue is Int16)
                return (float)(Int16)inValue;
            else if (inValue is Int32)
                return (float)(Int32)inValue;
            else if (inValue is decimal)
                return (float)(decimal)inValue;
            else if (inValue is double)
                return float.Parse(inValue.ToString());
            else if (inValue is string)
                return float.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " short");
        }
        /// <summary>
        /// Int16 and Int32 values are cast, which outside a checked context keeps only the low 8
        /// bits: 300 becomes 44 and -1 becomes 255. A string is parsed with range checking, so
        /// "300" throws OverflowException. DBNull and null both throw.
        /// </summary>
        public static byte GetByteValue(object inValue)
        {
            if (inValue is byte)
                return (byte)inValue;
            else if (inValue is Int16)
                return (byte)(Int16)inValue;
            else if (inValue is Int32)
                return (byte)(Int32)inValue;
            else if (inValue is string)
                return byte.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " short");
        }

        /// <summary>
        /// null and DBNull give defaultValue. Other values follow the overload above, including the
        /// wrapping cast for Int16 and Int32.
        /// </summary>
        public static byte GetByteValue(object inValue, byte defaultValue)
        {
            if (inValue == null || Convert.IsDBNull(inValue))
                return defaultValue;
            else if (inValue is byte)
                return (byte)inValue;
            else if (inValue is Int16)
                return (byte)(Int16)inValue;
            else if (inValue is Int32)
                return (byte)(Int32)inValue;
            else if (inValue is string)
                return byte.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " short");
        }

        /// <summary>
        /// An Int32 is cast, which outside a checked context keeps only the low 16 bits, so 70000
        /// becomes 4464. A string is parsed with range checking, so "70000" throws
        /// OverflowException. decimal, byte, Int64 and DBNull values throw.
        /// </summary>
        public static Int16 GetInt16Value(object inValue)
        {
            if (inValue is Int16)
                return (Int16)inValue;
            else if (inValue is Int32)
                return (Int16)((Int32)inValue);
            else if (inValue is string)
                return Int16.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " short");
        }

        /// <summary>
        /// Only DBNull is replaced by defaultValue; null throws NullReferenceException while the
        /// message is built.
        /// </summary>
        public static Int16 GetInt16Value(object inValue, Int16 defaultValue)
        {
            if (Convert.IsDBNull(inValue))
                return defaultValue;
            else if (inValue is Int16)
                return (Int16)inValue;
            else if (inValue is Int32)
                return (Int16)((Int32)inValue);
            else if (inValue is string)
                return Int16.Parse((string)inValue);
            else
                throw new Exception("Can not Convert." + inValue.GetType().FullName + " short");
        }

        /// <summary>
        /// Each DataRow overload reads the column by name and hands the value to the matching
        /// Get*Value method; the read throws ArgumentException if the row's table has no such
        /// column. Here DBNull gives Guid.Empty.
        /// </summary>
        public static void GetValue(DataRow dataRow, string columnName, out Guid outValue)
        {
            outValue = GetGuidValue(dataRow[columnName]);
        }


        /// <summary>
        /// DBNull gives an empty string.
        /// </summary>
        public static void GetValue(DataRow dataRow, string columnName, out String outValue)
        {
            outValue = GetStringValue(dataRow[columnName]);
        }

        /// <summary>
        /// DBNull throws, because GetBooleanValue without a fallback has no DBNull case; the next
        /// overload takes a fallback.
        /// </summary>
        public static void GetValue(DataRow dataRow, string columnName, out Boolean outValue)
        {
            outValue = GetBooleanValue(dataRow[columnName]);
        }

        public static void GetValue(DataRow dataRow, string columnName, out Boolean outValue, Boolean defaultValue)
        {
            outValue = GetBooleanValue(dataRow[columnName], defaultValue);
        }

        /// <summary>
        /// DBNull gives DateTime.MinValue.
        /// </summary>
        public static void GetValue(DataRow dataRow, string columnName, out DateTime outValue)
        {
            outValue = GetDateTimeValue(dataRow[columnName]);
        }


        /// <summary>
        /// DBNull gives 0, through the DBNull case of GetInt32Value.
        /// </summary>
        public static void GetValue(DataRow dataRow, string columnName, out int outValue)
        {
            outValue = GetInt32Value(dataRow[columnName]);
        }
        /// <summary>
        /// DBNull gives 0.
        /// </summary>
        public static void GetValue(DataRow dataRow, string columnName, out decimal outValue)
        {
            outValue = GetDecimalValue(dataRow[columnName]);
        }

        /// <summary>
        /// DBNull throws, because GetFloatValue without a fallback has no DBNull case.
        /// </summary>
        public static void GetValue(DataRow dataRow, string columnName, out float outValue)
        {
            outValue = GetFloatValue(dataRow[columnName]);
        }

        /// <summary>
        /// DBNull gives defaultValue.
        /// </summary>
        public static void GetValue(DataRow dataRow, string columnName, out int outValue, int defaultValue)
        {
            outValue = GetInt32Value(dataRow[columnName], defaultValue);
        }

        /// <summary>
        /// DBNull and null give Guid.Empty. A string goes through the Guid string constructor,
        /// which accepts forms such as 32 hex digits with or without hyphens and braces. A byte
        /// array must be exactly 16 bytes, or the constructor throws ArgumentException. Every other
        /// type throws.
        /// </summary>
        public static Guid GetGuidValue(object inValue)
        {
            if (Convert.IsDBNull(inValue))
                return Guid.Empty;
            else if (inValue == null)
                return Guid.Empty;
            else if (inValue is Guid)
                return (Guid)inValue;
            else if (inValue is string)
                return new Guid((string)inValue);
            else if (inValue is byte[])
                return new Guid((byte[])inValue);
            else
                throw new Exception("Can not convert to Guid");
        }

        /// <summary>
        /// Only a DateTime passes; strings are not parsed and throw. DBNull gives
        /// DateTime.MinValue, the sentinel that MakeDateTimeInParam and FormatToString treat as no
        /// date.
        /// </summary>
        public static DateTime GetDateTimeValue(object inValue)
        {
            if (Convert.IsDBNull(inValue))
                return DateTime.MinValue;
            else if (inValue is DateTime)
                return (DateTime)inValue;
            else
                throw new Exception("Can not Convert to DateTime");

        }

        /// <summary>
        /// Only DBNull is replaced by defaultValue; null is not a DateTime and throws.
        /// </summary>
        public static DateTime GetDateTimeValue(object inValue, DateTime defaultValue)
        {
            if (Convert.IsDBNull(inValue))
                return defaultValue;
            else if (inValue is DateTime)
                return (DateTime)inValue;
            else
                throw new Exception("Can not Convert to DateTime");
        }

        /// <summary>
        /// The strings "0" and "1" are handled first. Any other string goes to bool.Parse, which
        /// accepts "True" or "false" in any case, with surrounding whitespace, and throws
        /// FormatException otherwise. For Int16 and Int32, only exactly 1 is true, so 2 and -1 give
        /// false. byte and decimal values throw, DBNull throws with its type name, and null throws
        /// NullReferenceException while the message is built.
        /// </summary>
        public static bool GetBooleanValue(object inValue)
        {
            if (inValue is bool)
                return (bool)inValue;
            else if (inValue is string)
                if ((string)inValue == "0")
                    return false;
                else if ((string)inValue == "1")
                    return true;
                else
                    return bool.Parse((string)inValue);
            else if (inValue is Int16)
                if ((short)inValue == 1)
                    return true;
                else
                    return false;
            else if (inValue is Int32)
                if ((int)inValue == 1)
                    return true;
                else
                    return false;
            else throw new Exception("Can not convert to Boolean," + inValue.GetType().ToString());
        }

        /// <summary>
        /// DBNull and null give defaultValue. The other branches come in a different order from the
        /// overload above but give the same results.
        /// </summary>
        public static bool GetBooleanValue(object inValue, bool defaultValue)
        {
            if (Convert.IsDBNull(inValue))
                return defaultValue;
            else if (inValue == null)
                return defaultValue;
            else if (inValue is bool)
                return (bool)inValue;
            else if (inValue is Int16)
                if ((short)inValue == 1)
                    return true;
                else
                    return false;
            else if (inValue is Int32)
                if ((int)inValue == 1)
                    return true;
                else
                    return false;
            else if (inValue is string)
                if ((string)inValue == "0")
                    return false;
                else if ((string)inValue == "1")
                    return true;
                else
                    return bool.Parse((string)inValue);
            else throw new Exception("Can not convert to Boolean," + inValue.GetType().ToString());
        }

        #endregion

		#region DateTime

		/// <summary>
		/// 格式化为字符串
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string FormatToString(DateTime value)
		{
			// DateTime.MinValue, the sentinel for no date, gives an empty string. Other values use
			// the invariant culture's general pattern, so the text does not depend on the thread's
			// culture.
			if(value == DateTime.MinValue)
				return string.Empty;
			else
				return value.ToString(DateTimeFormatInfo.InvariantInfo);
		}
		#endregion

		#region Guid

		/// <summary>
		/// 格式化为字符串
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string FormatToString(Guid value)
		{
			// Guid.Empty gives an empty string. Other values use the default format of 32
			// lowercase hex digits in hyphenated groups.
			if(value == Guid.Empty)
				return string.Empty;
			else
				return value.ToString();
		}

		#endregion

		#region object 
		/// <summary>
		/// 格式化为字符串
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string FormatToString(Object value)
		{
			// DBNull and null give an empty string, and the listed integer and decimal types print
			// with the invariant culture. double, float, byte and bool fall to the last branch and
			// print with the current culture, so a double 1.5 can come out as "1,5". A string
			// comes back unchanged.
			if (value is DBNull)
				return string.Empty;
			else if (value == null)
				return string.Empty;
			else if (value is DateTime)
				return FormatToString((DateTime)value);
			else if(value is int)
				return ((int)value).ToString(NumberFormatInfo.InvariantInfo);
            else if (value is Int16)
                return ((Int16)value).ToString(NumberFormatInfo.InvariantInfo);
			else if(value is Int64)
				return ((Int64)value).ToString(NumberFormatInfo.InvariantInfo);
			else if(value is decimal)
				return ((decimal)value).ToString(NumberFormatInfo.InvariantInfo);
			else if(value is String)
				return ((string)value).ToString(NumberFormatInfo.InvariantInfo);
			else if(value is Guid)
				return FormatToString((Guid)value);
			else
				return value.ToString();
		}
		#endregion

        #region add new api

        //new api
        public static void RunSelectCommand(string commandString, out IDataReader datareader)
        {
            // A null connection string makes GetConnection use the ConnectionString property.
            RunSelectCommand(null, commandString, out datareader);
        }

        /// <summary>
        /// GetConnection hands back a connection that is already open, so the state check below
        /// finds it open and Open is not called. A CommandTimeout of 0 lets the query run with no
        /// time limit. With SequentialAccess, each row's columns must be read in ascending order.
        /// The caller owns the returned reader.
        /// </summary>
        public static void RunSelectCommand(string connectionString, string commandString, out IDataReader datareader)
        {
            // The connection is not closed here because the returned reader still needs it;
            // closing the reader closes the connection.
            IDbCommand selectCommand = null;
            OleDbConnection dbConnection = GetConnection(connectionString);
            selectCommand = new OleDbCommand(commandString, dbConnection);
            selectCommand.CommandTimeout = 0;
            if (selectCommand.Connection.State != ConnectionState.Open)
                selectCommand.Connection.Open();
            datareader = selectCommand.ExecuteReader(CommandBehavior.SequentialAccess | CommandBehavior.CloseConnection);
            selectCommand.Dispose();
        }

        public static void RunSelectCommand(string commandString, out IDataReader datareader, params IDbDataParameter[] prams)
        {
            RunSelectCommand(null, commandString, out datareader, prams);
        }

        /// <summary>
        /// Same as the overload above, with the parameters added in the given order, which is the
        /// order OLE DB binds them to the placeholders. Each parameter object joins this command's
        /// collection, so the same object cannot then be added to another command.
        /// </summary>
        public static void RunSelectCommand(string connectionString, string commandString, out IDataReader datareader, params IDbDataParameter[] prams)
        {
            IDbCommand selectCommand = null;
            OleDbConnection dbConnection = GetConnection(connectionString);
            selectCommand = new OleDbCommand(commandString, dbConnection);
            selectCommand.CommandTimeout = 0;
            if (prams != null)
            {
                foreach (IDbDataParameter sprm in prams)
                    selectCommand.Parameters.Add(sprm);
            }

            if (selectCommand.Connection.State != ConnectionState.Open)
                selectCommand.Connection.Open();
            datareader = selectCommand.ExecuteReader(CommandBehavior.SequentialAccess | CommandBehavior.CloseConnection);
            selectCommand.Dispose();
        }


        /// <summary>
        /// A null connection string makes GetConnection use the ConnectionString property.
        /// </summary>
        public static void RunCommand(string commandString, params IDbDataParameter[] prams)
        {
            RunCommand(null, commandString, prams);
        }

        /// <summary>
        /// Runs a statement that returns no rows and discards the affected-row count. The
        /// connection is disposed in the finally block even when execution fails. GetConnection is
        /// called before the try, so an error while opening reaches the caller directly.
        /// </summary>
        public static void RunCommand(string connectionString, string commandString, params IDbDataParameter[] prams)
        {
            IDbCommand command;
            OleDbConnection dbConnection = GetConnection(connectionString);
            try
            {
                command = new OleDbCommand(commandString, dbConnection);
                command.CommandTimeout = 0;
                if (prams != null)
                {
                    foreach (IDbDataParameter sprm in prams)
                        command.Parameters.Add(sprm);
                }

                if (command.Connection.State != ConnectionState.Open)
                    command.Connection.Open();
                command.ExecuteNonQuery();
                command.Dispose();
            }
            finally
            {
                if (dbConnection != null)
                    dbConnection.Dispose();
            }
        }

        /// <summary>
        ///运行Command
        /// </summary>
        /// <param name="commandString"></param>
        /// <param name="prams"></param>
        /// <returns></returns>
        public static object RunScalarCommand(string commandString, params IDbDataParameter[] prams)
        {
            return RunScalarCommand(null, commandString, prams);
        }

        /// <summary>
        /// 运行Command
        /// </summary>
        /// <param name="commandString"></param>
        /// <param name="prams"></param>
        /// <returns></returns>
        public static object RunScalarCommand(string connectionString, string commandString, params IDbDataParameter[] prams)
        {
            IDbCommand command;
            OleDbConnection dbConnection = GetConnection(connectionString);
            try
            {
                command = new OleDbCommand(commandString, dbConnection);
                command.CommandTimeout = 0;
                if (prams != null)
                {
                    foreach (IDbDataParameter sprm in prams)
                        command.Parameters.Add(sprm);
                }

                if (command.Connection.State != ConnectionState.Open)
                    command.Connection.Open();
                // ExecuteScalar gives the first column of the first row. It returns null when
                // there are no rows and DBNull when that value is NULL; the Get*Value methods with
                // a fallback turn either into a default. The result is taken before the finally
                // block disposes the connection.
                return command.ExecuteScalar();
            }
            finally
            {
                if (dbConnection != null)
                    dbConnection.Dispose();
            }
        }

        public static void RunSelectCommand(string commandString, out DataTable dataTable, params IDbDataParameter[] prams)
        {
            RunSelectCommand(null, commandString, out dataTable, prams);
        }

        /// <summary>
        /// Fills a DataSet through an OleDbDataAdapter on the already open connection and returns
        /// the first table; any further result sets are dropped. Errors while filling are rethrown
        /// with the SQL text as the message and the original exception as the inner one. These
        /// include a statement that returns no result set, which makes Tables[0] throw. The
        /// connection is disposed in the finally block.
        /// </summary>
        public static void RunSelectCommand(string connectionString, string commandString, out DataTable dataTable, params IDbDataParameter[] prams)
        {
            IDbDataAdapter da;
            
            OleDbConnection dbConnection = GetConnection(connectionString);
            try
            {
                da = new OleDbDataAdapter(commandString, dbConnection);
                da.SelectCommand.CommandTimeout = 0;
                if (prams != null)
                {
                    foreach (IDbDataParameter sprm in prams)
                        da.SelectCommand.Parameters.Add(sprm);
                }

                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds);
                    dataTable = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    throw new Exception(commandString, ex);
                }
            }
            finally
            {
                if (dbConnection != null)
                    dbConnection.Dispose();
            }
        }

        

        /// <summary>
        /// Uses the ConnectionString property.
        /// </summary>
        public static OleDbConnection GetConnection()
        {
            return GetConnection(null);
        }

        /// <summary>
        /// 取数据库连接
        /// </summary>
        /// <returns></returns>
        public static OleDbConnection GetConnection(string connectionString)
        {
            // Returns an open connection that the caller must dispose. A non-empty argument wins;
            // null or empty falls back to the ConnectionString property, which in turn falls back
            // to the runtime setting. SET_ISOLATION_SQL runs on the connection before it is
            // returned, so every caller's command runs after it. If opening or that statement
            // fails, the exception propagates and no connection is returned.
            OleDbConnection conn;
            if (connectionString != null && connectionString.Length > 0)
                conn = new OleDbConnection(connectionString);
            else
                conn = new OleDbConnection(ConnectionString);

            IDbCommand command = new OleDbCommand(SET_ISOLATION_SQL, conn);
            command.CommandTimeout = 0;
            command.Connection.Open();
            command.ExecuteNonQuery();

            return conn;
        }

        /// <summary>
        /// Reads fall back to the runtime setting whenever no value has been set, so assigning null
        /// or an empty string restores the fallback. The value is static: one for every caller and
        /// thread in the process.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                if (_connectionString == null || _connectionString.Length == 0)
                    return HRMSRuntime.DbSetting.ConnectionString;
                else
                    return _connectionString;
            }
            set 
            {
                _connectionString = value;
            }
        }

        /// <summary>
        /// Read from the runtime setting on every access, so the server-specific parameter builders
        /// follow any change to it. Values other than SqlServer and Oracle make those builders
        /// throw.
        /// </summary>
        public static DbServerType DbServerType
        {
            get
            {
                return HRMSRuntime.DbSetting.DbServerType;
            }
        }

        #endregion

        #region 执行带参数的存储过程

        /// <summary>
        /// 执行存储过程
        /// </summary>
        public static void RunStoredProcedure(string procName)
        {
            // A null connection string makes GetConnection use the ConnectionString property.
            RunStoredProcedure(null, procName);
        }

        /// <summary>
        /// Runs procName as a stored procedure name, not as SQL text. Errors inside the try are
        /// rethrown as a plain Exception whose message is procName, a colon and the original
        /// message; the original exception is not attached. GetConnection is called before the try,
        /// so an error while opening reaches the caller unwrapped.
        /// </summary>
        public static void RunStoredProcedure(string connString, string procName)
        {
            using (OleDbConnection conn = GetConnection(connString))
                try
                {
                    IDbCommand command = conn.CreateCommand();
                    command.CommandText = procName;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandTimeout = 0;
                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception e)
                {
                    throw new Exception(procName + ":" + e.Message);
                }
                finally
                {
                    conn.Dispose();
                }
        }

        /// <summary>
        /// 执行存储过程，支持参数
        /// </summary>
        public static void RunStoredProcedure(string procName, params IDbDataParameter[] paramsArray)
        {
            RunStoredProcedure(null, procName, paramsArray);
        }

        /// <summary>
        /// Adds paramsArray in order before running. A null array throws inside the try and arrives
        /// wrapped like any other error; an omitted params list is an empty array and adds nothing.
        /// The caller can read output parameter values from its parameter objects after the call
        /// returns.
        /// </summary>
        public static void RunStoredProcedure(string connString, string procName, params IDbDataParameter[] paramsArray)
        {
            using (OleDbConnection conn = GetConnection(connString))
                try
                {
                    IDbCommand command = conn.CreateCommand();
                    command.CommandText = procName;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandTimeout = 0;
                    //设置参数

                    foreach (IDbDataParameter prm in paramsArray)
                        command.Parameters.Add(prm);

                    command.ExecuteNonQuery();
                    command.Dispose();
                }
                catch (Exception e)
                {
                    throw new Exception(procName + ":" + e.Message);
                }
                finally
                {
                    conn.Dispose();
                }
        }

        /// <summary>
        /// 执行存储过程
        /// 返回返回的记录集
        /// </summary>
        public static void RunStoredProcedure(string procName, out DataTable dataTable)
        {
            RunStoredProcedure(null, procName, out dataTable);
        }

        /// <summary>
        /// Fills a DataSet through an adapter and returns its first table. A procedure that returns
        /// no result set makes Tables[0] throw, and that error arrives wrapped with procName, the
        /// same way as other errors in the overloads above.
        /// </summary>
        public static void RunStoredProcedure(string connString, string procName, out DataTable dataTable)
        {
            using (OleDbConnection conn = GetConnection(connString))
                try
                {

                    DataSet ds = new DataSet();
                    IDbCommand command = conn.CreateCommand();
                    command.CommandText = procName;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandTimeout = 0;
                    OleDbDataAdapter da = new OleDbDataAdapter((OleDbCommand)command);
                    da.Fill(ds);
                    da.Dispose();
                    command.Dispose();
                    dataTable = ds.Tables[0];
                }
                catch (Exception e)
                {
                    throw new Exception(procName + ":" + e.Message);
                }
                finally
                {
                    conn.Dispose();
                }
        }

        /// <summary>
        /// 执行存储过程，支持参数
        /// 返回返回的记录集
        /// </summary>
        public static void RunStoredProcedure(string procName, out DataTable dataTable, params IDbDataParameter[] paramsArray)
        {
            RunStoredProcedure(null, procName, out dataTable, paramsArray);
        }

        /// <summary>
        /// Combines the two overloads above: parameters are added in order, the first result set
        /// comes back, and errors arrive wrapped with procName.
        /// </summary>
        public static void RunStoredProcedure(string connString, string procName, out DataTable dataTable, params IDbDataParameter[] paramsArray)
        {
            using (OleDbConnection conn = GetConnection(connString))
                try
                {

                    DataSet ds = new DataSet();
                    IDbCommand command = conn.CreateCommand();
                    command.CommandText = procName;
                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandTimeout = 0;
                    //设置参数
                    foreach (IDbDataParameter prm in paramsArray)
                        command.Parameters.Add(prm);

                    OleDbDataAdapter da = new OleDbDataAdapter((OleDbCommand)command);
                    da.Fill(ds);
                    da.Dispose();
                    command.Dispose();
                    dataTable = ds.Tables[0];
                }
                catch (Exception e)
                {
                    throw new Exception(procName + ":" + e.Message);
                }
                finally
                {
                    conn.Dispose();
                }
        }

        #endregion
        #region 新接口
        /// <summary>
        /// 根据查询语句获取dataAdapter
        /// </summary>		
        public static DbDataAdapter GetDataAdapter(IDbCommand selectCommand)
        {
            // Accepts only an OleDbCommand; null or any other command type throws
            // ArgumentException without a message. The adapter uses the command and its connection
            // as they are.
            OleDbCommand oleDBCommand = selectCommand as OleDbCommand;
            if (oleDBCommand == null)
                throw new ArgumentException();
            return new OleDbDataAdapter(oleDBCommand);
        }


        /// <summary>
        /// 根据DataAdapter取到commandBuilder
        /// </summary>		
        public static ICommandBuilder GetCommandBuilder(DbDataAdapter adapter)
        {
            // Assumes the adapter is an OleDbDataAdapter; any other DbDataAdapter throws
            // ArgumentException.
            return new Kingdee.ERP.BI.Common.CommandBuilder.OleDbCommandBuilder(adapter);
        }

		#endregion
        #region 字符串转换
        /// <summary>
        /// 将字符串转为UTF-8格式
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string ConverToUTF8(string s)
        {
            // A null s throws NullReferenceException at the first Length check. ASCII characters
            // such as space, '%' and '&' are copied unchanged, so "a b中" gives "a b%E4%B8%AD". A
            // lone surrogate that Encoding.UTF8 cannot encode is replaced by the replacement
            // character, which comes out as %EF%BF%BD.
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];

                // ASCII characters pass through unchanged; the others, such as é and 中, are
                // UTF-8 encoded.
                if (c >= 0 && c <= 127)
                {
                    builder.Append(c.ToString());
                }
                else
                {
                    // A surrogate pair is encoded together, as the one code point it stands for.
                    string ch = char.IsHighSurrogate(c) && i + 1 < s.Length ? s.Substring(i++, 2) : c.ToString();
                    byte[] bts = System.Text.Encoding.UTF8.GetBytes(ch);

                    foreach (byte b in bts)
                    {
                        // "X" drops leading zeros, so a byte below 0x10 gives a single hex digit;
                        // UTF-8 bytes for characters above 127 are always 0x80 or higher, so here
                        // each escape is two digits, e.g. 中 becomes %E4%B8%AD.
                        builder.Append("%" + b.ToString("X"));
                    }
                }
            }
            return builder.ToString();
        }
        #endregion

        #region 四舍五入
        /// <summary>
        /// 四舍五入
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static decimal KDRound(decimal oldValue, int index)
        {
            // Rounding works on the magnitude, so negative values mirror positive ones: -2.345
            // becomes -2.3451 and rounds to -2.35 at index 2. index must lie between 0 and 28, the
            // range Math.Round accepts for decimals.
            string str;
            decimal newValue;
            try
            {
                // A decimal keeps its scale when printed, so 2.300 prints as "2.300" and counts as
                // three decimals. At index 2 it becomes 2.3001 and rounds to 2.30.
                str = oldValue.ToString(NumberFormatInfo.InvariantInfo);
                // Values printed with no more decimals than index need no rounding, so they are
                // rounded directly with nothing appended: 2.3 stays 2.3 at index 2.
                if (str.IndexOf(".") >= 0 && str.Length - str.IndexOf(".") - 1 > index)
                {
                    // Appending "1" to a value with more decimals than index turns an exact
                    // half at the rounding position into slightly more than a half, so Math.Round
                    // (banker's rounding by default) rounds it up: 2.345 becomes 2.3451, which
                    // rounds to 2.35 at index 2 instead of 2.34.
                    str = str + "1"; //对793.765411;进行舍入，它的decimal字符串是：793.7654110000000000000000000,有理数先取一位，统一成x.xxx1的形式。
                    // ToString and decimal.Parse both use the invariant culture, so the point is
                    // found whatever the current culture's decimal separator.
                    newValue = decimal.Parse(str, NumberFormatInfo.InvariantInfo);
                    return Math.Round(newValue, index);
                }
                else
                    return Math.Round(oldValue, index);
            }
            catch
            {
                // Any failure in parsing or rounding falls back to plain Math.Round. An index
                // outside 0 to 28 throws again here, so an ArgumentOutOfRangeException reaches the
                // caller.
                return Math.Round(oldValue, index);
            }
        }
        #endregion
	}
}
