/*
 * Checks which building the AI chooses and where it places it, then the rates, revenues and
 * placement rules behind that choice. Setting miResourceOdds to int.MaxValue keeps random deposits
 * off the map, so each deposit is one the test placed by hand. Rates are in thousandths of a unit:
 * 1000 is one unit.
 */
using Offworld.GameCore;
using Xunit;
using static Offworld.Tests.GameCore.GameTestSetup;

namespace Offworld.Tests.GameCore
{
    /// <summary>What the AI builds and where, and the production rules its choice rests on; maps without random deposits.</summary>
    [Collection("Game")]
    public class ConstructAITests
    {
        private static readonly PlayerType P0 = (PlayerType)0;
        private static readonly PlayerType P1 = (PlayerType)1;
        private static readonly BuildingType Mine = type<BuildingType>("BUILDING_IRON_MINE");
        private static readonly BuildingType Mill = type<BuildingType>("BUILDING_STEEL_MILL");
        private static readonly ResourceType Power = type<ResourceType>("RESOURCE_POWER");
        private static readonly ResourceType Iron = type<ResourceType>("RESOURCE_IRON");
        private static readonly ResourceType Steel = type<ResourceType>("RESOURCE_STEEL");

        /// <summary>
        /// Most tests use this empty map with 100 starting resources; the other tests change the
        /// settings they need themselves.
        /// </summary>
        private static GameServer bareGame() { return newGame(s => { s.miResourceOdds = int.MaxValue; s.miStartResources = 100; }); }

        private static TileServer deposit(GameServer game, int iX, int iY, string zLevel)
        {
            TileServer pTile = tile(game, iX, iY);
            pTile.setResourceLevel(Iron, type<ResourceLevelType>(zLevel));
            return pTile;
        }

        [Fact]
        public void AIShortOfIronStartsAnIronMineOnTheTileItsRulesRateBest()
        {
            GameServer game = bareGame();
            PlayerServer ai = game.playerServer(P1);
            found(game, P1, 8, 6);
            ai.upgrade();
            ai.changeMoney(2000);
            TileServer pLow = deposit(game, 6, 6, "RESOURCE_LEVEL_LOW");
            TileServer pMedium = deposit(game, 8, 8, "RESOURCE_LEVEL_MEDIUM");
            TileServer pHigh = deposit(game, 5, 6, "RESOURCE_LEVEL_HIGH");

            // The steel mill needs iron, so the AI's iron balance drops to -4. It claims the high
            // deposit at (5,6), not the low or medium one. The claim unit walks there one tile a
            // turn (UnitServer.step) and starts the mine only on arrival, which is why turns run
            // before the construction shows.
            build(game, P1, tile(game, 9, 6), "BUILDING_STEEL_MILL");
            Assert.Equal(-4, ai.AI_getResourceLifeSupport(Iron));
            Assert.Equal(P1, pHigh.getOwner());
            Assert.Equal(Mine, ai.getConstructUnit(pHigh).getConstructionType());
            Assert.False(pLow.isClaimed() || pMedium.isClaimed());

            turns(game, 3);
            Assert.Equal(Mine, pHigh.constructionServer().getType());
            Assert.Equal(1, ai.AI_getResourceConstructionCount(Iron));
        }

        [Fact]
        public void AtTheFourthLevelWithNoTileFreeTheAIScrapsItsPoorestBuildingForAPatentLab()
        {
            GameServer game = newGame(s => { s.miResourceOdds = int.MaxValue; s.miStartResources = 200; });
            PlayerServer ai = game.playerServer(P1);
            found(game, P1, 8, 6);
            TileServer pMarket = tile(game, 9, 6);
            build(game, P1, pMarket, "BUILDING_OFFWORLD_MARKET");
            for (int i = 0; i < 3; i++)
            {
                ai.upgrade();
            }
            // Claims are set to zero so no new tile can be taken. At level 4 with ample money, the
            // AI instead tears down its only building, the market, and puts a patent lab on that
            // tile.
            ai.changeClaims(-ai.getClaims());
            ai.changeMoney(50000);
            Assert.Equal(4, ai.getHQLevelInt());

            turns(game, 1);

            Assert.Equal(type<BuildingType>("BUILDING_PATENT_LAB"), pMarket.constructionServer().getType());
            Assert.Empty(ai.getBuildingList());
        }

        [Fact]
        public void MiningFollowsTheDepositsLevelAndEachLikeNeighbourAddsTheConnectionBonus()
        {
            GameServer game = bareGame();
            found(game, P0, 3, 4);
            TileServer pTile = tile(game, 5, 4);
            Assert.Equal(0, game.resourceMiningTile(Mine, Iron, pTile, P0, 4000, 0));
            // The rate follows the deposit level: 1000, 2000, 4000 and 6000 from trace to high. An
            // empty tile, or a water pump on a tile with no water, gives 0.
            foreach ((string zLevel, int iRate) in new[] { ("RESOURCE_LEVEL_TRACE", 1000), ("RESOURCE_LEVEL_LOW", 2000), ("RESOURCE_LEVEL_MEDIUM", 4000), ("RESOURCE_LEVEL_HIGH", 6000) })
            {
                deposit(game, 5, 4, zLevel);
                Assert.Equal(iRate, game.resourceMiningTile(Mine, Iron, pTile, P0, 4000, 0));
            }
            Assert.Equal(0, game.resourceOutput(type<BuildingType>("BUILDING_WATER_PUMP"), type<ResourceType>("RESOURCE_WATER"), pTile, P0, 0));

            deposit(game, 4, 4, "RESOURCE_LEVEL_HIGH");
            build(game, P0, tile(game, 4, 4), "BUILDING_IRON_MINE");
            // The iron mine at (4,4) is the only like building next to the tile. One connection
            // raises 6000 by 20%, to 7200.
            int iConnections = pTile.countConnections(Mine, P0);
            Assert.Equal(1, iConnections);
            Assert.Equal(6000 * 120 / 100, game.calculateRate(Mine, Iron, pTile, P0, iConnections, true, 100));
            Assert.Equal(-1000, game.calculateRate(Mine, Power, pTile, P0, iConnections, true, 100));
            // Revenue as the assertion spells it: 7200 iron weighed at 15, less 1000 power at 20,
            // over 1000, gives 88.
            Assert.Equal((7200 * 15 - 1000 * 20) / 1000, game.calculateRevenue(Mine, pTile, P0, iConnections, true, true, 100, 100, 100, false));

            // This game has NO_ADJACENCY set. Even with 2 passed as the last argument, a high
            // deposit mines 6000 and gets no bonus.
            GameServer pNoAdjacency = newGame(s => s.maeGameOptions.Add(GameOptionType.NO_ADJACENCY));
            TileServer pOther = tile(pNoAdjacency, 5, 4);
            pOther.setResourceLevel(Iron, type<ResourceLevelType>("RESOURCE_LEVEL_HIGH"));
            Assert.Equal(6000, pNoAdjacency.resourceMiningTile(Mine, Iron, pOther, P0, 4000, 2));
        }

        [Fact]
        public void AnInputBuildingMakesItsOutputLessItsInputAndPowerUnlessItsTileSuppliesTheInput()
        {
            GameServer game = bareGame();
            found(game, P0, 3, 4);
            found(game, P1, 8, 6);
            TileServer pPlain = tile(game, 5, 4);
            Assert.True(game.isBuildingHasInput(Mill));
            Assert.False(game.isBuildingHasInput(Mine));
            Assert.True(game.isResourceInputPlayer(Steel, Iron, P0));
            Assert.False(game.isResourceInputPlayer(Iron, Steel, P0));

            // On a plain tile the mill makes 2000 steel and uses 4000 iron and 1000 power. At
            // weights 50, 15 and 20, that nets (100000 - 60000 - 20000) / 1000 = 20.
            Assert.Equal((2000, -4000, -1000), (game.calculateRate(Mill, Steel, pPlain, P0, 0, true, 100), game.calculateRate(Mill, Iron, pPlain, P0, 0, true, 100), game.calculateRate(Mill, Power, pPlain, P0, 0, true, 100)));
            Assert.Equal((2000 * 50 - 4000 * 15 - 1000 * 20) / 1000, game.calculateRevenue(Mill, pPlain, P0, 0, true, true, 100, 100, 100, false));
            // Passing 50 instead of 100 halves the iron used, to 2000.
            Assert.Equal(-2000, game.calculateRate(Mill, Iron, pPlain, P0, 0, true, 50));
            // While the double timer runs, steel doubles to 4000, but only when the boolean
            // argument is true.
            pPlain.setDoubleTime(5);
            Assert.Equal(4000, game.calculateRate(Mill, Steel, pPlain, P0, 0, true, 100));
            Assert.Equal(2000, game.calculateRate(Mill, Steel, pPlain, P0, 0, false, 100));

            // On an iron deposit nobody holds, the mill uses no iron, so revenue rises to 80. Once
            // player 1 claims that tile, player 0's mill there pays the full 4000 again.
            TileServer pIron = deposit(game, 6, 4, "RESOURCE_LEVEL_LOW");
            Assert.Equal(0, game.calculateRate(Mill, Iron, pIron, P0, 0, true, 100));
            Assert.Equal((2000 * 50 - 1000 * 20) / 1000, game.calculateRevenue(Mill, pIron, P0, 0, true, true, 100, 100, 100, false));
            game.playerServer(P1).startClaim(pIron);
            Assert.Equal(-4000, game.calculateRate(Mill, Iron, pIron, P0, 0, true, 100));
        }

        [Fact]
        public void ABuildingGoesOnGroundThatTakesItAndThePlayerMayClaim()
        {
            GameServer game = bareGame();
            PlayerServer me = game.playerServer(P0);
            found(game, P0, 3, 4);
            found(game, P1, 8, 6);
            BuildingType eGeothermal = type<BuildingType>("BUILDING_GEOTHERMAL_PLANT");
            TileServer pTile = tile(game, 5, 4);

            // On a plain tile, a mill may go up but a mine may not, since the mine needs a
            // deposit. A geothermal plant needs geothermal ground; (6,4) counts as on or next to
            // it.
            Assert.True(me.canConstructTile(pTile, Mill, true));
            Assert.False(me.canConstructTile(pTile, Mine, true));
            Assert.False(me.canConstructTile(pTile, eGeothermal, true));
            pTile.setGeothermal(true);
            Assert.True(me.canConstructTile(pTile, eGeothermal, true));
            Assert.True(tile(game, 6, 4).onOrAdjacentToGeothermal());

            // Once player 1 has claimed the tile, player 0 may not build there. Player 0's own HQ
            // tile also refuses a mill.
            game.playerServer(P1).startClaim(pTile);
            Assert.False(game.canTileHaveBuilding(pTile, Mill, P0));
            Assert.False(me.canConstructTile(pTile, Mill, true));
            Assert.False(game.canTileHaveBuilding(tile(game, 3, 4), Mill, P0));
        }
    }
}
