namespace Jalmetro.TachyonNET
{
	/// <summary>
	/// A class that hands out the data of the native struct T (a callback or an API call result).
	/// </summary>
	public interface ICallWraper<T>
	{
		void Wrap( T wrapee );
	}
}
