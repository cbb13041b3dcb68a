using System.Data;
namespace Kingdee.ERP.BI.Common
{
	/// <summary>
	/// 实体对象工厂类
	/// </summary>
	public abstract class EntryFactory
	{
		/// <summary>
		/// 类
		/// </summary>
		public EntryFactory()
		{
		}

		/// <summary>
		/// 创建实体
		/// </summary>
		/// <param name="dataRow"></param>
		/// <returns></returns>
		public abstract IEntry CreateEntry(DataRow dataRow);

		/// <summary>
		/// 获得实体
		/// </summary>
		/// <param name="dataRow"></param>
		/// <returns></returns>
		public abstract IEntry GetEntry(DataRow dataRow);

		/// <summary>
		/// Schema表
		/// </summary>
		public abstract DataTable SchemaTable{get;}
	}
}
