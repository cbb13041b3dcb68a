using System;
using System.Data;
using System.Collections;

namespace Kingdee.ERP.BI.Common
{

	/// <summary>
	/// 所有集合对象的基类
	/// </summary>
	public abstract class BaseCollection : IList, ICollection, IEnumerable
	{
		/// <summary>
		/// 内部DataTable
		/// </summary>
		protected DataTable m_data;

		/// <summary>
		/// 只读时产生的错误信息
		/// </summary>
		protected string _readOnlyErrorMsg;
	   
		/// <summary>
		/// 内部版本
		/// </summary>
		protected int _version;
	   
		/// <summary>
		/// 初始化内部DataTable
		/// </summary>
		protected abstract void InitDataTable();
	   
		/// <summary>
		/// 重载，获得集合中项目
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		protected abstract object GetItem(int index);

		/// <summary>
		/// 重载，设置集合中项目
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected abstract void SetItem(int index,object value);

		/// <summary>
		/// 重载，增加项目
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected abstract int BaseAdd(object value);

		/// <summary>
		/// 重载，删除项目
		/// </summary>
		/// <param name="value"></param>
		protected abstract void BaseRemove(object value);

		/// <summary>
		/// 重载，检测是否包含该项目
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected abstract bool BaseContains(object value);

		/// <summary>
		/// 重载，返回指定项目的索引
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected abstract int BaseIndexOf(object value);

		/// <summary>
		/// 重载，插入项目
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected abstract void BaseInsert(int index,object value);
	 
	#region 公开属性和方法
	   
	   
		/// <summary>
		/// 构造函数
		/// </summary>
		public BaseCollection()
		{
			// The abstract InitDataTable runs from the base constructor, before any derived
			// constructor body, so overrides must not rely on derived fields being set.
			InitDataTable();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="data"></param>
		public BaseCollection(DataTable data) 
		{
			if(data==null)
				throw new ArgumentException("data");

			// The collection owns a full copy of schema and rows, so later changes to the source
			// table do not reach it.
			m_data = data.Copy();
		}
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="dataReader"></param>
		public BaseCollection(IDataReader dataReader) 
		{
			if ( dataReader == null)
				throw new ArgumentException("dataReader");

			// The schema table describes the reader's fields as rows: each one becomes a column
			// of the same name and type, and each value below is stored by ordinal into it.
			m_data = new DataTable();
			foreach (DataRow field in dataReader.GetSchemaTable().Rows)
				m_data.Columns.Add((string)field["ColumnName"], (Type)field["DataType"]);

			int fieldCount = dataReader.FieldCount;

			// The reader is read to the end here but never closed; the caller keeps ownership of
			// it.
			while(dataReader.Read())
			{
				DataRow dataRow = m_data.NewRow();

				for(int i = 0; i < fieldCount; ++i)
					dataRow[i] = dataReader.GetValue(i);

				m_data.Rows.Add(dataRow);
			}
		}
	

		/// <summary>
		/// 清空集合中的所有内容
		/// </summary>
		public void Clear() 
		 {
			 // Rows are removed one at a time. The version counter is not bumped, so an enumerator
			 // that is already open does not detect the clear.
			 if(m_data != null)
			 {
				DataRowCollection rows=m_data.Rows;

				while(rows.Count>0)
					 rows.RemoveAt(0);  
			 }
		 }

		// Summary:
		//     Gets the DataTable that holds the rows of the collection.
		//
		// Returns:
		//     The DataTable that holds the rows of the collection.
		public DataTable Data 
		{
			get 
			{ 
				return m_data; 
			}
		}
	   
		// Summary:
		//     Gets the number of rows in the collection.
		//
		// Returns:
		//     The number of rows in the collection.
		public int Count 
		{
			get 
			{ 
				return m_data.Rows.Count; 
			}
		}

		// Summary:
		//     Gets an object that can be used to synchronize access to the collection.
		//
		// Returns:
		//     The current System.Object.
		public object SyncRoot 
		{
			get 
			{ 
				return this; 
			}
		}

		// Summary:
		//     Copies a collection to an System.Array, starting at a particular System.Array
		//     index.
		//
		// Parameters:
		//   array:
		//     The one-dimensional System.Array that is the destination of the elements
		//     copied from the collection. The System.Array must have zero-based indexing.
		//
		//   index:
		//     The zero-based index in array at which copying begins.
		public void CopyTo(Array array, int index)
		{
			if(array==null)
				throw new ArgumentException("array");

            // A null table copies nothing, but a null array has already thrown above.
            if(m_data==null)
                return;
			if ( array != null && array.Rank != 1 )
				throw new Exception(HRMSRuntime.FormatResourceString("InvalidArgumentValue","array"));
			// The target must hold index + Count slots; a shorter array makes SetValue throw part
			// way through the copy.
			for ( int i = 0; i < this.Count; ++i )
				array.SetValue( this.GetItem(i), index + i);
		}

		// Summary:
		//     Returns an enumerator that iterates through a collection.
		//
		// Returns:
		//     An System.Collections.IEnumerator that iterates through a collection.
		public IEnumerator GetEnumerator() 
		{ 
			return new BaseCollectionEnumerator(this); 
		}

		// Summary:
		//     Gets a value that indicates whether the collection is read-only.
		//
		// Returns:
		//     true if the collection is read-only; otherwise false.
		public bool IsReadOnly 
		{ 
			get 
			{ 
				// Read-only mode is signalled by a non-null message; SetCollectionReadOnly(null)
				// makes the collection writable again.
				return (_readOnlyErrorMsg!=null);  
			}
		}


		// Summary:
		//     Removes a row from the collection, based on its index.
		//
		// Parameters:
		//   index:
		//     The index of the row to remove.
		//
		// Exceptions:
		//   System.Exception:
		//     The collection is read-only.
		public void RemoveAt(int pos)
		{
			if(_readOnlyErrorMsg!=null)
				throw new Exception(_readOnlyErrorMsg);

			// Bumping the version makes any open enumerator throw on its next MoveNext.
			m_data.Rows.RemoveAt(pos);
			_version ++;
		}

		/// <summary>
		/// Returns the previous message so a caller can restore the earlier read-only state
		/// afterwards.
		/// </summary>
		internal string SetCollectionReadOnly(string errorMsg) 
		{
			string result = _readOnlyErrorMsg;
			_readOnlyErrorMsg = errorMsg;
			return result;
		}
		#endregion 

		#region ICollection Members
		object ICollection.SyncRoot
		{
			get { return this; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}
		#endregion

		#region IList Members
		/// <summary>
		/// IList mutations go straight to the abstract Base* hooks, so each subclass enforces the
		/// read-only rule itself.
		/// </summary>
		bool IList.IsFixedSize
		{
			get { return false; }
		}

		int IList.Add(object value)
		{
			return BaseAdd(value);
		}

		void IList.Remove(object value)						
		{
			BaseRemove(value);
		}

		bool IList.Contains(object value)
		{
			return BaseContains(value);
		}

		int IList.IndexOf(object value)						
		{
			return BaseIndexOf(value);
		}

		void IList.Insert(int index, object value)			
		{
			BaseInsert(index, value);
		}

		object IList.this[int index]
		{
			get { return GetItem(index); }
			set { SetItem(index, value); }
		}
		#endregion
		private class BaseCollectionEnumerator : IEnumerator 
		{
			private object _currentElement;
			private int _index;
			private BaseCollection _list;
			private int _version;

			internal BaseCollectionEnumerator(BaseCollection list) 
			{
				_list = list;
				_index = -1;
				_version = list._version;
			}

			/// <summary>
			/// The version is checked only while items remain; once the end is reached, a changed
			/// collection returns false instead of throwing.
			/// </summary>
			public bool MoveNext() 
			{
				if (_index < _list.Count - 1) 
				{
					if (_version != _list._version)
						throw new InvalidOperationException(HRMSRuntime.FormatResourceString("ListEnumVersionMismatch"));
					_index++;
					_currentElement = _list.GetItem(_index);
					return true;
				}
				else 
				{
					// Parking the index at Count makes Current throw after enumeration has ended.
					_index = _list.Count;
					return false;
				}
			}

			public void Reset() 
			{
				if (_version != _list._version)
					throw new InvalidOperationException(HRMSRuntime.FormatResourceString("ListEnumVersionMismatch"));
				_currentElement = null;
				_index = -1;
			}

			object IEnumerator.Current 
			{
				get 
				{ 
					return Current; 
				}
			}

			public object Current 
			{
				get 
				{
					// Current is invalid both before the first MoveNext and after the last one.
					if (_index == -1)
						throw new InvalidOperationException(HRMSRuntime.FormatResourceString("ListEnumCurrentOutOfRange"));
					if (_index >= _list.Count)
						throw new InvalidOperationException(HRMSRuntime.FormatResourceString("ListEnumCurrentOutOfRange"));
					return _currentElement;
				}
			}
		}
	}
}
