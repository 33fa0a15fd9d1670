using System;
using System.Data;
using System.Text;
using CyraVan.DBCopy;

namespace CyraVan.Utils
{
	/// <summary>
	/// String helpers for SQL text.
	/// </summary>
	public static class OKDCommonFunctions
	{
		/// <summary>
		/// Replaces every occurrence of oldValue that stands outside '...' quotes.
		/// </summary>
		public static string ReplaceNotInQuote(string text, string oldValue, string newValue)
		{
			StringBuilder sb = new StringBuilder();
			bool inQuote = false;
			int i = 0;
			while (i < text.Length)
			{
				if (text[i] == '\'')
				{
					inQuote = !inQuote;
				}
				else if (!inQuote && string.CompareOrdinal(text, i, oldValue, 0, oldValue.Length) == 0)
				{
					sb.Append(newValue);
					i += oldValue.Length;
					continue;
				}
				sb.Append(text[i]);
				i++;
			}
			return sb.ToString();
		}

		/// <summary>
		/// Makes a value fit inside a SQL string literal by doubling its single quotes.
		/// </summary>
		public static string SQLString(string value)
		{
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		public static string getStringWithoutDelimiter(string text, char delimiter)
		{
			return text.Replace(delimiter.ToString(), string.Empty);
		}
	}

	/// <summary>
	/// Builds the UPDATE text that DBProject.UpdateTable fills with one parameter per column, in
	/// column order.
	/// </summary>
	public static class TksOkdDBHelper
	{
		/// <summary>
		/// UPDATE dt.TableName SET every column in column order, WHERE the key columns of
		/// dt.PrimaryKey match. A key column's marker repeats its SET marker, so a provider that
		/// binds by name or one that binds each distinct marker by position both see one
		/// parameter per column.
		/// </summary>
		public static string GetUpdateCommandString(DataTable dt, string parameterPrefix)
		{
			if (dt.PrimaryKey == null || dt.PrimaryKey.Length == 0)
			{
				throw new ArgumentException("Table " + dt.TableName + " has no primary key to update by.");
			}
			StringBuilder sql = new StringBuilder("UPDATE " + dt.TableName + " SET ");
			for (int i = 0; i < dt.Columns.Count; i++)
			{
				string name = dt.Columns[i].ColumnName;
				sql.Append((i > 0 ? ", " : "") + name + " = " + parameterPrefix + name);
			}
			for (int i = 0; i < dt.PrimaryKey.Length; i++)
			{
				string name = dt.PrimaryKey[i].ColumnName;
				sql.Append((i > 0 ? " AND " : " WHERE ") + name + " = " + parameterPrefix + name);
			}
			return sql.ToString();
		}
	}

	/// <summary>
	/// The values that CREATE DATABASE takes for the data and the log file.
	/// </summary>
	public class MSSQLDatabaseParam
	{
		public string DatabaseName { get; set; }
		public string DataFileName { get; set; }
		public string DataPathName { get; set; }
		public string DataFileSize { get; set; }
		public string DataFileGrowth { get; set; }
		public string LogFileName { get; set; }
		public string LogPathName { get; set; }
		public string LogFileSize { get; set; }
		public string LogFileGrowth { get; set; }
	}

	public static class MSSQLStrings
	{
		/// <summary>
		/// The folder of master's data file (SQL Server 2005 and later), ending in '\'.
		/// </summary>
		public const string SysInfoVersion9 =
			"SELECT SUBSTRING(physical_name, 1, CHARINDEX(N'master.mdf', LOWER(physical_name)) - 1) " +
			"FROM master.sys.master_files WHERE database_id = 1 AND file_id = 1";

		public static string GetCreateDBSQLString(MSSQLDatabaseParam param)
		{
			return string.Format(
				"CREATE DATABASE [{0}] ON PRIMARY (NAME = N'{1}', FILENAME = N'{2}', SIZE = {3}, FILEGROWTH = {4}) " +
				"LOG ON (NAME = N'{5}', FILENAME = N'{6}', SIZE = {7}, FILEGROWTH = {8})",
				param.DatabaseName, OKDCommonFunctions.SQLString(param.DataFileName),
				OKDCommonFunctions.SQLString(param.DataPathName), param.DataFileSize, param.DataFileGrowth,
				OKDCommonFunctions.SQLString(param.LogFileName), OKDCommonFunctions.SQLString(param.LogPathName),
				param.LogFileSize, param.LogFileGrowth);
		}
	}

	// Column type codes per source, numbered as the SMTDB column writers number them
	// (ColumnTypesAccess, ColumnTypesOracle and ColumnTypesSQL), so that the OracleDB writers and
	// the SMTDB writers give a column the same target type.
	public class Access
	{
		public enum Data_Type
		{
			dbLong = 0, dbChar = 1, dbText = 2, dbMemo = 3, dbDate = 4, dbLongBinary = 5, dbBoolean = 6,
			dbCurrency = 7, dbInteger = 8, dbNumeric = 9
		}
	}

	public class Oracle
	{
		public enum Data_Type
		{
			FLOAT = 0, CLOB = 1, BLOB = 2, CHAR_O = 3, DATETIME = 4, VARCHAR2 = 5, NUMBER = 6, MONEY = 7,
			DATE = 8, NVARCHAR2 = 15
		}
	}

	public class MSSql
	{
		public enum Data_Type
		{
			SmallInt = 0, Int = 1, Decimal = 2, Money = 3, Float = 4, Real = 5, Int_Identity = 6,
			UniqueIdentifier = 8, BigInt = 9, Bit = 10, VarBinary = 11, Text = 12, NText = 13, Image = 14,
			Char = 15, TimeStamp = 16, TinyInt = 17, NChar = 18, Varbinary = 19, NVarChar = 20,
			SmallMoney = 21, Numeric = 22, DateTime = 23, SmallDateTime = 24
		}
	}
}
