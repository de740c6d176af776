using System;
using System.Text;

namespace Jalmetro.TachyonNET
{
	internal static class InteropHelper
	{
		/// <summary>
		/// Reads the zero-terminated UTF-8 string that starts at <v>offset</v> in a packed strings buffer.
		/// </summary>
		internal static string ConvertUTF8FromArray( byte[] strings, ushort offset )
		{
			int end = Array.IndexOf( strings, (byte)0, offset );
			if ( end < 0 )
			{
				end = strings.Length;
			}
			return Encoding.UTF8.GetString( strings, offset, end - offset );
		}
	}
}
