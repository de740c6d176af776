/*
 * Queries the leaderboard API against the seeded ladder table and checks the pages it returns. The
 * cases are plain pages by offset and count, pages around the local player, friend-only pages, the
 * current season of a game type, avatar size, an unknown season and match-result rankings. Every
 * query goes through Result, which registers a callback for the call and pumps GameCore.Update
 * once so the callback fires before the value is read. The class shares the Tachyon collection
 * with the matchmaking tests, so the two run in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalmetro.TachyonNET;
using Xunit;
using Page = Jalmetro.TachyonNET.Leaderboard.LeaderboardPageResponse_t;

namespace Jalmetro.TachyonNET.Tests
{
	// Against stubs/tachyon_api/tachyon_table.txt: the Ladder of Season 2 ranks Zultan, Mirko (friend), Helia,
	// Ines, Ada Reyes (the local player), Okoro, Tomasz (friend).
	[Collection( "Tachyon" )]
	public class LeaderboardTests
	{
		private static readonly Guid Season2 = new Guid( "5ea50000-0000-0000-0000-000000000002" );

		/// <summary>
		/// The single Update is what delivers the answer; without it the callback would not run and
		/// default(T) would be returned.
		/// </summary>
		private static T Result<T>( TachyonAPICall_t call ) where T : new()
		{
			T result = default( T );
			GameCore.GetAPICallResult<T>( call, r => result = r );
			GameCore.Update();
			return result;
		}

		private static IEnumerable<string> Names( Page page )
		{
			return page.Rankings.Select( r => r.Name );
		}

		[Fact]
		public void PageGivesCountRowsFromOffsetRankedByScore()
		{
			// The offset is zero-based, so offset 1 with a count of 3 gives ranks 2 to 4.
			var page = Result<Page>( Leaderboard.GetLeaderboardPage( Season2, "Ladder", 1, 3 ) );

			Assert.Equal( TResult.OK, page.Result );
			Assert.Equal( "Ladder", page.LeaderboardType );
			Assert.Equal( Leaderboard.RuleType.SRP, page.RuleType );
			Assert.Equal( new[] { "Mirko", "Helia", "Ines" }, Names( page ) );
			Assert.Equal( new uint[] { 2, 3, 4 }, page.Rankings.Select( r => r.Data.Rank ) );
			var mirko = page.Rankings[0];
			Assert.Equal( "https://avatars.example/mirko.png", mirko.AvatarUrl );
			Assert.Equal( 1350, mirko.Data.Score );
			Assert.Equal( 20, mirko.Data.SecondaryScore );
			var srp = mirko.Data.SRP;
			Assert.Equal( new[] { 22, 9, 1, 4, 6, 2 }, new int[] { srp.Wins, srp.Losses, srp.Ties, srp.CurrentStreak, srp.LongestWinStreak, srp.LongestLossStreak } );
			Assert.Equal( ( "Gold", 4, 5 ), ( srp.Bracket, srp.BracketScore, srp.MaxBracketScore ) );
			Assert.Equal( "Silver", page.Rankings[2].Data.SRP.Bracket );
		}

		[Fact]
		public void MyPageStartsFromTheLocalPlayersRow()
		{
			// Offset -1 from the local player's row at rank 5 starts one row above it, giving
			// ranks 4, 5 and 6.
			var page = Result<Page>( Leaderboard.GetMyLeaderboardPage( Season2, "Ladder", -1, 3 ) );

			Assert.Equal( new[] { "Ines", "Ada Reyes", "Okoro" }, Names( page ) );
			Assert.Equal( 5u, page.Rankings[1].Data.Rank );
		}

		[Fact]
		public void FriendPageKeepsOnlyFriendsAndTheLocalPlayer()
		{
			// Friend rows keep their global ranks of 2, 5 and 7 rather than being renumbered.
			var page = Result<Page>( Leaderboard.GetFriendLeaderboardPage( Season2, "Ladder", 0, 10 ) );

			Assert.Equal( new[] { "Mirko", "Ada Reyes", "Tomasz" }, Names( page ) );
			Assert.Equal( new uint[] { 2, 5, 7 }, page.Rankings.Select( r => r.Data.Rank ) );
		}

		[Fact]
		public void CurrentPageUsesTheActiveSeasonOfTheGameType()
		{
			// The game type Ranked resolves to Season2 as its active season, with no season id
			// passed.
			var page = Result<Page>( Leaderboard.GetCurrentLeaderboardPage( "Ranked", "Ladder", 0, 2 ) );

			Assert.Equal( Season2, page.SeasonId );
			Assert.Equal( new[] { "Zultan", "Mirko" }, Names( page ) );
		}

		[Fact]
		public void AvatarUrlFollowsTheSizeLastSet()
		{
			Assert.Equal( TResult.OK, Leaderboard.SetAvatarSize( Leaderboard.AvatarSize.Small ) );
			var page = Result<Page>( Leaderboard.GetLeaderboardPage( Season2, "Ladder", 1, 1 ) );
			// The size is restored to Original at once, because the setting outlives this test and
			// would change the URLs other tests assert.
			Leaderboard.SetAvatarSize( Leaderboard.AvatarSize.Original );

			Assert.Equal( "https://avatars.example/mirko.png?size=small", page.Rankings[0].AvatarUrl );
		}

		[Fact]
		public void UnknownSeasonIsAnsweredWithAnError()
		{
			// A fresh random id matches no season, so the page comes back with InvalidDataSent and
			// no rows.
			var page = Result<Page>( Leaderboard.GetLeaderboardPage( Guid.NewGuid(), "Ladder", 0, 10 ) );

			Assert.Equal( TResult.InvalidDataSent, page.Result );
			Assert.Empty( page.Rankings );
		}

		[Fact]
		public void MatchResultRankingGivesTheLocalRankingOnEachLeaderboardOfTheMatchsSeason()
		{
			Guid matchId = Guid.Empty;
			// Other messages carry no MatchFoundData, so the fallback keeps whatever id the
			// match-found message already set.
			using ( Matchmaking.RegisterForMatchmakerCallbacks( m => matchId = m.MatchFoundData?.MatchId ?? matchId ) )
			{
				Matchmaking.RequestMatch( "Ranked", 2, 1 );
				GameCore.Update();
				// Cancelling after the match is found leaves no request open for later tests, and
				// the match id is still used for the ranking query.
				Matchmaking.CancelMatchRequest();
				GameCore.Update();
			}

			var ranking = Result<Leaderboard.MatchResultRankingResponse_t>( Leaderboard.GetMyMatchResultRanking( matchId ) );

			Assert.Equal( Season2, ranking.SeasonId );
			Assert.Equal( new[] { ( "Ladder", 5u, 1180L ), ( "Profit", 2u, 845000L ) },
				ranking.Rankings.Select( r => ( r.LeaderboardType, r.Data.Rank, r.Data.Score ) ) );
		}
	}
}
