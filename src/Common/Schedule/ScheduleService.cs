/*
 * Contract for a job store: fetch by Guid, add, update, remove and list jobs, and record a job's
 * error message.
 */
using System;
using System.Collections;

namespace Kingdee.ERP.BI.Common.Schedule
{
    public interface ScheduleService
    {
        JobEntry GetJob(Guid oid);
        void AddJob(JobEntry je);
        void RecordError(JobEntry je, string errorMessage);
        void UpdateJob(JobEntry je);
        void RemoveJob(JobEntry je);
        ArrayList ListJobs();
    }
}
