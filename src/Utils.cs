using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;


namespace CyraVan.DBCopy
{
	/// <summary>
	/// This class gathers useful tools together 
	/// </summary>
	public class Utils
	{
		//-----------------------
		//
		// callemex prepend utils
		//
		//-----------------------
		// some static variables...
		public static int factor = 10;// multiplication factor for choosing next callemex "prepend" in range T00000 to T999999

		/// <summary>
		/// OLE DB DBTYPE codes that the Jet schema rowset reports in DATA_TYPE.
		/// </summary>
		public class DflOleTypes
		{
			public const int DflOleSMALLINT = 2, DflOleINTEGER = 3, DflOleSINGLE = 4, DflOleDOUBLE = 5,
				DflOleCURRENCY = 6, DflOleDATE = 7, DflOleBOOLEAN = 11, DflOleVARIANT = 12,
				DflOleTINYINT = 17, DflOleLONG = 20, dfloleLongBinary = 128, dfloleVarChar = 130,
				dfloleLongVarChar = 201;
		}

		/// <summary>
		/// Formats a prepend number as six digits, for example 42 -&gt; "000042" and 999999 -&gt;
		/// "999999".
		/// </summary>
		public static string GetPrependString(int intVal )
		{
			string retVal = null;
			// Zero, negative numbers and numbers above 999999 return null, so callers must check
			// for null.
			if ( intVal > 0 && intVal <= 999999 )
			{
				string sIntVal = intVal.ToString();
				switch ( sIntVal.Length )
				{
					case 1:
						retVal = "00000" + sIntVal;
						break;
					case 2:
						retVal = "0000" + sIntVal;
						break;
					case 3:
						retVal = "000" + sIntVal;
						break;
					case 4:
						retVal = "00" + sIntVal;
						break;
					case 5:
						retVal = "0" + sIntVal;
						break;
					case 6:
						retVal = sIntVal;
						break;
					default:
						break;
				}
			}
			return retVal;
		}



		//----------------
		//
		// Data type utils
		//
		//----------------
		// takes a .Net System.Type type and returns appropiate SqlDbType enumeration to be used by OleDbCommand.Parameters.Add
		public static SqlDbType GetSqlDbType(Type sysType)
		{
			SqlDbType type = SqlDbType.VarChar;
			switch (sysType.FullName)
			{
				case "System.String":
					type = SqlDbType.VarChar;
					break;
				case "System.Int16":
					type = SqlDbType.SmallInt;
					break;
				case "System.Int32":
					type = SqlDbType.Int;
					break;
				case "System.Int64":
					type = SqlDbType.BigInt;
					break;
				case "System.Boolean":
					type = SqlDbType.Bit;
					break;
				case "System.DateTime":
					type = SqlDbType.DateTime;
					break;
				// A char array maps to NVarChar, while a single Char is not listed and falls to
				// VarChar.
				case "System.Char[]":
					type = SqlDbType.NVarChar;
					break;
				case "System.Decimal":
					type = SqlDbType.Decimal;
					break;
				case "System.Double":
					type = SqlDbType.Float;
					break;
				case "System.Single":
					type = SqlDbType.Real;
					break;
				case "System.Byte[]":
					type = SqlDbType.VarBinary;
					break;
				case "System.Guid":
					type = SqlDbType.UniqueIdentifier;
					break;
				case "System.Xml":
					type = SqlDbType.Xml;
					break;
				default:
					type = SqlDbType.VarChar;
					break;
			}
			return type;
		}
		// takes a .Net System.Type type and returns appropiate OracleType enumeration to be used by OleDbCommand.Parameters.Add
		public static OracleType GetOracleType(Type sysType)
		{
			OracleType type = OracleType.VarChar;

			switch (sysType.FullName)
			{
				case "System.String":
					type = OracleType.VarChar;
					break;
				case "System.Int16":
					type = OracleType.Int16;
					break;
				case "System.Int32":
					type = OracleType.Int32;
					break;
				// Boolean and Byte share OracleType.Byte. Decimal and Int64 both become Number so
				// that 64-bit values fit.
				case "System.Boolean":
				case "System.Byte":
					type = OracleType.Byte;
					break;
				case "System.DateTime":
					type = OracleType.DateTime;
					break;
				case "System.Char":
					type = OracleType.Char;
					break;
				case "System.Decimal":
				case "System.Int64":
					type = OracleType.Number;
					break;
				case "System.Double":
					type = OracleType.Double;
					break;
				case "System.Single":
					type = OracleType.Float;
					break;
				case "System.Byte[]":
				// A Guid is stored as raw bytes, just like a byte array.
				case "System.Guid":
					type = OracleType.Raw;
					break;
				default:
					type = OracleType.VarChar;
					break;
			}
			return type;
		}
		// takes a .Net System.Type type and returns appropiate OleDbType enumeration to be used by OleDbCommand.Parameters.Add
		public static OleDbType GetOleDbType(Type sysType)
		{
			OleDbType type = OleDbType.VarChar;

			switch (sysType.FullName)
			{
				// Strings map to VarWChar here, unlike GetOleDbType2, which maps them to VarChar.
				case "System.String":
					type = OleDbType.VarWChar;
					break;
				case "System.Int16":
					type = OleDbType.SmallInt;
					break;
				case "System.Int32":
					type = OleDbType.Integer;
					break;
				case "System.Int64":
					type = OleDbType.BigInt;
					break;
				case "System.Boolean":
					type = OleDbType.Boolean;
					break;
				case "System.DateTime":
					type = OleDbType.DBTimeStamp;
					break;
				case "System.Char":
					type = OleDbType.Char;
					break;
				case "System.Decimal":
					type = OleDbType.Decimal;
					break;
				case "System.Double":
					type = OleDbType.Double;
					break;
				case "System.Single":
					type = OleDbType.Single;
					break;
				case "System.Byte[]":
					type = OleDbType.Binary;
					break;
				case "System.Guid":
					type = OleDbType.Guid;
					break;
				default:
					type = OleDbType.VarChar;
					break;
			}
			return type;
		}
        /// <summary>
        /// Compares Type objects rather than names. All integer widths collapse to Integer, and a
        /// null type falls through to VarChar.
        /// </summary>
        public static OleDbType GetOleDbType2( Type sysType ) // ADOX will cause runtime error in mono environment
        {
            if (sysType == System.Type.GetType("System.String"))
                 return OleDbType.VarChar;
            else if ((sysType == System.Type.GetType("System.Int16")) ||
                (sysType == System.Type.GetType("System.Int32")) ||
                (sysType == System.Type.GetType("System.Int64")))
                 return OleDbType.Integer ;
            else if (sysType == System.Type.GetType("System.Boolean"))
                return OleDbType.Boolean;
            else if (sysType == System.Type.GetType("System.DateTime"))
                return OleDbType.Date ;
            else if (sysType == System.Type.GetType("System.Char"))
                return OleDbType.Char ;
            else if (sysType == System.Type.GetType("System.Decimal"))
                 return OleDbType.Decimal ;
            else if (sysType == System.Type.GetType("System.Double"))
                 return OleDbType.Double ;
            else if (sysType == System.Type.GetType("System.Single"))
                 return OleDbType.Single ;
            else if (sysType != null && sysType == System.Type.GetType("System.Byte[]"))
                 return OleDbType.Binary ;
            else if (sysType == System.Type.GetType("System.Guid"))
                 return OleDbType.Guid ;
            else 
                 return OleDbType.VarChar ;
		}
        // takes a .Net System.Type type and returns appropiate OracleType enumeration to be used by OleDbCommand.Parameters.Add
		public static OracleType GetOracleType2(Type sysType)
		{
			// This follows the same mapping as GetOracleType, but uses Type comparisons. A null
			// type returns VarChar.
			if (sysType == System.Type.GetType("System.String"))
                return OracleType.VarChar  ;
			else if (sysType == System.Type.GetType("System.Int16"))
				return OracleType.Int16 ;
			else if (sysType == System.Type.GetType("System.Int32"))
				return OracleType.Int32  ;
			else if ((sysType == System.Type.GetType("System.Boolean")) ||
                (sysType == System.Type.GetType("System.Byte")))
                 return OracleType.Byte  ;
			else if (sysType == System.Type.GetType("System.DateTime"))
				return OracleType.DateTime;
			else if (sysType == System.Type.GetType("System.Char"))
				return OracleType.Char ;
			else if ((sysType == System.Type.GetType("System.Decimal")) ||
                (sysType == System.Type.GetType("System.Int64")))
				return OracleType.Number  ;
			else if (sysType == System.Type.GetType("System.Double"))
				return OracleType.Double ;
			else if (sysType == System.Type.GetType("System.Single"))
				 return OracleType.Float  ;
			else if (sysType == System.Type.GetType("System.Byte[]"))
				return OracleType.Raw  ;
			else if (sysType == System.Type.GetType("System.Guid"))
				return OracleType.Raw  ;
			else 
				return OracleType.VarChar;
		}



		/// <summary>
		/// This is pretty important one. It changes var-table-name-postfix to -prepend_postfix,
		/// table name format is T, group of 6 digits and ..._...
		/// It also consider the situation that postfix might be empty.
		/// In copy version used between 0 and 1, no need to check if already with prepend.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="prepend"></param>
		/// <returns></returns>
		public static string ComposeTableNameWithPrepend(string tableName, string prepend)
		{
			// An empty prepend adds nothing, so the result is the bare table name.
			if ( prepend != string.Empty )
			{
				prepend =  prepend + "_";
			}
			// if matched, table name without prepend starts from 8th
			if ( System.Text.RegularExpressions.Regex.IsMatch( tableName, @"^T\d{6}_" ) )
			{
				// Eight characters are cut: "T", six digits and the underscore. For example,
				// "T000123_T_WELL" with prepend "T000456" gives "T000456_T_WELL", and with an
				// empty prepend it gives "T_WELL".
				return prepend + tableName.Substring(8);
			}
			// Names without a leading "T", six digits and "_" only gain the prepend, for example
			// "T_WELL" -> "T000456_T_WELL".
			return prepend + tableName;
		}
		/// <summary>
		/// This is pretty important one. It changes table schema based in name with old prepend to new prepend with correct logic
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="oldPrepend"></param>
		/// <param name="newPrepend"></param>
		public static string ComposeTableSchemaWithPrepend(string tableSchema, string SourcePrepend, string TargetPrepend)
		{
			// A null or empty schema returns an empty string, never null.
			if ( string.IsNullOrEmpty(tableSchema) ) // do nothing
			{
				return string.Empty;
			}

			string retStr = string.Empty;
			if ( !string.IsNullOrEmpty( SourcePrepend ) && !string.IsNullOrEmpty( TargetPrepend ) ) // replace source prepend with target prepend
			{
				// With both prepends set, the source prepend is replaced by the target prepend
				// everywhere outside quotes.
				retStr = CyraVan.Utils.OKDCommonFunctions.ReplaceNotInQuote( tableSchema, SourcePrepend, TargetPrepend ).Trim();
			}
			else if ( !string.IsNullOrEmpty( TargetPrepend ) ) // if he changed db from CALLEMEX to TMA, we know source prepend is empty, so replace T_ with TXXX_T_ only
			{
				// replace with no preparation for quote following.
				retStr = CyraVan.Utils.OKDCommonFunctions.ReplaceNotInQuote( tableSchema, "T_", TargetPrepend + "_T_" ).Trim();
				// With no source prepend, every "T_" and "V_" outside quotes gains the target
				// prepend. For example, "T_A" -> "T000456_T_A".
				retStr = CyraVan.Utils.OKDCommonFunctions.ReplaceNotInQuote( retStr, "V_", TargetPrepend + "_V_" ).Trim();
			}
			else if ( !string.IsNullOrEmpty( SourcePrepend ) ) // if he changed db from TMA to CALLEMEX, we know target prepend is empty
			{
				// replace with no preparation for quote following.
				retStr = CyraVan.Utils.OKDCommonFunctions.ReplaceNotInQuote( tableSchema, SourcePrepend + "_T_", "T_" ).Trim();
				// With no target prepend, "T000123_T_" and "T000123_V_" are cut back to "T_" and
				// "V_".
				retStr = CyraVan.Utils.OKDCommonFunctions.ReplaceNotInQuote( retStr, SourcePrepend + "_V_", "V_" ).Trim();
			}
			else //both empty, impossible
			{
				// With both prepends empty, the schema is returned untouched and is not trimmed.
				retStr = tableSchema;
			}
	
			return retStr;
		}
		/// <summary>
		/// returns a tables name stripping off the prepend details
		/// </summary>
		/// <param name="tableName">full table name including prepend</param>
		/// <param name="prepend">prepend string that needs to be stripped off</param>
		/// <returns></returns>
		public static  string GetTableNameNoPrepend(string tableName, string prepend)
		{
			// Cuts prepend.Length characters from the front without checking that they match. If
			// the prepend is longer than the name, this throws.
			return tableName.Substring(prepend.Length, tableName.Length - prepend.Length);
		}
		/// <summary>
		/// substring the string from index to the delimStr
		/// </summary>
		/// <param name="delimStr"></param>
		/// <param name="index"></param>
		/// <param name="SourceString"></param>
		/// <returns></returns>
		public static string GetTableNameWith(string delimStr,string SourceString)
		{
			// Every character of delimStr acts as a separate delimiter.
			char[] delimiter = delimStr.ToCharArray();
			string[] spliter = SourceString.Split(delimiter);
			// Returns the third field, for example "a.b.c" with "." gives "c". Fewer than three
			// fields throws IndexOutOfRangeException.
			return spliter[2];

		}
		/// <summary>
		/// get name with delimeter and fix the first charctor 
		/// </summary>
		/// <param name="delimStr"></param>
		/// <param name="SourceString"></param>
		/// <returns></returns>
		public static string GetTableNameFisrtWith(string delimStr,string SourceString,int header)
		{
			char[] delimiter = delimStr.ToCharArray();
			string[] spliter = SourceString.Split(delimiter);
			// Takes the first field, drops its first header characters and trims the rest. For
			// example, "[T_A].x" with "." and header 1 gives "T_A]".
			string ns = spliter[0];
			return ns.Substring(header,ns.Length-header).Trim();

		}
	}
}
