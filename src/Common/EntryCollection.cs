/*
 * Stores entries as rows of the base class's DataTable and implements the base's abstract add,
 * insert, remove, contains and index-of hooks on top of that table. Each entry writes itself into
 * a fresh row through its CopyTo. Lookups match a row to an entry by comparing the row's ID
 * column, read as a Guid, with the entry's ID. Adding, inserting and removing throw the read-only
 * message when one is set.
 */
using System;
using System.Data;

namespace Kingdee.ERP.BI.Common
{
	/// <summary>
	/// Entry集合的基类
	/// </summary>
	public abstract class EntryCollection : BaseCollection
	{
		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public EntryCollection()
		{
		}
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="data"></param>
		public EntryCollection(DataTable data) :base(data)
		{
		}
		
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="dataReader"></param>
		public EntryCollection(IDataReader dataReader) :base(dataReader)
		{
		}

		#endregion

		#region 公开属性和方法
	
		private void AddInternal(IEntry item)
		{
			if (item == null) 
				throw new ArgumentNullException("item");

			if(_readOnlyErrorMsg!=null)
				throw new Exception(_readOnlyErrorMsg);

			DataRow dataRow = m_data.NewRow();
			item.CopyTo(dataRow);
			m_data.Rows.Add(dataRow);
			// Bumping the version makes an enumerator created earlier throw on its next MoveNext
			// that still has rows to visit.
			_version ++;
		}

		private void AddAtInternal(int pos,IEntry item)
		{
			if (item == null) 
				throw new ArgumentException("item");

			if(_readOnlyErrorMsg!=null)
				throw new Exception(_readOnlyErrorMsg);

			DataRow dataRow = m_data.NewRow();
			item.CopyTo(dataRow);
			m_data.Rows.InsertAt(dataRow,pos);
			_version ++;
		}
		
		private bool ContainsInternal(IEntry value) 
		{
			if (value == null) 
				throw new ArgumentException("value");
		
			int count = m_data.Rows.Count;
			DataRowCollection rows = m_data.Rows;
			for ( int i = 0; i < count; ++i ) 
			{
				// A row whose ID is DBNull fails this cast with InvalidCastException.
				if ((Guid)rows[i]["ID"] == value.ID )
					return true;
			}
			return false;
		}

		private void RemoveInternal(IEntry value)
		{
			if (value == null) 
				throw new ArgumentException("value");

			int pos = IndexOfInternal(value);
			// An entry with no matching row is ignored. A row that is found goes through RemoveAt,
			// which does the read-only check and the version bump.
			if (pos >= 0) 
				RemoveAt(pos);		
		}

		private int IndexOfInternal(IEntry value)
		{
			if (value == null) 
				throw new ArgumentException("value");
         

			int count = 	m_data.Rows.Count;
			DataRowCollection rows = m_data.Rows;
			for ( int i = 0; i < count; ++i ) 
			{
				if ((Guid)rows[i]["ID"] == value.ID )
					return i;
			}
			return -1;
		}

		/// <summary>
		/// 重载，增加项目
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override int BaseAdd(object value)
		{
			AddInternal((IEntry)value);
			// Returns the position found by ID, not the position just appended. If rows 0 and 3
			// both carry the same ID, the result is 0.
			return IndexOfInternal((IEntry)value);
		}

		/// <summary>
		/// 重载，删除项目
		/// </summary>
		/// <param name="value"></param>
		protected override  void BaseRemove(object value)
		{
			RemoveInternal((IEntry)value);
		}

		/// <summary>
		/// 重载，检测是否包含该项目
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override bool BaseContains(object value)
		{
			return ContainsInternal((IEntry)value);
		}

		/// <summary>
		/// 重载，返回指定项目的索引
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override int BaseIndexOf(object value)
		{
			return IndexOfInternal((IEntry)value);
		}

		/// <summary>
		/// 重载，插入项目
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		protected override void BaseInsert(int index,object value)
		{
			AddAtInternal(index,(IEntry)value);
		}

		#endregion
	}
}
