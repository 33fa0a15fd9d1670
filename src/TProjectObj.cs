/*
 * Carries one projects-table row between databases: CopyDB.Copy reads it from the source with
 * GetTProject, keeps its ProjectGUID, and passes it to UpdateTProject on the target after the
 * tables are created. The constants name the table, its columns and prepend forms.
 */
namespace CyraVan.DBCopy
{
	/// <summary>
	/// Summary description for TProjectObj.
	/// </summary>
	/// 
	public class TProjectObj
	{
		// projects table name and prepend constants
		public const string TableName = "T_PROJECT";
		/// <summary>
		/// Despite its name this is mixed case; it differs from TableName only in letter case.
		/// </summary>
		public const string TableNameLowerCase = "T_Project";
		/// <summary>
		/// A prepend is PrefixT plus six digits, as Utils.GetPrependString pads them; "T000000_" is
		/// 8 characters, the count ComposeTableNameWithPrepend strips from a name matching
		/// ^T\d{6}_.
		/// </summary>
		public const string PrependT000000 = "T000000";
		public const string PrependT000000_ = "T000000_";
		public const string PrefixT = "T";
		public const string ColumnCreatedBy = "CreatedBy";
		public const string ColumnDateCreated = "DateCreated";
		public const string ColumnDateLastAccessed = "DateLastAccessed";
		public const string ColumnDateLastModified = "DateLastModified";
		public const string ColumnID = "ID";
		public const string ColumnLastOpenedInPath = "LastOpenedInPath";
		public const string ColumnLocked = "Locked";
		public const string ColumnName = "Name";
		public const string ColumnPrepend = "Prepend";
		public const string ColumnProjectGUID = "ProjectGUID";

		private string mCreatedBy;
		private string mDateCreated;
		private string mDateLastAccessed;
		private string mDateLastModified;
		private int mID;
		private string mLastOpenedInPath;
		private string mLocked;
		private string mName;
		private string mPrepend;
		/// <summary>
		/// Prepend_ is stored separately rather than derived from Prepend, so setting one does not
		/// update the other.
		/// </summary>
		private string mPrepend_;
		private string mProjectGUID;


		public TProjectObj()
		{}
		/// <summary>
		/// Takes every field except Name, which stays null until it is set through the Name
		/// property.
		/// </summary>
		public TProjectObj(string CreatedBy, string DateCreated, string DateLastAccessed, string DateLastModified, int ID,
			string LastOpenedInPath, string Locked, string Prepend, string Prepend_, string ProjectGUID)
		{
			mCreatedBy = CreatedBy;mDateCreated = DateCreated;mDateLastAccessed = DateLastAccessed;mDateLastModified = DateLastModified;
			mID	= ID;mLastOpenedInPath = LastOpenedInPath; mLocked = Locked;mPrepend = Prepend;mPrepend_ = Prepend_;mProjectGUID = ProjectGUID;
		}

		public string CreatedBy
		{
			get{ return mCreatedBy;}
			set{ mCreatedBy = value; }
		}
		public string DateCreated
		{
			get{ return mDateCreated;}
			set{ mDateCreated = value; }
		}
		public string DateLastAccessed
		{
			get{ return mDateLastAccessed;}
			set{ mDateLastAccessed = value; }
		}
		public string DateLastModified
		{
			get{ return mDateLastModified;}
			set{ mDateLastModified = value; }
		}
		public int ID
		{
			get{ return mID;}
			set{ mID = value; }
		}
		public string LastOpenedInPath
		{
			get{ return mLastOpenedInPath;}
			set{ mLastOpenedInPath = value; }
		}
		public string Locked
		{
			get{ return mLocked;}
			set{ mLocked = value; }
		}
		public string Name
		{
			get{ return mName;}
			set{ mName = value; }
		}
		public string Prepend
		{
			get{ return mPrepend;}
			set{ mPrepend = value; }
		}
		public string Prepend_
		{
			get{ return mPrepend_;}
			set{ mPrepend_ = value; }
		}
		public string ProjectGUID
		{
			get{ return mProjectGUID;}
			set{ mProjectGUID = value; }
		}
	}
}
