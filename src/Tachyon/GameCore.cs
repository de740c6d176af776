using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
	public static class GameCore
	{
		[UnmanagedFunctionPointer( CallingConvention.Cdecl )]
		internal delegate void NativeDispatch( IntPtr data );

		// The delegates the native library holds for results not yet delivered.
		private static readonly HashSet<NativeDispatch> _pendingResults = new HashSet<NativeDispatch>();

		/// <summary>
		/// Runs the native callbacks: registered Callbacks and API call results are dispatched here, on the caller's thread.
		/// </summary>
		public static void Update()
		{
			NativeInterop.RunCallbacks();
		}

		/// <summary>
		/// Hands the result of <v>call</v> to <v>dispatch</v> at a following Update(), as T: the class wrapping
		/// the call's native result (e.g. Leaderboard.LeaderboardPageResponse_t) or the result struct itself
		/// (e.g. Matchmaking.GetMatchmakerStatisticsResponse_t).
		/// </summary>
		/// <example><code language="cs">GameCore.GetAPICallResult<Leaderboard.LeaderboardPageResponse_t>(Leaderboard.GetCurrentLeaderboardPage("Ranked", "Ladder", 0, 10), page => Show(page.Rankings));</code></example>
		public static void GetAPICallResult<T>( TachyonAPICall_t call, Callback<T>.DispatchDelegate dispatch ) where T : new()
		{
			NativeDispatch native = null;
			native = ( data ) =>
			{
				_pendingResults.Remove( native );
				dispatch( Callback<T>.Read( data ) );
			};
			_pendingResults.Add( native );
			NativeInterop.RegisterCallResult( Marshal.GetFunctionPointerForDelegate( native ), call.Handle );
		}
	}
}
