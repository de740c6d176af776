/*
 * Wraps native leaderboard responses in managed objects, and provides static calls that start
 * leaderboard requests. Each request method calls TestIfPlatformSupported, turns Guid arguments
 * into 16-byte arrays and forwards to NativeInterop, returning a TachyonAPICall_t handle;
 * SetAvatarSize is the exception and returns a TResult. The Internal structs mirror native memory
 * for marshalling. Each public response class holds one of them in its wrapee field, set through
 * Wrap, and reads its fields on demand. Text fields are UInt16 values that
 * InteropHelper.ConvertUTF8FromArray resolves against the response's strings buffer, and lists and
 * ranking views are built on first read and then cached.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Jalmetro.TachyonNET
{
	public static class Leaderboard
	{
		/// <summary>
		/// Managed view over one Internal.Ranking_t. The struct is copied into this object by
		/// value, so later changes to the caller's struct are not seen. The rule type given at
		/// construction decides which of the two overlapping detail views, SRP or SPSS, can be
		/// created.
		/// </summary>
		public class Ranking_t
		{
			/// <summary>
			/// Source of the strings buffer. Only the SRP view uses it, to resolve Bracket.
			/// </summary>
			private IPackedStringObject _stringObject;
			private Internal.Ranking_t _ranking;
			private RuleType _ruleType;

			private SRPData_t _srp;
			private SPSSData_t _spss;

			internal Ranking_t( IPackedStringObject stringObject, RuleType ruleType, Internal.Ranking_t ranking )
			{
				_stringObject = stringObject;
				_ranking = ranking;
				_ruleType = ruleType;
			}

			public long Score { get { return _ranking.score; } }
			public long SecondaryScore { get { return _ranking.secondaryScore; } }
			public uint Rank { get { return _ranking.rank; } }
			/// <summary>
			/// Returns null unless the rule type is SRP. For RuleType.SRP the view is created on
			/// first read and reused. For example, a ranking built with RuleType.SPSS returns null
			/// here, while SPSS returns a view.
			/// </summary>
			public SRPData_t SRP
			{
				get
				{
					if ( _srp == null && _ruleType == RuleType.SRP )
					{
						_srp = new SRPData_t( _stringObject, this );
					}
					return _srp;
				}
			}
			/// <summary>
			/// Same pattern as SRP: null for every rule type except SPSS. Both views read from
			/// offset 20 of the same ranking struct, so the rule type is the only thing that tells
			/// them apart.
			/// </summary>
			public SPSSData_t SPSS
			{
				get
				{
					if ( _spss == null && _ruleType == RuleType.SPSS )
					{
						_spss = new SPSSData_t( this );
					}
					return _spss;
				}
			}

			/// <summary>
			/// Reads each value straight from the owning Ranking_t's copied struct on every access.
			/// No values are stored here.
			/// </summary>
			public class SRPData_t
			{
				private IPackedStringObject _stringObject;
				private Ranking_t _ranking;

				internal SRPData_t( IPackedStringObject stringObject, Ranking_t ranking )
				{
					_stringObject = stringObject;
					_ranking = ranking;
				}

				public UInt16 Wins { get { return _ranking._ranking.srp.wins; } }
				public UInt16 Losses { get { return _ranking._ranking.srp.losses; } }
				public UInt16 Ties { get { return _ranking._ranking.srp.ties; } }
				/// <summary>
				/// CurrentStreak is the only signed counter, so it can be negative. The other
				/// counters are unsigned 16-bit, with a maximum of 65535.
				/// </summary>
				public Int16 CurrentStreak { get { return _ranking._ranking.srp.currentStreak; } }
				public UInt16 LongestWinStreak { get { return _ranking._ranking.srp.longestWinStreak; } }
				public UInt16 LongestLossStreak { get { return _ranking._ranking.srp.longestLossStreak; } }
				/// <summary>
				/// Bracket is the only text field in the ranking. Its UInt16 value is resolved
				/// against the owner's strings buffer, so that buffer must come from the same
				/// response as the ranking.
				/// </summary>
				public string Bracket { get { return InteropHelper.ConvertUTF8FromArray( _stringObject.PackedStrings, _ranking._ranking.srp.bracket ); } }
				public byte BracketScore { get { return _ranking._ranking.srp.bracketScore; } }
				public byte MaxBracketScore { get { return _ranking._ranking.srp.maxBracketScore; } }
			}

			/// <summary>
			/// Like SRPData_t but with no bracket fields and no string source, because
			/// Internal.SPSSData_t holds only counters and streaks.
			/// </summary>
			public class SPSSData_t
			{
				private Ranking_t _ranking;

				internal SPSSData_t( Ranking_t ranking )
				{
					_ranking = ranking;
				}

				public UInt16 Wins { get { return _ranking._ranking.spss.wins; } }
				public UInt16 Losses { get { return _ranking._ranking.spss.losses; } }
				public UInt16 Ties { get { return _ranking._ranking.spss.ties; } }
				public Int16 CurrentStreak { get { return _ranking._ranking.spss.currentStreak; } }
				public UInt16 LongestWinStreak { get { return _ranking._ranking.spss.longestWinStreak; } }
				public UInt16 LongestLossStreak { get { return _ranking._ranking.spss.longestLossStreak; } }
			}

		}

		/// <summary>
		/// Managed form of one leaderboard page. It implements IPackedStringObject so the ranking
		/// views built from it can resolve their strings through PackedStrings.
		/// </summary>
		public class LeaderboardPageResponse_t : ICallWraper<Internal.LeaderboardPageResponse_t>, IPackedStringObject
		{
			internal Internal.LeaderboardPageResponse_t wrapee;

			private IList<PersonaRanking_t> _rankings;

			internal LeaderboardPageResponse_t( Internal.LeaderboardPageResponse_t wrapee )
			{
				Wrap( wrapee );
			}

			/// <summary>
			/// Leaves wrapee as a default struct until Wrap is called. Until then its array fields
			/// are null, so Guid properties such as SeasonId throw ArgumentNullException.
			/// </summary>
			public LeaderboardPageResponse_t() { }

			/// <summary>
			/// Replaces the wrapped struct. Rankings is not rebuilt afterwards, so Wrap has to run
			/// before the first read of Rankings.
			/// </summary>
			public void Wrap( Internal.LeaderboardPageResponse_t wrapee )
			{
				this.wrapee = wrapee;
			}
			public byte[] PackedStrings { get { return wrapee.strings; } }
			public TResult Result { get { return wrapee.result; } }
			/// <summary>
			/// new Guid(byte[]) needs exactly 16 bytes, which the marshalled array provides. It
			/// reverses Guid.ToByteArray, which the request methods use to send ids.
			/// </summary>
			public Guid SeasonId { get { return new Guid( wrapee.seasonId ); } }
			public string LeaderboardType { get { return InteropHelper.ConvertUTF8FromArray( wrapee.strings, wrapee.leaderboardType ); } }
			public Guid LeaderboardId { get { return new Guid( wrapee.leaderboardId ); } }
			public RuleType RuleType { get { return wrapee.ruleType; } }
			/// <summary>
			/// Built once, on first read, with wrapee.count entries. Each entry stores only this
			/// response and its index, and reads the native array only when its properties are
			/// read. The native array has 50 slots, so a count of 0 gives an empty list, and
			/// entries past slot 50 throw IndexOutOfRangeException when their properties are read.
			/// </summary>
			public IList<PersonaRanking_t> Rankings
			{
				get
				{
					if ( _rankings == null )
					{
						_rankings = new List<PersonaRanking_t>();
						for ( int i = 0; i < wrapee.count; ++i )
						{
							_rankings.Add( new PersonaRanking_t( this, i ) );
						}
					}
					return _rankings;
				}
			}

			/// <summary>
			/// Index-based view of one slot in the parent's rankings array. Every property reads
			/// through the parent's current wrapee.
			/// </summary>
			public class PersonaRanking_t
			{
				private LeaderboardPageResponse_t _msg;
				private int _idx;
				private Ranking_t _data;
				internal PersonaRanking_t( LeaderboardPageResponse_t msg, int idx )
				{
					_msg = msg;
					_idx = idx;
				}

				/// <summary>
				/// Uses the page-wide rule type, since Internal.PersonaRanking_t has no rule type
				/// field. The view is cached after the first read.
				/// </summary>
				public Ranking_t Data
				{
					get
					{
						if ( _data == null )
						{
							_data = new Ranking_t( _msg, _msg.wrapee.ruleType, _msg.wrapee.rankings[_idx].data );
						}
						return _data;
					}
				}

				public Guid PersonaId { get { return new Guid( _msg.wrapee.rankings[_idx].personaId ); } }
				/// <summary>
				/// Name and AvatarUrl resolve against the page's single strings buffer, which all
				/// entries on the page share.
				/// </summary>
				public string Name { get { return InteropHelper.ConvertUTF8FromArray( _msg.wrapee.strings, _msg.wrapee.rankings[_idx].name ); } }
				public string AvatarUrl { get { return InteropHelper.ConvertUTF8FromArray( _msg.wrapee.strings, _msg.wrapee.rankings[_idx].avatarUrl ); } }
			}

		}

		/// <summary>
		/// Managed form of a match result ranking response: a list of entries, each keyed by a
		/// leaderboard id and carrying its own rule type.
		/// </summary>
		public class MatchResultRankingResponse_t : ICallWraper<Internal.MatchResultRankingResponse_t>, IPackedStringObject
		{
			internal Internal.MatchResultRankingResponse_t wrapee;

			private IList<LeaderboardRanking_t> _rankings;

			internal MatchResultRankingResponse_t( Internal.MatchResultRankingResponse_t wrapee )
			{
				Wrap( wrapee );
			}

			public MatchResultRankingResponse_t() { }

			public void Wrap( Internal.MatchResultRankingResponse_t wrapee )
			{
				this.wrapee = wrapee;
			}

			public byte[] PackedStrings { get { return wrapee.strings; } }
			public TResult Result { get { return wrapee.result; } }
			public Guid SeasonId { get { return new Guid( wrapee.seasonId ); } }
			/// <summary>
			/// Built once from wrapee.count, as the page rankings are. The native array has 35
			/// slots.
			/// </summary>
			public IList<LeaderboardRanking_t> Rankings
			{
				get
				{
					if ( _rankings == null )
					{
						_rankings = new List<LeaderboardRanking_t>();
						for ( int i = 0; i < wrapee.count; ++i )
						{
							_rankings.Add( new LeaderboardRanking_t( this, i ) );
						}
					}
					return _rankings;
				}
			}
			public class LeaderboardRanking_t
			{
				private MatchResultRankingResponse_t _msg;
				private int _idx;
				private Ranking_t _data;
				internal LeaderboardRanking_t( MatchResultRankingResponse_t msg, int idx )
				{
					_msg = msg;
					_idx = idx;
				}

				public Guid LeaderboardId { get { return new Guid( _msg.wrapee.rankings[_idx].leaderboardId ); } }
				/// <summary>
				/// Unlike the page entries, each entry here passes its own RuleType. Entries in one
				/// response can therefore expose different views, SRP for some and SPSS for others.
				/// </summary>
				public Ranking_t Data
				{
					get
					{
						if ( _data == null )
						{
							_data = new Ranking_t( _msg, this.RuleType, _msg.wrapee.rankings[_idx].data );
						}
						return _data;
					}
				}
				public RuleType RuleType { get { return _msg.wrapee.rankings[_idx].ruleType; } }
				/// <summary>
				/// Resolves through PackedStrings, which returns wrapee.strings, the same buffer
				/// the other text fields use.
				/// </summary>
				public string LeaderboardType { get { return InteropHelper.ConvertUTF8FromArray( _msg.PackedStrings, _msg.wrapee.rankings[_idx].leaderboardType ); } }
				public bool Processed { get { return _msg.wrapee.rankings[_idx].processed; } }
			}
		}

		/// <summary>
		/// Managed form of a league list. It does not implement IPackedStringObject, so
		/// LeagueDetail_t reads the strings buffer from wrapee directly.
		/// </summary>
		public class ListLeaguesResponse_t : ICallWraper<Internal.ListLeaguesResponse_t>
		{
			internal Internal.ListLeaguesResponse_t wrapee;

			private IList<LeagueDetail_t> _leagues;

			internal ListLeaguesResponse_t( Internal.ListLeaguesResponse_t wrapee )
			{
				Wrap( wrapee );
			}

			public ListLeaguesResponse_t() { }

			public void Wrap( Internal.ListLeaguesResponse_t wrapee )
			{
				this.wrapee = wrapee;
			}

			public TResult Result { get { return wrapee.result; } }
			/// <summary>
			/// Built once with wrapee.count entries, over a native array of 48 slots.
			/// </summary>
			public IList<LeagueDetail_t> Leagues
			{
				get
				{
					if ( _leagues == null )
					{
						_leagues = new List<LeagueDetail_t>();
						for ( int i = 0; i < wrapee.count; ++i )
						{
							_leagues.Add( new LeagueDetail_t( this, i ) );
						}
					}
					return _leagues;
				}
			}
			public uint Offset { get { return wrapee.offset; } }
			public uint TotalCount { get { return wrapee.totalCount; } }
			public class LeagueDetail_t
			{
				private ListLeaguesResponse_t _msg;
				private int _idx;
				internal LeagueDetail_t( ListLeaguesResponse_t msg, int idx )
				{
					_msg = msg;
					_idx = idx;
				}
				public Guid Id { get { return new Guid( _msg.wrapee.leagues[_idx].id ); } }
				public string Name { get { return InteropHelper.ConvertUTF8FromArray( _msg.wrapee.strings, _msg.wrapee.leagues[_idx].name ); } }
			}
		}

		/// <summary>
		/// Season view used by both the season list and the leaderboard list. It keeps a by-value
		/// copy of the native struct, plus its owner as the string source.
		/// </summary>
		public class SeasonDetail_t
		{
			private IPackedStringObject _stringObject;
			private Internal.SeasonDetail_t _detailObject;

			internal SeasonDetail_t( IPackedStringObject stringObject, Internal.SeasonDetail_t detail )
			{
				_stringObject = stringObject;
				_detailObject = detail;
			}

			/// <summary>
			/// Treats startTime as whole seconds from the Unix epoch in UTC. For example, 86400
			/// gives one day after the epoch, with Kind Utc.
			/// </summary>
			public DateTime StartTime
			{
				get
				{
					DateTime epoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
					return epoch.AddSeconds( _detailObject.startTime );
				}
			}
			/// <summary>
			/// ulong.MaxValue is checked first and returned as DateTime.MaxValue, whose Kind is
			/// Unspecified rather than Utc. Any other value goes through AddSeconds, which throws
			/// ArgumentOutOfRangeException if the result would pass DateTime.MaxValue.
			/// </summary>
			public DateTime EndTime
			{
				get
				{
					if ( _detailObject.endTime == ulong.MaxValue )
					{
						return DateTime.MaxValue;
					}
					DateTime epoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );
					return epoch.AddSeconds( _detailObject.endTime );
				}
			}

			public Guid Identifier { get { return new Guid( _detailObject.id ); } }
			public string GameType { get { return InteropHelper.ConvertUTF8FromArray( _stringObject.PackedStrings, _detailObject.gameType ); } }
			public string Name { get { return InteropHelper.ConvertUTF8FromArray( _stringObject.PackedStrings, _detailObject.name ); } }
			public bool IsActive { get { return _detailObject.isActive; } }
		}

		/// <summary>
		/// Managed form of a season list for one league. Each SeasonDetail_t is given this object
		/// as its string source, so season names resolve against this response's buffer.
		/// </summary>
		public class ListSeasonsResponse_t : ICallWraper<Internal.ListSeasonsResponse_t>, IPackedStringObject
		{
			internal Internal.ListSeasonsResponse_t wrapee;

			private IList<SeasonDetail_t> _seasons;

			internal ListSeasonsResponse_t( Internal.ListSeasonsResponse_t wrapee )
			{
				Wrap( wrapee );
			}

			public ListSeasonsResponse_t() { }

			public void Wrap( Internal.ListSeasonsResponse_t wrapee )
			{
				this.wrapee = wrapee;
			}

			public byte[] PackedStrings { get { return wrapee.strings; } }
			public TResult Result { get { return wrapee.result; } }
			/// <summary>
			/// Unlike the index-based entries elsewhere, each SeasonDetail_t copies its struct out
			/// of wrapee.seasons when the list is built. The native array has 48 slots.
			/// </summary>
			public IList<SeasonDetail_t> Seasons
			{
				get
				{
					if ( _seasons == null )
					{
						_seasons = new List<SeasonDetail_t>();
						for ( int i = 0; i < wrapee.count; ++i )
						{
							_seasons.Add( new SeasonDetail_t( this, wrapee.seasons[i] ) );
						}
					}
					return _seasons;
				}
			}
			public uint Offset { get { return wrapee.offset; } }
			public uint TotalCount { get { return wrapee.totalCount; } }
			public Guid LeagueId { get { return new Guid( wrapee.leagueId ); } }
			public string LeagueName { get { return InteropHelper.ConvertUTF8FromArray( wrapee.strings, wrapee.leagueName ); } }
		}

		/// <summary>
		/// Managed form of a leaderboard list, along with one embedded season detail.
		/// </summary>
		public class ListLeaderboardsResponse_t : ICallWraper<Internal.ListLeaderboardsResponse_t>, IPackedStringObject
		{
			internal Internal.ListLeaderboardsResponse_t wrapee;

			private SeasonDetail_t _season;
			private IList<LeaderboardDetail_t> _leaderboards;

			internal ListLeaderboardsResponse_t( Internal.ListLeaderboardsResponse_t wrapee )
			{
				Wrap( wrapee );
			}

			public ListLeaderboardsResponse_t() { }

			public void Wrap( Internal.ListLeaderboardsResponse_t wrapee )
			{
				this.wrapee = wrapee;
			}

			public byte[] PackedStrings { get { return wrapee.strings; } }
			public TResult Result { get { return wrapee.result; } }
			/// <summary>
			/// Built once from the embedded struct. Its strings resolve against this response's
			/// buffer.
			/// </summary>
			public SeasonDetail_t Season
			{
				get
				{
					if ( _season == null )
					{
						_season = new SeasonDetail_t( this, wrapee.season );
					}
					return _season;
				}
			}
			/// <summary>
			/// Built once from wrapee.count, over 64 native slots.
			/// </summary>
			public IList<LeaderboardDetail_t> Leaderboards
			{
				get
				{
					if ( _leaderboards == null )
					{
						_leaderboards = new List<LeaderboardDetail_t>();
						for ( int i = 0; i < wrapee.count; ++i )
						{
							_leaderboards.Add( new LeaderboardDetail_t( this, i ) );
						}
					}
					return _leaderboards;
				}
			}
			public uint Offset { get { return wrapee.offset; } }
			public uint TotalCount { get { return wrapee.totalCount; } }
			public class LeaderboardDetail_t
			{
				private ListLeaderboardsResponse_t _msg;
				private int _idx;
				internal LeaderboardDetail_t( ListLeaderboardsResponse_t msg, int idx )
				{
					_msg = msg;
					_idx = idx;
				}
				public Guid Id { get { return new Guid( _msg.wrapee.leaderboards[_idx].id ); } }
				public RuleType RuleType { get { return _msg.wrapee.leaderboards[_idx].ruleType; } }
				public string LeaderboardType { get { return InteropHelper.ConvertUTF8FromArray( _msg.wrapee.strings, _msg.wrapee.leaderboards[_idx].leaderboardType ); } }
			}
		}

		/// <summary>
		/// Managed form of the initial score response. Its single default ranking uses the rule
		/// type of the response.
		/// </summary>
		public class GetInitialScoreResponse_t : ICallWraper<Internal.GetInitialScoreResponse_t>, IPackedStringObject
		{
			internal Internal.GetInitialScoreResponse_t wrapee;
			private Ranking_t _defaultRanking;

			internal GetInitialScoreResponse_t( Internal.GetInitialScoreResponse_t wrapee )
			{
				Wrap( wrapee );
			}

			public GetInitialScoreResponse_t() { }

			public void Wrap( Internal.GetInitialScoreResponse_t wrapee )
			{
				this.wrapee = wrapee;
			}

			public byte[] PackedStrings { get { return wrapee.strings; } }
			public TResult Result { get { return wrapee.result; } }
			/// <summary>
			/// Reads the field named season, which holds the 16 Guid bytes.
			/// </summary>
			public Guid SeasonId { get { return new Guid( wrapee.season ); } }
			public string LeaderboardType { get { return InteropHelper.ConvertUTF8FromArray( wrapee.strings, wrapee.leaderboardType ); } }
			public Guid LeaderboardId { get { return new Guid( wrapee.leaderboardId ); } }
			public RuleType RuleType { get { return wrapee.ruleType; } }
			/// <summary>
			/// Created on first read. Its SRP view resolves Bracket through this response's
			/// strings.
			/// </summary>
			public Ranking_t DefaultRanking
			{
				get
				{
					if ( _defaultRanking == null )
					{
						_defaultRanking = new Ranking_t( this, this.RuleType, wrapee.defaultRanking );
					}
					return _defaultRanking;
				}
			}
		}

		/// <summary>
		/// Values after Unknown = 0 are implicit: SRP is 1, ELO 2, SPSS 3 and so on, up to
		/// ValueAverage at 7. RuleType fields in the Internal structs are marshalled as these
		/// numbers, so reordering members changes what a native value means.
		/// </summary>
		public enum RuleType
		{
			Unknown = 0,
			SRP,
			ELO,
			SPSS,
			HighScore,
			Campaign,
			ValueSum,
			ValueAverage,
		}

		/// <summary>
		/// Explicit values, passed unchanged to NativeInterop.SetAvatarSize.
		/// </summary>
		public enum AvatarSize
		{
			Original = 0,
			Large = 1,
			Medium = 2,
			Small = 3,
			None = 4
		}

		/// <summary>
		/// Each page request calls TestIfPlatformSupported before forwarding. The season Guid is
		/// sent as its 16-byte ToByteArray form, the same form the response wrappers turn back with
		/// new Guid(byte[]).
		/// </summary>
		public static TachyonAPICall_t GetLeaderboardPage( Guid seasonId, string leaderboardType, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetLeaderboardPage( seasonId.ToByteArray(), leaderboardType, offset, count );
		}

		/// <summary>
		/// The Current variants take a game type in place of a season id, and pass both strings to
		/// NativeInterop unchanged.
		/// </summary>
		public static TachyonAPICall_t GetCurrentLeaderboardPage( string gameType, string leaderboardType, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetCurrentLeaderboardPage( gameType, leaderboardType, offset, count );
		}

		public static TachyonAPICall_t GetMyLeaderboardPage( Guid seasonId, string leaderboardType, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetMyLeaderboardPage( seasonId.ToByteArray(), leaderboardType, offset, count );
		}

		public static TachyonAPICall_t GetMyCurrentLeaderboardPage( string gameType, string leaderboardType, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetMyCurrentLeaderboardPage( gameType, leaderboardType, offset, count );
		}

		public static TachyonAPICall_t GetFriendLeaderboardPage( Guid seasonId, string leaderboardType, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetFriendLeaderboardPage( seasonId.ToByteArray(), leaderboardType, offset, count );
		}

		public static TachyonAPICall_t GetCurrentFriendLeaderboardPage( string gameType, string leaderboardType, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetCurrentFriendLeaderboardPage( gameType, leaderboardType, offset, count );
		}

		public static TachyonAPICall_t GetMyFriendLeaderboardPage( Guid seasonId, string leaderboardType, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetMyFriendLeaderboardPage( seasonId.ToByteArray(), leaderboardType, offset, count );
		}

		public static TachyonAPICall_t GetMyCurrentFriendLeaderboardPage( string gameType, string leaderboardType, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetMyCurrentFriendLeaderboardPage( gameType, leaderboardType, offset, count );
		}

		/// <summary>
		/// Persona variants add a PersonaID_t, converted with its own ToByteArray.
		/// </summary>
		public static TachyonAPICall_t GetPersonaLeaderboardPage( Guid seasonId, string leaderboardType, PersonaID_t persona, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetPersonaLeaderboardPage( seasonId.ToByteArray(), leaderboardType, persona.ToByteArray(), offset, count );
		}

		public static TachyonAPICall_t GetCurrentPersonaLeaderboardPage( string gameType, string leaderboardType, PersonaID_t persona, int offset, uint count )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetCurrentPersonaLeaderboardPage( gameType, leaderboardType, persona.ToByteArray(), offset, count );
		}

		/// <summary>
		/// Unlike the other calls, this returns a TResult immediately rather than a call handle.
		/// </summary>
		public static TResult SetAvatarSize( AvatarSize size )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.SetAvatarSize( size );
		}

		/// <summary>
		/// The match id is sent in its 16-byte ToByteArray form.
		/// </summary>
		public static TachyonAPICall_t GetMyMatchResultRanking( Guid matchId )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetMyMatchResultRanking( matchId.ToByteArray() );
		}

		public static TachyonAPICall_t ListLeagues( uint offset = 0 )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.ListLeagues( offset );
		}

		/// <summary>
		/// Uses Tachyon.PrimaryGuid as the league id and goes through the Guid overload, so the
		/// platform check runs there.
		/// </summary>
		public static TachyonAPICall_t ListSeasons( uint offset = 0 )
		{
			return ListSeasons( Tachyon.PrimaryGuid, offset );
		}

		public static TachyonAPICall_t ListSeasons( Guid leagueId, uint offset = 0 )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.ListSeasons( leagueId.ToByteArray(), offset );
		}

		public static TachyonAPICall_t ListLeaderboards( Guid seasonId, uint offset = 0 )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.ListLeaderboards( seasonId.ToByteArray(), offset );
		}

		public static TachyonAPICall_t ListActiveLeaderboards( Guid leagueId, string gameType, uint offset = 0 )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.ListActiveLeaderboards( leagueId.ToByteArray(), gameType, offset );
		}

		/// <summary>
		/// Same as the Guid overload with Tachyon.PrimaryGuid as the league id, but calls
		/// NativeInterop directly after its own platform check.
		/// </summary>
		public static TachyonAPICall_t ListActiveLeaderboards( string gameType, uint offset = 0 )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.ListActiveLeaderboards( Tachyon.PrimaryGuid.ToByteArray(), gameType, offset );
		}

		public static TachyonAPICall_t GetInitialScore( string gameType, string leaderboardType )
		{
			NativeInterop.TestIfPlatformSupported();

			return NativeInterop.GetInitialScore( gameType, leaderboardType );
		}

		/// <summary>
		/// Marshalling mirrors of native structs. Field order, Pack = 8, SizeConst values and
		/// reserved fields together fix each struct's size and offsets, so adding, removing or
		/// reordering a field shifts every field after it.
		/// </summary>
		public static class Internal
		{
			/// <summary>
			/// The shown response structs all begin with the same five header fields, size, type,
			/// call, result and attachmentHandle, in that order. The strings array at the end is
			/// the buffer that the UInt16 text fields are resolved against.
			/// </summary>
			[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
			[CallbackIdentityAttribute( 228 )]
			public struct GetInitialScoreResponse_t
			{
				public uint size;
				public uint type;
				public ulong call;
				public TResult result;
				public uint attachmentHandle;

				/// <summary>
				/// Embedded by value. Its explicit layout takes 40 bytes right after the header.
				/// </summary>
				public Ranking_t defaultRanking;

				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
				public byte[] season;
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
				public byte[] leaderboardId;
				public RuleType ruleType;
				public UInt16 leaderboardType;
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 4096 )]
				public byte[] strings;
			}

			[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
			[CallbackIdentityAttribute( 207 )]
			public struct LeaderboardPageResponse_t
			{
				public uint size;
				public uint type;
				public ulong call;
				public TResult result;
				public uint attachmentHandle;

				/// <summary>
				/// ByValArray always copies all 50 elements, whatever count says. The wrapper reads
				/// only the first count of them.
				/// </summary>
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 50 )]
				public PersonaRanking_t[] rankings;

				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
				public byte[] seasonId;
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
				public byte[] leaderboardId;
				public uint count;
				public RuleType ruleType;
				public UInt16 leaderboardType;
				/// <summary>
				/// A 9022-byte buffer shared by the page-level text and every entry's name and
				/// avatar text.
				/// </summary>
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 9022 )]
				public byte[] strings;

				[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
				public struct PersonaRanking_t
				{
					public Ranking_t data;

					[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
					public byte[] personaId;
					public UInt16 name;
					public UInt16 avatarUrl;
					/// <summary>
					/// Private reserved field. It counts toward each entry's size, so every later
					/// slot's offset depends on it.
					/// </summary>
					uint _reserved2;
				}
			}

			[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
			[CallbackIdentityAttribute( 218 )]
			public struct ListLeaderboardsResponse_t
			{
				public uint size;
				public uint type;
				public ulong call;
				public TResult result;
				public uint attachmentHandle;

				/// <summary>
				/// All 64 slots are copied by the marshaller, whether or not they are filled.
				/// </summary>
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 64 )]
				public LeaderboardDetail_t[] leaderboards;
				public uint offset;
				public uint count;
				public uint totalCount;
				/// <summary>
				/// Embedded by value rather than as an array. The wrapper copies it once, into
				/// Season.
				/// </summary>
				public SeasonDetail_t season;

				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 4096 )]
				public byte[] strings;

				[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
				public struct LeaderboardDetail_t
				{
					[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
					public byte[] id;
					public RuleType ruleType;
					public UInt16 leaderboardType;
					ushort reserved;
				}
			}

			[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
			[CallbackIdentityAttribute( 215 )]
			public struct ListLeaguesResponse_t
			{
				public uint size;
				public uint type;
				public ulong call;
				public TResult result;
				public uint attachmentHandle;

				/// <summary>
				/// 48 slots are copied. The strings buffer after them is 2048 bytes.
				/// </summary>
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 48 )]
				public LeagueDetail_t[] leagues;
				public uint offset;
				public uint count;
				public uint totalCount;

				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 2048 )]
				public byte[] strings;

				[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
				public struct LeagueDetail_t
				{
					[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
					public byte[] id;
					public UInt16 name;
					ushort reserved;
				}
			}

			[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
			[CallbackIdentityAttribute( 217 )]
			public struct ListSeasonsResponse_t
			{
				public uint size;
				public uint type;
				public ulong call;
				public TResult result;
				public uint attachmentHandle;

				/// <summary>
				/// 48 season slots. Each is copied into its own managed SeasonDetail_t when Seasons
				/// is first read.
				/// </summary>
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 48 )]
				public SeasonDetail_t[] seasons;

				public uint offset;
				public uint count;
				public uint totalCount;

				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
				public byte[] leagueId;
				public UInt16 leagueName;
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 2048 )]
				public byte[] strings;
			}

			[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
			[CallbackIdentityAttribute( 206 )]
			public struct MatchResultRankingResponse_t
			{
				public uint size;
				public uint type;
				public ulong call;
				public TResult result;
				public uint attachmentHandle;

				/// <summary>
				/// 35 slots. Here seasonId and count follow the array, and the strings buffer is
				/// 4096 bytes.
				/// </summary>
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 35 )]
				public LeaderboardRanking_t[] rankings;

				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
				public byte[] seasonId;
				public uint count;
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 4096 )]
				public byte[] strings;

				[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
				public struct LeaderboardRanking_t
				{
					[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
					public byte[] leaderboardId;
					public Ranking_t data;
					public RuleType ruleType;
					public UInt16 leaderboardType;
					/// <summary>
					/// UnmanagedType.I1 makes each bool one byte instead of the default four-byte
					/// BOOL, so processed and _reserved together fill two bytes.
					/// </summary>
					[MarshalAs( UnmanagedType.I1 )]
					public bool processed;
					[MarshalAs( UnmanagedType.I1 )]
					bool _reserved;
				}
			}

			/// <summary>
			/// Explicit layout: score at 0, secondaryScore at 8, rank at 16, and both the srp and
			/// spss blocks at 20, overlapping. SPSSData_t is eight UInt16s, 16 bytes ending at 36.
			/// SRPData_t adds bracket at 36 and two single bytes at 38 and 39, ending at 40, so the
			/// struct is 40 bytes.
			/// </summary>
			[StructLayout( LayoutKind.Explicit, CharSet = CharSet.Ansi )]
			public struct Ranking_t
			{
				[FieldOffset( 0 )]
				public Int64 score;
				[FieldOffset( 8 )]
				public Int64 secondaryScore;
				[FieldOffset( 16 )]
				public uint rank;
				[FieldOffset( 20 )]
				public SRPData_t srp;
				[FieldOffset( 20 )]
				public SPSSData_t spss;
			};

			/// <summary>
			/// The two reserved fields bring SPSSData_t to the same 16 bytes as the start of
			/// SRPData_t, so the six shared counters sit at the same offsets in both views.
			/// </summary>
			[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
			public struct SPSSData_t
			{
				public UInt16 wins;
				public UInt16 losses;
				public UInt16 ties;
				public Int16 currentStreak;
				public UInt16 longestWinStreak;
				public UInt16 longestLossStreak;
				ushort _reserved1;
				ushort _reserved2;
			};

			[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
			public struct SRPData_t
			{
				public UInt16 wins;
				public UInt16 losses;
				public UInt16 ties;
				public Int16 currentStreak;
				public UInt16 longestWinStreak;
				public UInt16 longestLossStreak;
				ushort _reserved1;
				ushort _reserved2;
				/// <summary>
				/// A UInt16 string value, resolved by the wrapper's Bracket property against the
				/// owner's strings buffer.
				/// </summary>
				public UInt16 bracket;
				public byte bracketScore;
				public byte maxBracketScore;
			};


			/// <summary>
			/// The wrapper reads startTime and endTime as seconds from the Unix epoch, and maps an
			/// endTime of ulong.MaxValue to DateTime.MaxValue.
			/// </summary>
			[StructLayout( LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Ansi )]
			public struct SeasonDetail_t
			{
				public UInt64 startTime;
				public UInt64 endTime;
				[MarshalAs( UnmanagedType.ByValArray, SizeConst = 16 )]
				public byte[] id;
				public UInt16 gameType;
				public UInt16 name;
				/// <summary>
				/// Marshalled as a single byte.
				/// </summary>
				[MarshalAs( UnmanagedType.I1 )]
				public bool isActive;
			}
		}
	}
}
