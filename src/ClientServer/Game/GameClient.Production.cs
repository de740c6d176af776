namespace Offworld.GameCore
{
#region GameClient production
    /// <summary>
    /// The rules of production of a building on a tile. Rates are in thousandths of a unit a turn (a building making a unit a turn has rate 1000):
    /// mining is the building's mining at the tile's deposit level (its iRate percent), output its fixed output; each connection (a like building
    /// of its owner next to it) adds CONNECTION_BONUS percent to both, unless the game has NO_ADJACENCY. Inputs and power are taken from the
    /// owner's stock, save the inputs he gets free or the tile supplies (self input), and the power a borehole HQ's building on or next to a
    /// geothermal tile needs.
    /// </summary>
    public partial class GameClient
    {
        public virtual bool isNoAdjacency() { return isGameOption(GameOptionType.NO_ADJACENCY); }

        /// <summary>The percent that iConnections add to a building's mining and output.</summary>
        public virtual int getConnectionBonus(int iConnections) { return isNoAdjacency() ? 0 : iConnections * infos().Globals.CONNECTION_BONUS; }

        /// <summary>A value doubled or halved by the double and half sabotages running on pTile.</summary>
        public virtual int tileEffects(TileClient pTile, int iValue)
        {
            iValue = (pTile.getDoubleTime() > 0) ? iValue * 2 : iValue;
            return (pTile.getHalfTime() > 0) ? iValue / 2 : iValue;
        }

        /// <summary>What iMining (eBuilding's mining of eResource) yields on pTile's deposit with iConnections; pTile null: on a deposit of rate 100.</summary>
        public virtual int resourceMiningTile(BuildingType eBuilding, ResourceType eResource, TileClient pTile, PlayerType ePlayer, int iMining, int iConnections)
        {
            ResourceLevelType eLevel = (pTile != null) ? pTile.getResourceLevel(eResource) : ResourceLevelType.NONE;
            if (iMining <= 0 || (pTile != null && eLevel == ResourceLevelType.NONE))
            {
                return 0;
            }
            int iRate = (pTile != null) ? infos().resourceLevel(eLevel).miRate : 100;
            return iMining * iRate / 100 * (100 + getConnectionBonus(iConnections)) / 100;
        }

        /// <summary>The fixed output of eResource of a building, whatever its tile.</summary>
        public virtual int getBuildingResourceOutput(BuildingType eBuilding, ResourceType eResource) { return infos().building(eBuilding).maiResourceOutput[(int)eResource]; }

        public virtual bool isBuildingHasInput(BuildingType eBuilding) { return infos().building(eBuilding).maiResourceInput.Exists(iInput => iInput > 0); }

        /// <summary>All that eBuilding makes of eResource on pTile for ePlayer: mining and output with iConnections; bTileEffects: and the tile's sabotages.</summary>
        public virtual int resourceOutput(BuildingType eBuilding, ResourceType eResource, TileClient pTile, PlayerType ePlayer, int iConnections, bool bTileEffects = false)
        {
            int iOutput = resourceMiningTile(eBuilding, eResource, pTile, ePlayer, infos().building(eBuilding).maiResourceMining[(int)eResource], iConnections);
            iOutput += getBuildingResourceOutput(eBuilding, eResource) * (100 + getConnectionBonus(iConnections)) / 100;
            return bTileEffects ? tileEffects(pTile, iOutput) : iOutput;
        }

        /// <summary>The input of eResource that eBuilding on pTile takes from ePlayer's stock: none if he ignores it there.</summary>
        public virtual int resourceInput(BuildingType eBuilding, ResourceType eResource, TileClient pTile, PlayerType ePlayer)
        {
            return playerClient(ePlayer).isBuildingIgnoresInput(eBuilding, eResource, pTile) ? 0 : infos().building(eBuilding).maiResourceInput[(int)eResource];
        }

        /// <summary>The power eBuilding on pTile takes from ePlayer's stock: none for a borehole HQ's building on or next to a geothermal tile.</summary>
        public virtual int getPowerConsumption(BuildingType eBuilding, TileClient pTile, PlayerType ePlayer)
        {
            bool bFree = pTile != null && playerClient(ePlayer).isBorehole() && pTile.onOrAdjacentToGeothermal();
            return bFree ? 0 : infos().building(eBuilding).miPowerConsumption;
        }

        /// <summary>eBuilding's net rate of eResource on pTile: its output less iInputPercent of its input (and power, for the energy resource).</summary>
        public virtual int calculateRate(BuildingType eBuilding, ResourceType eResource, TileClient pTile, PlayerType ePlayer, int iConnections, bool bTileEffects, int iInputPercent)
        {
            int iInput = resourceInput(eBuilding, eResource, pTile, ePlayer);
            if (eResource == infos().Globals.ENERGY_RESOURCE)
            {
                iInput += getPowerConsumption(eBuilding, pTile, ePlayer);
            }
            return resourceOutput(eBuilding, eResource, pTile, ePlayer, iConnections, bTileEffects) - iInput * iInputPercent / 100;
        }

        /// <summary>True if a building ePlayer could build to make eResource takes eInputResource, and he does not get it free.</summary>
        public virtual bool isResourceInputPlayer(ResourceType eResource, ResourceType eInputResource, PlayerType ePlayer)
        {
            PlayerClient pPlayer = playerClient(ePlayer);
            return !pPlayer.isBuildingFreeResource(eInputResource) && infos().buildings().Exists(pBuilding =>
                pPlayer.canEverConstruct(pBuilding.meType, true, true) && Utils.isBuildingYield(pBuilding.meType, eResource, this) && pBuilding.maiResourceInput[(int)eInputResource] > 0);
        }

        /// <summary>True if the ground of pTile takes eBuilding for ePlayer: no HQ, unclaimed or his, and geothermal for a geothermal building.</summary>
        public virtual bool canTileHaveBuilding(TileClient pTile, BuildingType eBuilding, PlayerType ePlayer)
        {
            if (pTile.isHQ() || (pTile.isClaimed() && pTile.getOwner() != ePlayer))
            {
                return false;
            }
            return !infos().building(eBuilding).mbGeothermal || pTile.isGeothermal();
        }

        /// <summary>The open tiles (empty, unclaimed) at most iRange steps from one of ePlayer's HQs whose ground takes eBuilding.</summary>
        public virtual int calculateOpenCount(int iRange, BuildingType eBuilding, PlayerType ePlayer)
        {
            PlayerClient pPlayer = playerClient(ePlayer);
            int iCount = 0;
            foreach (TileClient pTile in mpMap.getTileArray())
            {
                HQClient pHQ = pPlayer.findClosestHQClient(pTile);
                if (pHQ != null && pTile.isEmpty() && !pTile.isClaimed() && canTileHaveBuilding(pTile, eBuilding, ePlayer) && Utils.stepDistanceTile(pTile, pHQ.tileClient()) <= iRange)
                {
                    iCount++;
                }
            }
            return iCount;
        }

        /// <summary>What a module next to a building of eOrderType adds to its orders.</summary>
        public virtual int getModuleOrderModifier(ModuleType eModule, OrderType eOrderType)
        {
            InfoModule pModule = infos().module(eModule);
            return (pModule.meOrderType == eOrderType) ? pModule.miOrderModifier : 0;
        }
    }
#endregion
}
