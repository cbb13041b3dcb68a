/*
 * Sample scheduled job that appends a timestamped log entry containing the job's ID and start time
 * to a fixed file on disk.
 */
using System;
using System.IO;
using Kingdee.ERP.BI.Common;

namespace Kingdee.ERP.BI.Common.Schedule
{
	public class SimpleJob : IScheduledJob
	{
		private int taskcount = 0;
		/// <summary>
		/// default Ctor
		/// </summary>
		public SimpleJob()		{		}
	
	    public void Execute(JobEntry job)
		{
			Trace(string.Format("SimpleJob : JobEntry.ID = {0} StartAtTime ={1} ",job.JobID, job.StartAtTime));
		}

        public static void Trace(string input)
        {
            // OpenOrCreate keeps existing content, and the seek to the end below makes each entry
            // append instead of overwriting the start of the file.
            FileStream fs = new FileStream(@"e:\log.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite);
            StreamWriter streamWriter = new StreamWriter(fs);
            streamWriter.BaseStream.Seek(0, SeekOrigin.End);
 
            // Write out a timestamp followed by the passed in strings...
            streamWriter.Write("\n日志项 : ");
            streamWriter.Write("{0} {1} \n\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString() );
            streamWriter.Write(input + "\n");
            streamWriter.Write("------------------------------------\n");
            streamWriter.Flush();
            // Closing the writer also closes the FileStream, releasing the file for the next call.
            streamWriter.Close();
        }

	}
}
