using System;
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region PlayerServer construct
    /// <summary>
    /// The AI's constructions in its turn (AI_doConstruct; its building and tile choices are in PlayerServer.AIConstruct.cs), and what they weigh:
    /// its averaged rates, its team's production, a building it would turn off, a tile's wait, the funding of a building.
    /// </summary>
    public partial class PlayerServer : PlayerClient
    {
        /// <summary>Writes the AI's constructions to the log (Debug.Log).</summary>
        public static bool AI_LOGGING = false;
        /// <summary>The multiple of its price the AI's means must reach before it builds an order or entertainment building.</summary>
        public const int MIN_PRICE_MULTIPLIER_RESEARCH = 30;
        /// <summary>The multiple of its price the AI's means must reach before it builds for power or a resource it lacks.</summary>
        public const int MIN_PRICE_MULTIPLIER_CONSTRUCT = 2;

        /// <summary>The AI's constructions in its turn: power if short, the resource it most needs, then each order and entertainment building it finds a tile for.</summary>
        protected virtual void AI_doConstruct()
        {
            // Power and the needed resource come first and need only twice their cost in means.
            // Each order or entertainment building after them needs thirty times, so it is built
            // only from what those two leave.
            AI_doConstructPowerResource(MIN_PRICE_MULTIPLIER_CONSTRUCT);
            AI_doConstructRequired(MIN_PRICE_MULTIPLIER_CONSTRUCT);
            foreach (InfoBuilding pBuilding in infos().buildings())
            {
                TileServer pTile = null;
                // A building with an order type takes the order path even if it also entertains;
                // the else-if never tries both.
                if (infos().buildingClass(pBuilding.meClass).meOrderType != OrderType.NONE)
                {
                    pTile = AI_bestOrderConstruct(pBuilding.meType, MIN_PRICE_MULTIPLIER_RESEARCH);
                }
                else if (pBuilding.miEntertainment > 0)
                {
                    pTile = AI_bestEntertainmentConstruct(pBuilding.meType, MIN_PRICE_MULTIPLIER_RESEARCH);
                }
                // Null means the building is neither kind or has no tile worth building on, and
                // nothing is funded.
                if (pTile != null)
                {
                    AI_constructFund(pTile, pBuilding.meType, MIN_PRICE_MULTIPLIER_RESEARCH);
                }
            }
        }

        /// <summary>Moves each averaged rate a quarter of the way to the AI's rate now.</summary>
        public virtual void AI_updateRateAverages()
        {
            for (int i = 0; i < maiAIResourceRateAverage.Count; i++)
            {
                // Integer division truncates: average 10 and rate 17 give 10 + 7/4 = 11. A gap of
                // less than four never closes (10 toward 13 stays 10).
                maiAIResourceRateAverage[i] += (maiAIResourceRate[i] - maiAIResourceRateAverage[i]) / 4;
            }
        }

        /// <summary>The buildings of the AI's living team (itself included) that make eResource.</summary>
        public virtual int AI_getResourceProductionCountTeam(ResourceType eResource)
        {
            int iCount = 0;
            getAliveTeammatesAll().ForEach(pMate => iCount += pMate.AI_getResourceProductionCount(eResource));
            return iCount;
        }

        /// <summary>
        /// The most buildings making a resource the AI wants before it builds eBuilding for it: two an HQ level (one for a building with inputs),
        /// as many more on a tile next to its HQ (bHQConnection).
        /// </summary>
        public virtual int AI_resourceProductionMax(BuildingType eBuilding, bool bHQConnection)
        {
            // HQ level 2 on a tile next to the HQ, no inputs: (2 + 1) * 2 = 6.
            return (getHQLevelInt() + (bHQConnection ? 1 : 0)) * (gameServer().isBuildingHasInput(eBuilding) ? 1 : 2);
        }

        /// <summary>True if eBuilding on pTile (null: on a deposit of rate 100) loses money at the market's prices, counting its inputs (bInputs) and power (bPower): the AI would turn it off.</summary>
        public virtual bool AI_turnOffBuilding(BuildingType eBuilding, TileServer pTile, bool bInputs, bool bPower)
        {
            // Without a tile there are no connections to count.
            int iConnections = (pTile != null) ? pTile.countConnections(eBuilding, getPlayer()) : 0;
            // Only a loss turns it off; a revenue of exactly zero keeps it running.
            return gameServer().calculateRevenue(eBuilding, pTile, getPlayer(), iConnections, true, pTile != null, 100, bInputs ? 100 : 0, bPower ? 100 : 0, false) < 0;
        }

        /// <summary>The AI's wait for eBuilding on pTile, ten a turn (lower is better): the claim unit's steps from the nearest HQ (none next to it, bHQConnection), then the build time.</summary>
        public virtual int AI_constructTileValue(TileServer pTile, BuildingType eBuilding, bool bHQConnection)
        {
            // Three steps and a build time of 5 give (3 + 5) * 10 = 80.
            int iSteps = bHQConnection ? 0 : Utils.stepDistanceTile(pTile, findClosestHQServer(pTile).tileServer());
            return (iSteps + infos().building(eBuilding).miBuildTime) * 10;
        }

        /// <summary>
        /// Can the AI fund eBuilding (its money and resources, and aiExtraResources kept aside), its means reaching iMinPriceMultiplier times the cost?
        /// bTest only answers; else it raises the money, buys the resources it lacks and constructs the building on pTile,
        /// scrapping first the AI's own building that stands there (AI_bestOrderConstruct's "best replace").
        /// </summary>
        public virtual bool AI_constructFund(TileServer pTile, BuildingType eBuilding, int iMinPriceMultiplier, bool bTest = false, List<int> aiExtraResources = null)
        {
            if (!AI_fundResources(infos().building(eBuilding).miCost, iMinPriceMultiplier, false, bTest, getBuildingResourceCost(eBuilding), aiExtraResources))
            {
                return false;
            }
            // Scrapping comes only after funding succeeds, so a failed attempt leaves the old
            // building standing. Only the AI's own scrappable building is removed.
            if (!bTest && pTile != null && pTile.isBuilding() && pTile.buildingServer().getOwner() == getPlayer() && pTile.buildingServer().canScrap())
            {
                killBuilding(pTile.buildingServer());
            }
            // A test answers true once funding passes and constructs nothing.
            return bTest || construct(pTile, eBuilding);
        }

        /// <summary>The percent (at most 100) of iPriceMultiplier times the cost (iPrice and the resources) that the AI's means reach, as AI_fundResources counts them.</summary>
        public virtual int AI_fundResourcesPercent(int iPrice, int iPriceMultiplier, bool bLoans, bool bSellShares, List<int> aiResourceCost, List<int> aiExtraResourceCost)
        {
            int iCost = iPrice;
            int iMeans = AI_fundMeans(AI_fundNeed(aiResourceCost, aiExtraResourceCost), bLoans, AI_fundSellable(bSellShares, PlayerType.NONE), ref iCost);
            // Negative means count as none at all.
            if (iMeans < 0)
            {
                return 0;
            }
            // AI_fundMeans can change iCost. A product of zero or less counts as fully funded and
            // avoids a division by zero. Means 500, cost 100, multiplier 2 give 250, capped at
            // 100.
            return (iCost * iPriceMultiplier <= 0) ? 100 : Math.Min(100, iMeans * 100 / (iCost * iPriceMultiplier));
        }
    }
#endregion
}
