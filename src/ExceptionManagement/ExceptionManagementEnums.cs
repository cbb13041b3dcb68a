using System;

namespace Kingdee.ERP.BI.ExceptionManagement
{
	/// <summary>
	/// Identifies the format of the contents of an published exception.
	/// </summary>
	public enum PublisherFormat
	{
		/// <summary>
		/// Exception publishes the exception object, while Xml publishes an XmlDocument built from
		/// it.
		/// </summary>
		Exception,
		Xml
	}

	/// <summary>
	/// Identifies whether an Exception Management component is turned on
	/// or off by default for any given Publisher of Listener.  
	/// </summary>
	public enum ExceptionManagementMode
	{
		Off,
		On
	}

	/// <summary>
	/// Identifies whether an Exception Management component is turned on
	/// or off by default for any given Publisher.  
	/// </summary>
	public enum PublisherMode
	{
		Off,
		On
	}
}
