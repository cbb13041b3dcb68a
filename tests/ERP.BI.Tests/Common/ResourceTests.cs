/*
 * Checks that TimeUnitUtils gives a new eight-row table of unit names and values, how
 * HRResource.GetResource handles the culture it is given, and the captions in KDGridDataDispose's
 * single-record scripts.
 */
using System.Data;
using System.Linq;
using Kingdee.ERP.BI.Common;
using Zalvolia.ERP.BI.Common.DataDispose;
using Xunit;

namespace ERP.BI.Tests.Common
{
    public class ResourceTests
    {
        [Fact]
        public void TimeUnitListNamesTheEightUnitsWithTheirValues()
        {
            DataTable units = TimeUnitUtils.GetTimeUnitList();

            Assert.Equal(new[] { "秒", "分钟", "小时", "天", "周", "工作日", "月", "年" }, units.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
            // Value holds the strings "0" to "7" in the same order as the names, not numbers.
            Assert.Equal(new[] { "0", "1", "2", "3", "4", "5", "6", "7" }, units.Rows.Cast<DataRow>().Select(r => (string)r["Value"]));

            units.Rows[0]["Name"] = "changed";
            units.Rows.RemoveAt(7);
            // The changes to the first table do not show up here, so each call builds a new table.
            DataTable again = TimeUnitUtils.GetTimeUnitList();
            Assert.Equal(8, again.Rows.Count);
            Assert.Equal("秒", again.Rows[0]["Name"]);
        }

        [Fact]
        public void ResourceForACultureFallsBackToTheNeutralStrings()
        {
            Assert.Equal("分钟", HRResource.GetResource("510528", typeof(TimeUnitUtils)));
            Assert.Equal("分钟", HRResource.GetResource("510528", typeof(TimeUnitUtils), "en"));
            Assert.Equal("分钟", HRResource.GetResource("510528", typeof(TimeUnitUtils), "zh-CHT"));
            // An English culture, a traditional Chinese culture and an unknown culture all get the
            // same string as the default call; only a null culture, tested next, gives "".
            Assert.Equal("分钟", HRResource.GetResource("510528", typeof(TimeUnitUtils), "no-such-culture"));
            Assert.Equal("", HRResource.GetResource("510528", typeof(TimeUnitUtils), null));
            // A key that is not there gives null, not an empty string.
            Assert.Null(HRResource.GetResource("no-such-key", typeof(TimeUnitUtils), "zh-CHS"));
        }

        [Fact]
        public void SingleRecordScriptsCarryTheCaptions()
        {
            KDGridDataDispose dispose = new KDGridDataDispose();
            KDGridCellCollection cells = new KDGridCellCollection();

            // Both methods, called with an empty cell collection, must still write the two caption
            // cells into their scripts.
            foreach (string script in new[] { dispose.ParkingSingle(cells), dispose.ParkingSingleEx(cells) })
            {
                Assert.Contains("dict.celldata[0].value = '项目';", script);
                Assert.Contains("dict.celldata[1].value = '内容';", script);
            }
        }
    }
}
