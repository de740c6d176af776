namespace Jalmetro.TachyonNET
{
	/// <summary>
	/// The result of a Tachyon call, as the native library returns it (its values are the native ones).
	/// </summary>
	public enum TResult
	{
		OK = 0,
		RequestSubmitted = 1,
		InvalidDataSent = 2
	}
}
