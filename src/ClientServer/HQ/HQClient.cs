/*
 * A player's HQ as clients read it: its ID, its owner and the tile it stands on, which also gives
 * its position.
 */
namespace Offworld.GameCore
{
#region HQClient
    /// <summary>
    /// A player's HQ on its tile.
    /// </summary>
    public class HQClient
    {
        protected int miID = -1;
        protected PlayerType meOwner = PlayerType.NONE;
        protected TileClient mpTile = null;

        public virtual int getID() { return miID; }
        public virtual PlayerType getOwner() { return meOwner; }
        public virtual TileClient tileClient() { return mpTile; }
        /// <summary>
        /// The position comes from the tile, so the HQ needs a tile set first.
        /// </summary>
        public virtual int getX() { return mpTile.getX(); }
        public virtual int getY() { return mpTile.getY(); }
    }
#endregion
}
