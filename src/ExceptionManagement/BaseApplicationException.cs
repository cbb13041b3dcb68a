using System;
using System.Collections.Specialized;

namespace Kingdee.ERP.BI.ExceptionManagement
{
    /// <summary>
    /// Application exception whose AdditionalInformation entries DefaultPublisher writes to the
    /// log with the exception.
    /// </summary>
    [Serializable()]
    public class BaseApplicationException : ApplicationException
    {
        private NameValueCollection additionalInformation = new NameValueCollection();

        public BaseApplicationException()
            : base()
        {
        }

        public BaseApplicationException(string message)
            : base(message)
        {
        }

        public BaseApplicationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected BaseApplicationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Caller-supplied name/value pairs published with the exception.
        /// </summary>
        public NameValueCollection AdditionalInformation
        {
            get { return additionalInformation; }
        }
    }
}
