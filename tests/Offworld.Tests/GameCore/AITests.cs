/*
 * Runs whole games through GameTestSetup: each test founds HQs, changes a player's money, debt,
 * shares or settings, then runs turns so the AI acts inside GameServer.doTurn. It checks money,
 * shares, bond rating and ownership against figures traced from the starting values. The later
 * tests call the share and bond methods directly, with no turns, to pin the rules the AI's choices
 * rest on.
 */
using System;
using Offworld.GameCore;
using Xunit;
using static Offworld.Tests.GameCore.GameTestSetup;

namespace Offworld.Tests.GameCore
{
    /// <summary>Player 0 (human, HQ at 3,4) and player 1 (AI, HQ at 8,6): the AI's turn through the game's turn, and the stock rules under it.</summary>
    [Collection("Game")]
    public class AITests
    {
        private static readonly PlayerType P0 = (PlayerType)0;
        private static readonly PlayerType P1 = (PlayerType)1;

        /// <summary>A game with both HQs founded; the AI upgraded iUpgrades times.</summary>
        private static GameServer foundedGame(int iUpgrades, Action<GameSettings> fChange = null)
        {
            // fChange runs after miStartResources is set to 100, so a test can set it back to 0.
            GameServer game = newGame(s => { s.miStartResources = 100; fChange?.Invoke(s); });
            found(game, P0, 3, 4);
            found(game, P1, 8, 6);
            for (int i = 0; i < iUpgrades; i++)
            {
                game.playerServer(P1).upgrade();
            }
            return game;
        }

        [Fact]
        public void AIWithMoneyBuysTheRivalsSharesThenBuysHimOut()
        {
            GameServer game = foundedGame(2);
            PlayerServer me = game.playerServer(P0);
            PlayerServer ai = game.playerServer(P1);
            ai.changeMoney(19000);
            // The price is read before any turn, and the money assertions charge every share at
            // it. Twelve turns buy six shares, one more than getMajorityShares, so the majority is
            // five. By the twentieth turn the AI holds all ten, and player 0 holds none of its
            // own.
            int iPrice = me.getSharePrice();

            turns(game, 12);
            Assert.Equal(game.getMajorityShares() + 1, ai.getSharesOwned(P0));
            Assert.Equal(20000 - 6 * iPrice, ai.getMoney());

            turns(game, 8);
            Assert.Equal((10, 0), (ai.getSharesOwned(P0), ai.getOwnSharesOwned()));
            Assert.Equal(20000 - 10 * iPrice, ai.getMoney());
            Assert.True(me.isSubsidiary());
        }

        [Fact]
        public void AIInDebtPaysItDownUntilItsInterestIsLow()
        {
            GameServer game = newGame(s => { s.miStartMoney = 20000; s.miFoundMoney = -11000; s.maeGameOptions.Add(GameOptionType.REVEAL_MAP); });
            PlayerServer ai = game.playerServer(P1);
            found(game, P1, 8, 6);
            // miFoundMoney of -11000 leaves the AI in debt at BOND_C. After a hundred turns it
            // still owes 6000, holds 15000 and is rated one step better, at BOND_B.
            Assert.Equal(type<BondType>("BOND_C"), ai.getBondRating());

            turns(game, 100);

            Assert.Equal(-6000, ai.getDebt());
            Assert.Equal(15000, ai.getMoney());
            Assert.Equal(type<BondType>("BOND_B"), ai.getBondRating());
        }

        [Fact]
        public void AIBidsOnATileAuctionAndHoldsTheTileWhenItEnds()
        {
            GameServer game = foundedGame(0);
            PlayerServer ai = game.playerServer(P1);
            TileServer pTile = tile(game, 10, 9);
            pTile.setResourceLevel(type<ResourceType>("RESOURCE_IRON"), type<ResourceLevelType>("RESOURCE_LEVEL_HIGH"));
            game.startAuction(AuctionType.TILE, pTile.getID(), -1, false);

            turns(game, 1);
            // With no rival bidding, the AI leads at 100 after one turn. When the auction closes
            // it owns the tile, and its money has fallen by exactly that bid, to 900.
            Assert.Equal((P1, 100), (game.getAuctionLeader(), game.getAuctionBid()));

            turns(game, Data.Globals.AUCTION_TIME);
            Assert.False(game.isAuction());
            Assert.Equal(P1, pTile.getOwner());
            Assert.Equal(900, ai.getMoney());
        }

        [Fact]
        public void ABoughtOutAIBidsNoMore()
        {
            GameServer game = foundedGame(0);
            PlayerServer me = game.playerServer(P0);
            me.changeMoney(20000);
            me.buyout(P1);
            Assert.True(game.playerServer(P1).isSubsidiary());
            TileServer pTile = tile(game, 10, 9);
            pTile.setResourceLevel(type<ResourceType>("RESOURCE_IRON"), type<ResourceLevelType>("RESOURCE_LEVEL_HIGH"));
            game.startAuction(AuctionType.TILE, pTile.getID(), -1, false);

            turns(game, 1);
            Assert.Equal(PlayerType.NONE, game.getAuctionLeader());
        }

        [Fact]
        public void ABuyoutPaysEveryShareNotHeldUnlessTheCompanyHoldsItsMajority()
        {
            GameServer game = foundedGame(0, s => s.miStartResources = 0);
            PlayerServer me = game.playerServer(P0);
            PlayerServer ai = game.playerServer(P1);
            for (int i = 0; i < 3; i++)
            {
                ai.buyShares(P0);
            }
            for (int i = 0; i < game.getMajorityShares(); i++)
            {
                me.buyShares(P0);
            }
            // There are ten shares in all: the AI's 3, player 0's own 5 (a majority) and 2 still
            // available. While player 0 holds its majority, the AI cannot buy it out.
            Assert.Equal((3, 5, 2), (me.getSharesBoughtRivals(), me.getOwnSharesOwned(), me.getSharesAvailable()));
            Assert.False(ai.canBuyout(P0, false));

            // Selling one share leaves player 0 with 4. The buyout price then covers the 7 shares
            // the AI lacks: player 0's 4 plus the 3 available. Player 0 is paid for its own 4.
            me.sellShares(P0);
            ai.changeMoney(5000);
            int iPrice = me.getSharePrice();
            int iMyMoney = me.getMoney();
            int iAIMoney = ai.getMoney();
            Assert.Equal(7 * iPrice, ai.getTotalBuyoutPrice(P0));
            Assert.True(ai.canBuyout(P0, true));

            ai.buyout(P0);
            Assert.Equal(iAIMoney - 7 * iPrice, ai.getMoney());
            Assert.Equal(iMyMoney + 4 * iPrice, me.getMoney());
            Assert.Equal((10, 0), (ai.getSharesOwned(P0), me.getOwnSharesOwned()));
            Assert.True(me.isSubsidiary());
            Assert.False(me.isWinEligible());
            Assert.Equal(new[] { ai }, game.getPlayerServerAliveAll());
        }

        [Fact]
        public void TheBondRatingIsTheFirstWhoseDebtThresholdTheDebtDoesNotPass()
        {
            GameServer game = foundedGame(0, s => s.miStartResources = 0);
            PlayerServer ai = game.playerServer(P1);
            int iRating = 0;
            int iInterest = 0;
            // Each case gives a debt, the bond it rates and the interest rate. The rating is the
            // debt's size over ten (-600 gives 60). The pairs -200/-210 and -600/-610 mark where A
            // turns into B and C into JUNK.
            foreach ((int iDebt, string zBond, int iRate) in new[] { (0, "BOND_AAA", 0), (-200, "BOND_A", 5), (-210, "BOND_B", 10), (-600, "BOND_C", 20), (-610, "BOND_JUNK", 40) })
            {
                Assert.Equal(type<BondType>(zBond), ai.calculateBondRating(iDebt, 0, ref iRating, ref iInterest, true));
                Assert.Equal((-iDebt / 10, iRate), (iRating, iInterest));
            }
            Assert.True(Data.bond(type<BondType>("BOND_JUNK")).mbNoBlackMarketSabotage);

            // A debt of -500 rates C, as its rate of 20 shows. The share price works out as (1000
            // - 500) * 80 / 100 / 10 = 40.
            ai.changeDebt(-500);
            Assert.Equal(20, ai.getInterestRate(BondType.NONE));
            Assert.Equal((1000 - 500) * 80 / 100 / 10, ai.getSharePrice());
            Assert.False(ai.canTakeLoans(1));
        }

        [Fact]
        public void ASharePurchaseIsRefusedWithoutASharesLeftOrTheMoney()
        {
            GameServer game = foundedGame(0, s => s.miStartResources = 0);
            PlayerServer me = game.playerServer(P0);
            PlayerServer ai = game.playerServer(P1);
            // 1000 less 950 leaves 50, which is under the share price of 100 that the later total
            // shows. The purchase is refused and nothing changes.
            ai.changeMoney(-950);
            Assert.False(ai.canBuyShares(P0, true));
            ai.buyShares(P0);
            Assert.Equal((50, 0), (ai.getMoney(), ai.getSharesOwned(P0)));

            ai.changeMoney(20000);
            // Only ten of the eleven attempts buy: once none are available, a purchase is refused,
            // and buying out is all that remains.
            for (int i = 0; i < 11; i++)
            {
                ai.buyShares(P0);
            }
            Assert.Equal((10, 0, 20050 - 10 * 100), (ai.getSharesOwned(P0), me.getSharesAvailable(), ai.getMoney()));
            Assert.True(ai.canOnlyBuyout(P0));
            Assert.False(ai.canBuyShares(P0, false));
        }

        [Fact]
        public void InTheSevenSolsColonyTheAIBuildsModulesForColonyShares()
        {
            GameServer game = foundedGame(2, s => { s.miStartMoney = 20000; s.mbSevenSols = true; });
            PlayerServer ai = game.playerServer(P1);

            turns(game, 5);

            // Each module the AI built cost 200 and gave it one colony share. The count is read as
            // getMaxPopulation plus getLabor, and the price grows with the smaller of the two.
            int iModules = game.getMaxPopulation() + game.getLabor();
            Assert.InRange(iModules, 1, 5);
            Assert.Equal(iModules, ai.getColonySharesOwned());
            Assert.Equal(Data.Globals.COLONY_SHARES - iModules, game.getColonySharesAvailable());
            Assert.Equal(20000 - 200 * iModules, ai.getMoney());
            Assert.Equal(Data.Globals.COLONY_SHARE_PRICE * (1 + Math.Min(game.getMaxPopulation(), game.getLabor())), game.getSharePrice());
            Assert.False(ai.canSupplyWholesale(0, false));
        }

        [Fact]
        public void InSevenSolsWholesaleTheAISuppliesASlotThatThenWaits()
        {
            GameServer game = foundedGame(2, s => { s.miStartMoney = 20000; s.mbSevenSols = true; s.mbSevenSolsWholesale = true; });
            PlayerServer ai = game.playerServer(P1);

            turns(game, 1);

            // This finds the one slot with a delay. A turn after the AI supplied it, the delay
            // stands one under WHOLESALE_DELAY, and the supply cost 100 and earned one colony
            // share.
            int iSlot = Array.FindIndex(new[] { 0, 1, 2, 3 }, i => game.getWholesaleSlotDelay(i) > 0);
            Assert.Equal(Data.Globals.WHOLESALE_DELAY - 1, game.getWholesaleSlotDelay(iSlot));
            Assert.Equal(1, ai.getColonySharesOwned());
            Assert.Equal(20000 - 100, ai.getMoney());
            Assert.False(ai.canSupplyWholesale(iSlot, false));
            Assert.False(ai.canBuyColonyModule((ModuleType)0, false));
        }
    }
}
