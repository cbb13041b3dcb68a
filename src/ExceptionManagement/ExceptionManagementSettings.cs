using System;
using System.Collections;

namespace Kingdee.ERP.BI.ExceptionManagement
{
    /// <summary>
    /// Represents a set of common parameters that can be used to change
    /// the behaviour of the exception management framework.
    /// </summary>
    public class ExceptionManagementSettings
    {
        /// <summary>
        /// An enumerated value representing the mode.
        /// </summary>
        public ExceptionManagementMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
        /// Array list containing installed publishers. Duplicate publishers
        /// of the same type are allowed at the moment.
        /// </summary>
        public ArrayList Publishers
        {
            // This returns the live list, so callers can change the installed publishers without
            // going through AddPublisher.
            get { return publishers; }
        }

        /// <summary>
        /// Wrapper methods, which can be used to put items into the individual
        /// collections.
        /// </summary>
        /// <param name="publisher"></param>
        public void AddPublisher(PublisherSettings publisher)
        {
            // There is no duplicate check, so the same settings can be added more than once.
            this.publishers.Add(publisher);
        }


        /// <summary>
        /// Mode starts as On and the publisher list starts empty.
        /// </summary>
        private ExceptionManagementMode mode = ExceptionManagementMode.On;
        private ArrayList publishers = new ArrayList();
    }
}
