using System;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
	/// <summary>
	/// Sends a string to the native library as zero-terminated UTF-8 (null stays a null pointer).
	/// </summary>
	internal class UTF8StringMarshaler : ICustomMarshaler
	{
		private static readonly UTF8StringMarshaler _instance = new UTF8StringMarshaler();

		public static ICustomMarshaler GetInstance( string cookie )
		{
			return _instance;
		}

		public IntPtr MarshalManagedToNative( object managedObj )
		{
			return Marshal.StringToCoTaskMemUTF8( (string)managedObj );
		}

		public object MarshalNativeToManaged( IntPtr pNativeData )
		{
			return Marshal.PtrToStringUTF8( pNativeData );
		}

		public void CleanUpNativeData( IntPtr pNativeData )
		{
			Marshal.FreeCoTaskMem( pNativeData );
		}

		public void CleanUpManagedData( object managedObj )
		{
		}

		public int GetNativeDataSize()
		{
			return -1;
		}
	}
}
