using System;

namespace Offworld.SystemCore
{
	/// <summary>
	/// Marks a block of code to profile, by name, until disposed: the host's profiler would time it; here it only holds the name.
	/// </summary>
	public sealed class UnityProfileScope : IDisposable
	{
		private readonly string mzName;

		public UnityProfileScope(string zName)
		{
			mzName = zName;
		}

		public void Dispose()
		{
		}
	}
}
