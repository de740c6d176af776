using System;
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region PlayerServer AI
    /// <summary>
    /// The AI's turn, how it funds a purchase (selling resources and shares, borrowing), and its valuations: what an auction sells,
    /// a buyout's target, the resources it keeps.
    /// </summary>
    public partial class PlayerServer : PlayerClient
    {
        /// <summary>The multiple of a price the AI's means must reach before it buys a share for its patents.</summary>
        public const int MIN_PRICE_MULTIPLIER_PATENT = 20;
        /// <summary>The turns of revenue a building is worth to the AI.</summary>
        public const int AI_BUILDING_VALUE_TURNS = 20;

        /// <summary>An AI player's turn, once founded: it counts and averages its rates, bids while an auction runs, pays its debt, builds (AI_doConstruct), and trades the stock of the game's mode.</summary>
        public virtual void AI_doTurn()
        {
            // An AI without a founded HQ does nothing this turn: no rates, bids, debt or trades.
            if (!isHQFounded())
            {
                return;
            }

            AI_updateRates();
            AI_updateRateAverages();

            if (gameServer().isAuction())
            {
                AI_doAuction();
            }

            // Debt and construction are handled before stock trading, so trading works with
            // whatever money they leave.
            AI_doDebt();
            AI_doConstruct();

            // Only one stock routine runs each turn: players' shares outside Seven Sols, otherwise
            // wholesale or colony by mode.
            if (!gameServer().isSevenSols())
            {
                AI_doStockPlayers();
            }
            else if (gameServer().isSevenSolsWholesale())
            {
                AI_doStockSevenSolsWholesale();
            }
            else
            {
                AI_doStockSevenSolsColony();
            }
        }

#region Funding
        /// <summary>
        /// Can the AI pay iPrice and the resources of aiResourceCost and aiExtraResourceCost (those it lacks bought at the market), its means reaching
        /// iPriceMultiplier times that cost? Its means: its money; the resources AI_saveResource does not keep, at the market's prices; with bSellShares,
        /// the shares it holds of the companies other than its own and eCompany; with bLoans, the loans it may take.
        /// bTest only answers; else it raises the money (selling resources, then shares, then borrowing) and buys the resources it lacks.
        /// </summary>
        public virtual bool AI_fundResources(int iPrice, int iPriceMultiplier, bool bLoans, bool bTest = false, List<int> aiResourceCost = null, List<int> aiExtraResourceCost = null, bool bSellShares = false, PlayerType eCompany = PlayerType.NONE)
        {
            MarketServer pMarket = gameServer().marketServer();
            List<int> aiNeed = AI_fundNeed(aiResourceCost, aiExtraResourceCost);
            List<PlayerServer> aSellable = AI_fundSellable(bSellShares, eCompany);
            int iCost = iPrice;
            int iMeans = AI_fundMeans(aiNeed, bLoans, aSellable, ref iCost);
            // A negative means (a missing untradeable resource) always fails. iCost here already
            // includes the resources to buy. Example: a cost of 300 at multiplier 10 needs means
            // of at least 3000.
            if (iMeans < 0 || iMeans < iCost * iPriceMultiplier)
            {
                return false;
            }
            if (bTest)
            {
                return true;
            }

            // Sells spare tradeable resources that AI_saveResource does not keep, in resource
            // order, until money reaches iCost. Stock the purchase itself needs is never sold.
            for (ResourceType eResource = 0; eResource < infos().resourcesNum() && getMoney() < iCost; eResource++)
            {
                int iSpare = getResourceStockpile(eResource) - aiNeed[(int)eResource];
                if (iSpare > 0 && infos().resource(eResource).mbTrade && !AI_saveResource(eResource))
                {
                    int iPriceUnit = pMarket.getPrice(eResource);
                    // Rounds the units up. Example: 250 short at a price of 100 sells (250 + 99) /
                    // 100 = 3 units, capped by the spare.
                    sellResource(eResource, Math.Min(iSpare, (iCost - getMoney() + iPriceUnit - 1) / iPriceUnit));
                }
            }
            // Then sells shares one at a time, taking each sellable company in list order.
            foreach (PlayerServer pOther in aSellable)
            {
                while (getMoney() < iCost && getSharesOwned(pOther.getPlayer()) > 0)
                {
                    sellShares(pOther.getPlayer());
                }
            }
            // Loans come last, one at a time, while they are allowed.
            while (bLoans && getMoney() < iCost && canTakeLoans(1))
            {
                takeLoan();
            }
            // If every source falls short, returns false. Whatever was already sold or borrowed
            // stays sold or borrowed.
            if (getMoney() < iCost)
            {
                return false;
            }

            // Buys only what the stockpile lacks. iCost already counted these buys, so the money
            // raised covers them.
            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                int iShort = aiNeed[(int)eResource] - getResourceStockpile(eResource);
                if (iShort > 0)
                {
                    buyResource(eResource, iShort);
                }
            }
            return true;
        }

        /// <summary>The resources a purchase needs: aiResourceCost and aiExtraResourceCost (either may be null).</summary>
        protected virtual List<int> AI_fundNeed(List<int> aiResourceCost, List<int> aiExtraResourceCost)
        {
            // One zeroed entry per resource. Non-null cost lists are indexed by ResourceType
            // across all resourcesNum entries.
            List<int> aiNeed = new List<int>(new int[(int)infos().resourcesNum()]);
            for (int i = 0; i < aiNeed.Count; i++)
            {
                aiNeed[i] = ((aiResourceCost != null) ? aiResourceCost[i] : 0) + ((aiExtraResourceCost != null) ? aiExtraResourceCost[i] : 0);
            }
            return aiNeed;
        }

        /// <summary>The companies whose shares the AI may sell toward a purchase: with bSellShares, all but its own and eCompany.</summary>
        protected virtual List<PlayerServer> AI_fundSellable(bool bSellShares, PlayerType eCompany)
        {
            // With bSellShares false the list is empty, so no shares are counted as means or sold.
            return gameServer().getPlayerServerAll().FindAll(pOther => bSellShares && pOther != this && pOther.getPlayer() != eCompany);
        }

        /// <summary>
        /// The AI's means toward a purchase needing aiNeed, -1 if it lacks a resource the market does not sell; adds to iCost the resources it lacks
        /// at the market's prices. Its means: its money; the resources AI_saveResource does not keep; the shares of aSellable; with bLoans, the loans it may take.
        /// </summary>
        protected virtual int AI_fundMeans(List<int> aiNeed, bool bLoans, List<PlayerServer> aSellable, ref int iCost)
        {
            MarketServer pMarket = gameServer().marketServer();
            int iMeans = getMoney();
            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                int iSpare = getResourceStockpile(eResource) - aiNeed[(int)eResource];
                // An untradeable resource cannot be bought, so any shortfall makes the purchase
                // impossible. Its surplus never counts as means.
                if (!infos().resource(eResource).mbTrade)
                {
                    if (iSpare < 0)
                    {
                        return -1;
                    }
                }
                else if (iSpare < 0)
                {
                    // A tradeable shortfall will be bought, so its price goes into the cost rather
                    // than the means.
                    iCost += -iSpare * pMarket.getPrice(eResource);
                }
                else if (!AI_saveResource(eResource))
                {
                    iMeans += iSpare * pMarket.getPrice(eResource);
                }
            }

            aSellable.ForEach(pOther => iMeans += getSharesOwned(pOther.getPlayer()) * pOther.getSharePrice());

            int iLoans = 0;
            // Counts loans one by one: the largest n for which canTakeLoans(n) holds, stopping at
            // the first refusal. Each loan adds DEBT_PAYMENT.
            while (bLoans && canTakeLoans(iLoans + 1))
            {
                iLoans++;
            }
            return iMeans + iLoans * infos().Globals.DEBT_PAYMENT;
        }
#endregion

#region Resources kept
        /// <summary>The AI's net rate of a resource from its buildings in whole units a turn, a shortfall rounded up: below 0, its base uses more than it makes.</summary>
        public virtual int AI_getResourceLifeSupport(ResourceType eResource) { return (int)Math.Floor(AI_getResourceRate(eResource) / 1000.0); }

        /// <summary>The stock of a resource the AI keeps for its next HQ upgrade.</summary>
        public virtual int AI_saveForUpgradeResource(ResourceType eResource) { return canUpgrade(false) ? getUpgradeResourceCost(eResource, getHQLevel()) : 0; }
#endregion

#region Valuations
        /// <summary>
        /// A building's revenue a turn on pTile for ePlayer, at the market's prices (see calculateRevenue): bConnectionBonus, bTileEffects as there;
        /// bCosts: less its inputs and power.
        /// </summary>
        public virtual int AI_buildingValueTotal(BuildingType eBuilding, TileClient pTile, PlayerType ePlayer, int iConnections, bool bConnectionBonus, bool bTileEffects, bool bCosts)
        {
            // One percent applies to both input and power costs: 100 subtracts them in full, 0
            // ignores them.
            int iCostPercent = bCosts ? 100 : 0;
            return gameServer().calculateRevenue(eBuilding, pTile, ePlayer, iConnections, bConnectionBonus, bTileEffects, 100, iCostPercent, iCostPercent, false);
        }

        /// <summary>A standing building's revenue a turn, with its connections and costs.</summary>
        public virtual int AI_buildingValueTotal(BuildingServer pBuilding, bool bTileEffects)
        {
            return AI_buildingValueTotal(pBuilding.getType(), pBuilding.tileServer(), pBuilding.getOwner(), pBuilding.getConnections(), true, bTileEffects, true);
        }

        /// <summary>A claim: the average building's cost, shared among the claims the AI holds (and this one).</summary>
        public virtual int AI_claimValue()
        {
            int iCost = 0;
            infos().buildings().ForEach(pBuilding => iCost += pBuilding.miCost);
            // Example: buildings costing 100, 200 and 300 average 200. Holding 1 claim, a claim is
            // worth 200 / 2 = 100. Max(1, …) avoids dividing by zero when there are no buildings.
            return iCost / Math.Max(1, (int)infos().buildingsNum()) / (getClaims() + 1);
        }

        /// <summary>A tile: a claim, and AI_BUILDING_VALUE_TURNS turns of the best revenue a building the AI can build would make there.</summary>
        public virtual int AI_tileValue(TileServer pTile)
        {
            int iBest = 0;
            for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); eBuilding++)
            {
                if (canEverConstruct(eBuilding, true, true))
                {
                    // Only buildings the AI could ever construct count. Each is valued with
                    // connections, tile effects and costs.
                    iBest = Math.Max(iBest, AI_buildingValueTotal(eBuilding, pTile, getPlayer(), pTile.countConnections(eBuilding, getPlayer(), true), true, true, true));
                }
            }
            // Example: a best revenue of 15 a turn gives 15 * 20 = 300, plus one claim's value.
            return iBest * AI_BUILDING_VALUE_TURNS + AI_claimValue();
        }

        /// <summary>A patent the AI (bTeam: or a teammate, who can send it) lacks: its lab time, each turn worth the AI's net revenue at the market's prices.</summary>
        public virtual int AI_patentValue(PatentType ePatent, bool bTeam)
        {
            // A patent the AI already holds, or (with bTeam) one a living teammate holds, is worth
            // nothing.
            if (isPatentAcquiredLab(ePatent) || (bTeam && getAliveTeammatesAll().Exists(pMate => pMate.isPatentAcquiredLab(ePatent))))
            {
                return 0;
            }
            int iRevenue = 0;
            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                // Rates are in thousandths of a unit (as AI_getResourceLifeSupport's /1000 shows).
                // Example: a rate of 2500 at a whole price of 40 adds 100000, which is 100 a turn
                // after the division.
                iRevenue += AI_getResourceRate(eResource) * gameServer().marketServer().getWholePrice(eResource);
            }
            // A negative net revenue floors at 0, so a loss-making AI values every patent at 0.
            return Math.Max(0, iRevenue / 1000) * infos().patent(ePatent).miTime;
        }

        /// <summary>A perk: the claims it gives.</summary>
        public virtual int AI_perkValue(PerkType ePerk) { return infos().perks()[(int)ePerk].miClaims * AI_claimValue(); }

        /// <summary>A black-market item: its sabotage's black-market price.</summary>
        public virtual int AI_blackMarketValue(BlackMarketType eBlackMarket) { return infos().sabotage((SabotageType)eBlackMarket).miCost; }
#endregion

#region Buyouts
        /// <summary>True if the AI holds less than the majority of its shares and a rival could buy it out now with his money and resources.</summary>
        public virtual bool AI_vulnerableMajorityBuyout()
        {
            if (getOwnSharesOwned() >= gameServer().getMajorityShares())
            {
                return false;
            }
            // Only rivals on another team count, and only at a buyout percent of 100 or more.
            return gameServer().getPlayerServerAliveAll().Exists(pRival => pRival.getTeam() != getTeam() && pRival.canBuyout(getPlayer(), false) && pRival.getBuyoutPercent(getPlayer()) >= 100);
        }

        /// <summary>
        /// The rival the AI could buy out with means of iPriceMultiplier times the price (loans allowed) whose stock is worth the most,
        /// each raised by up to iRandomPercent at random; NONE if none.
        /// </summary>
        public virtual PlayerType AI_getBestBuyoutTarget(int iPriceMultiplier, int iRandomPercent)
        {
            PlayerType eBest = PlayerType.NONE;
            int iBestValue = 0;
            foreach (PlayerServer pVictim in gameServer().getPlayerServerAliveAll())
            {
                if (pVictim.getTeam() != getTeam() && canBuyout(pVictim.getPlayer(), false))
                {
                    // A test only: loans allowed, no share sales, nothing spent.
                    if (AI_fundResources(getTotalBuyoutPrice(pVictim.getPlayer()), iPriceMultiplier, true, true))
                    {
                        // Example: a stock value of 1000 with a random draw of 30 becomes 1000 *
                        // 130 / 100 = 1300.
                        int iValue = pVictim.calculateTotalStockValue() * (100 + gameServer().random().Next(iRandomPercent)) / 100;
                        // Strict comparison against a starting 0, so a target valued at 0 is never
                        // chosen.
                        if (iValue > iBestValue)
                        {
                            eBest = pVictim.getPlayer();
                            iBestValue = iValue;
                        }
                    }
                }
            }
            return eBest;
        }
#endregion
    }
#endregion
}
