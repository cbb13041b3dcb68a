/*
 * Builds a small lookup table of time units once, keeps it in a static field and gives each caller
 * its own copy.
 */
using System.Data;
namespace Kingdee.ERP.BI.Common
{
	/// <summary>
	/// 计时单位工具。
	/// </summary>
	public class TimeUnitUtils
	{
		private static DataTable _datatable;
		/// <summary>
		/// 构造函数。
		/// </summary>
		public TimeUnitUtils()
		{			
		}

		/// <summary>
		/// 获得计时单位列表。
		/// </summary>
		/// <returns></returns>
		public static DataTable GetTimeUnitList()
		{
			if (_datatable==null)
			{
				DataTable dataTable = new DataTable();
				dataTable.Columns.Add("Name");
				// Columns added by name alone default to string, so the numbers stored in Value
				// below come back as text, for example 0 as "0".
				dataTable.Columns.Add("Value");
				DataRow dataRow = dataTable.NewRow();
				// Each row pairs a localized name from the resource lookup with a value counting
				// up from 0, which gives eight rows with values 0 to 7.
				dataRow[0] = HRResource.GetResource("510527", typeof(TimeUnitUtils));
				dataRow[1] = 0;
				dataTable.Rows.Add(dataRow);
				dataRow = dataTable.NewRow();
				dataRow[0] = HRResource.GetResource("510528", typeof(TimeUnitUtils));
				dataRow[1] = 1;
				dataTable.Rows.Add(dataRow);
				dataRow = dataTable.NewRow();
				dataRow[0] = HRResource.GetResource("510529", typeof(TimeUnitUtils));
				dataRow[1] = 2;
				dataTable.Rows.Add(dataRow);
				dataRow = dataTable.NewRow();
				dataRow[0] = HRResource.GetResource("510530", typeof(TimeUnitUtils));
				dataRow[1] = 3;
				dataTable.Rows.Add(dataRow);
				dataRow = dataTable.NewRow();
				dataRow[0] = HRResource.GetResource("510531", typeof(TimeUnitUtils));
				dataRow[1] = 4;
				dataTable.Rows.Add(dataRow);
				dataRow = dataTable.NewRow();
				dataRow[0] = HRResource.GetResource("510532", typeof(TimeUnitUtils));
				dataRow[1] = 5;
				dataTable.Rows.Add(dataRow);
				dataRow = dataTable.NewRow();
				dataRow[0] = HRResource.GetResource("510533", typeof(TimeUnitUtils));
				dataRow[1] = 6;
				dataTable.Rows.Add(dataRow);
				dataRow = dataTable.NewRow();
				dataRow[0] = HRResource.GetResource("510534", typeof(TimeUnitUtils));
				dataRow[1] = 7;
				dataTable.Rows.Add(dataRow);
				_datatable=dataTable;
			}
			// Returning a copy keeps callers' edits out of the cached table. The names are those
			// looked up on the first call, because later calls reuse the cache.
			return _datatable.Copy();
		}
	}
}
