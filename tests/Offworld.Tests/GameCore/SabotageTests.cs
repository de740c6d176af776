/*
 * Checks each sabotage type's effect on a fixed board, where P0 uses items against P1's market at
 * 9,6 and two more markets beside it catch any spreading effect. The constructor rebuilds the
 * board for every test, since xUnit creates a new instance per test. It runs five turns so that
 * the three markets are finished buildings before any sabotage. The use helper grants one item and
 * spends it in the same step, so no test needs to set up stock, and achieved scans the achievement
 * events for one data value. Assertions then read tile timers, ownership, stockpiles, units,
 * events and stats, each after a counted number of turns.
 */
using System;
using Offworld.GameCore;
using Xunit;
using static Offworld.Tests.GameCore.GameTestSetup;

namespace Offworld.Tests.GameCore
{
    /// <summary>Player 0 (human, HQ at 3,4) sabotages player 1 (AI, HQ at 8,6, markets at 9,6 8,5 8,7 beside it).</summary>
    [Collection("Game")]
    public class SabotageTests
    {
        private static readonly PlayerType P0 = (PlayerType)0;
        private static readonly PlayerType P1 = (PlayerType)1;
        private readonly GameServer game;
        private readonly PlayerServer me;
        private readonly PlayerServer them;
        private readonly TileServer target;

        public SabotageTests()
        {
            // Both players start with 50 resources, the base from which the pirate test's 30 and
            // 70 are reached.
            game = newGame(s => s.miStartResources = 50);
            me = game.playerServer(P0);
            them = game.playerServer(P1);
            found(game, P0, 3, 4);
            found(game, P1, 8, 6);
            target = tile(game, 9, 6);
            // The AI claims and builds the three markets next to its own HQ, and the five turns
            // below bring them to finished buildings.
            foreach (TileServer pTile in new[] { target, tile(game, 8, 5), tile(game, 8, 7) })
            {
                them.construct(pTile, type<BuildingType>("BUILDING_OFFWORLD_MARKET"));
            }
            turns(game, 5);
        }

        /// <summary>
        /// Exactly one item is granted first, so a refused sabotage leaves that item in stock, as
        /// the auction test relies on.
        /// </summary>
        private void use(PlayerServer pPlayer, TileServer pTile, string zSabotage)
        {
            pPlayer.changeSabotageCount(type<SabotageType>(zSabotage), 1);
            pPlayer.sabotage(pTile, type<SabotageType>(zSabotage));
        }

        /// <summary>
        /// Matches on the achievement's integer value carried in the event's miData.
        /// </summary>
        private bool achieved(string zAchievement)
        {
            return events(game, GameEventType.ACHIEVEMENT).Exists(e => e.miData == (int)type<AchievementType>(zAchievement));
        }

        [Fact]
        public void SabotageUsesTheItemDamagesTheBuildingAndRecordsTheEventAndStats()
        {
            SabotageType eDynamite = type<SabotageType>("SABOTAGE_DYNAMITE");
            use(me, target, "SABOTAGE_DYNAMITE");

            // The one granted dynamite is spent, leaving 0.
            Assert.Equal(0, me.getSabotageCount(eDynamite));
            Assert.False(target.isBuilding());
            Assert.Equal(25, target.constructionServer().getDamage()); // 50, halved beside the owner's HQ
            Assert.Equal(1, them.getSabotagedCount());
            Assert.Equal(1, target.getSabotagedCount(eDynamite));
            GameEvent pEvent = Assert.Single(events(game, GameEventType.SABOTAGE));
            Assert.Equal((P0, target.getID(), (int)eDynamite), (pEvent.mePlayer, pEvent.miTileID, pEvent.miData));
            Assert.Contains(P1, pEvent.maePlayers);
            Assert.Equal(1, game.statsServer().getStat(StatsType.SABOTAGING, 0, P0, (int)P1));
            Assert.Equal(1, game.statsServer().getStat(StatsType.SABOTAGED, 1, P1, (int)eDynamite));
        }

        [Fact]
        public void ADefenceReversesAHostileSabotageAndComesBackAfterItsTime()
        {
            SabotageType eGoons = type<SabotageType>("SABOTAGE_GOON_SQUAD");
            // The owner's goon squad on its own market is set as a defence, not used as an attack.
            use(them, target, "SABOTAGE_GOON_SQUAD");
            Assert.Equal(eGoons, target.getDefendSabotage());

            // P0's dynamite then meets the defence: the building survives, a dynamite ends up in
            // P1's stock and the defence is used up.
            use(me, target, "SABOTAGE_DYNAMITE");

            Assert.True(target.isBuilding());
            Assert.Equal(1, them.getSabotageCount(type<SabotageType>("SABOTAGE_DYNAMITE")));
            Assert.Equal(SabotageType.NONE, target.getDefendSabotage());
            GameEvent pReversal = Assert.Single(events(game, GameEventType.SABOTAGE_REVERSAL));
            Assert.Equal((int)eGoons, pReversal.miData2);
            // One stat event and an achievement record the catch, and the AI adds a quip about it.
            Assert.Equal("CaughtSabotage", Assert.Single(events(game, GameEventType.STEAM_STAT)).mzName);
            Assert.True(achieved("ACHIEVEMENT_AI_CAUGHT_SABOTAGE"));
            Assert.Equal((int)type<TextType>("TEXT_QUIP_CAUGHT_SABOTAGE"), Assert.Single(events(game, GameEventType.QUIP)).miData);

            // After 20 turns the defence is back on the tile.
            turns(game, 20);
            Assert.Equal(eGoons, target.getDefendSabotage());

            // setDefendTime hides the defence while it runs: set to 3, the defence reads NONE
            // until three turns have passed.
            target.setDefendTime(3);
            Assert.Equal(SabotageType.NONE, target.getDefendSabotage());
            turns(game, 3);
            Assert.Equal(eGoons, target.getDefendSabotage());
        }

        [Theory]
        [InlineData("SABOTAGE_OVERCLOCK")]
        [InlineData("SABOTAGE_EMP")]
        [InlineData("SABOTAGE_UNDERCLOCK")]
        [InlineData("SABOTAGE_POWER_SURGE")]
        [InlineData("SABOTAGE_NETWORK_VIRUS")]
        public void ATimedEffectHitsTheTargetAndABuildingBesideItUntilItsTimeEnds(string zSabotage)
        {
            // Maps each timed sabotage to the tile timer it sets; the default branch covers the
            // network virus.
            Func<TileServer, int> fTime = zSabotage switch
            {
                "SABOTAGE_OVERCLOCK" => t => t.getDoubleTime(),
                "SABOTAGE_EMP" => t => t.getFrozenTime(),
                "SABOTAGE_UNDERCLOCK" => t => t.getHalfTime(),
                "SABOTAGE_POWER_SURGE" => t => t.getOverloadTime(),
                _ => t => t.getVirusTime(),
            };

            use(me, target, zSabotage);

            GameEvent pEvent = Assert.Single(events(game, GameEventType.SABOTAGE));
            Assert.Contains(target.getID(), pEvent.maiTileIDs);
            Assert.True(fTime(target) > 0);
            // The effect reaches at least one neighbouring market, and the target's timer is at
            // least as long as the one at 8,5.
            Assert.True(fTime(tile(game, 8, 5)) > 0 || fTime(tile(game, 8, 7)) > 0);
            Assert.True(fTime(target) >= fTime(tile(game, 8, 5)));
            // Only the EMP records itself as the frozen sabotage; the others leave NONE.
            Assert.Equal(zSabotage == "SABOTAGE_EMP" ? type<SabotageType>(zSabotage) : SabotageType.NONE, target.getFrozenSabotage());

            // Forty turns outlast each of these timers, so they read 0 afterwards.
            turns(game, 40);
            Assert.Equal(0, fTime(target));
            Assert.Equal(SabotageType.NONE, target.getFrozenSabotage());
        }

        [Fact]
        public void AnEmpDestroysTheUnitsInRangeAndAClaimUnitStartsAgainFromItsHQ()
        {
            TileServer pFar = tile(game, 2, 9);
            // The added 300 equals the market cost seen in the construct test; the order sends a
            // claim unit from P1's HQ toward 2,9.
            them.changeMoney(300);
            them.construct(pFar, type<BuildingType>("BUILDING_OFFWORLD_MARKET"));
            int iUnit = Assert.Single(them.getUnitList());

            use(me, target, "SABOTAGE_EMP");

            Assert.Contains(iUnit, Assert.Single(events(game, GameEventType.SABOTAGE)).maiUnitIDs);
            // A new unit replaces the destroyed one with the same CONSTRUCT mission and target
            // tile, and the claim on 2,9 stays held, leaving P1 with 1.
            UnitServer pAgain = game.unitServer(Assert.Single(them.getUnitList()));
            Assert.NotEqual(iUnit, pAgain.getID());
            Assert.Equal((MissionType.CONSTRUCT, pFar.getID()), (pAgain.getMissionInfo().meMission, pAgain.getMissionInfo().miData));
            Assert.Equal(1, them.getClaims());
            // Twelve turns let the replacement reach 2,9 and start or finish the market.
            turns(game, 12);
            Assert.True(pFar.isConstruction() || pFar.isBuilding());
        }

        [Fact]
        public void AHologramShowsTheWrongBuildingUntilASpyRevealsItAndAVirusDestroysIt()
        {
            // P1's hologram makes its own market show as a different building, and P0's team is
            // not shown the real one.
            use(them, target, "SABOTAGE_HOLOGRAM");
            Assert.True(target.isWrongBuilding());
            Assert.False(target.showCorrectBuilding(me.getTeam(), true));

            // A spy from P0 reveals the real building to P0's team.
            use(me, target, "SABOTAGE_SPY");
            Assert.True(target.showCorrectBuilding(me.getTeam(), true));
            Assert.True(achieved("ACHIEVEMENT_REVEALED_HOLOGRAM"));

            // A network virus removes the hologram, and the reveal event names P1, the hologram's
            // owner.
            use(me, target, "SABOTAGE_NETWORK_VIRUS");
            Assert.False(target.isWrongBuilding());
            Assert.Equal(P1, Assert.Single(events(game, GameEventType.HOLOGRAM_REVEALED)).mePlayer);
            Assert.True(achieved("ACHIEVEMENT_DESTROY_HOLOGRAM"));
        }

        [Fact]
        public void MutinyHoldsTheBuildingUntilItsTimeEndsAndTheTakerMayDefendIt()
        {
            // Mutiny hands the market to P0 for a time, during which P0 may set its own goon
            // defence there.
            use(me, target, "SABOTAGE_MUTINY");
            use(me, target, "SABOTAGE_GOON_SQUAD");
            Assert.Equal(type<SabotageType>("SABOTAGE_GOON_SQUAD"), target.getDefendSabotage());
            Assert.True(achieved("ACHIEVEMENT_DEFEND_MUTINY_BUILDING"));

            Assert.Equal(P0, target.getOwner());
            Assert.Equal(P1, target.getRealOwner());
            Assert.Equal(15, target.getTakeoverTime()); // 30, halved beside the owner's HQ
            // The first SABOTAGE event, the mutiny, names P1 as the player hit.
            Assert.Equal(P1, events(game, GameEventType.SABOTAGE)[0].meOtherPlayer);

            // When the 15 turns run out, the takeover ends and P1 owns the market again.
            turns(game, 15);
            Assert.Equal(P1, target.getOwner());
            Assert.False(target.isTakeover());
        }

        [Fact]
        public void PiratesPlunderTheOwnersStockAndABlastLowersTheDeposit()
        {
            // Returns the first resource in data order that has any level on the tile, or NONE if
            // there is none.
            Func<TileServer, ResourceType> fDeposit = t => Data.resources().Find(r => t.getResourceLevel(r.meType) != ResourceLevelType.NONE)?.meType ?? ResourceType.NONE;
            // The deposit must be unclaimed so that P1 can claim it, and above level 0 so that the
            // blast can lower it one step.
            TileServer pDeposit = game.tileServerAll().Find(t => !t.isClaimed() && fDeposit(t) != ResourceType.NONE && t.getResourceLevel(fDeposit(t)) > (ResourceLevelType)0);
            ResourceType eResource = fDeposit(pDeposit);
            ResourceLevelType eLevel = pDeposit.getResourceLevel(eResource);
            // P1 owns the tile, so the pirates later take from P1's stock.
            them.startClaim(pDeposit);

            use(me, pDeposit, "SABOTAGE_SURFACE_BLAST");
            Assert.Equal(eLevel - 1, pDeposit.getResourceLevel(eResource));

            // Pirates put a P0 unit on the tile with a MINE mission.
            use(me, pDeposit, "SABOTAGE_PIRATES");
            UnitServer pPirate = game.unitServer(Assert.Single(me.getUnitList()));
            Assert.Same(pDeposit, pPirate.tileServer());
            Assert.Equal(MissionType.MINE, pPirate.getMissionInfo().meMission);
            turns(game, 4);
            // After 4 turns, 20 has moved: P1's 50 drops to 30, P0's 50 rises to 70, and the unit
            // is gone.
            Assert.Equal(30, them.getResourceStockpile(eResource));
            Assert.Equal(70, me.getResourceStockpile(eResource));
            Assert.Empty(me.getUnitList());
        }

        [Fact]
        public void ReclaimClearsTheTileAuctionHoldsItAndNewResourceBlocksIt()
        {
            TileServer pMine = tile(game, 4, 4);
            build(game, P0, pMine, "BUILDING_OFFWORLD_MARKET");
            // Reclaim clears P0's own market and tile and returns the claim, so P0 is back at 5.
            use(me, pMine, "SABOTAGE_RECLAIM");
            Assert.False(pMine.isClaimed());
            Assert.True(pMine.isEmpty());
            Assert.Empty(me.getBuildingList());
            Assert.Equal(5, me.getClaims());

            // Picks an unclaimed tile with no resources as the lot to auction.
            TileServer pFree = game.tileServerAll().Find(t => !t.isClaimed() && t.getResourceCount() == 0);
            use(me, pFree, "SABOTAGE_AUCTION");
            Assert.Equal((AuctionType.TILE, pFree.getID()), (game.getAuction(), game.getAuctionData1()));
            // A claim on the auctioned tile is refused while the auction holds it.
            me.startClaim(pFree);
            Assert.False(pFree.isClaimed());
            // A second auction is refused while one runs, so the granted item stays (count 1) and
            // the auction still points at pFree.
            use(me, tile(game, 0, 0), "SABOTAGE_AUCTION");
            Assert.Equal((1, pFree.getID()), (me.getSabotageCount(type<SabotageType>("SABOTAGE_AUCTION")), game.getAuctionData1()));

            // New resource adds one deposit to pFree; P1's claim on it is refused at once and
            // succeeds after ten turns.
            use(me, pFree, "SABOTAGE_NEW_RESOURCE");
            Assert.Equal(1, pFree.getResourceCount());
            them.startClaim(pFree);
            Assert.False(pFree.isClaimed());
            turns(game, 10);
            them.startClaim(pFree);
            Assert.Equal(P1, pFree.getOwner());
        }
    }
}
