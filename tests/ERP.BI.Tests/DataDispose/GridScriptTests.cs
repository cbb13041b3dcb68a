/*
 * Turns a small order table into grid cells and then into script text, checking the layout rules.
 * The single-record layout gives each shown column a label cell and a value cell on the row of its
 * column position. The matrix layout gives a header row plus a row per record. Both read their
 * settings from delimited strings set before the Set call. The ledger test swaps the thread
 * culture because its formatting follows it.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using Zalvolia.ERP.BI.Common.DataDispose;
using Xunit;

namespace ERP.BI.Tests.DataDispose
{
    public class GridScriptTests
    {
        /// <summary>
        /// The second record's null date and literal "null" string let the matrix test check how
        /// empty values come out.
        /// </summary>
        private static DataTable Orders()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Due", typeof(DateTime));
            table.Columns.Add("Paid", typeof(bool));
            table.Rows.Add(1, "it's", new DateTime(2026, 1, 2), true);
            table.Rows.Add(2, "null", DBNull.Value, false);
            return table;
        }

        [Fact]
        public void SingleRecordPairsLabelAndValueForEachShownColumn()
        {
            KDGridCellCollection cells = new KDGridCellCollection();
            // Names in RWs match columns in any case: "id=0" hides Id.
            cells.RWs = "id=0\nName=1";
            cells.Heads = "No.|Title";
            cells.FTypes = "Name=CT_TEXT";
            cells.Texts = "Name=default";
            cells.SetSingleRec(Orders());

            // Id is hidden, leaving three columns with a label and a value cell each: 3 × 2 = 6.
            Assert.Equal(6, cells.Count);
            KDGridCell label = cells[0], value = cells[1];
            // Heads is read by column position, so Name, at position 1, gets "Title"; Due has no
            // entry and shows its column name.
            Assert.Equal(new object[] { 1, 2, "Title", "1", "Name" }, new object[] { label.Col, label.Row, label.Value, label.RW, label.FieldName });
            Assert.Equal(new object[] { 2, 2, "it's\t", "CT_TEXT", "1", "RIGHT_CENTER", "default" },
                new object[] { value.Col, value.Row, value.Value, value.FType, value.RW, value.Align, value.Text });
            // Columns left out of FTypes and RWs take their type from the column type and get the
            // RW "2".
            Assert.Equal(new[] { "Due", "CT_DATE", "2" }, new[] { cells[2].Value, cells[3].FType, cells[3].RW });
            Assert.Equal(new object[] { 4, "CT_CHECKBOX", "True\t" }, new object[] { cells[5].Row, cells[5].FType, cells[5].Value });

            string script = new KDGridDataDispose().ParkingSingle(cells);
            Assert.Contains("dict.celldata[3].value = 'it\\u005cu0027s\\u005cu0009';", script);
            Assert.Contains("dict.facerows=4;", script);
        }

        [Fact]
        public void MatrixHasAHeaderRowAndARowPerRecord()
        {
            KDGridCellCollection cells = new KDGridCellCollection();
            cells.RWs = "Paid=0";
            cells.Heads = "No.|Title";
            cells.Widths = "10|20";
            cells.Texts = "Name=first\vName=second";
            cells.Aligns = "Name=LEFT_CENTER\nQty=RIGHT_CENTER";
            cells.SetMatrixRec(Orders());

            Assert.Equal(3, cells.Rows);
            Assert.Equal(3, cells.Cols);
            // Paid is hidden, so three columns across one header row plus two record rows give 3 ×
            // 3 = 9 cells.
            Assert.Equal(9, cells.Count);
            Assert.Equal(new object[] { "No.", 1, 1, "10" }, new object[] { cells[0].Value, cells[0].Row, cells[0].Col, cells[0].Width });
            // Widths has two entries, so Due's header width falls back to "0".
            Assert.Equal(new[] { "Due", "0" }, new[] { cells[2].Value, cells[2].Width });
            Assert.Equal(new object[] { 2, 1, "1\t", "CT_EDIT" }, new object[] { cells[3].Row, cells[3].Col, cells[3].Value, cells[3].FType });
            Assert.Equal(new object[] { 3, 3, "\t", "CT_DATE" }, new object[] { cells[8].Row, cells[8].Col, cells[8].Value, cells[8].FType });
            // Texts groups are split by vertical tab, one per record, and the literal string
            // "null" comes out as an empty value.
            Assert.Equal(new[] { "first", "second", "\t" }, new[] { cells[4].Text, cells[7].Text, cells[7].Value });

            string script = new KDGridDataDispose().ParkingMatrixData(cells);
            Assert.Contains("dict.celldata[4].value = 'it\\u0027s\\u0009';", script);
            Assert.Contains("dict.facerows=3;\ndict.facecols=3;", script);
            Assert.Contains("dict.ColWidth='10|20';", script);
            Assert.Contains("dict.ColAlign='Name=LEFT_CENTER\\u000aQty=RIGHT_CENTER';", script);

            KDGridCellCollection bare = new KDGridCellCollection();
            bare.SetMatrixRec(Orders());
            Assert.Equal(new[] { "Id", "0" }, new[] { bare[0].Value, bare[0].Width });
        }

        [Fact]
        public void LedgerScriptHasAHeaderAndFormattedRows()
        {
            // The finally block restores the old culture so later code on this thread keeps it.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                DataTable table = new DataTable();
                table.Columns.Add("Day", typeof(DateTime));
                table.Columns.Add("Amount", typeof(decimal));
                table.Rows.Add(new DateTime(2026, 3, 4, 10, 0, 0), 1.23456m);
                table.Rows.Add(DBNull.Value, DBNull.Value);

                LedgerDataDispose ledger = new LedgerDataDispose();
                string script = ledger.Parking(table);
                Assert.StartsWith("<script language=javascript>var ldgdata=", script);
                // Each field ends with '|'; the date loses its time, 1.23456 rounds to 1.2346, and
                // null fields stay empty.
                Assert.Contains("dict.rowdata[0]='Day|Amount|';dict.rowdata[1]='03/04/2026|1.2346|';dict.rowdata[2]='||';", script);
                Assert.Contains("dict.facerows=3;dict.facecols=2;", script);

                ledger.ColHead = "日期|金额|";
                Assert.Contains("dict.rowdata[0]='日期|金额|';", ledger.Parking(table));
                Assert.Same(LedgerDataDispose.Instance, LedgerDataDispose.Instance);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
