/*
 * Holds one scheduled job: an id, the task's type as a "type,assembly" name, a start time, an
 * argument string and a count. An entry is created either for a new job, with a fresh Guid, or
 * from a HRMS_JobSchedulers row read by JobEntryFactory. Equals and GetHashCode use the job id
 * alone, and JobQueue relies on this to find entries. Ordering is by start time, so sorting a list
 * of entries puts the earliest first.
 */
using System;
using System.Data;
using System.Text;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.Common.Schedule
{
    /// <summary>
    /// 数据对象，持有需要执行的实体对象
    /// </summary>
    public class JobEntry : IComparable
    {
        private Guid jobID;

        public Guid JobID
        {
            get { return jobID; }
        }

        private string taskName;

        public string TaskName
        {
            get { return taskName; }
            set { taskName = value; }
        }

        private string argsString;

        public string ArgsString
        {
            get { return argsString; }
            set { argsString = value; }
        }

        private DateTime startTime;

        public DateTime StartAtTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        private int count;

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        /// <summary>
        /// Active is write-only and IsActive is read-only over this one flag; neither constructor
        /// sets it, so it starts false.
        /// </summary>
        private bool jobIsActive = false;

        public bool Active
        {
            set { jobIsActive = value; }
        }

        public bool IsActive
        {
            get { return jobIsActive; }
        }

        public JobEntry(DateTime startTime, Type type, string args)
        {
            this.jobID = Guid.NewGuid();
            this.startTime = startTime;
            // Stored as "FullName,AssemblyName", for example "Ns.MyJob,MyLib", a form that
            // Type.GetType accepts.
            this.taskName = type.FullName + "," + type.Assembly.GetName().Name;
            this.argsString = args;
        }

        public JobEntry(DataRow row)
        {
            DbUtils.GetValue(row, "Id", out jobID);
            DbUtils.GetValue(row, "TaskName", out taskName);
            DbUtils.GetValue(row, "StartAtTime", out startTime);
            DbUtils.GetValue(row, "Args", out argsString);
            // The count is kept in the ConnectionString column; a null, missing or non-numeric
            // value there falls back to 0.
            try { count = Convert.ToInt32(row["ConnectionString"]); }
            catch { count = 0; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[(")
                .Append(jobID.ToString())
                .Append("),(")
                .Append(this.taskName)
                .Append("),(")
                .Append(this.count)
                .Append("),(")
                .Append(this.argsString)
                .Append(")]");
            return sb.ToString();
        }

        public override int GetHashCode()
        {
            return jobID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            JobEntry j2 = obj as JobEntry;
            if (j2 != null)
                return (j2.JobID == jobID);
            return false;
        }

        #region IComparable 成员
        /// <summary>
        /// Compares start times, so sorting gives ascending order; any non-JobEntry argument,
        /// including null, makes this entry compare as smaller by returning -1.
        /// </summary>
        public int CompareTo(object je)
        {
            int result = -1;
            if (je is JobEntry)
                result = this.startTime.CompareTo(((JobEntry)je).StartAtTime);
            return result;
        }
        #endregion

    }
}
