using System; 
using System.Reflection; 
using System.Diagnostics; 
using System.Collections.Specialized;
using System.Text; 

namespace Kingdee.ERP.BI.ExceptionManagement 
{ 
	/// <summary> 
	/// 
	/// Default implementation of <see cref="IPublishException"/> that publishes the provided 
	/// exception to the Windows Event Log. 
	///  
	/// </summary> 
	public sealed class DefaultPublisher : IPublishException 
	{ 
 
		//********************** Member Variables
 
		// Log and application names
		private string logName = "";		
		/// <summary>
		/// The app domain's friendly name is the event source unless the constructor or the config
		/// settings replace it.
		/// </summary>
		private string applicationName = AppDomain.CurrentDomain.FriendlyName; 
		private const String TEXT_SEPARATOR = "*********************************************";
 
 
		// Default constructor
		public DefaultPublisher() 
		{			
		} 
 
		// Constructor with log name and application name specified
		public DefaultPublisher(string logName, string applicationName) 
		{ 
			this.logName = logName; 
			this.applicationName = applicationName; 
		} 
 
		#region IPublishException Members
 
		/// <summary> 
		/// Publishes the exception and related additional information to the specified log. 
		/// </summary>
		/// <param name="exception">Exception to be published.</param>
		/// <param name="additionalInfo">Any additional (caller) provided information.</param>
		/// <param name="configSettings">NameValue collection containing additional configuration settings.</param> 
		public void Publish(Exception exception, NameValueCollection additionalInfo, NameValueCollection configSettings)
		{
			// Non-empty config values overwrite this instance's fields, so they also apply to
			// later Publish calls on the same publisher.
			if(configSettings != null)
			{
				if((configSettings["applicationName"] != null) && (configSettings["applicationName"].Length > 0))
					this.applicationName = configSettings["applicationName"];

				if((configSettings["logName"] != null) && (configSettings["logName"].Length > 0))
					this.logName = configSettings["logName"];
			}

			StringBuilder buffer = new StringBuilder();

            // Caller-supplied information is written first, ahead of the exception chain.
            if (additionalInfo != null) 
            {
                buffer.AppendFormat("\nGeneral Information \n{0}\nAdditional Info:", TEXT_SEPARATOR);
                foreach (string category in additionalInfo) 
                    buffer.AppendFormat("\n{0}: {1}", category, additionalInfo.Get(category));
            }

			if(exception == null)
			{
				//Record to log with no exception object (logging some other information)
				buffer.Append("\n\nNo Exception.\n");
			}
			else
			{
				Exception currentEx = exception;
				int exceptionLevel = 1;

				// This walks from the outer exception through each InnerException, numbering
				// levels from 1. An exception that wraps one inner exception gives sections 1) and
				// 2).
				do
				{					
					//Record general information.
					buffer.AppendFormat("\n\n{0}) Exception Information\n{1}", exceptionLevel.ToString(), TEXT_SEPARATOR);

					// Record exception type
					buffer.AppendFormat("\nException Type: {0}", currentEx.GetType().FullName);

					// Loop through exception properties and extract information
					PropertyInfo[] properties = currentEx.GetType().GetProperties();
					// Every public property getter is invoked through reflection, and a getter
					// that throws propagates out of Publish.
					foreach(PropertyInfo property in properties)
					{
						//Ignore inner exception and stack trace as we access them elsewhere (don't want to print them in the 
						//'logged exception information' section either
						if (property.Name != "InnerException" && property.Name != "StackTrace")
						          							
							// Verify exception property has a value - if not, log NULL
							if(property.GetValue(currentEx, null) == null)
								buffer.AppendFormat("\n{0}: NULL", property.Name);
							// If additional information, iterate through dictionary entries and log
							else if(property.Name == "AdditionalInformation" && currentEx is BaseApplicationException)							
							{
								if (property.GetValue(currentEx,null) != null)
								{
									NameValueCollection info = (NameValueCollection) property.GetValue(currentEx,null);
						
									// An empty collection writes nothing, not even the heading.
									if (info.Count > 0)
									{
										buffer.Append("\nAdditionalInformation:");
										for(int i=0; i < info.Count; i++)
											buffer.AppendFormat("\n{0}: {1}", info.GetKey(i), info[i]);
									}
								}
							}
							// log property
							else
								buffer.AppendFormat("\n{0}: {1}", property.Name, property.GetValue(currentEx,null));
						
					}

					// Log stack trace information
					if(currentEx.StackTrace != null)
					{
						buffer.AppendFormat("\n\nStackTrace Information\n{0}", TEXT_SEPARATOR);
						buffer.AppendFormat("\n{0}", currentEx.StackTrace);
					}
				
					// The loop ends once an exception has no InnerException.
					currentEx = currentEx.InnerException;
					exceptionLevel++;
				} while (currentEx != null);
			}
			
			//Write to log
			WriteToLog(buffer.ToString(), EventLogEntryType.Error);
		} 
 
		/// <summary> 
		/// Writes an entry to the specified event log. 
		/// </summary> 
		/// <param name="entry">Text to be written.</param> 
		/// <param name="type">Type of the event log entry.</param> 
		private void WriteToLog(string entry, EventLogEntryType type) 
		{ 
			// Create the source, if it does not already exist
            if (!EventLog.SourceExists(applicationName)) 
                EventLog.CreateEventSource(applicationName, logName); 
 
			// Write event 
			EventLog.WriteEntry(applicationName, entry, type); 
		} 
 
		#endregion
	} 
} 
