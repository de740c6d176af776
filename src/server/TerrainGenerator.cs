using System.Collections.Generic;

namespace Offworld.GameCore
{
#region TerrainGenerator
    /// <summary>
    /// Lays resource deposits on the map's tiles.
    /// </summary>
    public static class TerrainGenerator
    {
        /// <summary>
        /// Adds a deposit of a random resource the tile does not have yet (a resource some building mines);
        /// bHigh: at the highest level (a new resource from a sabotage), else at a random level (laying the map).
        /// </summary>
        public static void addResource(GameServer pGame, TileServer pTile, bool bHigh)
        {
            Infos pInfos = pGame.infos();
            List<ResourceType> aeChoices = new List<ResourceType>();
            foreach (InfoResource pResource in pInfos.resources())
            {
                if (pTile.getResourceLevel(pResource.meType) == ResourceLevelType.NONE && pInfos.buildings().Exists(pBuilding => pBuilding.maiResourceMining[(int)pResource.meType] > 0))
                {
                    aeChoices.Add(pResource.meType);
                }
            }
            if (aeChoices.Count == 0)
            {
                return;
            }

            ResourceType eResource = aeChoices[pGame.random().Next(aeChoices.Count)];
            int iLevels = (int)pInfos.resourceLevelsNum();
            pTile.setResourceLevel(eResource, (ResourceLevelType)(bHigh ? iLevels - 1 : pGame.random().Next(iLevels)));
        }
    }
#endregion
}
