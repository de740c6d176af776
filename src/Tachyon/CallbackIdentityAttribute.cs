using System;

namespace Jalmetro.TachyonNET
{
	/// <summary>
	/// The id under which the native library sends the struct it marks.
	/// </summary>
	[AttributeUsage( AttributeTargets.Struct )]
	public class CallbackIdentityAttribute : Attribute
	{
		private uint _identity;

		public CallbackIdentityAttribute( uint identity )
		{
			_identity = identity;
		}

		public uint Identity { get { return _identity; } }
	}
}
