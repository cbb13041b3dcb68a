/*
 * Writes JavaScript that fills a dict object with KDGrid data. KDGridDataDispose turns cells
 * already laid out by KDGridCellCollection into dict.celldata entries carrying value, RW, FType,
 * Row, Col, Align, FieldName and Text, followed by the grid size, widths and alignments.
 * LedgerDataDispose reads a DataTable directly and writes '|'-joined rows into dict.rowdata. Some
 * methods wrap the statements inside a string variable ldgdata and escape cell texts twice, once
 * per level of string literal. Cell values, field names and texts go through EscapeJsString.
 */
using System;
using System.Data;
using System.Text;

using Kingdee.ERP.BI.Common;

namespace Zalvolia.ERP.BI.Common.DataDispose
{
	/// <summary>
	/// KDGrid表格使用类。
	/// </summary>
	public class KDGridDataDispose
	{
		private string _ColHead      = "";
		private string _ColWidth     = "";
		private string _ColAlign     = "";

		public string ColHead
		{
			get { return _ColHead; }
			set { _ColHead = value; }
		}

		public string ColWidth
		{
			get { return _ColWidth; }
			set { _ColWidth = value; }
		}

		public string ColAlign
		{
			get { return _ColAlign; }
			set { _ColAlign = value; }
		}

        /// <summary>
        /// 单笔记录格式化。处理数据。生成JavaScript脚本。
        /// </summary>
        /// <param name="KDCelCol">KD Grid中的Cell的集合</param>
        /// <returns></returns>
		public string ParkingSingle(KDGridCellCollection KDCelCol)
        {
            string retJScript = "";//最后生成的JavaScript脚本

            StringBuilder sb = new StringBuilder();

            // The output is script that builds a string: 'var ldgdata="..."' followed by
            // 'ldgdata+="..."' pieces, each holding statements for the cell data, with tabs
            // between the statements.
            sb.Append("var ldgdata=\"var dict=new Object(); document.dict=dict; dict.celldata=new Array();");

            // Entries 0 and 1 are a fixed heading pair at row 1, columns 1 and 2, with texts from
            // two resource entries; the collection's cells therefore start at index 2.
            sb.Append("dict.celldata[0]=new Object();\t");
            sb.Append("dict.celldata[0].value = '"+ Kingdee.ERP.BI.Common.HRResource.GetResource("510538", typeof(KDGridDataDispose)) + "';\t");
            sb.Append("dict.celldata[0].RW = 1;\t");
            sb.Append("dict.celldata[0].FType = CT_EDIT;\t");
            sb.Append("dict.celldata[0].Row = 1;\t");
            sb.Append("dict.celldata[0].Col = 1;\t");
            sb.Append("dict.celldata[0].Align = LEFT_CENTER;\t");
            sb.Append("dict.celldata[0].Text = '';\t");
            sb.Append("\";\t\n");


            sb.Append("ldgdata+=\"");
            sb.Append("dict.celldata[1]=new Object();\t");
            sb.Append("dict.celldata[1].value = '" + Kingdee.ERP.BI.Common.HRResource.GetResource("510539", typeof(KDGridDataDispose)) + "';\t");
            sb.Append("dict.celldata[1].RW = 1;\t");
            sb.Append("dict.celldata[1].FType = CT_EDIT;\t");
            sb.Append("dict.celldata[1].Row = 1;\t");
            sb.Append("dict.celldata[1].Col = 2;\t");
            sb.Append("dict.celldata[1].Align = RIGHT_CENTER;\t");
            sb.Append("dict.celldata[1].Text = '';\t");
            sb.Append("\";\t\n");

            for (int i = 0; i < KDCelCol.Count; i++)
            {
                sb.Append("ldgdata+=\"");
                sb.Append("dict.celldata[" + (i + 2).ToString() + "]=new Object();\t");
                sb.Append("\";\t\n");
                sb.Append("ldgdata+=\"");
                sb.Append("dict.celldata[" + (i + 2).ToString() + "].value = '" + EscapeJsString(EscapeJsString(KDCelCol[i].Value)) + "';\t");
                sb.Append("\";\t\n");


                sb.Append("ldgdata+=\"");
                // RW, FType, Row, Col and Align are written without quotes, so they become
                // JavaScript numbers or identifiers such as CT_EDIT and LEFT_CENTER, not strings.
                sb.Append("dict.celldata[" + (i + 2).ToString() + "].RW = " + KDCelCol[i].RW.ToString() + ";\t");
                sb.Append("\";\t\n");

                sb.Append("ldgdata+=\"");
                sb.Append("dict.celldata[" + (i + 2).ToString() + "].FType = " + KDCelCol[i].FType.ToString() + " ;\t");
                sb.Append("\";\t\n");

                sb.Append("ldgdata+=\"");
                sb.Append("dict.celldata[" + (i + 2).ToString() + "].Row = " + KDCelCol[i].Row.ToString() + ";\t");
                sb.Append("\";\t\n");

                sb.Append("ldgdata+=\"");
                sb.Append("dict.celldata[" + (i + 2).ToString() + "].Col = " + KDCelCol[i].Col.ToString() + ";\t");
                sb.Append("\";\t\n");

                sb.Append("ldgdata+=\"");
                sb.Append("dict.celldata[" + (i + 2).ToString() + "].Align = " + KDCelCol[i].Align.ToString() + ";");
                sb.Append("\";\t\n");

                sb.Append("ldgdata+=\"");
                sb.Append("dict.celldata[" + (i + 2).ToString() + "].FieldName = '" + EscapeJsString(EscapeJsString(KDCelCol[i].FieldName)) + "';");

                sb.Append("\";\t\n");

                sb.Append("ldgdata+=\"");
                sb.Append("dict.celldata[" + (i + 2).ToString() + "].Text ='" + EscapeJsString(EscapeJsString(KDCelCol[i].Text)) + "';");

                sb.Append("\";\t\n");
            }


            sb.Append("ldgdata+=\"");
            // Each shown field yields two cells, so facerows is Count/2 fields plus the heading
            // row: 6 cells give facerows 4. The layout always has two columns.
            sb.Append("dict.facerows=" + (KDCelCol.Count / 2 + 1).ToString() + ";\tdict.facecols=" + (2).ToString() + ";\t");
            // Widths come from KDGridSingleWidths ('100|200|' by default), and the alignment is
            // fixed at '0|1|' rather than read from the cells.
            sb.Append("dict.ColWidth='" + KDCelCol.KDGridSingleWidths.ToString() + "';\t");
            sb.Append("dict.ColAlign='0|1|" + "';\t");
            sb.Append("\";\t");

            retJScript = sb.ToString();
            sb = null;
            return retJScript;
		}
       
        /// <summary>
        /// l流程味儿处理，自动生成表格。
        /// </summary>
        /// <param name="KDCelCol">KDGrid表格的Cell。</param>
        /// <returns>返回JavaScript 脚本。</returns>
        public string ParkingSingleEx(KDGridCellCollection KDCelCol)
        {
            string retJScript = "";

            StringBuilder sb = new StringBuilder();

            // Produces the same cells and numbering as ParkingSingle, but as plain
            // newline-separated statements instead of pieces of an ldgdata string, so each text is
            // escaped once.
            sb.Append("var dict=new Object(); document.dict=dict; dict.celldata=new Array();");

            sb.Append("dict.celldata[0]=new Object();\t");
            sb.Append("dict.celldata[0].value = '" + Kingdee.ERP.BI.Common.HRResource.GetResource("510538", typeof(KDGridDataDispose)) + "';\t");
            sb.Append("dict.celldata[0].RW = 1;\t");
            sb.Append("dict.celldata[0].FType = CT_EDIT;\t");
            sb.Append("dict.celldata[0].Row = 1;\t");
            sb.Append("dict.celldata[0].Col = 1;\t");
            sb.Append("dict.celldata[0].Align = LEFT_CENTER;\t");
            sb.Append("dict.celldata[0].Text = '';\t");
            sb.Append("\n");

            sb.Append("dict.celldata[1]=new Object();\t");
            sb.Append("dict.celldata[1].value = '" + Kingdee.ERP.BI.Common.HRResource.GetResource("510539", typeof(KDGridDataDispose)) + "';\t");
            sb.Append("dict.celldata[1].RW = 1;\t");
            sb.Append("dict.celldata[1].FType = CT_EDIT;\t");
            sb.Append("dict.celldata[1].Row = 1;\t");
            sb.Append("dict.celldata[1].Col = 2;\t");
            sb.Append("dict.celldata[1].Align = RIGHT_CENTER;\t");
            sb.Append("dict.celldata[1].Text = '';\t");
            sb.Append("\n");

            for (int i = 0; i < KDCelCol.Count; i++)
            {
                sb.Append("dict.celldata[" + (i + 2).ToString() + "]=new Object();\t");
                sb.Append("\n");
                sb.Append("dict.celldata[" + (i + 2).ToString() + "].value = '" + EscapeJsString(KDCelCol[i].Value) + "';\t");
                sb.Append("\n");


                sb.Append("dict.celldata[" + (i + 2).ToString() + "].RW = " + KDCelCol[i].RW.ToString() + ";\t");
                sb.Append("\n");

                sb.Append("dict.celldata[" + (i + 2).ToString() + "].FType = " + KDCelCol[i].FType.ToString() + " ;\t");
                sb.Append("\n");

                sb.Append("dict.celldata[" + (i + 2).ToString() + "].Row = " + KDCelCol[i].Row.ToString() + ";\t");
                sb.Append("\n");

                sb.Append("dict.celldata[" + (i + 2).ToString() + "].Col = " + KDCelCol[i].Col.ToString() + ";\t");
                sb.Append("\n");

                sb.Append("dict.celldata[" + (i + 2).ToString() + "].Align = " + KDCelCol[i].Align.ToString() + ";");
                sb.Append("\n");

                sb.Append("dict.celldata[" + (i + 2).ToString() + "].FieldName = '" + EscapeJsString(KDCelCol[i].FieldName) + "';");

                sb.Append("\n");

                sb.Append("dict.celldata[" + (i + 2).ToString() + "].Text ='" + EscapeJsString(KDCelCol[i].Text) + "';");

                sb.Append("\n");
            }



            sb.Append("dict.facerows=");
            // Same facerows rule as ParkingSingle: Count/2 + 1.
            sb.Append((KDCelCol.Count / 2 + 1).ToString());
            sb.Append(";dict.facecols=" + (2).ToString() + ";");
            sb.Append("dict.ColWidth='");
            sb.Append(KDCelCol.KDGridSingleWidths.ToString());
            sb.Append("';");
            sb.Append("dict.ColAlign='");
            sb.Append("0|1|");
            sb.Append("';");
            sb.Append("\n");

            retJScript = sb.ToString();
            sb = null;
            return retJScript;
		}

        /// <summary>
        /// 适合流程味儿表格处理。矩阵表格。多笔不定记录处理。
        /// </summary>
        /// <param name="KDCelCol">KDGrid表格的Cell。</param>
        /// <returns>返回JavaScript 脚本。</returns>
        public string ParkingMatrixData(KDGridCellCollection KDCelCol)
		{
			string retJScript;
							
			StringBuilder  sb = new StringBuilder();
					
			// Cells are numbered from 0 with no fixed heading pair, since SetMatrixRec already
			// puts the header row into the collection.
			sb.Append("var dict=new Object(); document.dict=dict; dict.celldata=new Array();\n");
			for (int i=0;i<KDCelCol.Count;i++)
			{
				sb.Append("dict.celldata["+i.ToString()+"]=new Object();\n");
				sb.Append("dict.celldata["+i.ToString()+"].value = '"+EscapeJsString(KDCelCol[i].Value)+"';\n");
				sb.Append("dict.celldata["+i.ToString()+"].RW = "+KDCelCol[i].RW.ToString()+";\n");
				sb.Append("dict.celldata["+i.ToString()+"].FType = "+KDCelCol[i].FType.ToString()+" ;\n");
				sb.Append("dict.celldata["+i.ToString()+"].Row = "+KDCelCol[i].Row.ToString()+";\n");
				sb.Append("dict.celldata["+i.ToString()+"].Col = "+KDCelCol[i].Col.ToString() +";\n");
				sb.Append("dict.celldata["+i.ToString()+"].Align = "+KDCelCol[i].Align.ToString()+";\n");
				sb.Append("dict.celldata["+i.ToString()+"].FieldName = '"+EscapeJsString(KDCelCol[i].FieldName)+"';\n");
				sb.Append("dict.celldata["+i.ToString()+"].Text ='"+EscapeJsString(KDCelCol[i].Text) +"';\n");
			}

			// The size comes from the Rows and Cols that SetMatrixRec stored, and widths and
			// alignments come from the collection's Widths and Aligns strings.
			sb.Append("dict.facerows="+KDCelCol.Rows.ToString()+";\ndict.facecols="+KDCelCol.Cols.ToString()+";\n");
			sb.Append("dict.ColWidth='"+KDCelCol.Widths.ToString()+"';\n");
			sb.Append("dict.ColAlign='"+EscapeJsString(KDCelCol.Aligns)+"';\n");

			retJScript=sb.ToString();
			sb = null;
			return retJScript;
		}

		private static string EscapeJsString(string value)
		{
			if (value == null)
				return "";
			StringBuilder sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

	}

    /// <summary>
    /// WebPage中使用类。
    /// </summary>
	public class LedgerDataDispose
	{
		/// <summary>
		/// Instance creates one object on its first read and returns that object afterwards;
		/// ColHead, ColWidth and ColAlign set through it stay on that shared object.
		/// </summary>
		private static LedgerDataDispose _instance = null;

        /// <summary>
        /// ~LedgerDataDispose Construct。
        /// </summary>
		public LedgerDataDispose()
		{
		}
	
		public static LedgerDataDispose Instance
		{
			get
			{
				if (_instance==null)
					_instance = new LedgerDataDispose();
				return _instance;
			}
		}

		private string _ColHead      = "";
		private string _ColWidth     = "";
		private string _ColAlign     = "";

		public string ColHead
		{
			get { return _ColHead; }
			set { _ColHead = value; }
		}

		public string ColWidth
		{
			get { return _ColWidth; }
			set { _ColWidth = value; }
		}

		public string ColAlign
		{
			get { return _ColAlign; }
			set { _ColAlign = value; }
		}

		/// <summary>
		/// 外部数据加载到KDGrid表格处理。JavaScript 脚本。
		/// </summary>
        /// <param name="dt">数据源DataTable</param>
		/// <returns>返回JavaScript 脚本。</returns>
		public string Parking(DataTable dt)
		{
			string retJScript;
			
			StringBuilder  sb = new StringBuilder();


			// The result is a complete script element whose body declares ldgdata, holding as a
			// string the statements that fill dict; rowid and rowDetail start empty.
			sb.Append("<script language=javascript>");
			sb.Append("var ldgdata=\"var dict=new Object(); document.dict=dict; dict.rowdata=new Array();dict.rowid=new Array();dict.rowDetail=new Array();");

			sb.Append("dict.rowdata[0]='");
			// A non-blank ColHead is inserted as given, without escaping; otherwise the column
			// names are escaped twice (once per literal), each followed by '|'.
			if (_ColHead.Trim().Length != 0)
			{
				sb.Append( _ColHead );
			}
			else
			{
				for (int j=0; j < dt.Columns.Count; j++) 
				{
					sb.Append( EscapeJsString(EscapeJsString(dt.Columns[j].ColumnName)) );
					sb.Append( "|" );
				}
			}

			sb.Append("';");
			
			// Data rows start at index 1, after the header. Each value is followed by '|', so
			// columns Id and Name with a record (1, 'A') give dict.rowdata[1]='1|A|'.
			for (int i=0; i<dt.Rows.Count;i++)
			{
				sb.Append( "dict.rowdata[" );
				sb.Append( (i+1).ToString() );
				sb.Append( "]='" );
				for (int j=0; j<dt.Columns.Count;j++)
				{
					sb.Append( EscapeJsString(EscapeJsString(FormatValue(dt,i,j))) );
					sb.Append( "|" );
				}
				sb.Append( "';" );	
			}

			
			// facerows includes the header row; facecols is the table's column count, regardless
			// of ColHead.
			sb.Append( "dict.facerows=");
			sb.Append( (dt.Rows.Count+1).ToString() );
			sb.Append( ";dict.facecols=");
			sb.Append( dt.Columns.Count.ToString() );
			sb.Append( ";" );

			// ColWidth and ColAlign are written exactly as set on this object, without escaping.
			sb.Append("dict.ColWidth='");
			sb.Append( _ColWidth );
			sb.Append("';");
			
			sb.Append("dict.ColAlign='");
			sb.Append( _ColAlign );
			sb.Append("';");

			sb.Append("\";");
			sb.Append("</script>");

			retJScript =sb.ToString();
			sb = null;
			return retJScript;
		}

		private string FormatValue(DataTable dt,int Row,int Col)
		{
			string retValue = "";
			string ColName = "";
			string ColType = "";
			object oValue  = null;


			try 
			{
				// DataRow indexing gives DBNull rather than null for empty cells. For DateTime or
				// Decimal columns the cast below then throws and the catch returns ''; other types
				// give DBNull's empty text.
				oValue = dt.Rows[Row][Col];
				if (oValue == null )
				{
					retValue = "";
					return retValue;
				}

				ColName = dt.Columns[Col].ColumnName;
				ColType = dt.Columns[Col].DataType.ToString();
				switch (ColType)
				{
					case "System.DateTime":
						// Dates keep only the current culture's short date form.
						retValue = ((DateTime)oValue).ToShortDateString();
						break;
					case "System.Decimal":
						// Decimals are rounded to four places by Decimal.Round, which rounds
						// halves to even: 1.23456 becomes 1.2346 and 2.00005 becomes 2.0000.
						retValue = Decimal.Round((decimal)oValue,4).ToString();
						break;
					default:
						retValue = oValue.ToString();
						break;
				}
			}
			catch
			{
				// Any failure, such as a row or column index out of range, gives ''.
				retValue = "";
			}

			return retValue;
		}

		/// <summary>
		/// Same escaping as KDGridDataDispose.EscapeJsString, applied here to column names and cell
		/// values.
		/// </summary>
		private static string EscapeJsString(string value)
		{
			if (value == null)
				return "";
			StringBuilder sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < ' ' || c == '\u2028' || c == '\u2029')
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}

	}
}
