/*
 * COM+ serviced component that writes HRMS_JobSchedulers rows inside a required transaction: each
 * method joins the caller's transaction or starts one. With AutoComplete, a method that returns
 * normally votes to commit, and an exception that escapes aborts the work. Unlike JobEntryFactory,
 * it calls DbUtils.RunCommand without a connection string and never writes the ConnectionString
 * column.
 */
using System;
using System.Data;
using System.EnterpriseServices;
using System.Data.SqlClient;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.Common.Schedule
{
    /// <summary>
    /// 组件服务类，提供事务
    /// </summary>
    [Transaction(TransactionOption.Required)]
    public class JobSchedulerRuleService : ServicedComponent
    {
        [AutoComplete]
        public void Insert(Guid jobId, string taskName, DateTime startAtTime, string args)
        {
            string sqlStr = @"
								INSERT INTO HRMS_JobSchedulers
									(ID, TaskName, StartAtTime, Args)
								VALUES (?, ?, ?, ?)
							";
            // Positional placeholders: the array order must follow the column list, with ID first.
            IDbDataParameter[] paras = new IDbDataParameter[4];
            paras[0] = DbUtils.MakeGuidInParam("ID", jobId);
            paras[1] = DbUtils.MakeNVarCharInParam("TaskName", taskName, 50);
            paras[2] = DbUtils.MakeDateTimeInParam("StartAtTime", startAtTime);
            paras[3] = DbUtils.MakeLongVarWCharInParam("Args", args);
            DbUtils.RunCommand(sqlStr, paras);
        }

        [AutoComplete]
        public void Update(Guid jobId, string taskName, DateTime startAtTime, string args)
        {
            string sqlStr = @"
							UPDATE HRMS_JobSchedulers
							SET TaskName = ?, StartAtTime =?, Args = ?
							where Id = ?
							";
            // The id is last here because it fills the WHERE placeholder after the three SET
            // values.
            IDbDataParameter[] paras = new IDbDataParameter[4];
            paras[0] = DbUtils.MakeNVarCharInParam("TaskName", taskName, 50);
            paras[1] = DbUtils.MakeDateTimeInParam("StartAtTime", startAtTime);
            paras[2] = DbUtils.MakeLongVarWCharInParam("Args", args);
            paras[3] = DbUtils.MakeGuidInParam("ID", jobId);

            DbUtils.RunCommand(sqlStr, paras);
        }

        [AutoComplete]
        public void Delete(Guid jobId)
        {
            string sqlStr = @"
								delete from HRMS_JobSchedulers
									where Id = ?
							";
            IDbDataParameter[] paras = new IDbDataParameter[1];
            paras[0] = DbUtils.MakeGuidInParam("Id", jobId);
            DbUtils.RunCommand(sqlStr, paras);
        }
    }
}
