using System;

namespace Jalmetro.TachyonNET
{
	/// <summary>
	/// The identifier of a Tachyon persona (16 bytes).
	/// </summary>
	public class PersonaID_t
	{
		private byte[] _id;

		[Obsolete( "Made from the 16 native bytes of a persona id." )]
		public PersonaID_t( byte[] id )
		{
			_id = (byte[])id.Clone();
		}

		public byte[] ToByteArray()
		{
			return (byte[])_id.Clone();
		}
	}
}
