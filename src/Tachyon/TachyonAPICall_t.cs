namespace Jalmetro.TachyonNET
{
	/// <summary>
	/// The handle of an API call in progress; pass it to GameCore.GetAPICallResult to get the call's result.
	/// </summary>
	public struct TachyonAPICall_t
	{
		private ulong _handle;

		private TachyonAPICall_t( ulong handle )
		{
			_handle = handle;
		}

		internal ulong Handle { get { return _handle; } }

		public static implicit operator TachyonAPICall_t( ulong handle )
		{
			return new TachyonAPICall_t( handle );
		}
	}
}
