/*
 * Database-layer variant of ArgumentNullException whose constructors only forward to the base,
 * giving callers a separate type to catch.
 */
using System;
using System.Xml.Serialization;
using Kingdee.ERP.BI.ExceptionManagement;

namespace Kingdee.ERP.BI.Common.Exceptions
{
    [Serializable()]
    public class BaseDBArgumentNullException : ArgumentNullException
    {
        public BaseDBArgumentNullException()
            : base()
        {
        }

        public BaseDBArgumentNullException(string paramName)
            : base(paramName)
        {
        }

        /// <summary>
        /// The base signature takes the parameter name first and the message second, so passing
        /// them in the other order swaps what is reported.
        /// </summary>
        public BaseDBArgumentNullException(string paramName, string message)
            : base(paramName, message)
        {
        }

        public BaseDBArgumentNullException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
