using System;
using System.Collections;
namespace CyraVan.DBCopy
{
	/// <summary>
	/// Holds the structure of one table: its columns, keys, indexes and the columns to be treated
	/// as BLOBs.
	/// </summary>
	public class Table
	{
		private string mName;
		/// <summary>
		/// Columns are keyed by name, so their enumeration order is not the table order.
		/// Column.Position carries the order.
		/// </summary>
		private Hashtable mColumns;
		private ArrayList mPrimaryKeys;
		private ArrayList mIndexes;
		private ArrayList mForeignKeys;
		private ArrayList mBLOBColumns;

		public Table()
		{
			mIndexes = new ArrayList();
			mPrimaryKeys = new ArrayList();
			mForeignKeys = new ArrayList();
			mColumns = new Hashtable();
			mBLOBColumns = new ArrayList();
		}
		public Table(string name) : this()
		{
			mName = name;
		}

		public ArrayList BLOBColumns
		{
			get { return mBLOBColumns; }
			set { mBLOBColumns = value; }
		}

		public string Name
		{
			get{ return mName; }
			set{ mName = value; }
		}

		public Hashtable Columns
		{
			get{ return mColumns; }
			set{ mColumns = value; }
		}

		public ArrayList PrimaryKeys
		{
			get{ return mPrimaryKeys; }
			set{ mPrimaryKeys = value; }
		}

		public ArrayList Indexes
		{
			get{ return mIndexes; }
			set{ mIndexes = value; }
		}

		public ArrayList ForeignKeys
		{
			get{ return mForeignKeys; }
			set{ mForeignKeys = value; }
		}

		/// <summary>
		/// Add a Column object to this ArrayList
		/// </summary>
		/// <param name="col"></param>
		public void AddColumn(Column col)
		{
			// Adding a second column with the same name throws ArgumentException.
			Columns.Add(col.Name, col);
		}

		/// <summary>
		/// Add a PrimaryKey object to this ArrayList
		/// </summary>
		/// <param name="PKey"></param>
		public void AddPrimaryKey(PrimaryKey PKey)
		{
			PrimaryKeys.Add(PKey);
		}

		/// <summary>
		/// Add an Index
		/// </summary>
		/// <param name="index"></param>
		public void AddIndex(Index index)
		{
			Indexes.Add(index);
		}

		/// <summary>
		/// Add a ForeignKey
		/// </summary>
		/// <param name="fk"></param>
		public void AddForeignKey(ForeignKey fk)
		{
			ForeignKeys.Add(fk);
		}

		/// <summary>
		/// Add column that should start with new line
		/// </summary>
		/// <param name="ColumnName"></param>
		public void AddBLOBColumns(string ColumnName)
		{
			// Only the name is stored here, not the Column object.
			BLOBColumns.Add(ColumnName); 
		}

		/// <summary>
		/// print table info
		/// </summary>
		public void DumpTable()
		{

			// Writes to the console, so nothing is shown in a Windows Forms run without a console.
			foreach(DictionaryEntry de in Columns )
			{ 
				Console.WriteLine("   -" + ((Column)de.Value).Name); 
			}
		
			foreach( PrimaryKey pk in PrimaryKeys )
			{ 
				Console.WriteLine("    -PK:{0} {1}", pk.Name, pk.Key);
			}

			foreach( Index dx in Indexes ) 
			{ 
				Console.WriteLine("    -Index:{0} {1}", dx.Name, dx.Key);
			}

			foreach( ForeignKey fk in ForeignKeys )
			{ 
				Console.WriteLine("    -FK:{0} {1} {2}", fk.Name, fk.ColumnName, fk.ParentTable);
			}
		}
	}
}
