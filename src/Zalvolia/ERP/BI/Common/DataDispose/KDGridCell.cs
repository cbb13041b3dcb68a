namespace Zalvolia.ERP.BI.Common.DataDispose
{
	/// <summary>
	/// KDGrid控件的Cell使用类。
	/// </summary>
	public class KDGridCell
	{


        /// <summary>
        /// ~KDGridCell，KDGrid控件的Cell使用类Construct。
        /// </summary>
		public KDGridCell()
		{
		}

        /// <summary>
        /// Cell的行数
        /// </summary>
		public int    Row    = 0;

        /// <summary>
        /// Cell的列数
        /// </summary>
		public int    Col    = 0;

        /// <summary>
        /// Cell的是否可以读写，取值为0，1，2。
        /// </summary>
		public string RW     = "2";

        /// <summary>
        /// Cell的值。当列类型为CT_LIST，CT_CHECKBOX时。需要生成类似value+"\t"+ListItem的Value值。
        /// </summary>
		public string Value   = "";

        /// <summary>
        /// Cell的类型，取值CT_EDIT,CT_NUMERIC,CT_DATE,CT_TEXT,CT_LIST,CT_CHECKBOX
        /// </summary>
		public string FType  = "";

        /// <summary>
        /// 类型为CT_LIST，CT_CHECKBOX时，取值Value\ntitle\nValue\ntitle。
        /// </summary>
		public string ListItem = "" ;

        /// <summary>
        /// Cell内容的对齐类型(LEFT_UP LEFT_CENTER LEFT_DOWN CENTER_UP CENTER_CENTER CENTER_DOWN RIGHT_UP RIGHT_CENTER RIGHT_DOWN)
        /// </summary>
		public string Align  = "";

        /// <summary>
        /// 列字段名称。
        /// </summary>
		public string  FieldName = "";

        /// <summary>
        /// Cell默认显示的值。
        /// </summary>
		public string  Text = "";

        /// <summary>
        /// 列表宽度值。
        /// </summary>
		public string  Width = "0";
	}
}
