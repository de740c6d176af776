namespace Offworld.GameCore
{
#region GameServer production
    /// <summary>
    /// A building's money a turn at the market's prices: the resources it makes and takes (rates in thousandths of a unit a turn,
    /// valued at MarketServer.getWholePrice, the price of a whole unit), and what an entertainment building earns.
    /// </summary>
    public partial class GameServer : GameClient
    {
        /// <summary>
        /// eBuilding's revenue a turn on pTile (null: on a deposit of rate 100) for ePlayer: iOutputPercent of what it makes, with iConnections if
        /// bConnectionBonus and the tile's sabotages if bTileEffects, less iInputPercent of its inputs and iPowerPercent of its power.
        /// bExtra: no building of this build's rules has an extra output.
        /// </summary>
        public virtual int calculateRevenue(BuildingType eBuilding, TileClient pTile, PlayerType ePlayer, int iConnections, bool bConnectionBonus, bool bTileEffects, int iOutputPercent, int iInputPercent, int iPowerPercent, bool bExtra)
        {
            int iValue = 0;
            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                int iRate = resourceOutput(eBuilding, eResource, pTile, ePlayer, bConnectionBonus ? iConnections : 0, bTileEffects) * iOutputPercent / 100;
                iRate -= resourceInput(eBuilding, eResource, pTile, ePlayer) * iInputPercent / 100;
                if (eResource == infos().Globals.ENERGY_RESOURCE)
                {
                    iRate -= getPowerConsumption(eBuilding, pTile, ePlayer) * iPowerPercent / 100;
                }
                iValue += iRate * marketServer().getWholePrice(eResource);
            }
            return iValue / 1000;
        }

        /// <summary>
        /// The money an entertainment building earns a turn on pTile: its iEntertainment for each HQ level of each HQ at most ENTERTAINMENT_RANGE
        /// steps away; bTileEffects: with the tile's sabotages; bCosts: less its power at the market's price.
        /// </summary>
        public virtual int entertainmentProfit(BuildingType eBuilding, TileClient pTile, PlayerType ePlayer, bool bTileEffects, bool bCosts)
        {
            int iProfit = 0;
            foreach (HQClient pHQ in mpHQs.Values)
            {
                if (Utils.stepDistanceTile(pTile, pHQ.tileClient()) <= infos().Globals.ENTERTAINMENT_RANGE)
                {
                    iProfit += infos().building(eBuilding).miEntertainment * playerClient(pHQ.getOwner()).getHQLevelInt();
                }
            }
            iProfit = bTileEffects ? tileEffects(pTile, iProfit) : iProfit;
            if (bCosts)
            {
                iProfit -= getPowerConsumption(eBuilding, pTile, ePlayer) * marketServer().getWholePrice(infos().Globals.ENERGY_RESOURCE) / 1000;
            }
            return iProfit;
        }
    }
#endregion
}
