using System;

namespace Jalmetro.TachyonNET
{
	public static class Tachyon
	{
		/// <summary>
		/// The primary (default) League.
		/// </summary>
		public static readonly Guid PrimaryGuid = new Guid( "00000001-0000-0000-0000-000000000000" );
	}
}
