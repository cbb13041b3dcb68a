/*
 * Keeps scheduled jobs in memory in a list that is re-sorted by start time after each change made
 * through the queue, so the first element is the earliest job. Every public member locks on the
 * queue object itself and does its work inside that lock, so callers on other threads do not see a
 * half-sorted list. Membership tests use JobEntry.Equals, which matches on job id, so any JobEntry
 * carrying the same id can be used to find or remove an entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Kingdee.ERP.BI.Common.Schedule;

namespace Kingdee.ERP.BI.Common.Schedule
{
    /// <summary>
    /// Job 队列
    /// </summary>
    public class JobQueue
    {
        //Job集合
        private ArrayList queue = null;

        /// <summary>
        /// 获取Job队列中的第一个
        /// </summary>
        public virtual JobEntry Next
        {
            get
            {
                // Peeks without removing, so repeated reads return the same entry until it is
                // removed.
                lock (this)
                {
                    if (queue.Count > 0)
                        return (JobEntry)queue[0];
                    else
                        return null;
                }
            }
        }

        /// <summary>
        /// 构造函数，初始化 Job 队列
        /// </summary>
        public JobQueue()
        {
            queue = new ArrayList(10);
        }

        /// <summary>
        /// 获取传入JobEntry在Job队列中的对象,没有返回null
        /// </summary>
        /// <param name="je"></param>
        /// <returns></returns>
        public virtual JobEntry GetJob(JobEntry je)
        {
            lock (this)
            {
                int index = -1;
                if (je != null)
                    index = queue.IndexOf(je);
                if (index < 0)
                    return null;
                // Returns the instance held in the queue, which may be a different object from the
                // argument that only shares its id.
                return (JobEntry)queue[index];
            }
        }

        /// <summary>
        /// 返回Job队列的克隆
        /// </summary>
        /// <returns></returns>
        public virtual ArrayList List()
        {
            lock (this)
            {
                // Returns a shallow copy so callers can iterate without holding the lock; an empty
                // queue gives null, not an empty list.
                if (queue != null && queue.Count > 0)
                    return (ArrayList)queue.Clone();
            }
            return null;
        }

        /// <summary>
        /// 添加Job进队列
        /// </summary>
        /// <param name="je"></param>
        public virtual void Add(JobEntry je)
        {
            // lock the queue
            lock (this)
            {
                queue.Add(je);
                SortQueue();
            }
        }

        /// <summary>
        /// 批量添加Job进队列
        /// </summary>
        /// <param name="jobEntries">Job队列</param>
        public virtual void BatchLoad(ICollection jobEntries)
        {
            lock (this)
            {
                if (jobEntries != null)
                {
                    // AddRange does not check for duplicates, so loading entries that are already
                    // queued adds them a second time.
                    queue.AddRange(jobEntries);
                    SortQueue();
                }
            }
        }

        /// <summary>
        /// 从队列中移除一个Job
        /// </summary>
        /// <param name="je"></param>
        public virtual void Remove(JobEntry je)
        {
            lock (this)
            {
                if (queue.Contains(je))
                {
                    queue.Remove(je);
                    SortQueue();
                }
            }
        }

        /// <summary>
        /// Re-sorts after the start time of a contained entry has been changed in place; the entry
        /// itself is not replaced.
        /// </summary>
        public virtual void Modify(JobEntry je)
        {
            // lock the queue
            lock (this)
            {
                if (queue.Contains(je))
                    SortQueue();
            }
        }

        public virtual void UpdateQueue(JobEntry je)
        {
            lock (this)
            {
                if (queue.Contains(je))
                {
                    queue.Remove(je);
                    SortQueue();
                }
            }
        }

        /// <summary>
        /// 自动排序
        /// </summary>
        private void SortQueue()
        {
            queue.Sort();
        }

    }
}
