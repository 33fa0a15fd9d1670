using System;
namespace CyraVan.DBCopy
{

	/// <summary>
	/// Summary description for Column.
	/// </summary>
	public class Column
	{
		private string mName;
		private int mColumnType;
		private int mLength;
		private bool mUnique;
		private bool mNullable;
		private string mDefaultValue;
		private int mPosition;

		// ColumnType codes MsSqlProject.ParseDB stores; they are the ColumnTypesSQL numbers the
		// SMTDB column writers switch on.
		public const int Int1 = 0, Int2 = 1, Int3 = 2, Int4 = 3, Double = 4, Money = 5, Bool = 6,
			SmallInt = 7, Float1 = 8, Int8 = 9, VarBinary = 11, SystemGUID = 12, Binary = 13,
			OracleRaw = 14, OracleChar = 15, Char = 16, NChar = 17, VarChar = 18, OracleVarChar = 19,
			NVarChar = 20, LongVarChar = 21, LongNVarChar = 22, DateTime = 23, SmallDateTime = 24;

		/// <summary>
		/// ColumnType codes the DataBase parsers store, numbered as the writers read them:
		/// ColumnTypesAccess for Access sources, ColumnTypesSQL for SQL Server sources and
		/// ColumnTypesOracle for Oracle sources. Integer, Double, Money, Text, Date, AutoNumber and
		/// Memo are shared by the Access and SQL Server parsers and keep their Access code.
		/// </summary>
		public class ColumnTypesEnum
		{
			public const int Integer = 0, AutoNumber = 1, Text = 2, Date = 4, Memo = 5, Binary = 6,
				Money = 7, Double = 9;
			public const int Short = 0, Float = 3, BigInt = 5, Byte = 8, LongText = 12, Image = 14,
				NVarChar = 15, NText = 16, Unicode = 17, MultiValues = 18, NChar = 19, Sequential = 20,
				Lookup = 21, Decimal = 22, Time = 23, SmallDate = 24;
			public const int Number = 0, LOBRaw = 1, LongRaw = 2, CLOB = 3, VARCHAR = 4, CHAR = 5,
				NUMBER = 6, DATE = 8;
		}

		public Column()
		{
			// Defaults give a non-nullable, non-unique column of length 255 at position 1, with an
			// empty default value.
			mName = "Untitled Column";
			mColumnType = 0;
			mLength = 255;
			mUnique = false;
			mNullable = false;
			mDefaultValue = "";
			mPosition = 1;
		}
		public Column(string name, int type, int length, bool unique, bool nullable, string defaultvalue, int position)
		{
			mName = name;
			mColumnType = type;
			mLength = length;
			mUnique = unique;
			mNullable = nullable;
			mDefaultValue = defaultvalue;
			mPosition = position;
		}

		public string Name
		{
			get{ return mName; }
			set{ mName = value; }
		}

		public int ColumnType
		{
			get{ return mColumnType; }
			set{ mColumnType = value; }
		}

		public int Length
		{
			get{ return mLength; }
			set{ mLength = value; }
		}

		public bool Unique
		{
			get{ return mUnique; }
			set{ mUnique = value; }
		}

		public bool Nullable
		{
			get{ return mNullable; }
			set{ mNullable = value; }
		}

		public string DefaultValue
		{
			get{ return mDefaultValue; }
			set{ mDefaultValue = value; }
		}

		public int Position
		{
			get{ return mPosition; }
			set{ mPosition = value; }
		}
	}
}
