namespace Offworld.GameCore
{
#region TileClient production
    /// <summary>
    /// What a tile offers production: geothermal heat, a colony module, the deposits a building could mine, and its neighbours.
    /// </summary>
    public partial class TileClient
    {
        protected bool mbGeothermal = false;
        protected ModuleType meModule = ModuleType.NONE;

        public virtual bool isGeothermal() { return mbGeothermal; }
        public virtual bool isModule() { return meModule != ModuleType.NONE; }
        public virtual ModuleType getModule() { return meModule; }

        /// <summary>True if this tile or a neighbour is geothermal.</summary>
        public virtual bool onOrAdjacentToGeothermal()
        {
            return isGeothermal() || countAdjacent(pAdj => pAdj.isGeothermal()) > 0;
        }

        /// <summary>The neighbours for which fTest holds.</summary>
        protected virtual int countAdjacent(System.Predicate<TileClient> fTest)
        {
            int iCount = 0;
            for (DirectionType eDir = 0; eDir < DirectionType.NUM_TYPES; eDir++)
            {
                TileClient pAdj = mpGame.mapClient().tileClientAdjacent(this, eDir);
                if (pAdj != null && fTest(pAdj))
                {
                    iCount++;
                }
            }
            return iCount;
        }

        /// <summary>The neighbours holding a building.</summary>
        public virtual int countOtherBuildings() { return countAdjacent(pAdj => pAdj.isBuilding()); }

        /// <summary>The empty, unclaimed neighbours with a deposit: tiles a mine could still use.</summary>
        public virtual int countEmptyUsableTiles() { return countAdjacent(pAdj => pAdj.isEmpty() && !pAdj.isClaimed() && pAdj.getResourceCount() > 0); }

        /// <summary>The most any building could mine of eResource here with iConnections (thousandths of a unit a turn).</summary>
        public virtual int getPotentialResourceRate(ResourceType eResource, int iConnections)
        {
            int iBest = 0;
            foreach (InfoBuilding pBuilding in mpGame.infos().buildings())
            {
                iBest = System.Math.Max(iBest, mpGame.resourceMiningTile(pBuilding.meType, eResource, this, PlayerType.NONE, pBuilding.maiResourceMining[(int)eResource], iConnections));
            }
            return iBest;
        }

        /// <summary>True if this tile, unclaimed or ePlayer's, has a deposit of eResource: a self-input building of his here takes that input from it.</summary>
        public virtual bool supplySelfInputPlayer(ResourceType eResource, PlayerType ePlayer)
        {
            return getResourceLevel(eResource) != ResourceLevelType.NONE && (!isClaimed() || getOwner() == ePlayer);
        }
    }
#endregion
}
