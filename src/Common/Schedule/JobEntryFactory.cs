/*
 * Reads and writes scheduled jobs in the HRMS_JobSchedulers table, with each call running its own
 * command against SimpleSchedulerService.Instance.ConnectionString. Save chooses Update or Insert
 * by first checking whether the id already has a row. GetJobEntry and List rebuild JobEntry
 * objects from rows through the row constructor, and Delete removes a row by id. The class has a
 * private constructor and only internal static members, so it is used from within its assembly.
 */
using System;
using System.Collections;
using System.Data;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.Common.Schedule
{
    public class JobEntryFactory
    {
        private JobEntryFactory()
        {
        }
        /// <summary>
        /// An upsert by id: an existing row is overwritten field by field, otherwise a new row is
        /// created, so saving the same entry twice still leaves one row.
        /// </summary>
        internal static void Save(JobEntry jobEntry)
        {
            if (Exist(jobEntry.JobID))
                Update(jobEntry);
            else
                Insert(jobEntry);
        }

        internal static void Insert(JobEntry jobEntry)
        {
            // Parameters fill positional ? placeholders, so the array order must match the column
            // order in the INSERT text; the names do not bind them.
            IDbDataParameter[] paras = new IDbDataParameter[5];
            paras[0] = DbUtils.MakeGuidInParam("ID", jobEntry.JobID);
            paras[1] = DbUtils.MakeNVarCharInParam("TaskName", jobEntry.TaskName, 1000);
            paras[2] = DbUtils.MakeDateTimeInParam("StartAtTime", jobEntry.StartAtTime);
            paras[3] = DbUtils.MakeNVarCharInParam("ConnectionString", jobEntry.Count.ToString(), 200);// 借用数据字段
            paras[4] = DbUtils.MakeLongVarWCharInParam("Args", jobEntry.ArgsString);

            string sqlStr = @"
								INSERT INTO HRMS_JobSchedulers
									(ID, TaskName, StartAtTime,ConnectionString, Args)
								VALUES (?, ?, ?, ?, ?)
							";
            DbUtils.RunCommand(SimpleSchedulerService.Instance.ConnectionString, sqlStr, paras);
        }

        internal static void Update(JobEntry jobEntry)
        {
            // Ordered to match the SET list and then the WHERE clause, which is why the id comes
            // last here but first in Insert.
            IDbDataParameter[] paras = new IDbDataParameter[5];
            paras[0] = DbUtils.MakeNVarCharInParam("TaskName", jobEntry.TaskName, 1000);
            paras[1] = DbUtils.MakeDateTimeInParam("StartAtTime", jobEntry.StartAtTime);
            paras[2] = DbUtils.MakeLongVarWCharInParam("Args", jobEntry.ArgsString);
            paras[3] = DbUtils.MakeNVarCharInParam("ConnectionString", jobEntry.Count.ToString(), 200);
            paras[4] = DbUtils.MakeGuidInParam("ID", jobEntry.JobID);

            string sqlStr = @"
							UPDATE HRMS_JobSchedulers
							SET TaskName = ?, StartAtTime =?, Args = ? , ConnectionString = ?
							where Id = ?
							";
            DbUtils.RunCommand(SimpleSchedulerService.Instance.ConnectionString, sqlStr, paras);
        }

        internal static bool Exist(Guid oid)
        {

            IDbDataParameter[] paras = new IDbDataParameter[1];
            paras[0] = DbUtils.MakeGuidInParam("Id", oid);
            string sqlStr = @"
					SELECT count(*) 
						FROM HRMS_JobSchedulers 
							WHERE Id = ?
				";

            // The scalar is unboxed straight to int, which requires the provider to return
            // COUNT(*) as an Int32.
            int count = (int)DbUtils.RunScalarCommand(SimpleSchedulerService.Instance.ConnectionString, sqlStr, paras);

            if (count > 0)
                return true;
            else
                return false;
        }

        internal static JobEntry GetJobEntry(Guid oid)
        {
            IDbDataParameter[] paras = new IDbDataParameter[1];
            paras[0] = DbUtils.MakeGuidInParam("Id", oid);

            string sqlStr = @"
					SELECT *
						FROM HRMS_JobSchedulers
							WHERE Id = ? 
				";
           
            DataTable table;
            DbUtils.RunSelectCommand(SimpleSchedulerService.Instance.ConnectionString, sqlStr, out table, paras);
            // No row for the id yields null rather than an exception; if several rows match, only
            // the first is used.
            if (table.Rows.Count == 0)
                return null;
            else
                return new JobEntry(table.Rows[0]);
        }

        internal static void Delete(JobEntry jobEntry)
        {
            IDbDataParameter[] paras = new IDbDataParameter[1];
            paras[0] = DbUtils.MakeGuidInParam("Id", jobEntry.JobID);

            string sqlStr = @"
								delete from HRMS_JobSchedulers
									where Id = ?
							";
            DbUtils.RunCommand(SimpleSchedulerService.Instance.ConnectionString, sqlStr, paras);
        }

        /// <summary>
        /// 读取所有jobEntry对象
        /// </summary>
        /// <returns></returns>
        internal static ArrayList List()
        {
            string sqlStr = @"
					SELECT *
					FROM HRMS_JobSchedulers
					order by StartAtTime 
					
				";

            DataTable table;
            DbUtils.RunSelectCommand(SimpleSchedulerService.Instance.ConnectionString, sqlStr, out table);

            // An empty table gives null, not an empty list, so callers must check for null; rows
            // arrive ordered by StartAtTime.
            if (table.Rows.Count > 0)
            {
                int count = table.Rows.Count;
                ArrayList jobEntries = new ArrayList(count);
                for (int i = 0; i < count; i++)
                {
                    JobEntry jobEntry = new JobEntry(table.Rows[i]);
                    jobEntries.Add(jobEntry);
                }
                return jobEntries;

            }
            else
                return null;
        }
    }
}
