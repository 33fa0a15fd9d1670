/*
 * Holds foreign-key descriptions as plain value structs: Relationship names a parent and a child
 * table with one column each, while ForeignKey names a child column and its parent table and
 * column, the form Table.AddForeignKey stores and Table.DumpTable prints.
 */
namespace CyraVan.DBCopy
{
	/// <summary>
	/// Summary description for ForeignKey.
	/// </summary>
	struct Relationship
	{
		public string Name;
		public string ParentTable;
		public string ParentTableCol;
		public string ChildTable;
		public string ChildTableCol;
		public bool onUpdateCascade;
		public bool onDeleteCascade;

		public Relationship(string name, string parent_table, string parent_table_column, 
			string child_table, string child_table_column)
		{
			Name = name;
			ParentTable = parent_table;
			ParentTableCol = parent_table_column;
			ChildTable = child_table;
			ChildTableCol = child_table_column;
			// A struct constructor must assign every field, so both cascade flags start false
			// here.
			onUpdateCascade = false;
			onDeleteCascade = false;
		}
	}
	public struct ForeignKey
	{
		public string Name;
		public string ColumnName;
		public string ParentTable;
		public string ParentTableColumn;
		public bool CascadeOnDelete;
		public bool CascadeOnUpdate;

		/// <summary>
		/// ForeignKey is a struct, so Table.ForeignKeys holds a boxed copy; changes made after
		/// AddForeignKey do not reach the stored value.
		/// </summary>
		public ForeignKey(string name, string column_name, string parent_table, string parent_table_column, bool cascadeDelete,
                                                                                           bool cascadeUpdate)
		{
			Name = name;
			ColumnName = column_name;
			ParentTable = parent_table;
			ParentTableColumn = parent_table_column;
			CascadeOnDelete = cascadeDelete;
			CascadeOnUpdate = cascadeUpdate;
		}
	}
}
