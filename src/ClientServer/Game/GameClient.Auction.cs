namespace Offworld.GameCore
{
#region GameClient auction
    /// <summary>
    /// The running auction's bidding: its bid, its leader, the step of the next bid and (miAuctionTime) the turns until it ends.
    /// </summary>
    public partial class GameClient
    {
        protected int miAuctionBid = 0;
        protected PlayerType meAuctionLeader = PlayerType.NONE;
        protected int miAuctionTime = 0;

        public virtual bool isAuction() { return meAuction != AuctionType.NONE; }
        /// <summary>True if the running auction sells pTile.</summary>
        public virtual bool isAuctionTile(TileClient pTile) { return (meAuction == AuctionType.TILE || meAuction == AuctionType.TILE_BUILDING) && miAuctionData1 == pTile.getID(); }
        public virtual int getAuctionBid() { return miAuctionBid; }
        /// <summary>What the next bid adds to the running bid.</summary>
        public virtual int getNextAuctionBid() { return infos().Globals.AUCTION_BID; }
        /// <summary>The player whose bid leads (NONE before the first bid).</summary>
        public virtual PlayerType getAuctionLeader() { return meAuctionLeader; }
    }
#endregion
}
