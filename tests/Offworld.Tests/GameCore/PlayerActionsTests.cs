/*
 * Drives one player's actions on a fresh game and checks the resulting tile, player, event and
 * stat state. The actions covered are founding, claiming and returning tiles, building through a
 * claim unit, HQ upgrades, timed orders and patent sending, and building destruction, along with
 * the cases where the rules refuse an action. Each test starts from newGame, with any settings
 * changed in its lambda, and calls found first, because construction sends its unit from the HQ.
 * Time moves only through turns, so every countdown is read after a known number of turns. Events
 * are read back by type, and Assert.Single also proves that no duplicate was raised.
 */
using System.Collections.Generic;
using Offworld.GameCore;
using Xunit;
using static Offworld.Tests.GameCore.GameTestSetup;

namespace Offworld.Tests.GameCore
{
    /// <summary>
    /// Shares the Game collection with the sabotage tests, so xUnit runs the two classes one after
    /// another rather than in parallel.
    /// </summary>
    [Collection("Game")]
    public class PlayerActionsTests
    {
        private static readonly PlayerType P0 = (PlayerType)0;
        private static readonly PlayerType P1 = (PlayerType)1;
        /// <summary>
        /// Looked up once by its data name; the construct and destroy tests compare its integer
        /// value with event data.
        /// </summary>
        private static readonly BuildingType Market = type<BuildingType>("BUILDING_OFFWORLD_MARKET");

        [Fact]
        public void FoundPlacesTheHQRevealsTheMapAndPaysTheFoundMoney()
        {
            // REVEAL_MAP should leave every tile visible to the founder, and the 300 found money
            // is part of the 1300 asserted below.
            GameServer game = newGame(s => { s.maeGameOptions.Add(GameOptionType.REVEAL_MAP); s.miFoundMoney = 300; });
            PlayerServer me = game.playerServer(P0);

            HQServer pHQ = found(game, P0, 3, 4);

            Assert.Same(tile(game, 3, 4), pHQ.tileServer());
            Assert.True(pHQ.tileServer().isHQ());
            Assert.Equal(P0, pHQ.tileServer().getOwner());
            Assert.True(me.isHQFounded());
            Assert.Equal((HQLevelType)0, me.getHQLevel());
            Assert.Equal(1300, me.getMoney());
            Assert.All(game.tileServerAll(), t => Assert.Equal(VisibilityType.VISIBLE, t.getVisibility(P0)));
            Assert.Equal(pHQ.tileServer().getID(), Assert.Single(events(game, GameEventType.HQ_FOUNDED)).miTileID);
            // A second found by the same player returns null, so each player founds an HQ only
            // once.
            Assert.Null(found(game, P0, 6, 6));
        }

        [Fact]
        public void ClaimTakesATileAndReturnGivesItBack()
        {
            GameServer game = newGame();
            PlayerServer me = game.playerServer(P0);
            found(game, P0, 3, 4);
            TileServer pTile = tile(game, 6, 4);

            // The claim finishes without any turn passing: the owner is set, CLAIM_FINISH is
            // raised and the claim count drops from 5 to 4.
            me.startClaim(pTile);
            Assert.Equal(P0, pTile.getOwner());
            Assert.Equal(4, me.getClaims());
            Assert.Equal(pTile.getID(), Assert.Single(events(game, GameEventType.CLAIM_FINISH)).miTileID);

            // Returning the claim leaves the tile unclaimed and brings the count back to 5.
            me.returnClaim(pTile, false);
            Assert.False(pTile.isClaimed());
            Assert.Equal(5, me.getClaims());
        }

        [Fact]
        public void ConstructSendsAClaimUnitThatStartsTheBuildingAndCancelCallsItBack()
        {
            GameServer game = newGame();
            PlayerServer me = game.playerServer(P0);
            HQServer pHQ = found(game, P0, 3, 4);
            TileServer pFar = tile(game, 8, 4);

            // construct claims the far tile at once but only sends a unit from the HQ, so nothing
            // is paid yet and money stays at 1000.
            Assert.True(me.construct(pFar, Market));
            Assert.Equal(P0, pFar.getOwner());
            UnitServer pUnit = game.unitServer(Assert.Single(me.getUnitList()));
            Assert.Same(pHQ.tileServer(), pUnit.tileServer());
            Assert.Equal(MissionType.CONSTRUCT, pUnit.getMissionInfo().meMission);
            Assert.Equal(1000, me.getMoney());

            // The HQ at 3,4 is five columns from 8,4, so four turns leave the unit short of the
            // tile.
            turns(game, 4);
            Assert.False(pFar.isConstruction());
            turns(game, 1); // the fifth step reaches the tile
            Assert.Empty(me.getUnitList());
            Assert.True(pFar.isConstruction());
            // The 300 market cost is taken when the unit arrives, so 1000 becomes 700.
            Assert.Equal(700, me.getMoney());
            Assert.Equal((int)Market, Assert.Single(events(game, GameEventType.CONSTRUCTION_STARTED)).miData);

            // Four more turns turn the construction into a finished building.
            turns(game, 4);
            Assert.Equal(Market, pFar.getBuildingType());
            Assert.Single(me.getBuildingList());

            // A second order is cancelled while its unit is still on the way, so the unit is
            // removed and that claim returned, leaving 4: the one claim still held by the market
            // at 8,4.
            TileServer pOther = tile(game, 3, 9);
            Assert.True(me.construct(pOther, Market));
            me.cancelConstruct(pOther);
            Assert.Empty(me.getUnitList());
            Assert.False(pOther.isClaimed());
            Assert.Equal(4, me.getClaims());
        }

        [Fact]
        public void UpgradeSpendsTheCostAndGivesClaimsSabotagesAndTheAIsQuip()
        {
            // With start resources at 100, water and iron fall to 80 after the upgrade, so the
            // first level costs 20 of each.
            GameServer game = newGame(s => s.miStartResources = 100);
            PlayerServer ai = game.playerServer(P1);
            found(game, P1, 8, 6);

            ai.upgrade();

            Assert.Equal((HQLevelType)1, ai.getHQLevel());
            Assert.Equal(80, ai.getResourceStockpile(type<ResourceType>("RESOURCE_WATER")));
            Assert.Equal(80, ai.getResourceStockpile(type<ResourceType>("RESOURCE_IRON")));
            Assert.Equal(8, ai.getClaims());
            Assert.Equal(1, ai.getSabotageCount(type<SabotageType>("SABOTAGE_DYNAMITE")));
            Assert.Equal(1, ai.getSabotageCount(type<SabotageType>("SABOTAGE_GOON_SQUAD")));
            Assert.Equal(1, Assert.Single(events(game, GameEventType.HQ_UPGRADE)).miData);
            // The quip event is the AI player's reaction to its first upgrade.
            Assert.Equal((int)type<TextType>("TEXT_QUIP_UPGRADE_FIRST"), Assert.Single(events(game, GameEventType.QUIP)).miData);
            Assert.Equal(20000, game.statsServer().getStat(StatsType.RESOURCE, 7, P1, (int)type<ResourceType>("RESOURCE_IRON")));
        }

        [Fact]
        public void OrdersCountDownByTheirLabsAndAPatentDoneGoesToATeammate()
        {
            // Putting both players in team 0 makes P1 the teammate that the patent transfer below
            // expects.
            GameServer game = newGame(s => { s.maeTeam = new List<TeamType> { 0, 0 }; s.miStartMoney = 5000; });
            PlayerServer me = game.playerServer(P0);
            PatentType ePatent = type<PatentType>("PATENT_SUPERCONDUCTOR");
            TechnologyType eTech = type<TechnologyType>("TECHNOLOGY_MINING");
            found(game, P0, 3, 4);
            build(game, P0, tile(game, 4, 4), "BUILDING_PATENT_LAB");
            build(game, P0, tile(game, 2, 4), "BUILDING_RESEARCH_LAB");

            me.patent(ePatent);
            me.research(eTech);
            me.research(eTech);
            me.espionage(type<EspionageType>("ESPIONAGE_SHORTAGE"));
            me.launch(type<ResourceType>("RESOURCE_IRON"));

            Assert.Equal(new[] { OrderType.PATENT, OrderType.RESEARCH, OrderType.RESEARCH, OrderType.HACK, OrderType.LAUNCH }, me.getOrders().ConvertAll(o => o.meType));
            // Times are in queue order, and the second research order starts at 40.
            Assert.Equal(new[] { 30, 20, 40, 15, 20 }, me.getOrders().ConvertAll(o => o.miTime));

            turns(game, 20);
            Assert.Equal(1, me.getTechnologyLevel(eTech));
            // After 20 turns the first research has finished and raised the tech level to 1.
            // Patent went 30 to 10 and the second research 40 to 20, while hack at 15 and launch
            // at 20, with no lab built for them, did not move.
            Assert.Equal(new[] { 10, 20, 15, 20 }, me.getOrders().ConvertAll(o => o.miTime));
            // Sending before the patent order has finished changes nothing.
            me.sendPatent(ePatent, P1);
            Assert.False(game.playerServer(P1).isPatentAcquiredLab(ePatent));

            // Ten more turns end the patent order, so it drops out of the list.
            turns(game, 10);
            Assert.Equal(new[] { OrderType.RESEARCH, OrderType.HACK, OrderType.LAUNCH }, me.getOrders().ConvertAll(o => o.meType));
            // Once the patent is done, sending moves it: the sender loses it, the teammate gains
            // it, and one PATENT_SENT event names the receiver.
            me.sendPatent(ePatent, P1);
            Assert.False(me.isPatentAcquiredLab(ePatent));
            Assert.True(game.playerServer(P1).isPatentAcquiredLab(ePatent));
            Assert.Equal(P1, Assert.Single(events(game, GameEventType.PATENT_SENT)).meOtherPlayer);
        }

        [Fact]
        public void DestroyLeavesADamagedConstructionThatIsRebuiltAndTheRandomEventDestroysABuilding()
        {
            GameServer game = newGame();
            PlayerServer me = game.playerServer(P0);
            found(game, P0, 3, 4);
            TileServer pTile = tile(game, 4, 4);
            BuildingServer pBuilding = build(game, P0, pTile, "BUILDING_OFFWORLD_MARKET");

            // Destroying with 40 damage turns the building back into a construction that carries
            // the damage and has 2 turns left.
            me.destroyBuilding(pBuilding, 40);
            Assert.False(pTile.isBuilding());
            Assert.Equal(40, pTile.constructionServer().getDamage());
            Assert.Equal(2, pTile.constructionServer().getTurnsLeft());
            Assert.Equal((int)Market, Assert.Single(events(game, GameEventType.BUILDING_DESTROYED)).miData);
            turns(game, 2);
            Assert.True(pTile.isBuilding());

            // With only the one building standing, the random-event destroy hits pTile and leaves
            // 100 damage.
            me.destroyBuildingEvent();
            Assert.Equal(100, pTile.constructionServer().getDamage());
            Assert.Equal((int)Market, Assert.Single(events(game, GameEventType.BUILDING_DESTROY_EVENT)).miData);
        }

        [Fact]
        public void TheRulesRefuseAClaimedTileNoClaimsLeftTooLittleStockAndAMissingSabotage()
        {
            GameServer game = newGame();
            PlayerServer me = game.playerServer(P0);
            PlayerServer them = game.playerServer(P1);
            found(game, P0, 3, 4);
            found(game, P1, 8, 6);
            TileServer pTheirs = tile(game, 9, 9);
            // P1 claims 9,9 first, so P0's claim and construct on that tile are both refused and
            // P0 keeps all 5 claims.
            them.startClaim(pTheirs);

            me.startClaim(pTheirs);
            Assert.False(me.construct(pTheirs, Market));
            Assert.Equal(P1, pTheirs.getOwner());
            Assert.Equal(5, me.getClaims());

            // With claims at 0, both a fresh claim and a construct are refused.
            me.changeClaims(-5);
            me.startClaim(tile(game, 0, 0));
            Assert.False(me.construct(tile(game, 4, 4), Market));
            Assert.False(tile(game, 0, 0).isClaimed());

            // The upgrade is refused and the level stays at 0 in this game, which does not raise
            // miStartResources as the upgrade test does.
            me.upgrade();
            Assert.Equal((HQLevelType)0, me.getHQLevel());

            SabotageType eBlast = type<SabotageType>("SABOTAGE_SURFACE_BLAST");
            // Without a surface blast in stock, the sabotage raises no event; once
            // changeSabotageCount grants one, the same call lands.
            me.sabotage(pTheirs, eBlast);
            Assert.Empty(events(game, GameEventType.SABOTAGE));
            me.changeSabotageCount(eBlast, 1);
            me.sabotage(pTheirs, eBlast);
            Assert.Single(events(game, GameEventType.SABOTAGE));
        }
    }
}
