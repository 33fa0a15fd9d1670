/*
 * Pins down the Utils helpers that move tables between prefixes: swapping a prepend in schema
 * text, recomposing one table name, and formatting a number as a six-digit prepend.
 */
using CyraVan.DBCopy;
using Xunit;

namespace CyraVan.DBCopy.Tests
{
	public class UtilsTests
	{
		[Fact]
		public void SchemaPrependIsSwappedOutsideQuotesOnly()
		{
			// The quoted literal repeats a prefixed table name, to show that text inside single
			// quotes is never rewritten.
			string view = "CREATE VIEW T000001_V_A AS SELECT * FROM T000001_T_A WHERE N = 'T000001_T_A'";
			Assert.Equal("CREATE VIEW T000002_V_A AS SELECT * FROM T000002_T_A WHERE N = 'T000001_T_A'",
				Utils.ComposeTableSchemaWithPrepend(view, "T000001", "T000002"));
			// An empty old prepend means bare names gain the new prefix.
			Assert.Equal("CREATE VIEW T000009_V_A AS SELECT * FROM T000009_T_A WHERE N = 'T_A'",
				Utils.ComposeTableSchemaWithPrepend("CREATE VIEW V_A AS SELECT * FROM T_A WHERE N = 'T_A'", "", "T000009"));
			Assert.Equal("CREATE VIEW V_A AS SELECT * FROM T_A WHERE N = 'T000001_T_A'",
				Utils.ComposeTableSchemaWithPrepend(view, "T000001", ""));
			Assert.Equal(" x ", Utils.ComposeTableSchemaWithPrepend(" x ", "", ""));
			// Null schema text yields an empty string, not null.
			Assert.Equal("", Utils.ComposeTableSchemaWithPrepend(null, "T000001", "T000002"));
		}

		[Fact]
		public void TableNamesTakeOrDropThePrepend()
		{
			Assert.Equal("T000456_T_WELL", Utils.ComposeTableNameWithPrepend("T000123_T_WELL", "T000456"));
			Assert.Equal("T_WELL", Utils.ComposeTableNameWithPrepend("T000123_T_WELL", ""));
			Assert.Equal("T000456_T_WELL", Utils.ComposeTableNameWithPrepend("T_WELL", "T000456"));
			Assert.Equal("000042", Utils.GetPrependString(42));
			Assert.Equal("999999", Utils.GetPrependString(999999));
			// Zero and 1000000 both give null, on either side of the six-digit range shown above.
			Assert.Null(Utils.GetPrependString(0));
			Assert.Null(Utils.GetPrependString(1000000));
		}
	}
}
