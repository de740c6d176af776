using System;
using System.Collections.Generic;
using Offworld.AppCore;
using Offworld.GameCore;
using Xunit;

namespace Offworld.Tests.GameCore
{
    /// <summary>The game tests share the shipped data (and the static Globals.Infos): one collection, so they do not run side by side.</summary>
    [CollectionDefinition("Game")]
    public class GameCollection
    {
    }

    /// <summary>Sets up games through AppMain on the shipped data, as the program does, and the few steps the tests repeat.</summary>
    public static class GameTestSetup
    {
        /// <summary>
        /// Loaded once for all tests. Loading also sets the static Globals.Infos, hence the shared
        /// collection.
        /// </summary>
        public static readonly Infos Data = load();

        private static Infos load()
        {
            Infos infos = new Infos();
            infos.load(InfosTests.DataPath);
            return infos;
        }

        public static T type<T>(string zName) { return Data.getType<T>(zName); }

        /// <summary>A 12 x 12 game: player 0 human, player 1 AI.</summary>
        public static GameServer newGame(Action<GameSettings> fChange = null)
        {
            // Seed 7 gives the same map on every run. The width must stay 12 for tile() to index
            // correctly.
            GameSettings settings = new GameSettings { miWidth = 12, miHeight = 12, miSeed = 7 };
            // Changes apply before start, so they shape the new game.
            fChange?.Invoke(settings);
            AppMain app = new AppMain(settings);
            app.start(InfosTests.DataPath);
            return app.gameServer();
        }

        /// <summary>
        /// Row-major on a width of 12: (9,6) is 6 * 12 + 9 = 81.
        /// </summary>
        public static TileServer tile(GameServer game, int iX, int iY) { return game.tileServer(iY * 12 + iX); }

        public static HQServer found(GameServer game, PlayerType ePlayer, int iX, int iY)
        {
            return game.playerServer(ePlayer).found(tile(game, iX, iY), type<HQType>("HQ_STANDARD"));
        }

        public static void turns(GameServer game, int iCount)
        {
            for (int i = 0; i < iCount; i++)
            {
                game.doTurn();
            }
        }

        /// <summary>Builds eBuilding on a tile next to the player's HQ and runs the turns until it stands.</summary>
        public static BuildingServer build(GameServer game, PlayerType ePlayer, TileServer pTile, string zBuilding)
        {
            Assert.True(game.playerServer(ePlayer).construct(pTile, type<BuildingType>(zBuilding)));
            // Only the build time runs, which is enough for a tile beside the HQ but does not
            // cover a unit's travel to a farther tile.
            turns(game, Data.building(type<BuildingType>(zBuilding)).miBuildTime);
            return pTile.buildingServer();
        }

        public static List<GameEvent> events(GameServer game, GameEventType eType) { return game.gameEventsServer().getEvents(eType); }
    }
}
