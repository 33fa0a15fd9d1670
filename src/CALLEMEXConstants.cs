namespace CyraVan.DBCopy
{

	/// <summary>
	/// Summary description for CALLEMEXConstants.
	/// </summary>
	public class CALLEMEXConstants
	{
		/// <summary>
		/// A sentinel that marks a null numeric value. Comparisons against it need an exact match.
		/// </summary>
		private static double nullValue = -1E+35;
		/// <summary>
		/// Doubles smaller in magnitude than this value are below what MS SQL can store.
		/// </summary>
		private static double msSQLSmallestDouble = 1E-307; // msSQL smallest double value is 2.2E-308

		/// <summary>
		/// Returns the nullValue.
		/// </summary>
		/// <value></value>
		public static double NullValue
		{
			get{ return nullValue; }
		}
		/// <summary>
		/// Returns the MS SQL Smallest Double value.
		/// </summary>
		/// <value></value>
		public static double MsSQLSmallestDouble
		{
			get{ return msSQLSmallestDouble; }
		}

		public CALLEMEXConstants()
		{
		}
	}
}
