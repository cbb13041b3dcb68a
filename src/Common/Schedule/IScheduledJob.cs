/*
 * Contract for a job class that performs its work given a JobEntry.
 */
namespace Kingdee.ERP.BI.Common.Schedule
{
    public interface IScheduledJob
    {
        void Execute(JobEntry job);
    }
}
