/*
 * Scheduled job type reachable through IScheduledJob; its Execute accepts a JobEntry and performs
 * no work.
 */
using System.Xml.Serialization;
using Kingdee.ERP.BI.Common.Schedule;
using Kingdee.ERP.BI.Data;

namespace Kingdee.ERP.BI.Workflow.JobScheduler.JobList
{
    public class PreviseSchemaJob : IScheduledJob
    {
        #region IScheduledJob 成员

        public void Execute(JobEntry job)
        {

        }

        #endregion
    }

}
