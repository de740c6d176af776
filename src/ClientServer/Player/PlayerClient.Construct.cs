using System.Collections.Generic;

namespace Offworld.GameCore
{
#region PlayerClient construct
    /// <summary>
    /// What a player may build and where, what his HQ type changes in production, and what the AI counts of his production:
    /// his buildings and constructions by resource, and his rates (thousandths of a unit a turn) averaged over his turns.
    /// </summary>
    public partial class PlayerClient
    {
        protected List<int> maiAIResourceRateAverage = new List<int>();

#region May build
        /// <summary>A founded player may build a building he could ever build; bTestCost: if he has its money and resources.</summary>
        public virtual bool canConstructPlayer(BuildingType eBuilding, bool bTestCost)
        {
            if (!isHQFounded() || eBuilding == BuildingType.NONE || !canEverConstruct(eBuilding, true, true))
            {
                return false;
            }
            return !bTestCost || (getMoney() >= infos().building(eBuilding).miCost && hasResources(getBuildingResourceCost(eBuilding)));
        }

        /// <summary>
        /// A building may go on an empty tile that is the player's or that he may claim (bTestClaims: with a claim left), with no claim unit already on its way there;
        /// bTestTile: the ground must take it, and a mining building needs a deposit of what it mines.
        /// </summary>
        public virtual bool canConstructTile(TileClient pTile, BuildingType eBuilding, bool bTestClaims, bool bTestTile = true)
        {
            if (!pTile.isEmpty() || getConstructUnit(pTile) != null || (pTile.getOwner() != getPlayer() && !canClaimTile(pTile, bTestClaims)))
            {
                return false;
            }
            if (!bTestTile)
            {
                return true;
            }
            bool bMines = false;
            bool bDeposit = false;
            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                if (infos().building(eBuilding).maiResourceMining[(int)eResource] > 0)
                {
                    bMines = true;
                    bDeposit |= pTile.getResourceLevel(eResource) != ResourceLevelType.NONE;
                }
            }
            return mpGame.canTileHaveBuilding(pTile, eBuilding, getPlayer()) && (!bMines || bDeposit);
        }

        public virtual List<int> getBuildingResourceCost(BuildingType eBuilding) { return infos().building(eBuilding).maiResourceCost; }
        public virtual int getBuildingResourceCost(BuildingType eBuilding, ResourceType eResource) { return getBuildingResourceCost(eBuilding)[(int)eResource]; }

        /// <summary>The buildings the player really owns whose class gives orders (patents, research, hacks, launches).</summary>
        public virtual int getRealOrderBuildingCount()
        {
            return mpGame.mapClient().getTileArray().FindAll(pTile => pTile.isBuilding() && pTile.getRealOwner() == getPlayer() && infos().buildingClass(infos().building(pTile.getBuildingType()).meClass).meOrderType != OrderType.NONE).Count;
        }

        /// <summary>The player's company name, for the AI's log.</summary>
        public virtual string getRealName() { return infos().globalsString(infos().getType<GlobalsStringType>("DEFAULT_NAME")).mzValue + " " + ((int)getPlayer() + 1); }
#endregion

#region HQ type
        public virtual ResourceType getEnergyResource() { return infos().Globals.ENERGY_RESOURCE; }
        /// <summary>The resource the player's HQ type burns, which the AI always builds for (NONE if none).</summary>
        public virtual ResourceType getGasResource() { return infos().HQ(getHQ()).meGasResource; }
        /// <summary>A borehole HQ's buildings on or next to a geothermal tile need no power.</summary>
        public virtual bool isBorehole() { return infos().HQ(getHQ()).mbBorehole; }
        /// <summary>A teleportation HQ's buildings get their inputs wherever they stand.</summary>
        public virtual bool isTeleportation() { return infos().HQ(getHQ()).mbTeleportation; }
        /// <summary>True if the player's HQ type gives his buildings eResource: they need none as input.</summary>
        public virtual bool isBuildingFreeResource(ResourceType eResource) { return getHQ() != HQType.NONE && infos().HQ(getHQ()).maeFreeResource.Contains(eResource); }

        /// <summary>True if eBuilding of the player's on pTile needs no eResource from his stock: it is free to him, or (self input) the tile supplies it.</summary>
        public virtual bool isBuildingIgnoresInput(BuildingType eBuilding, ResourceType eResource, TileClient pTile)
        {
            return isBuildingFreeResource(eResource) || (infos().building(eBuilding).mbSelfInput && pTile != null && pTile.supplySelfInputPlayer(eResource, getPlayer()));
        }

        /// <summary>True if a building the player could ever build makes eResource.</summary>
        public virtual bool isCanProduceResource(ResourceType eResource)
        {
            return infos().buildings().Exists(pBuilding => canEverConstruct(pBuilding.meType, true, true) && Utils.isBuildingYield(pBuilding.meType, eResource, mpGame));
        }
#endregion

#region AI counts
        /// <summary>The player's buildings (really his) that make eResource.</summary>
        public virtual int AI_getResourceProductionCount(ResourceType eResource)
        {
            return mpGame.mapClient().getTileArray().FindAll(pTile => pTile.isBuilding() && pTile.getRealOwner() == getPlayer() && Utils.isBuildingYield(pTile.getBuildingType(), eResource, mpGame)).Count;
        }

        /// <summary>The player's constructions that will make eResource, and his claim units on their way to start one.</summary>
        public virtual int AI_getResourceConstructionCount(ResourceType eResource)
        {
            int iCount = mpGame.mapClient().getTileArray().FindAll(pTile => pTile.isConstruction() && pTile.getRealOwner() == getPlayer() && Utils.isBuildingYield(pTile.getConstructionOrBuildingType(), eResource, mpGame)).Count;
            foreach (int iID in getUnitList())
            {
                UnitClient pUnit = mpGame.getUnitDictionary()[iID];
                if (pUnit.getMissionInfo().meMission == MissionType.CONSTRUCT && Utils.isBuildingYield(pUnit.getConstructionType(), eResource, mpGame))
                {
                    iCount++;
                }
            }
            return iCount;
        }

        /// <summary>The AI's net rate of eResource averaged over its turns (see PlayerServer.AI_updateRateAverages).</summary>
        public virtual int AI_getResourceRateAverage(ResourceType eResource) { return maiAIResourceRateAverage[(int)eResource]; }
        /// <summary>The same in whole units a turn.</summary>
        public virtual int AI_getWholeResourceRateAverage(ResourceType eResource) { return AI_getResourceRateAverage(eResource) / 1000; }
#endregion
    }
#endregion
}
