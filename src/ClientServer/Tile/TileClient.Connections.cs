namespace Offworld.GameCore
{
#region TileClient connections
    /// <summary>
    /// The connections a building of a type would have on this tile: its neighbours holding that type.
    /// </summary>
    public partial class TileClient
    {
        /// <summary>
        /// How many neighbours hold a building of type eBuilding of ePlayer (bTeam: of his team); bConstructions: constructions of that type count too.
        /// </summary>
        public virtual int countConnections(BuildingType eBuilding, PlayerType ePlayer, bool bConstructions = false, bool bTeam = false)
        {
            int iCount = 0;
            for (DirectionType eDir = 0; eDir < DirectionType.NUM_TYPES; eDir++)
            {
                TileClient pAdj = mpGame.mapClient().tileClientAdjacent(this, eDir);
                if (pAdj == null || !(pAdj.isBuilding() || (bConstructions && pAdj.isConstruction())) || pAdj.getConstructionOrBuildingType() != eBuilding)
                {
                    continue;
                }
                if (pAdj.getOwner() == ePlayer || (bTeam && pAdj.getTeam() == mpGame.playerClient(ePlayer).getTeam()))
                {
                    iCount++;
                }
            }
            return iCount;
        }
    }
#endregion
}
