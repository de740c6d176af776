/*
 * Exercises the matchmaking API through its callback messages: requesting, the match-found data,
 * host connection details and accept, refused requests, cancelling and queue statistics. Messages
 * arrive only when GameCore.Update runs, so each step is followed by one Update before the
 * collected list is checked. The using block unregisters the callback when the test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Jalmetro.TachyonNET;
using Xunit;
using StatusNotification = Jalmetro.TachyonNET.Matchmaking.StatusNotification_t;

namespace Jalmetro.TachyonNET.Tests
{
	[Collection( "Tachyon" )]
	public class MatchmakingTests
	{
		[Fact]
		public void MatchFoundCarriesTheRequestAndMatchReadyTheHostEndpoint()
		{
			var messages = new List<StatusNotification>();
			using ( Matchmaking.RegisterForMatchmakerCallbacks( messages.Add ) )
			{
				// The filter and parameter set before the request are carried into the match-found
				// data.
				Assert.Equal( TResult.OK, Matchmaking.AddFilter( "Map", "Mars" ) );
				Assert.Equal( TResult.OK, Matchmaking.AddParameter( "Seed", "42" ) );
				Assert.Equal( TResult.RequestSubmitted, Matchmaking.RequestMatch( "Ranked", "Ladder", 2, 1 ) );
				// One Update delivers the Searching update and then the match-found message.
				GameCore.Update();

				Assert.Equal( StatusNotification.UpdateData_t.UpdateStatus.Searching, messages[0].UpdateData.Status );
				var found = messages[1].MatchFoundData;
				Assert.Equal( "Mars", found.Filters["Map"] );
				Assert.Equal( "42", found.Parameters["Seed"] );
				Assert.NotEqual( Guid.Empty, found.MatchId );
				Assert.NotEmpty( found.Token );
				Assert.True( found.IsHost );
				Assert.Equal( "Ada Reyes", found.Players.Single().Name );

				// As host, the player sets the endpoint and accepts, and the next Update brings a
				// third, match-ready message carrying that endpoint.
				var endpoint = new IPEndPoint( IPAddress.Parse( "10.0.0.7" ), 27015 );
				Assert.Equal( TResult.OK, Matchmaking.SetMatchConnectionInformation( endpoint ) );
				Assert.Equal( TResult.OK, Matchmaking.AcceptMatch() );
				GameCore.Update();

				Assert.Equal( 3, messages.Count );
				Assert.Equal( endpoint, messages[2].MatchReadyData.ServerEndPoint );
			}
		}

		[Fact]
		public void RequestWithoutGameTypeOrWithZeroCountIsRefused()
		{
			// An empty game type, or either count at zero, is refused straight away.
			Assert.Equal( TResult.InvalidDataSent, Matchmaking.RequestMatch( "", 2, 1 ) );
			Assert.Equal( TResult.InvalidDataSent, Matchmaking.RequestMatch( "Ranked", 0, 1 ) );
			Assert.Equal( TResult.InvalidDataSent, Matchmaking.RequestMatch( "Ranked", 2, 0 ) );
		}

		[Fact]
		public void CancelIsRefusedWithNothingRequestedAndStopsTheMatchOtherwise()
		{
			var messages = new List<StatusNotification>();
			using ( Matchmaking.RegisterForMatchmakerCallbacks( messages.Add ) )
			{
				// With no request open, cancel is refused.
				Assert.Equal( TResult.InvalidDataSent, Matchmaking.CancelMatchRequest() );

				Matchmaking.RequestMatch( "Ranked", 2, 1 );
				Assert.Equal( TResult.OK, Matchmaking.CancelMatchRequest() );
				GameCore.Update();

				Assert.Equal( new[] { StatusNotification.MessageType.Update, StatusNotification.MessageType.RequestCancel },
					messages.Select( m => m.StatusType ) );
				// Once the request is cancelled, there is no match left to accept.
				Assert.Equal( TResult.InvalidDataSent, Matchmaking.AcceptMatch() );
			}
		}

		[Fact]
		public void StatisticsCountThePlayersAndMatchesOfTheirSpecification()
		{
			// Only the two 4,2 requests share the queried specification, which gives the asserted
			// 2 players in the last hour.
			Matchmaking.RequestMatch( "Stats", 2, 2 );
			Matchmaking.CancelMatchRequest();
			Matchmaking.RequestMatch( "Stats", 4, 2 );
			GameCore.Update();
			Matchmaking.CancelMatchRequest();
			Matchmaking.RequestMatch( "Stats", 4, 2 );

			var stats = new Matchmaking.GetMatchmakerStatisticsResponse_t();
			GameCore.GetAPICallResult<Matchmaking.GetMatchmakerStatisticsResponse_t>( Matchmaking.GetMatchmakerStatistics( "Stats", 4, 2 ), s => stats = s );
			GameCore.Update();
			// Cancelled only after the statistics are pumped, so the open request is the 1
			// connected player counted.
			Matchmaking.CancelMatchRequest();
			GameCore.Update();

			Assert.Equal( TResult.OK, stats.result );
			Assert.Equal( 2u, stats.playersLastHour );
			Assert.Equal( 1u, stats.matchesLastHour );
			Assert.Equal( 1u, stats.connectedPlayers );
		}
	}
}
