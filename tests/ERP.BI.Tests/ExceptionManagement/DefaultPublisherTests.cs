/*
 * Publishes a two-level exception chain through the default publisher and reads it back from the
 * event log. The test checks that a single error entry holds a numbered section for each exception
 * plus the additional information.
 */
using System;
using System.Diagnostics;
using System.IO;
using Kingdee.ERP.BI.ExceptionManagement;
using Xunit;

namespace ERP.BI.Tests.ExceptionManagement
{
    public class DefaultPublisherTests
    {
        [Fact]
        public void PublishWritesOneEntryWithBothLevelsAndTheAdditionalInformation()
        {
            string folder = Path.Combine(Path.GetTempPath(), "erpbi-eventlog-" + Guid.NewGuid().ToString("N"));
            // Under Mono this variable keeps event logs as files in the given folder, and a fresh
            // folder means the log holds only this test's entry.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder);
            BaseApplicationException exception = new BaseApplicationException("outer failure", new InvalidOperationException("inner failure"));
            exception.AdditionalInformation.Add("JobName", "nightly");

            new DefaultPublisher("ErpBiTests", "ErpBiTestSource").Publish(exception, null, null);

            EventLog log = new EventLog("ErpBiTests");
            EventLogEntry entry = (EventLogEntry)Assert.Single(log.Entries);
            Assert.Equal(EventLogEntryType.Error, entry.EntryType);
            Assert.Equal("ErpBiTestSource", entry.Source);
            string message = entry.Message;
            Assert.Contains("1) Exception Information", message);
            Assert.Contains("Exception Type: " + typeof(BaseApplicationException).FullName, message);
            Assert.Contains("outer failure", message);
            // Additional information appears as a header line followed by name: value lines.
            Assert.Contains("AdditionalInformation:\nJobName: nightly", message);
            Assert.Contains("2) Exception Information", message);
            Assert.Contains("Exception Type: System.InvalidOperationException", message);
            Assert.Contains("inner failure", message);
        }
    }
}
