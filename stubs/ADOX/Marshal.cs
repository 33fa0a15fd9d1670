// Stand-in for System.Runtime.InteropServices.Marshal inside this assembly, with the one member
// the library calls. Mono's FinalReleaseComObject throws for any object that is not a COM
// object, which the ADOX stand-in's objects are not; here releasing disposes what can be
// disposed and always succeeds.
using System;

namespace System.Runtime.InteropServices
{
	public static class Marshal
	{
		public static int FinalReleaseComObject(object o)
		{
			IDisposable disposable = o as IDisposable;
			if (disposable != null)
				disposable.Dispose();
			return 0;
		}
	}
}
