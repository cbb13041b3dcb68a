/*
 * Checks job entries and the in-memory queue that orders them. Entries sort by start time but are
 * equal only by job id. The queue hands out the earliest entry as Next, re-sorts on Modify, and
 * drops entries on Remove or UpdateQueue. The last test holds the queue's own monitor to show that
 * UpdateQueue locks on the queue instance.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Kingdee.ERP.BI.Common.Schedule;
using Xunit;

namespace ERP.BI.Tests.Schedule
{
    public class JobQueueTests
    {
        /// <summary>
        /// The day number alone sets the order, and every call gets a new job id, so At(3) does not
        /// equal At(3).
        /// </summary>
        private static JobEntry At(int day)
        {
            return new JobEntry(new DateTime(2026, 1, day), typeof(SimpleJob), "day " + day);
        }

        [Fact]
        public void EntryReadsARowAndComparesByIdAndStartTime()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("TaskName", typeof(string));
            table.Columns.Add("StartAtTime", typeof(DateTime));
            table.Columns.Add("Args", typeof(string));
            table.Columns.Add("ConnectionString", typeof(string));
            Guid id = Guid.NewGuid();
            DataRow row = table.Rows.Add(id, "Some.Job,Some", new DateTime(2026, 2, 3), "a", "7");

            JobEntry entry = new JobEntry(row);
            Assert.Equal(id, entry.JobID);
            // Count is parsed from the ConnectionString column: "7" gives 7 and a non-number gives
            // 0.
            Assert.Equal(7, entry.Count);
            Assert.Equal("[(" + id + "),(Some.Job,Some),(7),(a)]", entry.ToString());
            row["ConnectionString"] = "seven";
            Assert.Equal(0, new JobEntry(row).Count);

            // Equality and hash code follow the job id only, so an entry built again from the
            // changed row is still equal.
            Assert.True(entry.Equals(new JobEntry(row)));
            Assert.Equal(entry.GetHashCode(), new JobEntry(row).GetHashCode());
            Assert.False(At(3).Equals(At(3)));
            Assert.True(At(1).CompareTo(At(2)) < 0);
            Assert.Equal(0, At(2).CompareTo(At(2)));
            Assert.Equal(-1, At(9).CompareTo(null));
            Assert.Equal(typeof(SimpleJob).FullName + ",ERP.BI", At(1).TaskName);
        }

        [Fact]
        public void QueueKeepsTheEarliestEntryNext()
        {
            JobQueue queue = new JobQueue();
            Assert.Null(queue.Next);
            // An empty queue returns null from List, not an empty list.
            Assert.Null(queue.List());

            JobEntry third = At(3), first = At(1), second = At(2);
            queue.Add(third);
            queue.BatchLoad(new[] { second, first });
            queue.BatchLoad(null);
            Assert.Same(first, queue.Next);
            Assert.Equal(new[] { first, second, third }, queue.List().ToArray());
            Assert.Same(second, queue.GetJob(second));
            // GetJob matches by id and returns the stored instance; an entry with the same time
            // but another id is not found.
            Assert.Null(queue.GetJob(At(2)));
            Assert.Null(queue.GetJob(null));

            third.StartAtTime = new DateTime(2025, 12, 31);
            queue.Modify(third);
            Assert.Same(third, queue.Next);

            queue.Remove(third);
            // UpdateQueue takes the given entry out of the queue, and removing an entry that is
            // not queued changes nothing.
            queue.UpdateQueue(first);
            Assert.Same(second, queue.Next);
            queue.Remove(At(5));
            Assert.Single(queue.List());
        }

        [Fact]
        public void UpdateQueueWaitsWhileAnotherThreadHoldsTheQueue()
        {
            JobQueue queue = new JobQueue();
            JobEntry first = At(1);
            queue.Add(first);
            Task update;
            lock (queue)
            {
                update = Task.Run(() => queue.UpdateQueue(first));
                // While this thread holds the monitor the update cannot finish within 300 ms;
                // after release it completes and empties the queue.
                Assert.False(update.Wait(300));
            }
            update.Wait();
            Assert.Null(queue.Next);
        }
    }
}
