namespace Kingdee.ERP.BI.Common
{
	/// <summary>
	/// 将三种不同类型的对象引用作为一个对象。
	/// </summary>
	public class Triplet
	{
		/// <summary>
		/// 类
		/// </summary>
		public Triplet()
		{
		}
	}
}
