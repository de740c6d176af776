using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace Jalmetro.TachyonNET {
	/// <summary>
	/// Every entry point that reaches NativeInterop calls TestIfPlatformSupported first. The
	/// convenience overloads delegate to one that does.
	/// </summary>
	public static class Matchmaking {
		/// <summary>
		/// <para>Register a callback to be dispatched when the Matchmaker status changes.</para>
		/// <para>This is how Tachyon informs you of status updates throughout the Matchmaking process.</para>
		/// </summary>
		/// <param name="callback">The callback to be dispatched. Use a lambda if you don't know what to write.</param>
		/// <returns><v>callback</v> wrapped by a Callback class, for use in GameCore.Update().</returns>
		/// <example><code language="cs">Callback<StatusNotification_t> callback = Matchmaking.RegisterForMatchmakerCallbacks(OnMatchmakerStatusChanged);</code></example>
		/// <example><code language="cs">Callback<StatusNotification_t> callback = Matchmaking.RegisterForMatchmakerCallbacks((msg) => Console.WriteLine(msg.StatusType));</code></example>
		public static Callback<StatusNotification_t> RegisterForMatchmakerCallbacks(Callback<StatusNotification_t>.DispatchDelegate callback) {
			return new Callback<StatusNotification_t>(callback);
		}

		/// <summary>
		/// <para>Adds a filter to the match request. Filters are matchmaking properties.</para>
		/// <para>The server will split players into separate groups
		/// based on different filter sets, so players should only search
		/// for matches with the same filter properties.</para>
		/// </summary>
		/// <param name="key">The string name of the filter.</param>
		/// <param name="value">The string value of the filter.</param>
		/// <returns>Result.OK if the filter was added, Result.InvalidDataSent if the filter was not added.</returns>
		/// <example>
		/// Example: if you add a filter with key "GameMode" and value "TeamDeathmatch", the match will have those values.
		/// </example>
		/// 
		public static TResult AddFilter(string key, string value) {
			NativeInterop.TestIfPlatformSupported();
			return NativeInterop.AddFilter(key, value);
		}

		/// <summary>
		/// Adds a parameter to the match request. Parameters are properties the game reads from a Match for details.
		/// </summary>
		/// <param name="key">The string name of the parameter.</param>
		/// <param name="value">The string value of the parameter.</param>
		/// <returns>Result.OK if the parameter was added, Result.InvalidDataSent if the parameter was not added.</returns>
		public static TResult AddParameter(string key, string value) {
			NativeInterop.TestIfPlatformSupported();
			return NativeInterop.AddParameter(key, value);
		}

		/// <summary>
		/// Adds a string of matchmaking-relevant data.
		/// </summary>
		/// <param name="data">A string containing the data. Use the other overload with a byte[] if you want to send binary data.</param>
		/// <returns>Result.OK on success, Result.InvalidDataSent on failure.</returns>
		/// <example><code language="csharp">
		/// Task.Factory.StartNew(delegate
		/// {
		///		thisPlayer = GetThisPlayersFirstAndLastName();
		///		if (thisPlayer != null)
		///		{
		///			matchmaking.AddMatchData(thisPlayer);
		///		}
		/// });
		/// </code></example>
		public static TResult AddMatchData(string data) {
			// A zero byte is appended so the native side receives a null-terminated UTF-8 string.
			// For example, "ab" is sent as 3 bytes. A null string concatenates as empty, so it
			// sends a single zero byte.
			return AddMatchData(Encoding.UTF8.GetBytes(data + "\0"));
		}

		/// <summary>
		/// Adds a string of matchmaking-relevant data.
		/// </summary>
		/// <param name="data">The byte[] containing the data. Use the other overload with a string if you want to send a string with utf-8 encoding.</param>
		/// <returns>Result.OK on success, Result.InvalidDataSent on failure.</returns>
		/// <example><code language="csharp">
		/// Task.Factory.StartNew(delegate
		/// {
		///		thisPlayer = GetThisPlayersFirstAndLastName();
		///		if (thisPlayer != null)
		///		{
		///			matchmaking.AddMatchData(thisPlayer);
		///		}
		/// });
		/// </code></example>
		public static TResult AddMatchData(byte[] data) {
			NativeInterop.TestIfPlatformSupported();
			// The length counts every byte, including any terminator the string overload added. A
			// null array throws here, after the platform check and before any native call is made.
			return NativeInterop.AddMatchData(data, (uint)data.Length);
		}

		/// <summary>
		/// <para>Requests a match in the default League, with the provided team/player count specifications.</para>
		/// <para>For large player count matches, use overloads that specify teamCount and playersPerTeam - those are 32-bit.</para>
		/// <para>StatusMessages will be dispatched to registered callbacks to report the request's status.</para>
		/// </summary>
		/// <param name="gameType">The string name of the game type.</param>
		/// <param name="teamCount">The number of teams to match into.</param>
		/// <param name="playersPerTeam">The number of players to match into each team.</param>
		/// <returns><v>Result.RequestSubmitted</v> if the request was validated and sent to Jalmetro, <v>Result.InvalidDataSent</v> if something went wrong and the request was not sent.</returns>
		/// <example><code language="csharp">
		/// Callback<StatusNotification_t> callback = Matchmaking.RegisterForMatchmakerCallbacks(OnMatchmakerStatusChanged);
		/// void OnMatchmakerStatusChanged(StatusNotification_t msg)
		/// {
		///		// A simple example - just print the message type.
		///		Console.WriteLine(msg.StatusType);
		/// }
		/// </code></example>
		/// 
		public static TResult RequestMatch(string gameType, uint teamCount, uint playersPerTeam) {
			// Uses Tachyon.PrimaryGuid as the league and passes an empty string for
			// leaderboardType.
			return RequestMatch(Tachyon.PrimaryGuid, gameType, string.Empty, teamCount, playersPerTeam);
		}

		/// <summary>
		/// <para>Requests a match in the default League, with the provided team/player count specifications.</para>
		/// <para>For large player count matches, use overloads that specify teamCount and playersPerTeam - those are 32-bit.</para>
		/// <para>StatusMessages will be dispatched to registered callbacks to report the request's status.</para>
		/// </summary>
		/// <param name="gameType">The string name of the game type.</param>
		/// <param name="leaderboardType">The string name of the leaderboard you want to use to group players.</param>
		/// <param name="teamCount">The number of teams to match into.</param>
		/// <param name="playersPerTeam">The number of players to match into each team.</param>
		/// <returns><v>Result.Submitted</v> if the request was validated and sent to Jalmetro, <v>Result.InvalidDataSent</v> if something went wrong and the request was not sent.</returns>
		/// <example><code language="csharp">
		/// Callback<StatusNotification_t> callback = Matchmaking.RegisterForMatchmakerCallbacks(OnMatchmakerStatusChanged);
		/// void OnMatchmakerStatusChanged(StatusNotification_t msg)
		/// {
		///		// A simple example - just print the message type.
		///		Console.WriteLine(msg.StatusType);
		/// }
		/// </code></example>
		public static TResult RequestMatch(string gameType, string leaderboardType, uint teamCount,
				uint playersPerTeam) {
			return RequestMatch(Tachyon.PrimaryGuid, gameType, leaderboardType, teamCount, playersPerTeam);
		}

		/// <summary>
		/// <para>Requests a match in the given League, with the provided team/player count specifications.</para>
		/// <para>For large player count matches, use overloads that specify teamCount and playersPerTeam - those are 32-bit.</para>
		/// <para>StatusMessages will be dispatched to registered callbacks to report the request's status.</para>
		/// </summary>
		/// <param name="league">The Guid of the League you want to request a match in.</param>
		/// <param name="gameType">The string name of the game type.</param>
		/// <param name="teamCount">The number of teams to match into.</param>
		/// <param name="playersPerTeam">The number of players to match into each team.</param>
		/// <returns><v>Result.Submitted</v> if the request was validated and sent to Jalmetro, <v>Result.InvalidDataSent</v> if something went wrong and the request was not sent.</returns>
		/// <example><code language="csharp">
		/// Callback<StatusNotification_t> callback = Matchmaking.RegisterForMatchmakerCallbacks(OnMatchmakerStatusChanged);
		/// void OnMatchmakerStatusChanged(StatusNotification_t msg)
		/// {
		///		// A simple example - just print the message type.
		///		Console.WriteLine(msg.StatusType);
		/// }
		/// </code></example>
		public static TResult RequestMatch(Guid league, string gameType, uint teamCount, uint playersPerTeam) {
			NativeInterop.TestIfPlatformSupported();
			return RequestMatch(league, gameType, string.Empty, teamCount, playersPerTeam);
		}

		/// <summary>
		/// <para>Requests a match in the given League, with the provided team/player count specifications.</para>
		/// <para>For large player count matches, use overloads that specify teamCount and playersPerTeam - those are 32-bit.</para>
		/// <para>StatusMessages will be dispatched to registered callbacks to report the request's status.</para>
		/// </summary>
		/// <param name="league">The Guid of the League you want to request a match in.</param>
		/// <param name="gameType">The string name of the game type.</param>
		/// <param name="leaderboardType">The string name of the leaderboard you want to use to group players.</param>
		/// <param name="teamCount">The number of teams to match into.</param>
		/// <param name="playersPerTeam">The number of players to match into each team.</param>
		/// <returns><v>Result.Submitted</v> if the request was validated and sent to Jalmetro, <v>Result.InvalidDataSent</v> if something went wrong and the request was not sent.</returns>
		/// <example><code language="csharp">
		/// Callback<StatusNotification_t> callback = Matchmaking.RegisterForMatchmakerCallbacks(OnMatchmakerStatusChanged);
		/// void OnMatchmakerStatusChanged(StatusNotification_t msg)
		/// {
		///		// A simple example - just print the message type.
		///		Console.WriteLine(msg.StatusType);
		/// }
		/// </code></example>
		public static TResult RequestMatch(Guid league, string gameType, string leaderboardType, uint teamCount,
				uint playersPerTeam) {
			NativeInterop.TestIfPlatformSupported();
			// ToByteArray yields the Guid's 16 bytes in its own mixed-endian layout. MatchId reads
			// ids back with the matching constructor, so the two stay consistent.
			return NativeInterop.RequestMatch(league.ToByteArray(), gameType, leaderboardType, teamCount, playersPerTeam);
		}
		
		
		/// <summary>
		/// Informs the matchmaking system where you are hosting your session, and supplies a proposed-ready-state object.
		/// <b>This must be called before you accept the match, to ensure that players can connect when they receive ready notifications.</b>
		/// </summary>
		/// <param name="token">A binary serialized JSON object, as a string, containing any client-defined data to support Ready state. Can be null or empty to declare startability of the match.</param>
		/// <returns>Result.OK if the information was accepted and the match hosting is ready to go</returns>
		/// <returns>Result.NoSuitableServersFound if your session could not be accessed</returns>
		public static TResult HostMatch(string token) {
			NativeInterop.TestIfPlatformSupported();
			return NativeInterop.HostMatch(token);
		}

		/// <summary>
		/// Informs the matchmaking servers that this player is ready to play the match.
		/// </summary>
		/// <remarks>
		/// This must only be called in direct response to a MatchFound message.
		/// </remarks>
		/// <returns>Result.OK if it worked.</returns>
		public static TResult AcceptMatch() {
			NativeInterop.TestIfPlatformSupported();
			return NativeInterop.AcceptMatch();
		}

		/// <summary>
		/// Requests cancellation of the in-progress match request.
		/// </summary>
		/// <returns>Result.OK if the user is not able to cancel the next time they are matched.</returns>
		/// <returns>Result.Busy if matchmaking is too busy to cancel right now. Try again after an Update status message.</returns>
		/// <returns>Result.InvalidDataSent if matchmaking is not in a state where this is possible. Wait and try again.</returns>
		public static TResult CancelMatchRequest() {
			NativeInterop.TestIfPlatformSupported();
			return NativeInterop.CancelMatchRequest();
		}

		/// <summary>
		/// Sets the P2P connection information to a user's Steam ID.
		/// This must be called before AcceptMatch() if this is the Host.
		/// </summary>
		/// <param name="providerId">The Steam ID of the host player.</param>
		/// <returns>Result.OK if the given ID is valid, Result.InvalidDataSent if something went wrong.</returns>
		public static TResult SetMatchConnectionInformation(ulong providerId, uint hostIp, ushort hostPort) {
			NativeInterop.TestIfPlatformSupported();
			return NativeInterop.SetMatchConnectionInformation(providerId, hostIp, hostPort);
		}

		/// <summary>
		/// Sets the P2P connection information to a user's Steam ID.
		/// This must be called before AcceptMatch() if this is the Host.
		/// </summary>
		/// <param name="providerId">The Steam ID of the host player.</param>
		/// <returns>Result.OK if the given ID is valid, Result.InvalidDataSent if something went wrong.</returns>
		public static TResult SetMatchConnectionInformation(ulong providerId) {
			// Zero fills the IP and port, leaving providerId as the only connection information
			// supplied.
			return SetMatchConnectionInformation(providerId, 0, 0);
		}

		/// <summary>
		/// Sets the P2P connection information to an IP address and port.
		/// This must be called before AcceptMatch() if this is the Host.
		/// </summary>
		/// <param name="hostIp">The IP address of the host of the game on the network.</param>
		/// <param name="hostPort">The port for the host of the game on the network.</param>
		/// <returns>Result.OK if the given ID is valid, Result.InvalidDataSent if something went wrong.</returns>
		public static TResult SetMatchConnectionInformation(uint hostIp, ushort hostPort) {
			// Zero fills providerId, leaving the IP and port as the only connection information
			// supplied.
			return SetMatchConnectionInformation(0, hostIp, hostPort);
		}

		public static TResult SetMatchConnectionInformation(IPEndPoint endpoint) {
			var ip = BitConverter.ToUInt32(endpoint.Address.GetAddressBytes(), 0);
			// IPEndPoint.Port always lies within 0..65535, so the cast to ushort loses nothing.
			return SetMatchConnectionInformation(0, ip, (ushort)(endpoint.Port));
		}

		/// <summary>
		/// Requests statistics on the given league, gameType, and teamCount/playersPerTeam specification.
		/// Returns a TachyonAPICall_t handle to pass to GameCore.GetAPICallResult.
		/// </summary>
		/// <param name="gameType">The gameType to get statistics for.</param>
		/// <param name="teamCount">The teamCount to get statistics for.</param>
		/// <param name="playersPerTeam">The playersPerTeam to get statistics for.</param>
		/// <returns>A wrapper for an APICall that will eventually yield a GetMatchmakerStatisticsResponse_t.</returns>
		public static TachyonAPICall_t GetMatchmakerStatistics(string gameType, uint teamCount, uint playersPerTeam) {
			// Uses Tachyon.PrimaryGuid as the league and an empty leaderboardType, like the
			// matching RequestMatch overload.
			return GetMatchmakerStatistics(Tachyon.PrimaryGuid, gameType, string.Empty, teamCount, playersPerTeam);
		}

		/// <summary>
		/// Requests statistics on the given league, gameType, and teamCount/playersPerTeam specification.
		/// Returns a TachyonAPICall_t handle to pass to GameCore.GetAPICallResult.
		/// </summary>
		/// <param name="gameType">The gameType to get statistics for.</param>
		/// <param name="teamCount">The teamCount to get statistics for.</param>
		/// <param name="playersPerTeam">The playersPerTeam to get statistics for.</param>
		/// <returns>A wrapper for an APICall that will eventually yield a GetMatchmakerStatisticsResponse_t.</returns>
		public static TachyonAPICall_t GetMatchmakerStatistics(string gameType, string leaderboardType, uint teamCount, uint playersPerTeam) {
			return GetMatchmakerStatistics(Tachyon.PrimaryGuid, gameType, leaderboardType, teamCount, playersPerTeam);
		}

		/// <summary>
		/// Requests statistics on the given league, gameType, and teamCount/playersPerTeam specification.
		/// Returns a TachyonAPICall_t handle to pass to GameCore.GetAPICallResult.
		/// </summary>
		/// <param name="league">The league to get statistics in.</param>
		/// <param name="gameType">The gameType to get statistics for.</param>
		/// <param name="teamCount">The teamCount to get statistics for.</param>
		/// <param name="playersPerTeam">The playersPerTeam to get statistics for.</param>
		/// <returns>A wrapper for an APICall that will eventually yield a GetMatchmakerStatisticsResponse_t.</returns>
		public static TachyonAPICall_t GetMatchmakerStatistics(Guid league, string gameType, uint teamCount, uint playersPerTeam) {
			NativeInterop.TestIfPlatformSupported();
			return GetMatchmakerStatistics(league, gameType, string.Empty, teamCount, playersPerTeam);
		}

		/// <summary>
		/// Requests statistics on the given league, gameType, and teamCount/playersPerTeam specification.
		/// Returns a TachyonAPICall_t handle to pass to GameCore.GetAPICallResult.
		/// </summary>
		/// <param name="league">The league to get statistics in.</param>
		/// <param name="gameType">The gameType to get statistics for.</param>
		/// <param name="teamCount">The teamCount to get statistics for.</param>
		/// <param name="playersPerTeam">The playersPerTeam to get statistics for.</param>
		/// <returns>A wrapper for an APICall that will eventually yield a GetMatchmakerStatisticsResponse_t.</returns>
		public static TachyonAPICall_t GetMatchmakerStatistics(Guid league, string gameType, string leaderboardType, uint teamCount, uint playersPerTeam) {
			NativeInterop.TestIfPlatformSupported();
			return NativeInterop.GetMatchmakerStatistics(league.ToByteArray(), gameType, leaderboardType, teamCount, playersPerTeam);
		}

		#region Callback Structs
		/// <summary>
		/// This is a managed view over one native status notification. Every payload property reads
		/// from the wrapped struct.
		/// </summary>
		public class StatusNotification_t : ICallWraper<Internal.StatusNotification_Internal_t> {
			private Internal.StatusNotification_Internal_t wrapee;

			private UpdateData_t _updateData;
			private MatchFoundData_t _matchFoundData;
			private MatchReadyData_t _matchReadyData;
			private PlayerLeftData_t _playerLeftData;

			private string _errorMessage;
			
			internal StatusNotification_t(Internal.StatusNotification_Internal_t wrapee) {
				Wrap(wrapee);
			}

			/// <summary>
			/// Until Wrap is called the struct holds default values. Result then reads as zero, and
			/// StatusType reads as Error, the enum's zero member.
			/// </summary>
			public StatusNotification_t() {
				
			}

			/// <summary>
			/// This only replaces the struct. Views already created by the properties below keep a
			/// reference to this object, so their scalar properties read the new data. The cached
			/// error string, and the lists and dictionaries already built inside MatchFoundData_t,
			/// keep what they held on first read.
			/// </summary>
			public void Wrap(Internal.StatusNotification_Internal_t wrapee) {
				this.wrapee = wrapee;
			}

			public TResult Result {
				get { return wrapee.result; }
			}

			public MessageType StatusType {
				get { return wrapee.statusType; }
			}
			
			public UpdateData_t UpdateData {
				get {
					// The struct carries every kind of payload at once, but only the one matching
					// StatusType is meaningful, so each accessor returns null for other message
					// types. The view is created on first access and reused afterwards.
					if(StatusType == MessageType.Update) {
						if (_updateData == null) {
							_updateData = new UpdateData_t(this);
						}
						return _updateData;
					} else {
						return null;
					}
				}
			}
			
			public MatchFoundData_t MatchFoundData {
				get {
					if (StatusType == MessageType.MatchFound) {
						if(_matchFoundData == null) {
							_matchFoundData = new MatchFoundData_t(this);
						}
						return _matchFoundData;
					} else {
						return null;
					}
				}
			}
			
			public MatchReadyData_t MatchReadyData {
				get {
					if (StatusType == MessageType.MatchReady) {
						if (_matchReadyData == null) {
							_matchReadyData = new MatchReadyData_t(this);
						}
						return _matchReadyData;
					} else {
						return null;
					}
				}
			}
			
			public PlayerLeftData_t PlayerLeftData {
				get {
					if (StatusType == MessageType.PlayerLeft) {
						if (_playerLeftData == null) {
							_playerLeftData = new PlayerLeftData_t(this);
						}
						return _playerLeftData;
					} else {
						return null;
					}
				}
			}
			
			public string ErrorMessage {
				get {
					if (StatusType == MessageType.Error) {
						if (_errorMessage == null) {
							// Decoded from the shared strings buffer on first access and cached
							// for later reads.
							_errorMessage = InteropHelper.ConvertUTF8FromArray(wrapee.strings, wrapee.errorMessage);
						}
						return _errorMessage;
					} else {
						return null;
					}
				}
			}

			public class UpdateData_t {
				private StatusNotification_t _msg;
				
				internal UpdateData_t(StatusNotification_t msg) {
					_msg = msg;
				}

				/// <summary>
				/// The current status of the matchmaking request.
				/// </summary>
				public UpdateStatus Status {
					get { return _msg.wrapee.update.status; }
				}
				
				public TimeSpan EstimatedTimeRemaining {
					// estimatedTimeRemaining counts whole seconds. For example, 90 reads as 1
					// minute 30 seconds.
					get { return TimeSpan.FromSeconds(_msg.wrapee.update.estimatedTimeRemaining); }
				}

				/// <summary>
				/// Member order defines the numeric values read from native memory: Unknown is 0
				/// and Error is 5. Keep new members at the end.
				/// </summary>
				public enum UpdateStatus {
					Unknown,
					FormingTeam,
					Searching,
					FormingMatch,
					Matched,
					Error
				}
			}
			
			public class MatchFoundData_t {
				private StatusNotification_t _msg;
				private IEnumerable<Player_t> _players;
				private IDictionary<string, string> _filters;
				private IDictionary<string, string> _parameters;
				
				internal MatchFoundData_t(StatusNotification_t msg) {
					_msg = msg;
				}

				/// <summary>
				/// The number of players in the match
				/// </summary>
				public uint PlayerCount {
					get { return _msg.wrapee.matchFound.playerCount; }
				}

				/// <summary>
				/// An enumerable of all the players in the match.
				/// </summary>
				public IEnumerable<Player_t> Players {
					get {
						// Built once on first access. Later reads return the same list, whose
						// Player_t entries read the struct on every property access.
						if (object.ReferenceEquals(_players, null)) {
							List<Player_t> temp = new List<Player_t>();
							// Each Player_t stores only an index into the 16-slot players array. A
							// playerCount above 16 would make its properties throw
							// IndexOutOfRangeException when read, not here.
							for(int i = 0; i < PlayerCount; i++) {
								temp.Add(new Player_t(_msg, i));
							}
							_players = temp;
						}
						return _players;
					}
				}

				/// <summary>
				/// A Dictionary of the filters applied to this match.
				/// </summary>
				public IDictionary<string, string> Filters {
					get {
						if (object.ReferenceEquals(_filters, null)) {
							_filters = new Dictionary<string, string>();
							// Dictionary.Add throws ArgumentException if two filter entries decode
							// to the same key, so keys are expected to be unique per match.
							for(int i = 0; i < _msg.wrapee.matchFound.filterCount; i++) {
								_filters.Add(InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.matchFound.filters[i].key), InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.matchFound.filters[i].value));
							}
						}
						return _filters;
					}
				}

				/// <summary>
				/// A Dictionary of the parameters of this match.
				/// </summary>
				public IDictionary<string, string> Parameters {
					get {
						if (object.ReferenceEquals(_parameters, null)) {
							_parameters = new Dictionary<string, string>();
							// Same rule as Filters: duplicate parameter keys throw
							// ArgumentException on first access.
							for (int i = 0; i < _msg.wrapee.matchFound.parameterCount; i++) {
								_parameters.Add(InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.matchFound.parameters[i].key), InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.matchFound.parameters[i].value));
							}
						}
						return _parameters;
					}
				}

				/// <summary>
				/// The matched match's Id, in case you want to query anything else about it.
				/// </summary>
				public Guid MatchId {
					// A new Guid is built from the 16 stored bytes on each read.
					get { return new Guid(_msg.wrapee.matchFound.matchId); }
				}

				public string Token {
					// Decoded on every access, unlike the filters and parameters, which are
					// cached.
					get { return InteropHelper.ConvertUTF8FromArray(_msg.wrapee.strings, _msg.wrapee.matchFound.token); }
				}

				public bool IsHost {
					get { return _msg.wrapee.matchFound.isHost; }
				}

				public class Player_t {
					private StatusNotification_t _msg;
					private int _index;
					
					internal Player_t(StatusNotification_t msg, int index) {
						_msg = msg;
						_index = index;
					}

					/// <summary>
					/// The unique, permanent ID of this player.
					/// </summary>
					public UInt64 ProviderId {
						get { return _msg.wrapee.matchFound.players[_index].providerId; }
					}

					/// <summary>
					/// The type of provider (likely Steam).
					/// </summary>
					public ProviderType ProviderType {
						get { return _msg.wrapee.matchFound.players[_index].providerTypeId; }
					}
					
					/// <summary>
					/// The IPAddress that Tachyon matched this player from.
					/// </summary>
					public IPAddress PlayerIpAddress {
						get {
							uint ip = _msg.wrapee.matchFound.players[_index].playerIpAddress;
							// GetBytes writes the uint back out in machine byte order, so on a
							// little-endian machine 0x0A01A8C0 yields 192.168.1.10. This mirrors
							// the IPEndPoint overload of SetMatchConnectionInformation.
							return new IPAddress(BitConverter.GetBytes(ip));
						}
					}

					/// <summary>
					/// The Tachyon persona name of this player.
					/// </summary>
					public string Name {
						get { return InteropHelper.ConvertUTF8FromArray(
							_msg.wrapee.strings,
							_msg.wrapee.matchFound.players[_index].name);
						}
					}
					
#pragma warning disable CS0618 // Type or member is obsolete
					/// <summary>
					/// The PersonaID of this player.
					/// </summary>
					public PersonaID_t PersonaId {
						get { return new PersonaID_t(_msg.wrapee.matchFound.players[_index].personaId); }
					}
#pragma warning restore CS0618 // Type or member is obsolete

					public int TeamId {
						get { return _msg.wrapee.matchFound.players[_index].teamNumber; }
					}
				}
			}

			public class MatchReadyData_t {
				private StatusNotification_t _msg;

				internal MatchReadyData_t(StatusNotification_t msg) {
					_msg = msg;
				}

				/// <summary>
				/// The 64-bit ID of a player to connect to.
				/// If not 0, this connects to a player. uses @ServerIpAddress and ServerPort to connect.
				/// </summary>
				public ulong ProviderServerId {
					get { return _msg.wrapee.matchReady.providerServerId; }
				}

				/// <summary>
				/// The IP Endpoint (Address + Port Number) to connect to in order to play in this match.
				/// </summary>
				public IPEndPoint ServerEndPoint {
					get {
						uint ip = _msg.wrapee.matchReady.serverIpAddress;
						// Same byte-order conversion as PlayerIpAddress, so the address reads back
						// exactly as the host sent it.
						IPAddress addr = new IPAddress(BitConverter.GetBytes(ip));
						// serverPort is a ushort, so it always falls within IPEndPoint's valid
						// port range.
						return new IPEndPoint(addr, _msg.wrapee.matchReady.serverPort);
					}
				}
			}

			public class PlayerLeftData_t {
				private StatusNotification_t _msg;

				internal PlayerLeftData_t(StatusNotification_t msg) {
					_msg = msg;
				}
				/// <summary>
				/// Whether or not the player who left (singular!) was the host of a match you were hosting.
				/// If so, you should inform your game of that.
				/// If so, ProviderId, ProviderType and PersonaId will be set to the hoster's data.
				/// </summary>
				public bool IsHost {
					get { return _msg.wrapee.playerLeft.isHost; }
				}

				/// <summary>
				/// The 64-bit ID of the player that left.
				/// </summary>
				public ulong ProviderId {
					get { return _msg.wrapee.playerLeft.providerId; }
				}

				/// <summary>
				/// The type of provider a player came from.
				/// </summary>
				public ProviderType ProviderType {
					get { return _msg.wrapee.playerLeft.providerType; }
				}

				/// <summary>
				/// The persona Id of the player that left.
				/// </summary>
#pragma warning disable CS0618 // Type or member is obsolete
				public PersonaID_t PersonaId {
					get { return new PersonaID_t(_msg.wrapee.playerLeft.personaId); }
				}
#pragma warning restore CS0618 // Type or member is obsolete
			}
			
			/// <summary>
			/// Member order defines the numeric values received from native code: Error is 0 and
			/// RequestCancel is 7. Inserting or reordering members changes what every incoming
			/// message decodes as.
			/// </summary>
			public enum MessageType {
				Error,
				Update,
				MatchForming,
				MatchFound,
				MatchReady,
				TeamCancel,
				PlayerLeft,
				RequestCancel
			}
		}

		/// <summary>
		/// Field order and types must match the native layout, and the header fields come first in
		/// the same order as the status notification struct.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 8)]
		[CallbackIdentity(219u)]
		public struct GetMatchmakerStatisticsResponse_t {
			public uint size, type;
			public ulong call;
			public TResult result;
			public uint attachmentHandle;

			private uint _averageWaitTime;
			public uint connectedPlayers, matchesLastHour, playersLastHour;

			public TimeSpan AverageWaitTime {
				// The raw value is in seconds. For example, 45 becomes 00:00:45.
				get { return TimeSpan.FromSeconds(_averageWaitTime); }
			}
		}
		#endregion
		#region InternalHelpers
		public static class Internal {
			/// <summary>
			/// Field order, field types and Pack = 8 must match the native layout exactly, or every
			/// later field is read from the wrong offset. The first five fields form the same
			/// header as GetMatchmakerStatisticsResponse_t.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 8)]
			[CallbackIdentity(2u)]
			public struct StatusNotification_Internal_t {
				public uint size, type;
				public ulong call;
				public TResult result;
				public uint attachmentHandle;

				public StatusNotification_t.MessageType statusType;
				public UpdateData_t update;
				public MatchReadyData_t matchReady;
				public MatchFoundData_t matchFound;
				public PlayerLeftData_t playerLeft;

				/// <summary>
				/// This field and the other ushort text fields (token, player names, filter and
				/// parameter keys and values) are not strings. They are positions that
				/// InteropHelper.ConvertUTF8FromArray resolves against strings.
				/// </summary>
				public ushort errorMessage;

				/// <summary>
				/// ByValArray embeds a fixed 4096-byte buffer inline in the struct. Changing
				/// SizeConst changes the struct size and the offset of everything that follows.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
				public byte[] strings;

				[StructLayout(LayoutKind.Sequential, Pack = 8)]
				public struct MatchFoundData_t {
					/// <summary>
					/// Fixed inline capacities are 16 players, 32 filters and 32 parameters. The
					/// count fields below say how many slots are filled.
					/// </summary>
					[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
					public Player_t[] players;

					[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
					public KeyValue_t[] filters;

					[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
					public KeyValue_t[] parameters;

					/// <summary>
					/// Sixteen bytes is the size new Guid(byte[]) requires, so MatchId can rebuild
					/// the id directly.
					/// </summary>
					[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
					public byte[] matchId;

					public uint playerCount;
					public uint filterCount;
					public uint parameterCount;
					public ushort token;

					/// <summary>
					/// Without I1 a bool marshals as a four-byte Win32 BOOL. This field is a single
					/// byte.
					/// </summary>
					[MarshalAs(UnmanagedType.I1)]
					public bool isHost;

					[StructLayout(LayoutKind.Sequential, Pack = 8)]
					public struct KeyValue_t {
						public ushort key;
						public ushort value;
					}

					[StructLayout(LayoutKind.Sequential, Pack = 8)]
					public struct Player_t {
						[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
						public byte[] personaId;

						public ulong providerId;
						public uint playerIpAddress;
						public int teamNumber;
						public ushort name;
						public ProviderType providerTypeId;
					}
				}

				[StructLayout(LayoutKind.Sequential, Pack = 8)]
				public struct MatchReadyData_t {
					public ulong providerServerId;
					public uint serverIpAddress;
					public ushort serverPort;
				}

				[StructLayout(LayoutKind.Sequential, Pack = 8)]
				public struct PlayerLeftData_t {
					[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
					public byte[] personaId;
					public ulong providerId;
					public ProviderType providerType;
					/// <summary>
					/// One-byte bool, as in MatchFoundData_t.isHost.
					/// </summary>
					[MarshalAs(UnmanagedType.I1)]
					public bool isHost;
				}

				[StructLayout(LayoutKind.Sequential, Pack = 8)]
				public struct UpdateData_t {
					public StatusNotification_t.UpdateData_t.UpdateStatus status;
					public uint estimatedTimeRemaining;
				}
			}
		}
		#endregion
	}
}
