/*
 * A base for table-bound data access over OLE DB against a SQL Server database. Subclasses supply
 * the table and key names and the insert, update and delete commands. The class reads column
 * metadata from the server catalog and uses it to build an empty typed DataTable and a generated
 * SELECT, and to check field names before they go into SQL text. Saving pushes a DataTable through
 * a data adapter; other methods read, delete or count rows. Each public call first runs
 * SetConnectoin, which copies the chosen connection string into the static
 * DbUtils.ConnectionString that every later DbUtils call here relies on.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.Text;
using Kingdee.ERP.BI.Common.Exceptions;

using Kingdee.ERP.BI.Common;


namespace Kingdee.ERP.BI.Data
{
    /// <summary>
    /// 数据库基类
    /// </summary>
    public class BaseDB
    {


        /// <summary>
        /// 当前数据连接的连接信息
        /// </summary>
        private BIConnectionInfo _connectionInfo;

        /// <summary>
        /// 当前数据连接的连接信息
        /// </summary>
        public BIConnectionInfo ConnectionInfo
        {
            get { return _connectionInfo; }
            set { _connectionInfo = value; }
        }

        /// <summary>
        /// 构造方法--BaseDB
        /// </summary>
        public BaseDB()
        {
        }

        /// <summary>
        /// 新增记录后取得的主键值
        /// </summary>
        private int _currentKeyValue = 0;

        /// <summary>
        /// 继承类必须返回操作对应表名称（适用数据实体上下文）
        /// </summary>
        public virtual string TableName
        {
            // The base returns null, and string.Format renders null as empty text, so a subclass
            // must override this or every generated statement has an empty table name.
            get { return null; }
        }

        /// <summary>
        /// 继承类必须返回操作对应表主键的名称
        /// </summary>
        public virtual string PrimaryKeyName
        {
            // Also null in the base; IsDuplicate, OnRowUpdated and the key-based select and delete
            // statements all place this name directly into their SQL.
            get { return null; }
        }

        /// <summary>
        /// 取得对应表的SchemaTable
        /// </summary>
        protected DataTable SchemaTable
        {
            // Every read runs a fresh catalog query with no caching. It returns one row per column
            // of the table whose name matches TableName, with the columns FieldName, DataType and
            // AllowDBNull.
            get
            {
                // 只取硬盘表，不取SQLSERVER特有的系统表和其它非硬盘表
                string sql = @"
						SELECT A.name AS FieldName, B.name AS DataType, A.isnullable AS AllowDBNull 
						FROM syscolumns A
							INNER JOIN systypes B ON A.xtype = B.xtype
							INNER JOIN sysobjects C ON A.id = C.id
						WHERE (B.status = '0' OR B.status = '2') AND C.name = '{0}'
					";

                // This instance is replaced by the out argument of the next call.
                DataTable schemaTable = new DataTable();
                DbUtils.RunSelectCommand(string.Format(sql, TableName), out schemaTable);
                return schemaTable;
            }
        }

        /// <summary>
        /// 取得空表结构
        /// </summary>
        public DataTable EmptyTable
        {
            get
            {
                // Passing null keeps the stored ConnectionInfo and only re-applies its connection
                // string to DbUtils before the catalog query.
                SetConnectoin(null);
                DataTable schemaTable = SchemaTable;
                if (schemaTable == null) throw new BaseDBArgumentNullException();

                DataTable returnTable = new DataTable(TableName);

                DataRowCollection schemaRows = schemaTable.Rows;

                for (int i = 0; i < schemaRows.Count; i++)
                {
                    // GetFieldType turns the catalog type name into a .NET type name that
                    // Type.GetType can resolve; for example "int" becomes "System.Int32" and the
                    // column gets typeof(int).
                    DataColumn column = new DataColumn(((string)schemaRows[i]["FieldName"]), 
						System.Type.GetType(GetFieldType( schemaRows[i]["DataType"].ToString() ) ));                   
                    // The catalog flag is numeric, and Convert.ToBoolean maps any nonzero value to
                    // true.
                    column.AllowDBNull = System.Convert.ToBoolean(schemaRows[i]["AllowDBNull"]);
                    returnTable.Columns.Add(column);
                }
                // Clone copies the columns, constraints and table name but no rows, so the caller
                // gets a schema-only table.
                return returnTable.Clone();
            }
        }



        /// <summary>
        /// 保存实体数据（新增或修改时可用）
        /// </summary>
        /// <param name="connectionInfo">连接信息</param>
        /// <param name="dt">待保存实体数据（一般新增或修改时用）</param>
        public void Save(BIConnectionInfo connectionInfo, DataTable dt)
        {
            // The supplied connection info replaces the stored one for this and all later calls on
            // this instance.
            InsertOrUpdate(connectionInfo, dt);
           
        }

        /// <summary>
        /// 保存数据（新增或修改时可用）
        /// </summary>
        /// <param name="dt">数据</param>
        public void Save(DataTable dt)
        {
            // With null the stored ConnectionInfo, or whatever DbUtils already holds, is used.
            InsertOrUpdate(null, dt);
        }

        /// <summary>
        /// 根据提供的oid删除对应的记录
        /// </summary>
        /// <param name="oid">oid</param>
        public virtual void Delete(string oid)
        {
            // Subclasses may override either Delete overload; the base versions both end in
            // DeleteEntityData.
            Delete(null, oid);
        }

        /// <summary>
        /// 根据提供的oid删除对应的记录
        /// </summary>
        /// <param name="oid">oid</param>
        /// <param name="connectionInfo">用户连接信息</param>
        public virtual void Delete(BIConnectionInfo connectionInfo, string oid)
        {
            DeleteEntityData(connectionInfo, oid);
        }

        /// <summary>
        /// 根据提供的oid获得对应的记录
        /// </summary>
        /// <param name="oid">oid</param>
        /// <returns>返回对应表的记录集</returns>
        public DataTable GetEntityData(string oid)
        {
            return GetEntityData(null, oid);
        }

        /// <summary>
        /// 根据提供的oid获得对应的记录
        /// </summary>
        /// <param name="connectionInfo">用户连接信息</param>
        /// <param name="oid">oid</param>
        /// <returns>返回对应表的记录集</returns>
        public DataTable GetEntityData(BIConnectionInfo connectionInfo, string oid)
        {
            // The statement comes from the overridable GetSelectEntityDataSqlString, so the base
            // returns at most one row; an unknown oid yields an empty table.
            SetConnectoin(connectionInfo);
            DataTable dt;
            string sql = GetSelectEntityDataSqlString(oid);
            DbUtils.RunSelectCommand(sql, out dt);
            return dt;
        }

        /// <summary>
        /// 获取对应表的所有数据
        /// </summary>
        /// <returns>返回对应表的记录集</returns>
        public DataTable GetEntityDatas()
        {
            return GetEntityDatas(null);
        }

        /// <summary>
        /// 获取对应表的所有数据
        /// </summary>
        /// <param name="connectionInfo">用户连接信息</param>
        /// <returns>返回对应表的记录集</returns>
        public DataTable GetEntityDatas(BIConnectionInfo connectionInfo)
        {
            SetConnectoin(connectionInfo);
            DataTable dt;
            string sql = GetSelectAllSqlString();
            DbUtils.RunSelectCommand(sql, out dt);
            return dt;
        }

        /// <summary>
        /// 根据提供的字段fieldName得到字段视图（EVEW）是否存在相等的字段fieldValue值，判断是否重复
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <param name="fieldValue">字段值</param>
        /// <returns>存在则返回true，不存在则返回false</returns>
        public bool Exist(string fieldName, string fieldValue)
        {
            return Exist(null, fieldName, fieldValue);
        }

        
        /// <summary>
        /// 除oid为keyvalue外是否存在与fieldName的值相等的字段fieldValue
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <param name="fieldValue">字段值</param>
        /// <returns>存在则返回true，不存在则返回false</returns>
        public bool IsDuplicate(BIConnectionInfo connectionInfo, string fieldName, string fieldValue,string keyVlaue)
        {
            // Counts rows where the field equals fieldValue and the key differs from keyVlaue, so
            // a record that is being edited does not count as its own duplicate. OLE DB binds ?
            // markers by position, so the parameter array order must match the text: value first,
            // then key.
            string sql = "SELECT COUNT(*) FROM {0} WHERE {1} = ? and " + this.PrimaryKeyName +" <> ? ";
            object count;
            OleDbParameter[] param = new OleDbParameter[] {
				new OleDbParameter("@fieldValue", OleDbType.VarWChar, 2000),
                new OleDbParameter("@keyVlaue", OleDbType.VarWChar, 2000)
               
			};
            param[0].Value = fieldValue;
            param[1].Value = keyVlaue;
            SetConnectoin(connectionInfo);
            // An unknown field name throws BaseDBException here, before the count query runs; the
            // returned catalog spelling is what goes into the SQL text.
            string columnName = GetCheckedFieldName(SchemaTable, fieldName);
            // Any failure is rethrown as BaseDBException carrying only the message text.
            try { count = DbUtils.RunScalarCommand(string.Format(sql, 
                TableName,columnName), param); }
            catch (Exception e) { throw new BaseDBException(e.Message); }
            return DbUtils.GetInt32Value(count) > 0 ? true : false;
        }

        /// <summary>
        /// 根据提供的字段fieldName得到字段视图（EVEW）是否存在相等的字段fieldValue值，判断是否重复
        /// </summary>
        /// <param name="connectionInfo">用户连接信息</param>
        /// <param name="fieldName">字段名</param>
        /// <param name="fieldValue">字段值</param>
        /// <returns>存在则返回true，不存在则返回false</returns>
        public bool Exist(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
        {
            return ExistEntity(connectionInfo, fieldName, fieldValue);
        }

        /// <summary>
        /// 根据提供的字段fieldName数组得到字段视图（EVEW）是否存在相等的字段fieldValue值数组
        /// </summary>
        /// <param name="fieldNames">字段名数组</param>
        /// <param name="fieldValues">字段值数组</param>
        /// <returns>存在则返回true，不存在则返回false</returns>
        public bool Exist(string[] fieldNames, string[] fieldValues)
        {
            return Exist(null, fieldNames, fieldValues);
        }

        /// <summary>
        /// 根据提供的字段fieldName数组得到字段视图（EVEW）是否存在相等的字段fieldValue值数组
        /// </summary>
        /// <param name="connectionInfo">用户连接信息</param>
        /// <param name="fieldNames">字段名数组</param>
        /// <param name="fieldValues">字段值数组</param>
        /// <returns>存在则返回true，不存在则返回false</returns>
        public bool Exist(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
        {
            return ExistEntity(connectionInfo, fieldNames, fieldValues);
        }

		/// <summary>
		/// 新增记录后取得的主键值
		/// </summary>
		public int CurrentKeyValue
		{
			// Starts at 0 and is changed only by OnRowUpdated, so it reflects the last row
			// processed by the most recent Save on this instance.
			get { return this._currentKeyValue; }
		}

        /// <summary>
        /// 插入或更新到数据库
        /// </summary>
        /// <param name="connectionInfo">连接信息</param>
        /// <param name="table">待插入或更新的数据表</param>
        private void InsertOrUpdate(BIConnectionInfo connectionInfo, DataTable table)
        {
            // A null table throws before any connection is opened.
            if (table == null) throw new BaseDBArgumentNullException();
            IDbConnection conn = null;
            DbDataAdapter adp = null;
            Common.CommandBuilder.ICommandBuilder cb = null;
            try
            {
                // The connection must be chosen before GetConnection, which reads the connection
                // string from DbUtils.
                SetConnectoin(connectionInfo);
                conn = DbUtils.GetConnection();
                // The select command is built from EmptyTable, which runs another catalog query,
                // so the adapter's column list follows the table's catalog columns.
                adp = DbUtils.GetDataAdapter(GetSelectCommand(conn));

                // Installs the insert, update and delete commands from the overridable Get*Command
                // methods.
                PutCommand(adp, conn);
                cb = DbUtils.GetCommandBuilder(adp);
                // The key handler is attached when any row is Added, and sets CurrentKeyValue as
                // each row is saved; a table with no rows saves nothing.
                if (table.Select("", "", DataViewRowState.Added).Length > 0)
                {
                    ((OleDbDataAdapter)adp).RowUpdated += new OleDbRowUpdatedEventHandler(OnRowUpdated);
                }
                // Update runs each changed row's command according to its RowState; ADO.NET raises
                // DBConcurrencyException when an update or delete affects no rows.
                adp.Update(table);
            }
            catch (DBConcurrencyException e)
            {
                // Only concurrency failures are wrapped; other exceptions pass through unchanged
                // after the finally block runs.
                throw new BaseDBException("数据库操作有并发错误!请稍后重试!", e);
            }
            finally 
            { 
                // The connection is closed and the builder disposed whether Update succeeds or
                // fails.
                if (conn != null) conn.Close();
                if (cb != null) cb.Dispose();
            }
        }

        /// <summary>
        /// 当数据适配器完成对数据库的插入或者更新命令后，要做的扩展功能。
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="args">事件传送的参数</param>
        protected virtual void OnRowUpdated(object sender, OleDbRowUpdatedEventArgs args)
        {
            // Fires once per saved row. For an inserted row it stores the highest key now in the
            // table. For any other row it resets the value to 0, so if a modified row follows an
            // inserted one, the result ends at 0.
            string sql = "select max(" + this.PrimaryKeyName + ") from  " + this.TableName;

            if (args.StatementType == StatementType.Insert)
            {
                // The unboxing cast requires the scalar to be an Int32; a key column of another
                // type throws InvalidCastException here.
                this._currentKeyValue = (int)DbUtils.RunScalarCommand(DbUtils.ConnectionString, sql);
            }
            else
                this._currentKeyValue = 0;
        }


        /// <summary>
        /// 根据提供的连接信息设置哪一数据库的连接
        /// </summary>
        /// <param name="connectionInfo">数据库的连接信息</param>
        protected void SetConnectoin(BIConnectionInfo connectionInfo)
        {
            //如果有传递参数，那么以参数为主，否则如果传递了实体控制器的连接信息，那么修改数据库连接信息
            if (connectionInfo != null)
            {
                // A non-null argument replaces the stored info, so later calls that pass null keep
                // using it.
                this.ConnectionInfo = connectionInfo;
            }
            // With no stored info or an empty connection string, DbUtils.ConnectionString keeps
            // whatever value it already had.
            if (this._connectionInfo != null && this._connectionInfo.ConnectionString.Length > 0)
            {
                DbUtils.ConnectionString = this._connectionInfo.ConnectionString;
            }
        }

        /// <summary>
        /// 判断是否存在字段值相等的记录
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <param name="fieldValue">字段值</param>
        /// <param name="connectionInfo">用户连接信息</param>
        /// <returns>存在则返回true，不存在则返回false</returns>
        private bool ExistEntity(BIConnectionInfo connectionInfo, string fieldName, string fieldValue)
        {
            // The field name is formatted into the text only after validation against the catalog;
            // the value travels as a positional parameter.
            string sql = "SELECT COUNT(*) FROM {0} WHERE {1} = ?";
            object count;
            OleDbParameter[] param = new OleDbParameter[] {
				new OleDbParameter("@fieldValue", OleDbType.VarWChar, 2000)
			};
            param[0].Value = fieldValue;
            SetConnectoin(connectionInfo);
            string columnName = GetCheckedFieldName(SchemaTable, fieldName);
            try { count = DbUtils.RunScalarCommand(string.Format(sql, TableName, columnName), param); }
            catch (Exception e) { throw new BaseDBException(e.Message); }
            return DbUtils.GetInt32Value(count) > 0 ? true : false;
        }

        /// <summary>
        /// 判断是否存在各字段值均相等的记录
        /// </summary>
        /// <param name="fieldNames">字段名数组</param>
        /// <param name="fieldValues">字段值数组</param>
        /// <param name="connectionInfo">用户连接信息</param>
        /// <returns>存在则返回true，不存在则返回false</returns>
        private bool ExistEntity(BIConnectionInfo connectionInfo, string[] fieldNames, string[] fieldValues)
        {
            // The constant 1=1 lets every field condition begin with AND. For example, names
            // {"Code","Name"} give "SELECT COUNT(*) FROM T WHERE  1=1 AND Code = ? AND Name = ?".
            // An empty name array leaves only 1=1, so the result is true whenever the table has
            // any row.
            string sql = "SELECT COUNT(*) FROM {0} WHERE  1=1";
            SetConnectoin(connectionInfo);
            object count;
            string commandText = string.Format(sql, TableName);
            // The catalog is read once and reused for every name in the loop.
            DataTable schemaTable = SchemaTable;
            // fieldValues must have at least as many entries as fieldNames; a shorter array throws
            // IndexOutOfRangeException in the loop.
            OleDbParameter[] param = new OleDbParameter[fieldNames.Length];
            for (int i = 0; i < fieldNames.Length; i++)
            {
                commandText += " AND ";
                commandText += GetCheckedFieldName(schemaTable, fieldNames[i]);
                commandText += " = ?";
                param[i] = new OleDbParameter("@fieldValue" + i, OleDbType.VarWChar, 2000);
                // A null value is compared as an empty string, so it matches '' rather than NULL
                // columns.
                param[i].Value = fieldValues[i] ?? string.Empty;
            }

            try { count = DbUtils.RunScalarCommand(commandText, param); }
            catch (Exception e) { throw new BaseDBException(e.Message); }
            return DbUtils.GetInt32Value(count) > 0 ? true : false;
        }

        /// <summary>
        /// 返回表中与给定字段名对应的列名，字段名不属于该表时抛出异常
        /// </summary>
        /// <param name="schemaTable">表结构</param>
        /// <param name="fieldName">字段名</param>
        /// <returns>列名</returns>
        private static string GetCheckedFieldName(DataTable schemaTable, string fieldName)
        {
            // The name is trimmed and compared case-insensitively, and the catalog spelling is
            // returned; for example " code " against a column Code returns "Code". A null schema,
            // a null name or no match all end in the exception.
            if (schemaTable != null && fieldName != null)
            {
                string name = fieldName.Trim();
                foreach (DataRow row in schemaTable.Rows)
                {
                    string columnName = Convert.ToString(row["FieldName"]);
                    if (string.Equals(columnName, name, StringComparison.OrdinalIgnoreCase))
                        return columnName;
                }
            }
            throw new BaseDBException("字段名无效: " + fieldName);
        }

        /// <summary>
        /// 根据提供的oid删除对应的记录
        /// </summary>
        /// <param name="oid">oid</param>
        /// <param name="connectionInfo">用户连接信息</param>
        private void DeleteEntityData(BIConnectionInfo connectionInfo, string oid)
        {
           
            // The statement depends only on TableName and PrimaryKeyName, so building it before
            // the connection is set does not affect the result.
            string sql = GetDeleteEntitySqlString(oid);
            SetConnectoin(connectionInfo);
            IDbConnection conn = DbUtils.GetConnection();
            IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = sql;
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
                // A bare throw rethrows the error with its original stack trace; the finally block
                // still disposes the command and connection.
                throw;
            }
            finally
            {
                cmd.Dispose();
                conn.Dispose();
            }
        }

        //取得表列的数据类型
		private static System.Collections.Hashtable _hashFieldType;
		/// <summary>
		/// Lazily fills a static Hashtable that maps lowercase SQL Server type names to case
		/// numbers, then switches on the number to get a .NET type name. An unknown name makes the
		/// indexer return null, and Convert.ToInt32(null) is 0, so it lands in case 0 and yields
		/// "System.String".
		/// </summary>
		private string GetFieldType( string value)
		{
			if (_hashFieldType == null)
			{
				_hashFieldType = new System.Collections.Hashtable(48);

				_hashFieldType.Add("varchar",0);
                _hashFieldType.Add("varbinary",1);
                _hashFieldType.Add("uniqueidentifier",2);
                _hashFieldType.Add("tinyint",3);
                _hashFieldType.Add("text",4);
                _hashFieldType.Add("smallint",5);
                _hashFieldType.Add("smalldatetime",6);
                _hashFieldType.Add("real",7);
                _hashFieldType.Add("nvarchar",8);
                _hashFieldType.Add("numeric",9);
                _hashFieldType.Add("ntext",10);
                _hashFieldType.Add("nchar",11);
                _hashFieldType.Add("int",12);
                _hashFieldType.Add("float",13);
                _hashFieldType.Add("decimal",14);
                _hashFieldType.Add("datetime",15);
                _hashFieldType.Add("char",16);
                _hashFieldType.Add("bit",17);
                _hashFieldType.Add("binary",18);
                _hashFieldType.Add("bigint",19);
                _hashFieldType.Add("money",20);
                _hashFieldType.Add("timestamp",21);
                _hashFieldType.Add("image",22);
			}

			// Lowercasing makes the lookup match keys such as "nvarchar" whatever case the catalog
			// reports.
			string key = value.ToLower();
			switch (Convert.ToInt32(_hashFieldType[key]))
			{
				case 0:
					return "System.String";
				
				case 1:
					return "System.Byte[]";
				
				case 2:
					return "System.Guid";
				
				case 3:
					return "System.Int16";
				
				case 4:
					return "System.String";
				
				
				case 5:
					return "System.Int16";
				
				case 6:
					return "System.DateTime";
				
				case 7:
					return "System.Double";
				
				case 8:
					return "System.String";
				
				case 9:
					return "System.Decimal";
				
				case 10:
					return "System.String";
				
				case 11:
					return "System.String";
				
				case 12:
					return "System.Int32";
				
				case 13:
					return "System.Double";
				
				case 14:
					return "System.Decimal";
				
				case 15:
					return "System.DateTime";
				
				case 16:
					return "System.String";
				
				case 17:
					return "System.Boolean";
				
				case 18:
					return "System.Byte[]";
				
				case 19:
					return "System.Int64";
				
				case 20:
					return "System.Decimal";
				
				case 21:
					return "System.Byte[]";
				
				case 22:
					return "System.Byte[]";
				
				default:
					return "System.String";
			}            
		}

        #region 与数据库操作相关的一些辅助方法。

        /// <summary>
        /// 给数据适配器设置必要的默认属性。
        /// </summary>
        /// <param name="adapter">适配器</param>
        /// <param name="conn">连接</param>
        protected virtual void PutCommand(DbDataAdapter adapter, IDbConnection conn)
        {
            // Adapters that do not implement IDbDataAdapter are left without these commands.
            IDbDataAdapter dataAdapter = adapter as IDbDataAdapter;
            if (dataAdapter != null)
            {
                dataAdapter.InsertCommand = GetInsertCommand(conn);
                dataAdapter.UpdateCommand = GetUpdateCommand(conn);
                dataAdapter.DeleteCommand = GetDeleteCommand(conn);
            }
        }

        /// <summary>
        /// 系统会调用这个方法取得对应的Select命令。
        /// </summary>
        /// <param name="conn">连接</param>
        /// <returns>命令</returns>
        protected virtual IDbCommand GetSelectCommand(IDbConnection conn)
        {
            // Built on the caller's connection; the adapter in InsertOrUpdate uses it as its
            // select command.
            IDbCommand dbCommand = conn.CreateCommand();
            dbCommand.CommandText = GenerateSelectSqlString();
            dbCommand.CommandType = CommandType.Text;
            return dbCommand;
        }

        /// <summary>
        /// 系统会调用这个方法取得对应的Update命令，这个方法需要子类重载提供具体的实现。
        /// </summary>
        /// <param name="conn">连接</param>
        /// <returns>命令</returns>
        protected virtual IDbCommand GetUpdateCommand(IDbConnection conn)
        {
            // The base returns null; subclasses override this and the two methods below to supply
            // the statements Update runs for modified, added and deleted rows.
            return null;
        }

        /// <summary>
        /// 系统会调用这个方法取得对应的Insert命令，这个方法需要子类重载提供具体的实现。
        /// </summary>
        /// <param name="conn">连接</param>
        /// <returns>命令</returns>
        protected virtual IDbCommand GetInsertCommand(IDbConnection conn)
        {
            return null;
        }

        /// <summary>
        /// 系统会调用这个方法取得对应的Delete命令，这个方法需要子类重载提供具体的实现。
        /// </summary>
        /// <param name="conn">连接</param>
        /// <returns>命令</returns>
        protected virtual IDbCommand GetDeleteCommand(IDbConnection conn)
        {
            return null;
        }

        /// <summary>
        /// 自动生成Select语句
        /// </summary>
        /// <returns>生成语句</returns>
        private string GenerateSelectSqlString()
        {
            // Uses EmptyTable so the column list follows the catalog; for a table T with columns
            // Id and Code the result is "SELECT Id, Code FROM T ".
            DataTable table = EmptyTable;
            if (table == null) throw new BaseDBArgumentNullException();

            StringBuilder sqlBuilder = new StringBuilder();

            sqlBuilder.Append("SELECT ");

            // 栏位
            DataColumnCollection columns = table.Columns;
            for (int i = 0; i < columns.Count; i++)
            {
                if (i != 0)
                    sqlBuilder.Append(", ");
                sqlBuilder.Append(columns[i].ColumnName);
            }

            // 表名称
            sqlBuilder.Append(" FROM ");
            sqlBuilder.Append(TableName);
            sqlBuilder.Append(' ');

            return sqlBuilder.ToString();
        }

        /// <summary>
        /// 根据主键字段获得实体的select SQL语句
        /// </summary>
        /// <param name="oid">主键值</param>
        /// <returns>实体的select SQL语句</returns>
        protected virtual string GetSelectEntityDataSqlString(string oid)
        {
            // TOP 1 is SQL Server syntax. Single quotes in the key are doubled and a null key
            // becomes '', so O'Neil is written as 'O''Neil'.
            return string.Format("SELECT TOP 1 * FROM {0} WHERE {1} = '{2}'", TableName, PrimaryKeyName, (oid ?? string.Empty).Replace("'", "''"));
        }

        /// <summary>
        /// 获取对应表的所有数据的select SQL语句
        /// </summary>
        protected virtual string GetSelectAllSqlString()
        {
            // Subclasses can override this to restrict or order the rows that GetEntityDatas
            // returns.
            return string.Format("SELECT  * FROM {0} ", TableName);
        }

        /// <summary>
        /// 根据主键字段删除实体的delete SQL语句
        /// </summary>
        /// <param name="oid">主键值</param>
        /// <returns>实体的delete SQL语句</returns>
        protected virtual string GetDeleteEntitySqlString(string oid)
        {
            // Deletes every row whose key equals the quoted value, using the same quote doubling
            // and null handling as the select above.
            string sql = "DELETE FROM {0} WHERE {1} = '{2}'";
            return string.Format(sql, TableName, PrimaryKeyName, (oid ?? string.Empty).Replace("'", "''"));
        }

        #endregion
    }
}
