using System.Collections.Generic;

namespace Offworld.GameCore
{
#region BuildingServer
    /// <summary>
    /// A finished building on a tile.
    /// </summary>
    public class BuildingServer
    {
        protected GameServer mpGame = null;
        protected int miID = -1;
        protected BuildingType meType = BuildingType.NONE;
        protected PlayerType meOwner = PlayerType.NONE;
        protected TileServer mpTile = null;

        public virtual void init(GameServer pGame, int iID, BuildingType eType, PlayerType eOwner, TileServer pTile)
        {
            mpGame = pGame;
            miID = iID;
            meType = eType;
            meOwner = eOwner;
            mpTile = pTile;
        }

        public virtual int getID() { return miID; }
        public virtual BuildingType getType() { return meType; }
        public virtual PlayerType getOwner() { return meOwner; }
        public virtual PlayerServer ownerServer() { return mpGame.playerServer(meOwner); }
        public virtual TileServer tileServer() { return mpTile; }
        public virtual BuildingClassType getClass() { return mpGame.infos().building(meType).meClass; }
        /// <summary>Its owner may scrap it while he really holds its tile (no takeover).</summary>
        public virtual bool canScrap() { return mpTile.isOwnerReal(); }

        /// <summary>How many neighbours hold a building of the same type and owner.</summary>
        public virtual int getConnections() { return mpTile.countConnections(meType, meOwner); }
    }
#endregion
}
