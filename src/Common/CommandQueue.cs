/*
 * Wraps a non-generic Queue of commands as a serializable ICollection. The queue can be counted,
 * searched, cleared, copied, cloned and enumerated in queue order.
 */
using System;
using System.Collections;

namespace Kingdee.ERP.BI.Common
{
	/// <summary>
	/// 命令队列
	/// </summary>
	[Serializable]
	public class CommandQueue:ICollection, ICloneable
	{
		private Queue m_queue;

		/// <summary>
		/// 构造函数
		/// </summary>
		public CommandQueue()
		{
			m_queue = new Queue();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="queue"></param>
		public CommandQueue(CommandQueue queue)
			: this()
		{
			// Queue.Clone is shallow, so the copy shares the same command objects and only the
			// ordering is independent. The empty queue created by this() is replaced here.
			m_queue = (Queue)queue.m_queue.Clone();
		}

		#region Properties
		public int Count
		{
			get { return m_queue.Count;}
		}
		#endregion

		public void Clear()
		{
			m_queue.Clear();
		}

		public CommandQueue Clone()
		{
			return new CommandQueue(this);
		}

		public bool Contains(ICommand command)
		{
			// Contains uses each element's Equals, so the match is by reference unless the command
			// type overrides it.
			return m_queue.Contains(command);
		}

		public void CopyTo(Array array, int index)
		{
			m_queue.CopyTo(array,index);
		}

		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_queue.GetEnumerator();
		}
		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion

		#region ICollection Members

		bool ICollection.IsSynchronized
		{
			get { return m_queue.IsSynchronized;}
		}


		object ICollection.SyncRoot
		{
			get { return m_queue.SyncRoot;}
		}
		#endregion
	}
}
