using System.Collections.Generic;

namespace Offworld.GameCore
{
#region MapClient
    /// <summary>
    /// The hex map: a width x height grid of tiles, a tile's ID being y * width + x.
    /// Odd rows are shifted half a tile to the east.
    /// </summary>
    public class MapClient
    {
        protected int miWidth = 0;
        protected int miHeight = 0;
        protected List<TileClient> maTiles = new List<TileClient>();

        public MapClient(int iWidth, int iHeight, List<TileClient> aTiles)
        {
            miWidth = iWidth;
            miHeight = iHeight;
            maTiles = aTiles;
        }

        public virtual int numTiles() { return maTiles.Count; }
        public virtual List<TileClient> getTileArray() { return maTiles; }

        /// <summary>The tile at x, y, or null off the map.</summary>
        public virtual TileClient tileClient(int iX, int iY)
        {
            if (iX < 0 || iY < 0 || iX >= miWidth || iY >= miHeight)
            {
                return null;
            }
            return maTiles[iY * miWidth + iX];
        }

        /// <summary>The neighbour of a tile in a direction, or null off the map.</summary>
        public virtual TileClient tileClientAdjacent(TileClient pTile, DirectionType eDir)
        {
            int iX = pTile.getX() + Utils.adjacentDX(pTile.getY(), eDir);
            int iY = pTile.getY() + Utils.adjacentDY(eDir);
            return tileClient(iX, iY);
        }
    }
#endregion
}
