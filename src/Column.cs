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
