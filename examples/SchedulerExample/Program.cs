using System;
using System.IO;
using System.Linq;
using Kingdee.ERP.BI.Common.Schedule;
using Kingdee.ERP.BI.Data;

namespace SchedulerExample
{
    /// <summary>
    /// Schedules a SimpleJob in the database, lists the jobs, runs the one it scheduled and
    /// removes it. The first argument, if any, is the OLE DB connection string.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            DbUtils.ConnectionString = args.Length > 0 ? args[0]
                : "Provider=SQLOLEDB;Data Source=localhost;Initial Catalog=erpbi;User ID=erpbi;Password=erpbi";
            SimpleSchedulerService scheduler = SimpleSchedulerService.Instance;

            JobEntry entry = new JobEntry(DateTime.Now.AddMinutes(5), typeof(SimpleJob), "example");
            scheduler.AddJob(entry);
            Console.WriteLine("Scheduled " + entry);

            foreach (JobEntry job in scheduler.ListJobs())
                Console.WriteLine("Listed    " + job + " at " + job.StartAtTime);

            new JobWorker(scheduler.GetJob(entry.JobID)).Execute();
            string trace = Path.GetFullPath(@"e:\log.txt");
            Console.WriteLine("Ran       " + entry.TaskName + ", which wrote to " + trace + ":");
            Console.WriteLine("          " + File.ReadAllLines(trace).Last(line => line.Contains(entry.JobID.ToString())));

            scheduler.RemoveJob(entry);
            Console.WriteLine("Removed   " + entry.JobID + "; still stored: " + (scheduler.GetJob(entry.JobID) != null));
        }
    }
}
