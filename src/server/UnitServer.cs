using System;

namespace Offworld.GameCore
{
#region UnitServer
    /// <summary>
    /// The server side of a unit: its changes, and its turn (a step toward its mission's tile, then the mission).
    /// </summary>
    public class UnitServer : UnitClient
    {
        public virtual void init(GameServer pGame, int iID, UnitType eType, PlayerType eOwner, BuildingType eConstruction, TileServer pTile)
        {
            mpGame = pGame;
            miID = iID;
            meType = eType;
            meOwner = eOwner;
            meConstructionType = eConstruction;
            mpTile = pTile;
        }

        public virtual GameServer gameServer() { return (GameServer)mpGame; }
        public virtual TileServer tileServer() { return (TileServer)mpTile; }
        public virtual PlayerServer ownerServer() { return gameServer().playerServer(meOwner); }

        public virtual void setHarvestQuantity(int iQuantity) { miHarvestQuantity = iQuantity; }
        public virtual void setPlunderQuantity(int iQuantity) { miPlunderQuantity = iQuantity; }
        public virtual void setSabotageType(SabotageType eSabotage) { meSabotageType = eSabotage; }

        /// <summary>Gives the unit a mission on a tile; bInstant puts it on that tile at once.</summary>
        public virtual void setMissionInfo(MissionType eMission, int iData, bool bInstant)
        {
            mpMissionInfo.meMission = eMission;
            mpMissionInfo.miData = iData;
            if (bInstant && iData != -1)
            {
                mpTile = gameServer().tileServer(iData);
            }
        }

        /// <summary>
        /// A turn: the unit steps one tile toward its mission's tile; there, a claim unit starts its construction
        /// (if the tile is still its owner's and empty) and is done, a mining unit takes what its quantities say.
        /// </summary>
        public virtual void doTurn()
        {
            MissionType eMission = mpMissionInfo.meMission;
            if (eMission != MissionType.CONSTRUCT && eMission != MissionType.MINE)
            {
                return;
            }

            TileServer pTarget = gameServer().tileServer(mpMissionInfo.miData);
            if (mpTile != pTarget)
            {
                step(pTarget);
                if (mpTile != pTarget)
                {
                    return;
                }
            }

            PlayerServer pOwner = ownerServer();
            if (eMission == MissionType.CONSTRUCT)
            {
                if (pTarget.getOwner() == meOwner && pTarget.isEmpty())
                {
                    pOwner.finishClaim(pTarget, meConstructionType, true);
                }
                pOwner.killUnit(this, false, false);
            }
            else if (mine(pTarget) <= 0 || miHarvestQuantity <= 0)
            {
                pOwner.killUnit(this, false, false);
            }
        }

        /// <summary>Moves to the neighbour nearest to pTarget.</summary>
        protected virtual void step(TileServer pTarget)
        {
            TileServer pBest = tileServer();
            foreach (TileServer pAdj in gameServer().tileServerAdjacentAll(tileServer()))
            {
                if (Utils.stepDistanceTile(pAdj, pTarget) < Utils.stepDistanceTile(pBest, pTarget))
                {
                    pBest = pAdj;
                }
            }
            mpTile = pBest;
        }

        /// <summary>
        /// Takes a turn's share of the tile's resource (the first its building mines, else its first deposit) for the unit's owner:
        /// plundered from the stock of the tile's owner if the unit plunders, else mined from the ground. Returns the amount taken.
        /// </summary>
        protected virtual int mine(TileServer pTile)
        {
            Infos pInfos = gameServer().infos();
            ResourceType eResource = ResourceType.NONE;
            for (ResourceType eLoop = 0; eLoop < pInfos.resourcesNum(); eLoop++)
            {
                bool bMined = pTile.isBuilding() && pInfos.building(pTile.getBuildingType()).maiResourceMining[(int)eLoop] > 0;
                if (bMined || (eResource == ResourceType.NONE && pTile.getResourceLevel(eLoop) != ResourceLevelType.NONE))
                {
                    eResource = eLoop;
                    if (bMined)
                    {
                        break;
                    }
                }
            }
            if (eResource == ResourceType.NONE)
            {
                return 0;
            }

            int iAmount = (miPlunderQuantity > 0) ? Math.Min(miPlunderQuantity, miHarvestQuantity) : miHarvestQuantity;
            if (miPlunderQuantity > 0 && pTile.isOwnerReal() && pTile.getOwner() != meOwner)
            {
                PlayerServer pVictim = pTile.ownerServer();
                iAmount = Math.Min(iAmount, Math.Max(0, pVictim.getResourceStockpile(eResource)));
                pVictim.changeResourceStockpile(eResource, -iAmount);
            }
            ownerServer().changeResourceStockpile(eResource, iAmount);
            miHarvestQuantity -= iAmount;
            return iAmount;
        }
    }
#endregion
}
