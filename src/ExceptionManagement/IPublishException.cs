using System;
using System.Collections.Specialized;
using System.Xml;

namespace Kingdee.ERP.BI.ExceptionManagement
{
	/// <summary>
	/// Defines the contract that managed Publisher classes must implement.
	/// </summary>
	public interface IPublishException
	{
		void Publish(
			Exception exception, 
			NameValueCollection additionalInfo, 
			NameValueCollection configSettings);

	}

	/// <summary>
	/// Defines the contract that managed Publisher classes must implement.
	/// </summary>
	public interface IPublishXMLException
	{
		void Publish(
			XmlDocument exceptionInfo, 
			NameValueCollection configSettings);
	}
}
