/*
 * Runs job entries through the worker and checks what it leaves behind: the sample job's trace
 * file, the entry's active flag and the scheduler table. Each test gets its own temporary working
 * folder, set in the constructor and restored and deleted in Dispose. The last test runs the
 * transaction helpers' delegate overloads and records what each delegate received.
 */
using System;
using System.IO;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Common.Schedule;
using Xunit;

namespace ERP.BI.Tests.Schedule
{
    public class JobWorkerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "erpbi-worker-" + Guid.NewGuid().ToString("N"));
        private readonly string before = Environment.CurrentDirectory;

        /// <summary>
        /// SimpleJob traces to e:\log.txt, a relative file name here: the tests run in a folder of
        /// their own.
        /// </summary>
        public JobWorkerTests()
        {
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            // The working directory moves back first, so the folder is no longer current when it
            // is deleted.
            Environment.CurrentDirectory = before;
            Directory.Delete(folder, true);
        }

        private string TraceFile
        {
            // Path.Combine returns the second part alone when it is rooted, so the folder prefix
            // applies only where this name counts as relative.
            get { return Path.Combine(folder, @"e:\log.txt"); }
        }

        [Fact]
        public void ExecuteRunsTheJobNamedByTheEntry()
        {
            JobEntry entry = new JobEntry(new DateTime(2026, 4, 5, 6, 7, 8), typeof(SimpleJob), "");

            new JobWorker(entry).Execute();

            Assert.Contains("SimpleJob : JobEntry.ID = " + entry.JobID, File.ReadAllText(TraceFile));
            Assert.False(entry.IsActive);
        }

        [Fact]
        public void ExecuteSkipsAnActiveEntryAndANullOne()
        {
            JobEntry entry = new JobEntry(DateTime.Now, typeof(SimpleJob), "");
            entry.Active = true;

            new JobWorker(entry).Execute();
            new JobWorker(null).Execute();

            // An entry already marked active is not run, and a null entry is ignored without an
            // exception, so no trace file appears.
            Assert.False(File.Exists(TraceFile));
            Assert.True(entry.IsActive);
        }

        [Fact]
        public void AnUnknownTaskIsRecordedAndNotSaved()
        {
            // The table is emptied first so the check below sees only what this worker wrote.
            TestDatabase.Use("DELETE FROM HRMS_JobSchedulers");
            JobEntry entry = new JobEntry(DateTime.Now, typeof(SimpleJob), "");
            entry.TaskName = "No.Such.Job,NoSuchAssembly";

            new JobWorker(entry).Execute();

            // A task whose type cannot be loaded is not written to the scheduler table, yet its
            // active flag is still cleared.
            Assert.Null(SimpleSchedulerService.Instance.GetJob(entry.JobID));
            Assert.False(entry.IsActive);
        }

        [Fact]
        public void TransactionsRunTheirDelegatesWithTheirArguments()
        {
            string seen = "";
            Kingdee.ERP.BI.Common.RunInTransaction run = new Kingdee.ERP.BI.Common.RunInTransaction();
            BIConnectionInfo info = new BIConnectionInfo();
            run.Run(() => seen += "a");
            run.Run(list => seen += list[0], "b");
            run.Run(connectionInfo => seen += connectionInfo == info ? "c" : "?", info);
            // The null is cast so the IDbConnection overload is chosen.
            run.Run(connection => seen += connection == null ? "d" : "?", (System.Data.IDbConnection)null);
            // The first argument is the connection and the rest form the list, so list[1] is "e".
            run.Run((connection, list) => seen += list[1], null, "x", "e");

            JobTransaction transaction = new JobTransaction();
            transaction.RunInTransaction(() => seen += "f");
            transaction.RunInTransaction(table => seen += table.TableName, new System.Data.DataTable("g"));
            // The params arguments arrive as one array, so its length, 2, is appended.
            transaction.RunInTransaction(list => seen += list.Length, 1, 2);

            Assert.Equal("abcdefg2", seen);
        }
    }
}
