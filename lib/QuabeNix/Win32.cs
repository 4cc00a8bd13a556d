using System;
using System.ComponentModel;

namespace QuabeNix
{
	/// <summary>Helpers for Windows error codes.</summary>
	public static class Win32
	{
		/// <summary>Tells whether the exception, or one inside it, carries the Windows error code (e.g. 32, a file in use).</summary>
		public static bool IsWin32Error([CanBeNull] Exception exception, int errorCode)
		{
			for (var x = exception; x != null; x = x.InnerException)
			{
				if (x is Win32Exception win32 && win32.NativeErrorCode == errorCode)
				{
					return true;
				}
				if (unchecked((uint)x.HResult) >> 16 == 0x8007 && (x.HResult & 0xFFFF) == errorCode)
				{
					return true;
				}
			}
			return false;
		}
	}
}
