/*
 * Covers the DbUtils helpers that need no database. These include mapping no-value markers to
 * DBNull and back, typed value readers with defaults, invariant formatting, percent-escaping of
 * non-ASCII text and half-away-from-zero rounding. The OLE DB parameter makers are checked for
 * their types, sizes and null handling. The lib alias names the assembly whose OleDb types DbUtils
 * creates, so the casts to OleDbParameter here succeed. It ends with the mapping to ADO directions
 * and data types, and with SQL text conversion per server type.
 */
extern alias lib;
using System;
using System.Data;
using System.Data.SqlClient;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Xunit;
using OleDbParameter = lib::System.Data.OleDb.OleDbParameter;
using OleDbType = lib::System.Data.OleDb.OleDbType;

namespace ERP.BI.Tests.Data
{
    /// <summary>
    /// The parts of DbUtils that need no database.
    /// </summary>
    public class DbUtilsTests
    {
        [Fact]
        public void NoValueMarkersBecomeNull()
        {
            // null, DateTime.MinValue, Guid.Empty and the empty string each count as no value and
            // become DBNull. Any other value, such as 5, passes through unchanged.
            Assert.Equal(DBNull.Value, DbUtils.GetNullValue(null));
            Assert.Equal(DBNull.Value, DbUtils.GetNullValue(DateTime.MinValue));
            Assert.Equal(DBNull.Value, DbUtils.GetNullValue(Guid.Empty));
            Assert.Equal(DBNull.Value, DbUtils.GetNullValue(""));
            Assert.Equal(5, DbUtils.GetNullValue(5));
            // GetValue goes the other way: DBNull gives null, or the supplied default when one is
            // given.
            Assert.Null(DbUtils.GetValue(DBNull.Value));
            Assert.Equal("d", DbUtils.GetValue(DBNull.Value, "d"));
        }

        [Fact]
        public void ValueConversionsAcceptTheirTypesAndRefuseOthers()
        {
            // Strings and decimals convert, 3.4m giving 3. DBNull gives 0, and null gives the
            // supplied default.
            Assert.Equal(12, DbUtils.GetInt32Value("12"));
            Assert.Equal(3, DbUtils.GetInt32Value(3.4m));
            Assert.Equal(0, DbUtils.GetInt32Value(DBNull.Value));
            Assert.Equal(9, DbUtils.GetInt32Value(null, 9));
            // A long is refused even though 1 would fit. The plain Exception names the source type
            // and the target.
            Assert.Equal("Can not Convert.System.Int64 int", Assert.Throws<Exception>(() => DbUtils.GetInt32Value(1L)).Message);
            Assert.Equal(7L, DbUtils.GetInt64Value(7));
            Assert.Equal(4L, DbUtils.GetInt64Value(DBNull.Value, 4L));
            // The default is used only for a missing value, so a real 7 wins over 0.
            Assert.Equal(7L, DbUtils.GetInt64Value(7, 0L));
            Assert.Equal((short)2, DbUtils.GetInt16Value(2));
            Assert.Equal((byte)5, DbUtils.GetByteValue("5"));
            Assert.Equal((byte)6, DbUtils.GetByteValue((byte)6, 0));
            Assert.Equal(1.5m, DbUtils.GetDecimalValue("1.5"));
            Assert.Equal(3m, DbUtils.GetDecimalValue(null, 3m));
            // The double 2.5 narrows to float exactly, since 2.5 is representable in both.
            Assert.Equal(2.5f, DbUtils.GetFloatValue(2.5d));
            Assert.Equal(string.Empty, DbUtils.GetStringValue(DBNull.Value));
            Assert.Equal("x", DbUtils.GetStringValue(null, "x"));

            // The string "1" reads as true but the number 2 reads as false, so the rule isn't
            // plain non-zero. Text such as yes throws FormatException.
            Assert.True(DbUtils.GetBooleanValue("1"));
            Assert.False(DbUtils.GetBooleanValue(2));
            Assert.True(DbUtils.GetBooleanValue(DBNull.Value, true));
            Assert.Throws<FormatException>(() => DbUtils.GetBooleanValue("yes"));
            Assert.True(DbUtils.GetBooleanValue(1, false));

            Guid id = Guid.NewGuid();
            // A Guid comes from its string form or its 16-byte array. DBNull gives Guid.Empty, and
            // an int throws.
            Assert.Equal(id, DbUtils.GetGuidValue(id.ToString()));
            Assert.Equal(id, DbUtils.GetGuidValue(id.ToByteArray()));
            Assert.Equal(Guid.Empty, DbUtils.GetGuidValue(DBNull.Value));
            Assert.Throws<Exception>(() => DbUtils.GetGuidValue(5));
            Assert.Equal(DateTime.MinValue, DbUtils.GetDateTimeValue(DBNull.Value));
            // Date text is refused rather than parsed, while DBNull gives DateTime.MinValue.
            Assert.Throws<Exception>(() => DbUtils.GetDateTimeValue("2026-01-01"));
        }

        [Fact]
        public void FormatToStringIsInvariantAndEmptyForNoValue()
        {
            // No-value markers format to the empty string. Other values use invariant culture, so
            // the date comes out month/day/year with a 24-hour time, and the decimal keeps a dot
            // with no grouping.
            Assert.Equal("", DbUtils.FormatToString(DateTime.MinValue));
            Assert.Equal("03/04/2026 05:06:07", DbUtils.FormatToString(new DateTime(2026, 3, 4, 5, 6, 7)));
            Assert.Equal("", DbUtils.FormatToString(Guid.Empty));
            Assert.Equal("", DbUtils.FormatToString((object)DBNull.Value));
            Assert.Equal("", DbUtils.FormatToString((object)null));
            Assert.Equal("1234.5", DbUtils.FormatToString((object)1234.5m));
            Assert.Equal("-7", DbUtils.FormatToString((object)(short)-7));
        }

        [Fact]
        public void Utf8EscapesEveryNonAsciiCharacter()
        {
            // Each non-ASCII character becomes its UTF-8 bytes as uppercase %XX: 中 gives three
            // bytes and é two, while a stays as it is.
            Assert.Equal("a%E4%B8%AD%C3%A9", DbUtils.ConverToUTF8("a中é"));
            Assert.Equal("", DbUtils.ConverToUTF8(""));
        }

        [Fact]
        public void KDRoundRoundsHalvesAwayFromZero()
        {
            // Halves round away from zero for both signs, so 2.345 gives 2.35 and -2.345 gives
            // -2.35, while 2.344 goes down. Values with fewer decimals than asked, such as 2.3 at
            // 2 or 1.25 at 3, stay as they are.
            Assert.Equal(2.35m, DbUtils.KDRound(2.345m, 2));
            Assert.Equal(2.34m, DbUtils.KDRound(2.344m, 2));
            Assert.Equal(-2.35m, DbUtils.KDRound(-2.345m, 2));
            Assert.Equal(2.3m, DbUtils.KDRound(2.3m, 2));
            Assert.Equal(1.25m, DbUtils.KDRound(1.25m, 3));
            Assert.Equal(3m, DbUtils.KDRound(3m, 0));
            // 29 decimals is past decimal's limit of 28, so the call throws
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => DbUtils.KDRound(1.5m, 29));
        }

        [Fact]
        public void MakeCommandTakesOleDbParametersOnly()
        {
            // MakeCommand keeps the text and adds each parameter it is given. The b parameter,
            // made with no value, still counts.
            IDbCommand command = DbUtils.MakeCommand("SELECT ?", DbUtils.MakeInt32InParam("a", 1), DbUtils.MakeInt32InParam("b"));
            Assert.Equal("SELECT ?", command.CommandText);
            Assert.Equal(2, command.Parameters.Count);
            // Given an array of texts, it makes one command per string, and a null array gives
            // null.
            Assert.Equal(2, DbUtils.MakeCommand(new[] { "a", "b" }).Length);
            Assert.Null(DbUtils.MakeCommand((string[])null));
            // Parameters are cast to the OLE DB type, so a SqlParameter throws
            // InvalidCastException.
            Assert.Throws<InvalidCastException>(() => DbUtils.MakeCommand("x", new SqlParameter()));
        }

        /// <summary>
        /// Casts to the aliased OleDbParameter, then checks the provider type, size and value, and
        /// that the direction is Input.
        /// </summary>
        private static void AssertParam(IDbDataParameter parameter, OleDbType type, int size, object value)
        {
            OleDbParameter oleDb = (OleDbParameter)parameter;
            Assert.Equal(type, oleDb.OleDbType);
            Assert.Equal(size, oleDb.Size);
            Assert.Equal(value, oleDb.Value);
            Assert.Equal(ParameterDirection.Input, oleDb.Direction);
        }

        [Fact]
        public void InParametersHaveTheirTypesSizesAndNullValues()
        {
            // The VarChar and NVarChar makers both produce VarWChar, and a null string becomes
            // DBNull.
            AssertParam(DbUtils.MakeNVarCharInParam("n", "v", 50), OleDbType.VarWChar, 50, "v");
            AssertParam(DbUtils.MakeVarCharInParam("n", null, 20), OleDbType.VarWChar, 20, DBNull.Value);
            // Char and NChar likewise share WChar.
            AssertParam(DbUtils.MakeNCharInParam("n", "v", 5), OleDbType.WChar, 5, "v");
            AssertParam(DbUtils.MakeCharInParam("n", "v", 5), OleDbType.WChar, 5, "v");
            // An empty string becomes DBNull for Text and LongVarChar but stays empty for
            // LongVarWChar. Text has size 0.
            AssertParam(DbUtils.MakeTextInParam("n", ""), OleDbType.LongVarWChar, 0, DBNull.Value);
            AssertParam(DbUtils.MakeLongVarCharInParam("n", "", 9), OleDbType.LongVarWChar, 9, DBNull.Value);
            AssertParam(DbUtils.MakeLongVarWCharInParam("n", "", 9), OleDbType.LongVarWChar, 9, "");
            // LongVarBinary takes its size from the array, 3 here. A null Binary and an empty
            // VarBinary both become DBNull.
            AssertParam(DbUtils.MakeLongVarBinaryInParam("n", new byte[3]), OleDbType.LongVarBinary, 3, new byte[3]);
            AssertParam(DbUtils.MakeBinaryInParam("n", null), OleDbType.Binary, 0, DBNull.Value);
            AssertParam(DbUtils.MakeVarBinaryInParam("n", new byte[0], 8), OleDbType.VarBinary, 8, DBNull.Value);
            // Bit takes a bool or null and refuses the string "true" with ArgumentException.
            AssertParam(DbUtils.MakeBitInParam("n", true), OleDbType.Boolean, 1, true);
            AssertParam(DbUtils.MakeBitInParam("n", null), OleDbType.Boolean, 1, DBNull.Value);
            Assert.Throws<ArgumentException>(() => DbUtils.MakeBitInParam("n", "true"));
            AssertParam(DbUtils.MakeByteInParam("n", 7), OleDbType.TinyInt, 1, (byte)7);
            AssertParam(DbUtils.MakeInt16InParam("n", 7), OleDbType.SmallInt, 2, (short)7);
            AssertParam(DbUtils.MakeInt16InParam("n"), OleDbType.SmallInt, 2, DBNull.Value);
            AssertParam(DbUtils.MakeInt32InParam("n", 7), OleDbType.Integer, 4, 7);
            // Int64 goes as Decimal with size 8, its value turned into 7m. Decimal has size 9, and
            // float goes as Double with size 9 while keeping the float value.
            AssertParam(DbUtils.MakeInt64InParam("n", 7L), OleDbType.Decimal, 8, 7m);
            AssertParam(DbUtils.MakeDecimalInParam("n", 1.5m), OleDbType.Decimal, 9, 1.5m);
            AssertParam(DbUtils.MakeFloatInParam("n", 1.5f), OleDbType.Double, 9, 1.5f);
            AssertParam(DbUtils.MakeGuidInParam("n"), OleDbType.Guid, 16, DBNull.Value);
            AssertParam(DbUtils.MakeDateTimeInParam("n", new DateTime(2026, 1, 1)), OleDbType.Date, 8, new DateTime(2026, 1, 1));
        }

        [Fact]
        public void AdoDirectionAndTypeFollowTheParameter()
        {
            OleDbParameter parameter = (OleDbParameter)DbUtils.MakeInt32InParam("n", 1);
            // Input maps to adParamInput and ReturnValue to adParamReturnValue. A value outside
            // the enum falls back to adParamUnknown.
            Assert.Equal(ADODB.ParameterDirectionEnum.adParamInput, DbUtils.GetAdoDirection(parameter));
            parameter.Direction = ParameterDirection.ReturnValue;
            Assert.Equal(ADODB.ParameterDirectionEnum.adParamReturnValue, DbUtils.GetAdoDirection(parameter));
            parameter.Direction = (ParameterDirection)99;
            Assert.Equal(ADODB.ParameterDirectionEnum.adParamUnknown, DbUtils.GetAdoDirection(parameter));

            // The ADO data type follows the OLE DB type: Integer gives adInteger, VarWChar gives
            // adVarWChar and Guid gives adGUID.
            Assert.Equal(ADODB.DataTypeEnum.adInteger, DbUtils.GetAdoDataType(parameter));
            Assert.Equal(ADODB.DataTypeEnum.adVarWChar, DbUtils.GetAdoDataType((OleDbParameter)DbUtils.MakeNVarCharInParam("n", "v", 5)));
            Assert.Equal(ADODB.DataTypeEnum.adGUID, DbUtils.GetAdoDataType((OleDbParameter)DbUtils.MakeGuidInParam("n")));
        }

        [Fact]
        public void SqlServerTextPassesThrough()
        {
            // Text for SqlServer comes back unchanged, while Oracle throws a plain Exception.
            Assert.Equal("SELECT TOP 1 * FROM T", SqlUtils.Convert("SELECT TOP 1 * FROM T", DbServerType.SqlServer));
            Assert.Throws<Exception>(() => SqlUtils.Convert("SELECT 1", DbServerType.Oracle));
        }
    }
}
