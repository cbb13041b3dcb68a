using System;
using System.Threading;
using Kingdee.ERP.BI.Data;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.Common.Schedule
{
        /// <summary>
		/// JobWorker is the work class that perform a scheduled job.  Each job being
		/// executed will have an instance of this class running it.
		/// </summary>
		/// <remarks>
		/// Once you instantiate an instance of this class, call the Execute()
		/// method on it.  The Execute() method is not threaded.
		/// </remarks>
		public class JobWorker
		{
			JobEntry jobEntry = null;
            IScheduledJob scheduledJob = null;

			/// <summary>
			/// A null entry makes Execute do nothing.
			/// </summary>
			public JobWorker(JobEntry jobEntry)
			{
				this.jobEntry = jobEntry; 
			}
			
			/// <summary>
			/// Runs the job on the calling thread. An entry that is already active is skipped, so
			/// the same entry is not run twice at once.
			/// </summary>
			public void Execute()
			{
				if( (jobEntry != null) && (!jobEntry.IsActive) )
				{
					try
					{
						if(!jobEntry.IsActive)
						{
							// The flag is set before the job runs and cleared in the finally
							// block, so it is reset even when the job throws.
							jobEntry.Active=true;
							LocalDataStoreSlot theSlot = Thread.GetNamedDataSlot("ConnectionString");
							// Throws TypeLoadException when the class cannot be created. That case
							// is recorded but the job is not saved back, unlike the other
							// failures.
							scheduledJob=GetScheduledJob(jobEntry.TaskName);
							if(scheduledJob != null)
							{
                                JobTransaction transaction = new JobTransaction();
                                // The bound method reads the scheduledJob field, so the field must
                                // be set before the transaction runs.
                                RunInTransaction run = new RunInTransaction(RunInTransaction);
                                transaction.RunInTransaction(run);
							}
						}
					}
						
					catch(System.TypeLoadException tle)
					{
						SimpleSchedulerService.Instance.RecordError(jobEntry, tle.Message);
					}
					catch(System.Threading.ThreadInterruptedException tie)
					{
						// After an interruption or other failure the error is recorded and the
						// entry is saved again through AddJob.
						SimpleSchedulerService.Instance.RecordError(jobEntry, tie.Message);
						SimpleSchedulerService.Instance.AddJob(jobEntry);
					}
					catch(System.Threading.ThreadAbortException tae)
					{
						SimpleSchedulerService.Instance.RecordError(jobEntry, tae.Message);
						SimpleSchedulerService.Instance.AddJob(jobEntry);
					}
					catch(Exception ex)
					{
						SimpleSchedulerService.Instance.RecordError(jobEntry, ex.Message);
						SimpleSchedulerService.Instance.AddJob(jobEntry);
					}
					finally
					{
						if(jobEntry.IsActive)	jobEntry.Active=false;	
					}
				}
			}

            public void RunInTransaction()
            {
                scheduledJob.Execute(jobEntry);
            }

			/// <summary>
			/// taskName must be a type name that Type.GetType can resolve, that is,
			/// assembly-qualified unless the type is in this assembly or mscorlib. The type must
			/// implement IScheduledJob and have a public parameterless constructor.
			/// </summary>
			private IScheduledJob GetScheduledJob(string taskName)
			{
				try
				{
					Type jobType=Type.GetType(taskName);
					if(jobType==null)
						throw new Exception(taskName+" can not found!");
					return (IScheduledJob)Activator.CreateInstance(jobType);
				}
				catch
				{
					throw new System.TypeLoadException("不能装载类 :"+taskName);
				}
			}
		}
}
