namespace Offworld.GameCore
{
#region UnitClient
    /// <summary>
    /// A unit on the map: a claim unit on its way to build, or a unit a sabotage spawned.
    /// </summary>
    public class UnitClient
    {
        protected GameClient mpGame = null;
        /// <summary>
        /// Stays -1 until an ID is assigned, so callers can see this default.
        /// </summary>
        protected int miID = -1;
        protected UnitType meType = UnitType.NONE;
        protected PlayerType meOwner = PlayerType.NONE;
        protected BuildingType meConstructionType = BuildingType.NONE;
        protected TileClient mpTile = null;
        /// <summary>
        /// Starts as an empty MissionInfo rather than null, so getMissionInfo returns an object
        /// even before any mission is set.
        /// </summary>
        protected MissionInfo mpMissionInfo = new MissionInfo();
        protected int miHarvestQuantity = 0;
        protected int miPlunderQuantity = 0;
        protected SabotageType meSabotageType = SabotageType.NONE;

        public virtual int getID() { return miID; }
        public virtual UnitType getType() { return meType; }
        public virtual PlayerType getOwner() { return meOwner; }
        /// <summary>The building a claim unit goes to start.</summary>
        public virtual BuildingType getConstructionType() { return meConstructionType; }
        /// <summary>
        /// Returns null while mpTile still holds its default.
        /// </summary>
        public virtual TileClient tileClient() { return mpTile; }
        public virtual MissionInfo getMissionInfo() { return mpMissionInfo; }
        /// <summary>How much the unit still takes before its job is done.</summary>
        public virtual int getHarvestQuantity() { return miHarvestQuantity; }
    }
#endregion
}
