/*
 * Drives a game from standard input, one command per line. AppMain loads the XML data and builds
 * the game. Each line is split into words, and run sends it to a PlayerServer action or to a
 * Tachyon matchmaking or leaderboard call, then prints the tile, player, orders or returned value
 * it concerns. Every helper shares the static fields set in Main, above all the current player,
 * which "as" replaces. Game turns and Tachyon's callbacks advance only when a "turns" command
 * calls AppMain.update, so asynchronous answers and matchmaker notifications print then. After
 * every command, the game events added since the previous command are printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Jalmetro.TachyonNET;
using Offworld.AppCore;
using Offworld.GameCore;

// The host's part: starts the game through AppMain, then runs one command a line from standard input
// and prints what it changed or returned. Tachyon's answers arrive on the next update ("turns").
class Program
{
    /// <summary>
    /// These are set once in Main. game and infos can only be read after start has returned,
    /// because the game is built when the data finishes loading.
    /// </summary>
    static AppMain app;
    static GameServer game;
    static Infos infos;
    /// <summary>
    /// The player that every game command acts on and that showPlayer and showOrders print; it
    /// starts as player 0 and changes only through "as".
    /// </summary>
    static PlayerServer player;
    /// <summary>
    /// A cursor into the game's event list that counts the events already printed; showEvents
    /// advances it and nothing resets it.
    /// </summary>
    static int eventsShown;

    static void Main()
    {
        // Sets up three players on a 12 by 10 map with seed 7. Players 0 and 2 are human and share
        // team 0, and player 1 is not human and is on team 1. Each starts with 3000 money and 50
        // resources.
        app = new AppMain(new GameSettings { miWidth = 12, miHeight = 10, miSeed = 7, mabHuman = new List<bool> { true, false, true }, maeTeam = new List<TeamType> { 0, (TeamType)1, 0 },
            miStartMoney = 3000, miStartResources = 50 });
        // The data path is the Resources/XmlData folder beside the program; no mod folder is
        // passed.
        app.start(Path.Combine(AppContext.BaseDirectory, "Resources", "XmlData"));
        game = app.gameServer();
        infos = app.infos();
        player = game.playerServer((PlayerType)0);
        // The handler stays registered for the whole input loop, but notifications reach onStatus
        // only inside Tachyon's update, that is, during a "turns" command.
        using (Callback<Matchmaking.StatusNotification_t> callback = Matchmaking.RegisterForMatchmakerCallbacks(onStatus))
        {
            string zLine;
            while ((zLine = Console.ReadLine()) != null)
            {
                // A null separator array splits on any whitespace, and dropping empty entries
                // makes a run of spaces count as one; a line of only spaces gives no words.
                string[] az = zLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and lines starting with # are skipped without an echo and without
                // event output.
                if (az.Length == 0 || az[0].StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + zLine);
                try
                {
                    run(az);
                    // Each of these commands only registers a handler for an asynchronous answer,
                    // so nothing is printed yet. lb-avatar is excluded because it returns its
                    // result at once.
                    if (az[0] == "mm-stats" || (az[0].StartsWith("lb-") && az[0] != "lb-avatar"))
                    {
                        Console.WriteLine("  asked: the answer comes on the next update");
                    }
                }
                catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    // Only parse and argument errors are reported, and the loop then goes on.
                    // Missing words raise IndexOutOfRangeException, bad numbers raise
                    // FormatException or OverflowException, and unknown tiles, types or players
                    // raise ArgumentException from the helpers. Any other exception ends the
                    // program.
                    Console.WriteLine("  bad command: " + e.Message);
                }
                // This runs after failed commands too, so events raised by a partly run command
                // still print.
                showEvents();
            }
        }
    }

    /// <summary>
    /// Parses words 1 and 2 as x and y, and turns a null tile into an ArgumentException so the main
    /// loop reports it. Each call parses the words and queries the map again.
    /// </summary>
    static TileServer tile(string[] az) { return (TileServer)game.mapClient().tileClient(int.Parse(az[1]), int.Parse(az[2])) ?? throw new ArgumentException("no tile " + az[1] + " " + az[2]); }
    /// <summary>
    /// Resolves a name through Infos.getType and rejects any negative result. That includes the -1
    /// returned for a name that is neither a loaded type nor an enum member, so an unknown building
    /// name throws "no type" followed by the name.
    /// </summary>
    static T type<T>(string z) { T eType = infos.getType<T>(z); if (Convert.ToInt32(eType) < 0) { throw new ArgumentException("no type " + z); } return eType; }
    /// <summary>
    /// Only prints; the caller decides whether to stop.
    /// </summary>
    static void refused(string zWhy) { Console.WriteLine("  refused: " + zWhy); }
    /// <summary>
    /// A negative number makes uint.Parse throw OverflowException, which the loop reports.
    /// </summary>
    static uint u(string z) { return uint.Parse(z); }

    static void run(string[] az)
    {
        // Most cases print a refusal and still perform the action, then print the tile and player,
        // so the output shows how the game itself handles a refused action. Only destroy stops at
        // its refusal.
        switch (az[0])
        {
            case "as": player = game.playerServer((PlayerType)int.Parse(az[1])) ?? throw new ArgumentException("no player " + az[1]); showPlayer(); break;
            case "found":
                // The HQ type is the optional word 3 and defaults to type 0; found returns null
                // when it fails.
                if (player.found(tile(az), (az.Length > 3) ? type<HQType>(az[3]) : (HQType)0) == null) { refused("can't found there"); }
                showTile(tile(az)); showPlayer(); break;
            case "claim":
                if (!player.canClaimTile(tile(az), true)) { refused("can't claim the tile"); }
                player.startClaim(tile(az)); showTile(tile(az)); showPlayer(); break;
            case "finish":
                // Word 3 optionally names the building for the claimed tile; without it,
                // BuildingType.NONE is passed.
                if (!player.finishClaim(tile(az), (az.Length > 3) ? type<BuildingType>(az[3]) : BuildingType.NONE, true)) { refused("can't claim the tile"); }
                showTile(tile(az)); showPlayer(); break;
            case "return":
                if (!player.canReturnClaim(tile(az), false)) { refused("can't return the claim"); }
                player.returnClaim(tile(az), false); showTile(tile(az)); showPlayer(); break;
            case "construct":
                if (!player.construct(tile(az), type<BuildingType>(az[3]))) { refused("can't construct that there"); }
                showTile(tile(az)); showPlayer(); break;
            case "cancel":
                if (!player.canCancelConstruct(tile(az))) { refused("nothing to cancel"); }
                player.cancelConstruct(tile(az)); showTile(tile(az)); showPlayer(); break;
            case "upgrade":
                if (!player.canUpgrade(true)) { refused("can't upgrade"); }
                player.upgrade(); showPlayer(); break;
            case "sabotage":
                System.Text.StringBuilder pWhy = new System.Text.StringBuilder();
                // canSabotage may write its reason into pWhy; when the builder is left empty, a
                // generic message is printed instead.
                if (!player.canSabotage(tile(az), type<SabotageType>(az[3]), pWhy)) { refused(pWhy.Length > 0 ? pWhy.ToString() : "can't sabotage"); }
                player.sabotage(tile(az), type<SabotageType>(az[3])); showTile(tile(az)); showPlayer(); break;
            // These four commands issue an order rather than change a tile, so the order list is
            // printed afterwards.
            case "patent": player.patent(type<PatentType>(az[1])); showOrders(); break;
            case "research": player.research(type<TechnologyType>(az[1])); showOrders(); break;
            case "espionage": player.espionage(type<EspionageType>(az[1])); showOrders(); break;
            case "launch": player.launch(type<ResourceType>(az[1])); showOrders(); break;
            case "sendpatent":
                if (!player.canSendPatent(type<PatentType>(az[1]), (PlayerType)int.Parse(az[2]))) { refused("can't send that patent"); }
                // Word 2 is the receiving player's number; apart from events, nothing is printed
                // after the send.
                player.sendPatent(type<PatentType>(az[1]), (PlayerType)int.Parse(az[2])); break;
            case "destroy":
                // This is the one check that ends its case, so destroyBuilding is only called for
                // a tile that holds a building.
                if (!tile(az).isBuilding()) { refused("no building there"); break; }
                player.destroyBuilding(tile(az).buildingServer()); showTile(tile(az)); break;
            case "destroyevent": player.destroyBuildingEvent(); break;
            case "turns":
                // Runs the given number of updates, each a game turn followed by Tachyon's
                // callbacks. A count of zero or less runs none but still prints the state.
                for (int i = int.Parse(az[1]); i > 0; i--) { app.update(); }
                Console.WriteLine("  turn " + game.getTurnCount()); showPlayer(); showOrders();
                // Auction details print only while an auction is running.
                if (game.isAuction()) { Console.WriteLine("  auction " + game.getAuction() + " of " + game.getAuctionData1() + ": bid " + game.getAuctionBid() + " leader " + game.getAuctionLeader()); }
                break;
            case "mm-filter": Console.WriteLine("  " + Matchmaking.AddFilter(az[1], az[2])); break;
            case "mm-param": Console.WriteLine("  " + Matchmaking.AddParameter(az[1], az[2])); break;
            case "mm-data": Console.WriteLine("  " + Matchmaking.AddMatchData(az[1])); break;
            case "mm-request": Console.WriteLine("  " + Matchmaking.RequestMatch(az[1], az[2], u(az[3]), u(az[4]))); break;
            case "mm-host": Console.WriteLine("  " + Matchmaking.HostMatch(az[1])); break;
            // Word 1 is an IP address and word 2 a port. A bad address throws FormatException and
            // an out-of-range port throws ArgumentOutOfRangeException, and the loop reports both.
            case "mm-connect": Console.WriteLine("  " + Matchmaking.SetMatchConnectionInformation(new IPEndPoint(IPAddress.Parse(az[1]), int.Parse(az[2])))); break;
            case "mm-accept": Console.WriteLine("  " + Matchmaking.AcceptMatch()); break;
            case "mm-cancel": Console.WriteLine("  " + Matchmaking.CancelMatchRequest()); break;
            case "mm-stats":
                // Words 3 and 4 are parsed as unsigned values; the lambda runs when the answer
                // arrives on a later update.
                GameCore.GetAPICallResult<Matchmaking.GetMatchmakerStatisticsResponse_t>(Matchmaking.GetMatchmakerStatistics(az[1], az[2], u(az[3]), u(az[4])),
                    s => Console.WriteLine("  statistics " + s.result + ": " + s.connectedPlayers + " players, " + s.matchesLastHour + " matches, " + s.playersLastHour + " players last hour"));
                break;
            // Word 1 is parsed as a Guid for the non-current variants and passed as text for the
            // current ones. Word 2 is passed as text, word 3 as an int and word 4 as an unsigned
            // value.
            case "lb-page": page(Leaderboard.GetLeaderboardPage(new Guid(az[1]), az[2], int.Parse(az[3]), u(az[4]))); break;
            case "lb-current": page(Leaderboard.GetCurrentLeaderboardPage(az[1], az[2], int.Parse(az[3]), u(az[4]))); break;
            case "lb-my": page(Leaderboard.GetMyLeaderboardPage(new Guid(az[1]), az[2], int.Parse(az[3]), u(az[4]))); break;
            case "lb-mycurrent": page(Leaderboard.GetMyCurrentLeaderboardPage(az[1], az[2], int.Parse(az[3]), u(az[4]))); break;
            case "lb-friend": page(Leaderboard.GetFriendLeaderboardPage(new Guid(az[1]), az[2], int.Parse(az[3]), u(az[4]))); break;
            case "lb-currentfriend": page(Leaderboard.GetCurrentFriendLeaderboardPage(az[1], az[2], int.Parse(az[3]), u(az[4]))); break;
            case "lb-myfriend": page(Leaderboard.GetMyFriendLeaderboardPage(new Guid(az[1]), az[2], int.Parse(az[3]), u(az[4]))); break;
            case "lb-mycurrentfriend": page(Leaderboard.GetMyCurrentFriendLeaderboardPage(az[1], az[2], int.Parse(az[3]), u(az[4]))); break;
            // The persona variants take an extra word 3, a Guid whose bytes form the persona id,
            // which moves the int and the unsigned value to words 4 and 5.
            case "lb-persona": page(Leaderboard.GetPersonaLeaderboardPage(new Guid(az[1]), az[2], new PersonaID_t(new Guid(az[3]).ToByteArray()), int.Parse(az[4]), u(az[5]))); break;
            case "lb-currentpersona": page(Leaderboard.GetCurrentPersonaLeaderboardPage(az[1], az[2], new PersonaID_t(new Guid(az[3]).ToByteArray()), int.Parse(az[4]), u(az[5]))); break;
            case "lb-leagues":
                GameCore.GetAPICallResult<Leaderboard.ListLeaguesResponse_t>(Leaderboard.ListLeagues(), r =>
                    Console.WriteLine("  leagues " + r.Result + " (" + r.TotalCount + "): " + string.Join(", ", r.Leagues.Select(l => l.Name + " " + l.Id))));
                break;
            case "lb-seasons":
                GameCore.GetAPICallResult<Leaderboard.ListSeasonsResponse_t>(Leaderboard.ListSeasons(new Guid(az[1])), r =>
                    Console.WriteLine("  seasons of " + r.LeagueName + " " + r.Result + ": " + string.Join(", ", r.Seasons.Select(s => s.Name + " " + s.GameType + (s.IsActive ? " (active) " : " ") + s.Identifier))));
                break;
            case "lb-leaderboards":
                GameCore.GetAPICallResult<Leaderboard.ListLeaderboardsResponse_t>(Leaderboard.ListLeaderboards(new Guid(az[1])), r =>
                    Console.WriteLine("  leaderboards " + r.Result + ": " + string.Join(", ", r.Leaderboards.Select(l => l.LeaderboardType + " " + l.RuleType))));
                break;
            case "lb-initial":
                GameCore.GetAPICallResult<Leaderboard.GetInitialScoreResponse_t>(Leaderboard.GetInitialScore(az[1], az[2]), r =>
                    Console.WriteLine("  initial score " + r.Result + ": " + r.LeaderboardType + " " + r.RuleType + " " + r.DefaultRanking.Score));
                break;
            case "lb-myranking":
                GameCore.GetAPICallResult<Leaderboard.MatchResultRankingResponse_t>(Leaderboard.GetMyMatchResultRanking(new Guid(az[1])), r =>
                    Console.WriteLine("  my match ranking " + r.Result + ": " + string.Join(", ", r.Rankings.Select(l => l.LeaderboardType + " #" + l.Data.Rank + " " + l.Data.Score))));
                break;
            // Enum.Parse accepts a member name or a number; an unknown name throws
            // ArgumentException.
            case "lb-avatar": Console.WriteLine("  " + Leaderboard.SetAvatarSize((Leaderboard.AvatarSize)Enum.Parse(typeof(Leaderboard.AvatarSize), az[1]))); break;
            default: Console.WriteLine("  unknown command: " + az[0]); break;
        }
    }

    /// <summary>
    /// The shared printer for every leaderboard page request: it registers a handler that prints a
    /// header and one line for each ranking when the answer arrives.
    /// </summary>
    static void page(TachyonAPICall_t call)
    {
        GameCore.GetAPICallResult<Leaderboard.LeaderboardPageResponse_t>(call, r =>
        {
            Console.WriteLine("  page " + r.Result + " " + r.LeaderboardType + " " + r.RuleType);
            foreach (Leaderboard.LeaderboardPageResponse_t.PersonaRanking_t p in r.Rankings)
            {
                // The win-loss record and bracket print only when a ranking carries SRP data.
                Console.WriteLine("    #" + p.Data.Rank + " " + p.Name + " " + p.Data.Score + (p.Data.SRP != null ? " " + p.Data.SRP.Wins + "-" + p.Data.SRP.Losses + " " + p.Data.SRP.Bracket : "") + " " + p.AvatarUrl);
            }
        });
    }

    /// <summary>
    /// Tachyon calls this for every matchmaker notification; only MatchFound and MatchReady carry
    /// extra data that is printed.
    /// </summary>
    static void onStatus(Matchmaking.StatusNotification_t msg)
    {
        Console.WriteLine("  matchmaker: " + msg.StatusType + " " + msg.Result);
        if (msg.StatusType == Matchmaking.StatusNotification_t.MessageType.MatchFound)
        {
            Matchmaking.StatusNotification_t.MatchFoundData_t pFound = msg.MatchFoundData;
            Console.WriteLine("    match " + pFound.MatchId + " token " + pFound.Token + " host " + pFound.IsHost + " players " + pFound.PlayerCount
                + " filters " + string.Join(",", pFound.Filters.Select(kv => kv.Key + "=" + kv.Value)) + " parameters " + string.Join(",", pFound.Parameters.Select(kv => kv.Key + "=" + kv.Value)));
        }
        else if (msg.StatusType == Matchmaking.StatusNotification_t.MessageType.MatchReady)
        {
            Console.WriteLine("    server " + msg.MatchReadyData.ServerEndPoint);
        }
    }

    static void showTile(TileServer pTile)
    {
        // Building and construction names come from the loaded building list; the timers and the
        // sabotage defence are printed as the tile returns them.
        Console.WriteLine("  tile " + pTile.getX() + "," + pTile.getY() + ": owner " + pTile.getOwner() + (pTile.isHQ() ? " HQ" : "")
            + (pTile.isBuilding() ? " building " + infos.building(pTile.getBuildingType()).mzType : "")
            + (pTile.isConstruction() ? " construction " + infos.building(pTile.getConstructionOrBuildingType()).mzType : "")
            + " double " + pTile.getDoubleTime() + " half " + pTile.getHalfTime() + " overload " + pTile.getOverloadTime() + " virus " + pTile.getVirusTime()
            + " frozen " + pTile.getFrozenTime() + " takeover " + pTile.getTakeoverTime() + " defence " + pTile.getDefendSabotage() + (pTile.isWrongBuilding() ? " hologram" : ""));
    }

    static void showPlayer()
    {
        // Sabotage counts are printed for each sabotage type from 0 up to the loaded count,
        // separated by slashes. The shares are the current player's holdings in each player, in
        // the order getPlayerServerAll returns them.
        Console.WriteLine("  player " + (int)player.getPlayer() + ": money " + player.getMoney() + " debt " + player.getDebt() + " claims " + player.getClaims()
            + " HQ level " + (int)player.getHQLevel() + " units " + player.getUnitList().Count + " buildings " + player.getBuildingList().Count
            + " sabotages " + string.Join("/", Enumerable.Range(0, (int)infos.sabotagesNum()).Select(i => player.getSabotageCount((SabotageType)i)))
            + " shares held " + string.Join("/", game.getPlayerServerAll().Select(p => player.getSharesOwned(p.getPlayer()))));
    }

    static void showOrders()
    {
        Console.WriteLine("  orders: " + string.Join(", ", player.getOrders().Select(o => o.meType + " " + o.miTime + " " + o.miData)));
    }

    static void showEvents()
    {
        // Printing starts from the cursor: with eventsShown at 5 and 8 events in the list, events
        // 5 to 7 print and eventsShown becomes 8. If the list held fewer than eventsShown entries,
        // nothing would print until it grew past that count.
        List<GameEvent> aEvents = game.gameEventsServer().maEvents;
        for (; eventsShown < aEvents.Count; eventsShown++)
        {
            GameEvent e = aEvents[eventsShown];
            // A negative tile id or data value, a NONE other player and a null name are left out
            // of the line.
            Console.WriteLine("  event " + e.meType + ": player " + e.mePlayer + (e.meOtherPlayer != PlayerType.NONE ? " other " + e.meOtherPlayer : "")
                + (e.miTileID >= 0 ? " tile " + e.miTileID : "") + (e.miData >= 0 ? " data " + e.miData : "") + (e.mzName != null ? " " + e.mzName : ""));
        }
    }
}
