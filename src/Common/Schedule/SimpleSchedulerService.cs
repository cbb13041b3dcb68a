/*
 * Singleton scheduling service that stores jobs through JobEntryFactory and can start the Windows
 * service named by SERVICE_NAME. AddJob and UpdateJob both call JobEntryFactory.Save, so that
 * factory decides between insert and update, while GetJob, RemoveJob and ListJobs forward
 * directly. JobWorker reports job failures through RecordError and, for most failures, saves the
 * job again with AddJob.
 */
using System;
using System.Collections;
using System.Resources;
using System.Runtime.Remoting;
using System.ServiceProcess;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;


namespace Kingdee.ERP.BI.Common.Schedule
{
	public class SimpleSchedulerService: ScheduleService
	{
        public const string SERVICE_NAME = "HrJobProcess";
        public static string ConnectString = null;

        private SimpleSchedulerService()
        {
        }

		private static SimpleSchedulerService schedulerService = null;
		public static SimpleSchedulerService Instance
		{
			get 
			{
				// Created lazily on first access; the private constructor keeps every caller on
				// this one instance.
				if(schedulerService==null)
					schedulerService=new SimpleSchedulerService();
				return schedulerService;
			}
		}
		
		/// <summary>
		/// ConnectionString about the datebase
		/// </summary>
		public string ConnectionString
		{
			get 
			{
                return DbUtils.ConnectionString;
			}
		}

		public virtual void Init()
		{   
            ServiceController controller = new ServiceController(SERVICE_NAME);
            // Start is called only when the status is Stopped or StopPending; a running or
            // starting service is left alone.
            if (controller.Status == ServiceControllerStatus.Stopped || controller.Status == ServiceControllerStatus.StopPending)
                controller.Start();
		}

		public virtual void RecordError(JobEntry je, string errorMessage)
		{
		}

        public virtual void Shutdown()
        {
        }

        public virtual JobEntry GetJob(Guid oid)
        {
            return JobEntryFactory.GetJobEntry(oid);
        }

        public virtual void AddJob(JobEntry je)
        {
            JobEntryFactory.Save(je);
        }
		
		public virtual void RemoveJob(JobEntry je)
		{
            JobEntryFactory.Delete(je);	
		}
		
		public virtual void UpdateJob(JobEntry je)
		{
			JobEntryFactory.Save(je);	
		}
	
		public virtual ArrayList ListJobs()
		{
			return JobEntryFactory.List();	
		}

        public void Run()
        { }
	}
}
