/*
 * Application exception for database errors; each constructor forwards to ApplicationException,
 * and the two-argument overload keeps the original error as InnerException.
 */
using System;
using System.Xml.Serialization;
using Kingdee.ERP.BI.ExceptionManagement;

namespace Kingdee.ERP.BI.Common.Exceptions
{
    [Serializable()]
    public class BaseDBException : ApplicationException
    {
        public BaseDBException()
            : base()
        {
        }

        public BaseDBException(string message)
            : base(message)
        {
        }

        public BaseDBException(string message, Exception ex)
            : base(message, ex)
        {
        }

        /// <summary>
        /// Protected deserialization constructor, reached through reflection when a serialized
        /// instance is rebuilt and usable by subclasses.
        /// </summary>
        protected BaseDBException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
