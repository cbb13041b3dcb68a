/*
 * Compares two boxed int values for sorting, through one lazily created shared instance.
 */
using System.Collections;

namespace Kingdee.ERP.BI.Common
{
	/// <summary>
	/// 整数比较器
	/// </summary>
	public class IntegerComparer:IComparer
	{
		private static IntegerComparer _instance;

		private IntegerComparer()
		{
		}

		/// <summary>
		/// 获得IntegerComparer实例
		/// </summary>
		/// <returns></returns>
		public static IntegerComparer Instance
		{
			get 
			{
				if (_instance == null) 
					_instance = new IntegerComparer();
				return _instance;	
			}
		}


		#region IComparer Members

		/// <summary>
		/// 实现比较的方法
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(object x, object y)
		{
			// Both arguments must be boxed int; another numeric type such as long throws
			// InvalidCastException. Compare(3, 7) returns -1 and Compare(7, 3) returns 1.
			int left=(int)x;
			int right=(int)y;
			if(left==right)
				return 0;
			else if(left>right)
				return 1;
			else 
				return -1;
		}
		#endregion
	}
}
