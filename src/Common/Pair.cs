namespace Kingdee.ERP.BI.Common
{
	/// <summary>
	/// 提供将两种不同类型的对象作为一个对象引用。
	/// </summary>
	public class Pair
	{
		/// <summary>
		/// 类
		/// </summary>
		public Pair()
		{
		}
	}
}
