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
            return countAdjacent(pAdj => (pAdj.isBuilding() || (bConstructions && pAdj.isConstruction())) && pAdj.getConstructionOrBuildingType() == eBuilding
                && (pAdj.getOwner() == ePlayer || (bTeam && pAdj.getTeam() == mpGame.playerClient(ePlayer).getTeam())));
        }
    }
#endregion
}
