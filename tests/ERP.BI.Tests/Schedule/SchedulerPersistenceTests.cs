/*
 * Exercises the scheduler's database side: adding, updating, reading back, listing and removing
 * job rows, the rule service's direct row edits, and the worker saving an entry whose job threw.
 * The constructor empties the table before each test. RowCount reads the table directly to show
 * how many rows the service calls left.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.BI.Common.Schedule;
using Kingdee.ERP.BI.Data;
using Xunit;

namespace ERP.BI.Tests.Schedule
{
    public class SchedulerPersistenceTests
    {
        public SchedulerPersistenceTests()
        {
            // xUnit makes a new instance for each test, so every test starts with an empty table
            // and the library pointed at the test database.
            TestDatabase.Use("DELETE FROM HRMS_JobSchedulers");
        }

        private static int RowCount()
        {
            return (int)DbUtils.RunScalarCommand("SELECT COUNT(*) FROM HRMS_JobSchedulers");
        }

        [Fact]
        public void AddJobInsertsThenUpdatesAndTheJobReadsBack()
        {
            SimpleSchedulerService service = SimpleSchedulerService.Instance;
            JobEntry entry = new JobEntry(new DateTime(2026, 5, 1, 8, 0, 0), typeof(SimpleJob), "first");
            entry.Count = 3;
            service.AddJob(entry);

            entry.ArgsString = "second";
            entry.StartAtTime = new DateTime(2026, 5, 2, 9, 30, 0);
            service.AddJob(entry);
            // A second AddJob with the same job id updates the row instead of inserting another.
            Assert.Equal(1, RowCount());

            JobEntry stored = service.GetJob(entry.JobID);
            Assert.Equal(entry.JobID, stored.JobID);
            Assert.Equal(entry.TaskName, stored.TaskName);
            Assert.Equal("second", stored.ArgsString);
            Assert.Equal(new DateTime(2026, 5, 2, 9, 30, 0), stored.StartAtTime);
            Assert.Equal(3, stored.Count);
            // An unknown id gives null rather than an exception.
            Assert.Null(service.GetJob(Guid.NewGuid()));

            service.RemoveJob(entry);
            Assert.Null(service.GetJob(entry.JobID));
        }

        [Fact]
        public void ListJobsIsOrderedByStartTimeAndNullWhenEmpty()
        {
            SimpleSchedulerService service = SimpleSchedulerService.Instance;
            // With no rows ListJobs returns null, not an empty list.
            Assert.Null(service.ListJobs());

            JobEntry late = new JobEntry(new DateTime(2026, 7, 1), typeof(SimpleJob), "late");
            JobEntry early = new JobEntry(new DateTime(2026, 6, 1), typeof(SimpleJob), "early");
            service.AddJob(late);
            // UpdateJob also stores an entry that has no row yet, and the listing is by start
            // time, so the entry stored second comes first.
            service.UpdateJob(early);

            ArrayList jobs = service.ListJobs();
            Assert.Equal(new[] { early.JobID, late.JobID }, new[] { ((JobEntry)jobs[0]).JobID, ((JobEntry)jobs[1]).JobID });
        }

        [Fact]
        public void RuleServiceInsertsUpdatesAndDeletesRows()
        {
            JobSchedulerRuleService rules = new JobSchedulerRuleService();
            Guid id = Guid.NewGuid();
            rules.Insert(id, "Some.Job,Some", new DateTime(2026, 1, 2), "a=1");
            rules.Update(id, "Other.Job,Other", new DateTime(2026, 2, 3), "b=2");

            JobEntry stored = SimpleSchedulerService.Instance.GetJob(id);
            Assert.Equal("Other.Job,Other", stored.TaskName);
            Assert.Equal(new DateTime(2026, 2, 3), stored.StartAtTime);
            Assert.Equal("b=2", stored.ArgsString);
            // The rule service sets no count, so it reads back as 0.
            Assert.Equal(0, stored.Count);

            rules.Delete(id);
            Assert.Equal(0, RowCount());
        }

        public class FailingJob : IScheduledJob
        {
            public void Execute(JobEntry job)
            {
                throw new InvalidOperationException("the job failed");
            }
        }

        [Fact]
        public void WorkerSavesTheEntryBackWhenItsJobThrows()
        {
            JobEntry entry = new JobEntry(new DateTime(2026, 8, 1), typeof(FailingJob), "x");

            // The worker handles the exception itself: the call returns, the entry is saved to the
            // table and its active flag is cleared.
            new JobWorker(entry).Execute();

            Assert.Equal(entry.JobID, SimpleSchedulerService.Instance.GetJob(entry.JobID).JobID);
            Assert.False(entry.IsActive);
        }
    }
}
