using System;
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region GameServer
    /// <summary>
    /// The server side of the game: its setup, its turn, the map's tiles, the random streams, and the buildings and constructions by ID.
    /// </summary>
    public partial class GameServer : GameClient
    {
        protected Random mpRandom = null;
        protected Random mpRandomMisc = null;
        protected List<TileServer> maTileServers = new List<TileServer>();
        protected Dictionary<int, BuildingServer> mpBuildings = new Dictionary<int, BuildingServer>();
        protected Dictionary<int, ConstructionServer> mpConstructions = new Dictionary<int, ConstructionServer>();
        protected GameEventsServer mpGameEvents = null;
        protected StatsServer mpStats = null;
        protected MarketServer mpMarket = null;

#region Setup and turn
        /// <summary>
        /// Sets up a new game: the players with their starting money, claims and resources, the map with its resources and geothermal tiles, the event and stats recorders.
        /// </summary>
        public virtual void setup(Infos pInfos, GameSettings pSettings)
        {
            mpInfos = pInfos;
            mpSettings = pSettings;
            mpRandom = new Random(pSettings.miSeed);
            mpRandomMisc = new Random(pSettings.miSeed + 1);
            mpGameEvents = new GameEventsServer(this);
            mpStats = new StatsServer(this);
            mpMarket = new MarketServer(this);

            for (int i = 0; i < pSettings.mabHuman.Count; i++)
            {
                PlayerServer pPlayer = new PlayerServer();
                TeamType eTeam = (pSettings.maeTeam != null) ? pSettings.maeTeam[i] : (TeamType)i;
                pPlayer.init(this, (PlayerType)i, pSettings.mabHuman[i], eTeam, pSettings);
                mapPlayers.Add(pPlayer);
            }

            for (int iY = 0; iY < pSettings.miHeight; iY++)
            {
                for (int iX = 0; iX < pSettings.miWidth; iX++)
                {
                    TileServer pTile = new TileServer();
                    pTile.init(this, maTileServers.Count, iX, iY);
                    maTileServers.Add(pTile);
                }
            }
            mpMap = new MapClient(pSettings.miWidth, pSettings.miHeight, maTileServers.ConvertAll<TileClient>(pTile => pTile));

            foreach (TileServer pTile in maTileServers)
            {
                if (random().Next(pSettings.miResourceOdds) == 0)
                {
                    TerrainGenerator.addResource(this, pTile, false);
                }
                if (pSettings.miGeothermalOdds > 0 && random().Next(pSettings.miGeothermalOdds) == 0)
                {
                    pTile.setGeothermal(true);
                }
            }
        }

        /// <summary>
        /// A turn: units step and do their missions, constructions build (and those done become buildings), the tiles' timers count down,
        /// the players still in the game count their orders down and the AI players among them take their turn, then the auction and the wholesale slots count down.
        /// </summary>
        public virtual void doTurn()
        {
            miTurnCount++;

            foreach (UnitClient pUnit in new List<UnitClient>(mpUnits.Values))
            {
                if (mpUnits.ContainsKey(pUnit.getID()))
                {
                    ((UnitServer)pUnit).doTurn();
                }
            }

            foreach (ConstructionServer pConstruction in new List<ConstructionServer>(mpConstructions.Values))
            {
                if (pConstruction.doTurn())
                {
                    playerServer(pConstruction.getOwner()).finishConstruction(pConstruction);
                }
            }

            maTileServers.ForEach(pTile => pTile.doTurn());

            foreach (PlayerServer pPlayer in getPlayerServerAliveAll())
            {
                pPlayer.doOrdersTurn();
                if (!pPlayer.isHuman())
                {
                    pPlayer.AI_doTurn();
                }
            }

            doAuctionTurn();
            doWholesaleTurn();
        }
#endregion

#region Accessors
        public virtual Random random() { return mpRandom; }
        public virtual Random randomMisc() { return mpRandomMisc; }
        public virtual GameEventsServer gameEventsServer() { return mpGameEvents; }
        public virtual StatsServer statsServer() { return mpStats; }
        public virtual MarketServer marketServer() { return mpMarket; }
        public virtual PlayerServer playerServer(PlayerType ePlayer) { return (PlayerServer)playerClient(ePlayer); }
        public virtual List<PlayerServer> getPlayerServerAll() { return mapPlayers.ConvertAll(pPlayer => (PlayerServer)pPlayer); }
        /// <summary>Every player still in the game: not bought out.</summary>
        public virtual List<PlayerServer> getPlayerServerAliveAll() { return getPlayerServerAll().FindAll(pPlayer => !pPlayer.isSubsidiary()); }
        public virtual UnitServer unitServer(int iID) { return (UnitServer)mpUnits[iID]; }
        public virtual HQServer hqServer(int iID) { return (HQServer)mpHQs[iID]; }
        public virtual void addHQ(HQServer pHQ) { mpHQs.Add(pHQ.getID(), pHQ); }
        public virtual BuildingServer buildingServer(int iID) { return mpBuildings[iID]; }
        public virtual Dictionary<int, BuildingServer> getBuildingDictionary() { return mpBuildings; }
        public virtual ConstructionServer constructionServer(int iID) { return mpConstructions[iID]; }
        public virtual Dictionary<int, ConstructionServer> getConstructionDictionary() { return mpConstructions; }
#endregion

#region Tiles
        public virtual List<TileServer> tileServerAll() { return maTileServers; }
        public virtual TileServer tileServer(int iID) { return maTileServers[iID]; }
        public virtual TileServer tileServerAdjacent(TileServer pTile, DirectionType eDir) { return (TileServer)mpMap.tileClientAdjacent(pTile, eDir); }

        public virtual IEnumerable<TileServer> tileServerAdjacentAll(TileServer pTile)
        {
            for (DirectionType eDir = 0; eDir < DirectionType.NUM_TYPES; eDir++)
            {
                TileServer pAdj = tileServerAdjacent(pTile, eDir);
                if (pAdj != null)
                {
                    yield return pAdj;
                }
            }
        }

        /// <summary>The tile iDX, iDY (in the grid) from pTile if it is at most iDist steps away, else null.</summary>
        public virtual TileServer tileServerRange(TileServer pTile, int iDX, int iDY, int iDist)
        {
            TileServer pOther = (TileServer)mpMap.tileClient(pTile.getX() + iDX, pTile.getY() + iDY);
            return (pOther != null && Utils.stepDistanceTile(pTile, pOther) <= iDist) ? pOther : null;
        }

        /// <summary>Every tile at most iRange steps from pTile, pTile included.</summary>
        public virtual IEnumerable<TileServer> tileServerRangeIterator(TileServer pTile, int iRange)
        {
            for (int iDY = -iRange; iDY <= iRange; iDY++)
            {
                for (int iDX = -iRange; iDX <= iRange; iDX++)
                {
                    TileServer pOther = tileServerRange(pTile, iDX, iDY, iRange);
                    if (pOther != null)
                    {
                        yield return pOther;
                    }
                }
            }
        }
#endregion
    }
#endregion
}
