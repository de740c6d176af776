namespace Offworld.GameCore
{
#region GameServer auction
    /// <summary>
    /// An auction: it starts with no bid, each bid adds a step and holds it AUCTION_TIME more turns; at its end the leader pays his bid and gets what was sold.
    /// </summary>
    public partial class GameServer
    {
        /// <summary>
        /// Starts an auction of eType: iData1 is the tile's ID (TILE, TILE_BUILDING, whose iData2 is the building), or the patent, black-market item or perk sold.
        /// bExtra is for the host's announcement.
        /// </summary>
        public virtual void startAuction(AuctionType eType, int iData1, int iData2, bool bExtra)
        {
            meAuction = eType;
            miAuctionData1 = iData1;
            miAuctionData2 = iData2;
            miAuctionBid = 0;
            meAuctionLeader = PlayerType.NONE;
            miAuctionTime = infos().Globals.AUCTION_TIME;
        }

        /// <summary>ePlayer bids the next step and leads.</summary>
        public virtual void increaseAuctionBid(PlayerType ePlayer)
        {
            miAuctionBid += getNextAuctionBid();
            meAuctionLeader = ePlayer;
            miAuctionTime = infos().Globals.AUCTION_TIME;
        }

        /// <summary>Counts the auction down; at its end the leader (if any) pays his bid and gets what was sold.</summary>
        public virtual void doAuctionTurn()
        {
            if (!isAuction() || --miAuctionTime > 0)
            {
                return;
            }

            AuctionType eAuction = meAuction;
            meAuction = AuctionType.NONE;
            if (meAuctionLeader == PlayerType.NONE)
            {
                return;
            }

            PlayerServer pLeader = playerServer(meAuctionLeader);
            pLeader.changeMoney(-miAuctionBid);
            switch (eAuction)
            {
                case AuctionType.PATENT:
                    pLeader.setPatentAcquiredLab((PatentType)miAuctionData1, true);
                    break;
                case AuctionType.BLACK_MARKET_SABOTAGE:
                    pLeader.changeSabotageCount((SabotageType)miAuctionData1, 1);
                    break;
                case AuctionType.TILE:
                case AuctionType.TILE_BUILDING:
                    TileServer pTile = tileServer(miAuctionData1);
                    pTile.setOwner(pLeader.getPlayer(), true);
                    if (pTile.getFirstClaimTurn() == 0)
                    {
                        pTile.setFirstClaimTurn(getTurnCount());
                    }
                    if (eAuction == AuctionType.TILE_BUILDING)
                    {
                        pLeader.finishConstruction(pLeader.createConstruction((BuildingType)miAuctionData2, pTile, false));
                    }
                    break;
                case AuctionType.CLAIM:
                    pLeader.changeClaims(1);
                    break;
                case AuctionType.PERK:
                    pLeader.addPerk((PerkType)miAuctionData1);
                    break;
            }
        }
    }
#endregion
}
