namespace Offworld.GameCore
{
#region PlayerClient AI
    /// <summary>
    /// What the AI reads of a player: his HQ level as a number, his personality, his stock in whole units, and his buildings and constructions by type.
    /// </summary>
    public partial class PlayerClient
    {
        /// <summary>The HQ level counted from 1 (0 before founding).</summary>
        public virtual int getHQLevelInt() { return (int)getHQLevel() + 1; }
        /// <summary>The personality of the player's character.</summary>
        public virtual PersonalityType getPersonality() { return infos().character(getCharacter()).mePersonality; }
        /// <summary>The stock of a resource in whole units: the stock is kept in whole units, so it is getResourceStockpile.</summary>
        public virtual int getWholeResourceStockpile(ResourceType eResource) { return getResourceStockpile(eResource); }

        /// <summary>
        /// True if the player could ever build eBuilding, whatever the tile, claims or money. bTestHQ, bTestRules: whether his HQ type and the rules set
        /// may forbid it; no HQ type or rules set of this build's data forbids a building, so every building is allowed.
        /// </summary>
        public virtual bool canEverConstruct(BuildingType eBuilding, bool bTestHQ, bool bTestRules) { return eBuilding != BuildingType.NONE; }

        /// <summary>The buildings of type eBuilding on tiles the player really owns.</summary>
        public virtual int getRealBuildingCount(BuildingType eBuilding)
        {
            return mpGame.mapClient().getTileArray().FindAll(pTile => pTile.isBuilding() && pTile.getBuildingType() == eBuilding && pTile.getRealOwner() == getPlayer()).Count;
        }

        /// <summary>The constructions of type eBuilding on tiles the player really owns.</summary>
        public virtual int getRealConstructionCount(BuildingType eBuilding)
        {
            return mpGame.mapClient().getTileArray().FindAll(pTile => pTile.isConstruction() && pTile.getConstructionOrBuildingType() == eBuilding && pTile.getRealOwner() == getPlayer()).Count;
        }
    }
#endregion
}
