/*
 * Checks the type text each SMTDB column writer emits for one column, for each source and target
 * pair. Every assertion builds a column with a given type code, passes it to a writer, and
 * compares everything after the column name with the expected target type. The codes come from
 * several type lists: Column, Column.ColumnTypesEnum, Access.Data_Type, DB_ColumnType and
 * Oracle.Data_Type. So the tests pin how each writer reads a code, whichever list supplied it.
 */
using CyraVan.DBCopy;
using CyraVan.Utils;
using UtilCommon;
using Xunit;

namespace CyraVan.DBCopy.Tests
{
	// The codes the parsers store must give each source column its type in every target's DDL.
	public class ColumnWriterTests
	{
		/// <summary>
		/// Drops the column name and the space after it, keeping the type part. For "c VARCHAR(20)"
		/// the first space is at index 1, so Substring(2) gives "VARCHAR(20)". If the DDL has no
		/// space, IndexOf returns -1 and the whole string comes back.
		/// </summary>
		static string Type(string ddl)
		{
			return ddl.Substring(ddl.IndexOf(' ') + 1);
		}

		/// <summary>
		/// Every test column is named "c" and has 20 as its third argument, which is why the string
		/// types expect (20). Only the type code changes between calls.
		/// </summary>
		static Column Col(int type)
		{
			return new Column("c", type, 20, false, true, "", 1);
		}

		[Fact]
		public void SqlServerSourceCodes()
		{
			Assert.Equal("INTEGER", Type(SMTDB.WriteColumnSQL2SQL(Col(Column.Int2))));
			Assert.Equal("FLOAT", Type(SMTDB.WriteColumnSQL2SQL(Col(Column.Int4))));
			Assert.Equal("VARCHAR(20)", Type(SMTDB.WriteColumnSQL2SQL(Col(Column.NVarChar))));
			Assert.Equal("CHAR(20)", Type(SMTDB.WriteColumnSQL2Access(Col(Column.Char))));
			Assert.Equal("YESNO", Type(SMTDB.WriteColumnSQL2Access(Col(Column.Bool))));
			Assert.Equal("DATETIME", Type(SMTDB.WriteColumnSQL2Access(Col(Column.DateTime))));
			Assert.Equal("OLEOBJECT", Type(SMTDB.WriteColumnSQL2Access(Col(Column.VarBinary))));
			Assert.Equal("NUMBER(10)", Type(SMTDB.WriteColumnSQL2Oracle(Col(Column.Int2))));
			Assert.Equal("DATE", Type(SMTDB.WriteColumnSQL2Oracle(Col(Column.SmallDateTime))));
			// The same writer is given codes from different lists in one test, so a change to how
			// one list's values are read shows up here.
			Assert.Equal("VARCHAR2(20)", Type(SMTDB.WriteColumnSQL2Oracle(Col(Column.ColumnTypesEnum.Unicode))));
		}

		[Fact]
		public void AccessSourceCodes()
		{
			Assert.Equal("INTEGER", Type(SMTDB.WriteColumnAccess2SQL(Col((int)Access.Data_Type.dbLong))));
			Assert.Equal("FLOAT", Type(SMTDB.WriteColumnAccess2SQL(Col((int)Access.Data_Type.dbNumeric))));
			Assert.Equal("CHAR(20)", Type(SMTDB.WriteColumnAccess2SQL(Col((int)Access.Data_Type.dbChar))));
			Assert.Equal("VARCHAR(20)", Type(SMTDB.WriteColumnAccess2SQL(Col(Column.ColumnTypesEnum.Text))));
			Assert.Equal("CURRENCY", Type(SMTDB.WriteColumnAccess2SQL(Col(Column.ColumnTypesEnum.Money))));
			Assert.Equal("DATE", Type(SMTDB.WriteColumnAccess2Oracle(Col((int)Access.Data_Type.dbDate))));
			Assert.Equal("BLOB", Type(SMTDB.WriteColumnAccess2Oracle(Col((int)Access.Data_Type.dbLongBinary))));
			Assert.Equal("NUMBER(1)", Type(SMTDB.WriteColumnAccess2Oracle(Col(Column.ColumnTypesEnum.Binary))));
		}

		[Fact]
		public void OracleSourceCodes()
		{
			Assert.Equal("FLOAT", Type(SMTDB.WriteColumnOracle2SQL(Col(DB_ColumnType.Number))));
			Assert.Equal("CHAR(20)", Type(SMTDB.WriteColumnOracle2SQL(Col(DB_ColumnType.Double))));
			Assert.Equal("VARCHAR(20)", Type(SMTDB.WriteColumnOracle2Access(Col(DB_ColumnType.LongInteger))));
			Assert.Equal("INTEGER", Type(SMTDB.WriteColumnOracle2Access(Col(Column.ColumnTypesEnum.NUMBER))));
			Assert.Equal("DATE", Type(SMTDB.WriteColumnOracle2Oracle(Col(DB_ColumnType.DateTime))));
			Assert.Equal("BLOB", Type(SMTDB.WriteColumnOracle2Oracle(Col(Column.ColumnTypesEnum.LongRaw))));
			Assert.Equal("NUMBER(10)", Type(SMTDB.WriteColumnOracle2Oracle(Col((int)Oracle.Data_Type.NUMBER))));
		}
	}
}
