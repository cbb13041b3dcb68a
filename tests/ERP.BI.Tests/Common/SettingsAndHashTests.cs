/*
 * Covers three small shared pieces that need no database: the bytes returned by
 * Cryptography.GetHashValue for a string, resource-string formatting, and exception-management
 * settings that start On and keep every publisher added to them, duplicates included.
 */
using System;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.ExceptionManagement;
using Kingdee.ERP.BI.Security;
using Xunit;

namespace ERP.BI.Tests.Common
{
    public class SettingsAndHashTests
    {
        [Fact]
        public void HashIsTheMd5OfTheUtf16Text()
        {
            // BitConverter gives dash-separated uppercase hex pairs, so the dashes are stripped
            // and the case lowered before comparing with the fixed digests. The second case uses
            // non-ASCII text.
            Assert.Equal("ce1473cf80c6b3fda8e3dfc006adc315", BitConverter.ToString(Cryptography.GetHashValue("abc")).Replace("-", "").ToLower());
            Assert.Equal("968f6094c9de25b8f7bee7d57c25cb38", BitConverter.ToString(Cryptography.GetHashValue("密码")).Replace("-", "").ToLower());
        }

        [Fact]
        public void ResourceStringIsTheKeyFormattedWithItsArgument()
        {
            // With no arguments the key comes back unchanged. With one argument it fills the {0}
            // slot, so "Saved {0}" with "job" gives "Saved job".
            Assert.Equal("ListEnumVersionMismatch", HRMSRuntime.FormatResourceString("ListEnumVersionMismatch"));
            Assert.Equal("Saved job", HRMSRuntime.FormatResourceString("Saved {0}", "job"));
        }

        [Fact]
        public void ExceptionSettingsStartOnAndCollectPublishers()
        {
            ExceptionManagementSettings settings = new ExceptionManagementSettings();
            Assert.Equal(ExceptionManagementMode.On, settings.Mode);
            settings.Mode = ExceptionManagementMode.Off;
            Assert.Equal(ExceptionManagementMode.Off, settings.Mode);

            PublisherSettings publisher = new PublisherSettings();
            settings.AddPublisher(publisher);
            // Adding the same publisher twice keeps both entries in insertion order, so the list
            // can hold duplicates.
            settings.AddPublisher(publisher);
            Assert.Equal(new object[] { publisher, publisher }, settings.Publishers.ToArray());
        }
    }
}
