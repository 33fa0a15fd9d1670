/*
 * Holds an index's name, key and unique flag for Table.AddIndex and DumpTable.
 */
using System;
namespace CyraVan.DBCopy
{

	/// <summary>
	/// Summary description for Index.
	/// </summary>
	public class Index
	{
		private string mName;
		private string mKey;
		private bool   mUnique;

		public Index()
		{}
		/// <summary>
		/// Unique is not set here and stays false until it is assigned.
		/// </summary>
		public Index(string name, string key)
		{
			mName = name;
			mKey = key;
		}

		public string Name
		{
			get{ return mName; }
			set{ mName = value; }
		}

		public string Key
		{
			get{ return mKey; }
			set{ mKey = value; }
		}

		public bool Unique
		{
			get{ return mUnique; }
			set{ mUnique = value; }
		}
	}
}
