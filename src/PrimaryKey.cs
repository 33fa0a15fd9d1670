/*
 * Holds a primary key's name and key string; Table.AddPrimaryKey collects them and DumpTable
 * prints both.
 */
namespace CyraVan.DBCopy
{
	/// <summary>
	/// Summary description for PrimaryKey.
	/// </summary>
	public class PrimaryKey
	{
		private string mName;
		private string mKey;

		public PrimaryKey()
		{}
		public PrimaryKey(string name, string key)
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
	}
}
