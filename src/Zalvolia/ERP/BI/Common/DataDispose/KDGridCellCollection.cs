/*
 * Turns a DataTable into KDGridCell objects laid out for the KDGrid control, and keeps them in an
 * ArrayList-backed collection. Per-column settings are read from strings. RWs, FTypes, Aligns,
 * FListItem and Texts hold '\n'-separated 'Column=value' entries, while Heads and Widths are
 * '|'-separated and indexed by DataTable column ordinal. SetSingleRec lays out one record as
 * label/value pairs, two cells per row. SetMatrixRec lays out every record under a header row and
 * sets Rows and Cols. Only columns whose RW setting is '1' or '2' become cells, and
 * KDGridDataDispose reads the finished collection to write script.
 */
using System;
using System.Collections;
using System.Data;

namespace Zalvolia.ERP.BI.Common.DataDispose
{
	/// <summary>
	/// KDGrid控件用集合类
	/// </summary>
	public class KDGridCellCollection :ICollection,IEnumerable
	{
		/// <summary>
		/// Holds the KDGridCell items in insertion order; SetSingleRec replaces this list, while
		/// Add and SetMatrixRec append to it.
		/// </summary>
		private ArrayList _arrayList;

		/// <summary>
		/// 表格标题，取值为"|"符号，例:"编号|名称|备注"
		/// </summary>
		public string Heads = "";

        /// <summary>
        /// 表格的宽度,以固定宽度显示时起作用。
        /// </summary>
        public string Widths = "";

        /// <summary>
        /// Read/write flag per column as '\n'-separated 'Column=value' entries. A column is laid
        /// out only when its flag is '1' or '2', and a missing entry counts as '2'. The same flag
        /// is copied to the value cell's RW.
        /// </summary>
        public string RWs = "";
			



        /// <summary>
        /// 表格的对齐类型(LEFT_UP LEFT_CENTER LEFT_DOWN CENTER_UP CENTER_CENTER CENTER_DOWN RIGHT_UP RIGHT_CENTER RIGHT_DOWN)
        /// </summary>
        public string Aligns = "";

        /// <summary>
        /// 单笔数据文集。
        /// </summary>
		public string KDGridSingleWidths = "100|200|";

        /// <summary>
        /// RW属性对应的FType属性设置。
        /// </summary>
		public string FTypes = "";

		/// <summary>
		/// List items per column in the same 'Column=value' form; the matched text is appended
		/// after a tab to every value cell of that column.
		/// </summary>
		public string FListItem = "";

        /// <summary>
        /// 列默认显示的值。
        /// </summary>
		public string Texts = "";

        /// <summary>
        /// 行数。
        /// </summary>
		public int Rows = 0;

        /// <summary>
        /// 列数
        /// </summary>
		public int Cols = 0;

        /// <summary>
        /// 私有的数据。
        /// </summary>
		private string[] _arrTexts = null;

		/// <summary>
		/// ~KDGridCellCollection Construct。
		/// </summary>
		public KDGridCellCollection():base()
		{
			_arrayList = new ArrayList();
		}

		#region ICollection Members

		/// <summary>
		/// ~Count 
		/// </summary>
		public int Count
		{
			get
			{
				return _arrayList.Count ; 
			}
		}

		/// <summary>
		/// ~IsSynchronized
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return _arrayList.IsSynchronized ; 
			}
		}

		/// <summary>
		/// ~SyncRoot
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return _arrayList.SyncRoot ; 
			}
		}

		/// <summary>
		/// ~CopyTo
		/// </summary>
		/// <param name="array"></param>
		/// <param name="index"></param>
		public void CopyTo(Array array, int index)
		{
			_arrayList.CopyTo(array, index) ; 
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// ~GetEnumerator
		/// </summary>
		/// <returns></returns>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return _arrayList.GetEnumerator() ; 
		}
		#endregion

		/// <summary>
		/// ~this[int index]
		/// </summary>
		public KDGridCell this[int index] 
		{
			get
			{
				// Casts without checks; an index outside 0..Count-1 throws from the ArrayList.
				return (KDGridCell)_arrayList[index] ;
			}
		}

		/// <summary>
		/// ~Add 
		/// </summary>
		/// <param name="item"></param>
		public int Add(KDGridCell item)
		{
			// Returns the position at which the cell was stored, as ArrayList.Add does.
			return _arrayList.Add(item) ; 
		}

		/// <summary>
		/// ~RemoveAt
		/// </summary>
		/// <param name="index"></param>
		public void RemoveAt(int index)
		{
			_arrayList.RemoveAt(index); 
		}

		/// <summary>
		/// ~Remove
		/// </summary>
		/// <param name="item"></param>
		public void Remove(KDGridCell item )
		{
			_arrayList.Remove(item) ; 
		}

        /// <summary>
        ///  格式化一笔数据。生成对应的数据源。
        /// </summary>
        /// <param name="dt">数据源</param>
        public void SetSingleRec(DataTable dt)
        {
            // A null table leaves the collection as it was.
            if (dt == null)
                return;

            // Starts a new list, so cells from earlier calls are dropped; a capacity of
            // (columns+1)*2 covers two cells per column.
            this._arrayList = new ArrayList((dt.Columns.Count + 1) * 2);

            KDGridCell ctlCell;

            // col counts only the columns laid out, so hidden columns leave no gap in the row
            // numbers.
            int col = 0;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // Example: with RWs 'B=0' and columns A, B, C, columns A and C pass (no entry
                // means '2') and B is skipped; A takes row 2 and C row 3.
                string tmpRW = GetValFromVals(dt.Columns[i].ColumnName, this.RWs, "2");
                if (tmpRW == "2" || tmpRW == "1")
                {
                    // The left cell of each pair is the heading; GetHeadVal indexes Heads by
                    // ordinal i, so a hidden column still takes a place in Heads.
                    ctlCell = new KDGridCell();
                    ctlCell.Col = 1;
                    // Rows start at 2 because ParkingSingle writes its own heading pair at row 1.
                    ctlCell.Row = col + 2;
                    ctlCell.Value = GetHeadVal(i, dt.Columns[i].ColumnName);
                    ctlCell.FType = "CT_EDIT";
                    ctlCell.RW = "1";
                    ctlCell.Align = "LEFT_CENTER";
                    ctlCell.FieldName = dt.Columns[i].ColumnName;
                    this.Add(ctlCell);

                    ctlCell = new KDGridCell();
                    ctlCell.Col = 2;
                    ctlCell.Row = col + 2;

                    // Only the first data row is read, and only its text before the first '\n'.
                    // The tab is added even when FListItem has no entry, so 42 becomes '42\t'.
                    ctlCell.Value = GetDataTableValue(0, dt.Columns[i].ColumnName, 0, dt)
                                      + "\t" + GetValFromVals(dt.Columns[i].ColumnName, this.FListItem, "");
                    // The type is first derived from the column's .NET type, and an FTypes entry
                    // for the column, if present, then replaces it.
                    ctlCell.FType = GetDefaultFTypeBySysType(dt.Columns[i].DataType.ToString());
                    ctlCell.FType = GetValFromVals(dt.Columns[i].ColumnName, this.FTypes, ctlCell.FType);
                    ctlCell.RW = GetValFromVals(dt.Columns[i].ColumnName, this.RWs, "2");
                    ctlCell.Align = GetValFromVals(dt.Columns[i].ColumnName, this.Aligns, "RIGHT_CENTER");
                    ctlCell.FieldName = dt.Columns[i].ColumnName;
                    ctlCell.Text = GetValFromVals(dt.Columns[i].ColumnName, this.Texts, "");
                    this.Add(ctlCell);

                    col += 1;
                }
            }
        }

        /// <summary>
        /// 格式化多条数据。生成对应的数据源。
        /// </summary>
        /// <param name="dt">数据源</param>
        public void SetMatrixRec(DataTable dt) 
        {
            // A null table leaves the collection unchanged; otherwise cells are appended to any
            // already held, since the list is not reset here.
            if (dt == null)
                return;
            KDGridCell ctlCell;
            int col = 0;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string tmpRW = GetValFromVals(dt.Columns[i].ColumnName, this.RWs, "2");
                if (tmpRW == "2" || tmpRW == "1")
                    col += 1;
            }

            col = 0;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                string tmpRW = GetValFromVals(dt.Columns[i].ColumnName, this.RWs, "2");
                if (tmpRW == "2" || tmpRW == "1")
                {
                    // Header row (Row 1) has one cell per shown column. Heads and Widths are
                    // indexed by DataTable ordinal i, while Col uses the shown position.
                    ctlCell = new KDGridCell();
                    ctlCell.Col = col + 1;
                    ctlCell.Row = 1;
                    ctlCell.Value = GetHeadVal(i, dt.Columns[i].ColumnName);
                    ctlCell.FType = "CT_EDIT";
                    ctlCell.RW = "1";
                    ctlCell.Align = "LEFT_CENTER";
                    ctlCell.FieldName = dt.Columns[i].ColumnName;
                    ctlCell.Width = GetWidthVal(i, "0");
                    this.Add(ctlCell);

                    col += 1;
                }
            }

            // Rows includes the header row, so 3 records give Rows 4; Cols is the number of shown
            // columns.
            this.Rows = dt.Rows.Count + 1;
            this.Cols = col;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                col = 0;
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    string tmpRW = GetValFromVals(dt.Columns[j].ColumnName, this.RWs, "2");
                    if (tmpRW == "2" || tmpRW == "1")
                    {
                        // Record i goes to grid row i+2, and its Col is the shown column position.
                        // A table of 2 records and 3 shown columns therefore yields 3 header cells
                        // and 6 data cells.
                        ctlCell = new KDGridCell();
                        ctlCell.Col = col + 1;
                        ctlCell.Row = i + 2;

                        ctlCell.Value = GetDataTableValue(i, dt.Columns[j].ColumnName, 0, dt)
                                          + "\t" + GetValFromVals(dt.Columns[j].ColumnName, this.FListItem, "");
                       
                        ctlCell.FType = GetDefaultFTypeBySysType(dt.Columns[j].DataType.ToString());
                        ctlCell.FType = GetValFromVals(dt.Columns[j].ColumnName, this.FTypes, ctlCell.FType);
                        ctlCell.RW = GetValFromVals(dt.Columns[j].ColumnName, this.RWs, "2");
                        ctlCell.Align = GetValFromVals(dt.Columns[j].ColumnName, this.Aligns, "RIGHT_CENTER");
                        ctlCell.FieldName = dt.Columns[j].ColumnName;
                        // Unlike SetSingleRec, Text is read per record: the four-argument overload
                        // picks the '\v'-separated segment for record i and looks the column up in
                        // it.
                        ctlCell.Text = GetValFromVals(dt.Columns[j].ColumnName, i, this.Texts, "");
                        this.Add(ctlCell);

                        col += 1;
                    }
                }
            }
        }

        /// <summary>
        /// 取C#中的数据类型值作为KDGrid控件的数据列数据类型。
        /// </summary>
        /// <param name="SysTypeName">C#中内置的数据类型值</param>
        /// <returns></returns>
        private string GetDefaultFTypeBySysType(string SysTypeName) 
        {
            // Only DateTime and Boolean columns get their own type; numbers, strings and all other
            // types stay CT_EDIT.
            string retName = "CT_EDIT";

            switch (SysTypeName)
            {
                case "System.DateTime":
                    retName = "CT_DATE";
                    break;
                case "System.Boolean":
                    retName = "CT_CHECKBOX";
                    break;
                default:
                    break;

            }
            return retName;
        }

        /// <summary>
        /// 从数据行中取值。
        /// </summary>
        /// <param name="ColName">属性名称</param>
        /// <param name="Values">数据字符串</param>
        /// <param name="defVal">默认值</param>
        /// <returns></returns>
        private string GetValFromVals(string ColName, string Values, string defVal)
        {
            string retStr = defVal;
            //首先在参数中找到colname
            int pos = Values.ToLower().IndexOf(ColName.ToLower());
            // The case-insensitive substring test only allows an early exit; it can also match
            // inside another name or a value, so the exact key comparison below still decides.
            if (pos < 0)
                return retStr;
            string[] tmpArr;
            // Entries are split on '\n' and each entry on '='; keys compare case-insensitively and
            // the first match wins. Example: Values 'Name=1\nAge=0' with ColName 'age' gives '0'.
            // The result is the text between the first and second '=', so anything after a second
            // '=' is dropped.
            string[] tmp = Values.Split(Convert.ToChar("\n"));
            foreach (string str in tmp)
            {
                tmpArr = str.Split(Convert.ToChar("="));

                if (tmpArr[0].ToLower() == ColName.ToLower())
                {
                    retStr = tmpArr[1];
                    break;
                }
            }
            return retStr;
        }

        private string GetValFromVals(string ColName, int Row, string Values, string defVal)
        {
            // For the matrix layout, Texts is split on '\v' into one segment per record, each
            // segment in the '\n'-separated 'Column=value' form.
            string retStr = defVal;
            string tmpConfig = "";

            try
            {
                // The split is kept in _arrTexts after the first call and reused for every later
                // record and call, so this object does not see later changes to Texts.
                if (this._arrTexts == null)
                    this._arrTexts = Values.Split(Convert.ToChar("\v"));

                if (_arrTexts.Length < 1)
                    this._arrTexts = Values.Split(Convert.ToChar("\v"));


                // A record index past the last segment throws, and the catch then returns ''
                // rather than defVal.
                tmpConfig = _arrTexts[Row];

                retStr = GetValFromVals(ColName, tmpConfig, defVal);

            }
            catch
            {
                retStr = "";
            }
            return retStr;
        }

        /// <summary>
        /// 取DataTable中的值。
        /// </summary>
        /// <param name="row">行</param>
        /// <param name="colName">列名</param>
        /// <param name="pos">项数的位置</param>
        /// <param name="dt">数据源</param>
        /// <returns></returns>
        private string GetDataTableValue(int row, string colName, int pos, DataTable dt)
        {
            string retStr = "";

            try
            {
                // The cell's text is split on '\n' and segment pos is taken; DBNull gives '', and
                // the text 'null' in any letter case is also turned into ''. Example: '5\nfive'
                // with pos 0 gives '5'.
                retStr = dt.Rows[row][colName].ToString().Split(Convert.ToChar("\n"))[pos];
                if (retStr.ToLower() == "null")
                    retStr = "";
            }
            catch
            {
                // A missing column or row, such as row 0 of an empty table, yields ''.
                retStr = "";
            }
            return retStr;
        }

        private string GetHeadVal(int Col, string defVal)
        {
            string retVal = defVal;
            try
            {
                // An empty Heads, or an index past its end, falls back to defVal, which callers
                // pass as the column name.
                if (this.Heads.Length > 0)
                    retVal = this.Heads.Split(Convert.ToChar("|"))[Col].ToString();
            }
            catch
            {
                retVal = defVal;
            }
            return retVal;
        }


        private string GetWidthVal(int Col, string defVal)
        {
            string retVal = defVal;
            try
            {
                // Widths is indexed the same way, by DataTable column ordinal; an empty Widths
                // and missing entries give the default "0".
                if (this.Widths.Length > 0)
                    retVal = this.Widths.Split(Convert.ToChar("|"))[Col].ToString();
            }
            catch
            {
                retVal = defVal;
            }
            return retVal;
        }
	}
}
