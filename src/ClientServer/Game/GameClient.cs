using System.Collections.Generic;

namespace Offworld.GameCore
{
#region GameClient
    /// <summary>
    /// The game's state as every side sees it: the settings, the map, the players, the units and HQs by ID, the turn and the running auction.
    /// </summary>
    public partial class GameClient
    {
        protected Infos mpInfos = null;
        protected GameSettings mpSettings = null;
        protected MapClient mpMap = null;
        protected List<PlayerClient> mapPlayers = new List<PlayerClient>();
        protected Dictionary<int, UnitClient> mpUnits = new Dictionary<int, UnitClient>();
        protected Dictionary<int, HQClient> mpHQs = new Dictionary<int, HQClient>();
        protected int miTurnCount = 0;
        protected int miNextID = 0;

        protected AuctionType meAuction = AuctionType.NONE;
        protected int miAuctionData1 = -1;
        protected int miAuctionData2 = -1;

        public virtual Infos infos() { return mpInfos; }
        public virtual MapClient mapClient() { return mpMap; }
        public virtual int getTurnCount() { return miTurnCount; }
        public virtual RulesSetType getRulesSet() { return mpSettings.meRulesSet; }
        public virtual bool isGameOption(GameOptionType eOption) { return mpSettings.maeGameOptions.Contains(eOption); }
        public virtual bool isCampaign() { return mpSettings.mbCampaign; }
        public virtual int getFoundMoney() { return mpSettings.miFoundMoney; }

        public virtual int getNumPlayers() { return mapPlayers.Count; }
        public virtual PlayerClient playerClient(PlayerType ePlayer) { return (ePlayer == PlayerType.NONE) ? null : mapPlayers[(int)ePlayer]; }
        public virtual Dictionary<int, UnitClient> getUnitDictionary() { return mpUnits; }
        public virtual HQClient hqClient(int iID) { return mpHQs[iID]; }

        /// <summary>The running auction (NONE if none) and what it sells (e.g. the tile's ID).</summary>
        public virtual AuctionType getAuction() { return meAuction; }
        public virtual int getAuctionData1() { return miAuctionData1; }
        public virtual int getAuctionData2() { return miAuctionData2; }

        /// <summary>A new ID for a unit, HQ, building or construction.</summary>
        public virtual int nextID() { return miNextID++; }
    }
#endregion
}
