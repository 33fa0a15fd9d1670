// Part of the database stand-ins (see Host.cs): Access through the Jet OLE DB provider. The
// connection string's Data Source is the .mdb file itself, a SQLite file at that path (a
// Windows path resolved as System.IO resolves it under MONO_IOMAP=all); ADOX's Catalog.Create
// makes it, and opening a missing file fails as Jet does.
using System;
using System.Data;

namespace SqliteHost
{
	public class JetDialect : Dialect
	{
		public static readonly JetDialect Instance = new JetDialect();

		internal override string DatabaseFile(HostConnection c)
		{
			return LocalPath(c.DataSource ?? "");
		}

		internal override string DatabaseName(HostConnection c)
		{
			return System.IO.Path.GetFileNameWithoutExtension(DatabaseFile(c));
		}

		internal override string PrimaryKeyName(string table) { return "PrimaryKey"; }

		// DATA_TYPE and COLUMN_FLAGS as Jet reports them: text is 130 (fixed-length CHAR with
		// flags 122 when nullable), memo 130 with the long flag, OLE objects 128, Yes/No 11,
		// currency 6, dates 7.
		internal override void Describe(string declaredType, bool nullable, DataRow row)
		{
			int size;
			string type = BaseType(declaredType, out size);
			int nulls = nullable ? Nullable : 0;
			const int WriteUnknown = 0x8;
			int fixedFlags = WriteUnknown | FixedLength | nulls, varFlags = MayDefer | WriteUnknown | nulls;
			switch (type)
			{
				case "short": case "smallint": Set(row, 2, fixedFlags, -1, 5); break;
				case "int": case "integer": case "long": case "counter": case "autoincrement": Set(row, 3, fixedFlags, -1, 10); break;
				case "single": case "real": Set(row, 4, fixedFlags, -1, 7); break;
				case "double": case "float": Set(row, 5, fixedFlags, -1, 15); break;
				case "currency": case "money": Set(row, 6, fixedFlags, -1, 19); break;
				case "datetime": case "date": case "time": Set(row, 7, fixedFlags, -1, -1); break;
				case "bit": case "yesno": case "logical": Set(row, 11, fixedFlags, -1, -1); break;
				case "byte": case "tinyint": Set(row, 17, fixedFlags, -1, 3); break;
				case "guid": case "uniqueidentifier": Set(row, 72, fixedFlags, -1, -1); break;
				case "numeric": case "decimal": Set(row, 131, fixedFlags, -1, size < 0 ? 18 : size); break;
				case "oleobject": case "longbinary": case "image": case "binary": case "varbinary":
					Set(row, 128, MayDefer | WriteUnknown | Long | nulls, 0, -1); break;
				case "memo": case "longtext": case "ntext":
					Set(row, 130, MayDefer | WriteUnknown | Long | nulls, 536870910, -1); break;
				case "char": case "nchar": case "character": Set(row, 130, MayDefer | fixedFlags, size < 0 ? 255 : size, -1); break;
				default: Set(row, 130, varFlags, size < 0 ? 255 : size, -1); break;
			}
		}
	}
}
