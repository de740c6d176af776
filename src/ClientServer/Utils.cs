using System;

namespace Offworld.GameCore
{
#region Utils
    /// <summary>
    /// Hex map helpers. Odd rows are shifted half a tile east: a tile's neighbours are W and E on its row,
    /// NW and NE on the row above, SW and SE on the row below.
    /// </summary>
    public static class Utils
    {
        // x offsets of NW, NE, E, SE, SW, W on an even row and on an odd row
        private static readonly int[] aiEvenDX = { -1, 0, 1, 0, -1, -1 };
        private static readonly int[] aiOddDX = { 0, 1, 1, 1, 0, -1 };
        private static readonly int[] aiDY = { -1, -1, 0, 1, 1, 0 };

        public static int adjacentDX(int iY, DirectionType eDir) { return ((iY & 1) == 0) ? aiEvenDX[(int)eDir] : aiOddDX[(int)eDir]; }
        public static int adjacentDY(DirectionType eDir) { return aiDY[(int)eDir]; }

        /// <summary>The number of steps between two tiles of the hex map.</summary>
        public static int stepDistance(int iX1, int iY1, int iX2, int iY2)
        {
            // axial coordinates: q = x - (y - (y & 1)) / 2, r = y
            int iDQ = (iX2 - (iY2 - (iY2 & 1)) / 2) - (iX1 - (iY1 - (iY1 & 1)) / 2);
            int iDR = iY2 - iY1;
            return (Math.Abs(iDQ) + Math.Abs(iDR) + Math.Abs(iDQ + iDR)) / 2;
        }

        public static int stepDistanceTile(TileClient pTile1, TileClient pTile2)
        {
            return stepDistance(pTile1.getX(), pTile1.getY(), pTile2.getX(), pTile2.getY());
        }

        public static bool adjacentTiles(TileClient pTile1, TileClient pTile2) { return stepDistanceTile(pTile1, pTile2) == 1; }

        /// <summary>True if eBuilding mines or outputs eResource.</summary>
        public static bool isBuildingYield(BuildingType eBuilding, ResourceType eResource, GameClient pGame)
        {
            InfoBuilding pBuilding = pGame.infos().building(eBuilding);
            return pBuilding.maiResourceMining[(int)eResource] > 0 || pBuilding.maiResourceOutput[(int)eResource] > 0;
        }
    }
#endregion
}
