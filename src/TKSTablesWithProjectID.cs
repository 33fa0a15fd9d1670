namespace CyraVan.DBCopy
{

	/// <summary>
	/// Summary description for TablesWithProjectID.
	/// </summary>
	public class TKSTablesWithProjectID
	{
		// project table is copied to a target database, if the table has 
		// project ID, ID needs to be updated to be id of the target, because in new
		// version, session tables won't be prepended, and each copy will have the
		// same session file.  The session file should be updated for the ID on copy in the
		// target database.
		// that way, the files will need to put in target project also.
		public static string sessionTable = "T_SessionFile";
		/// <summary>
		/// Tables whose PROJECTID column is rewritten to the target id after a copy. The session
		/// table is listed separately above.
		/// </summary>
		public static string[] list = {
										  "T_ActiveTree",
										  "T_PAKnoteWarehouse",
										  "T_ProjectSharedFrom",
										  "T_ProjectSharedTo",
										  "T_WorkTree"
									  };
	}
}
