using System.Collections.Generic;

namespace Offworld.GameCore
{
#region TileClient
    /// <summary>
    /// A hex tile: where it is, who owns it (and who really does, under a takeover), what stands on it, its resources and the sabotages on it.
    /// </summary>
    public partial class TileClient
    {
        protected GameClient mpGame = null;
        protected int miID = -1;
        protected int miX = 0;
        protected int miY = 0;

        protected PlayerType meOwner = PlayerType.NONE;
        protected PlayerType meRealOwner = PlayerType.NONE;
        protected int miFirstClaimTurn = 0;
        protected PlayerType meClaimBlockPlayer = PlayerType.NONE;
        protected int miClaimBlockTime = 0;

        protected int miHQID = -1;
        protected int miBuildingID = -1;
        protected BuildingType meBuildingType = BuildingType.NONE;
        protected int miConstructionID = -1;
        protected BuildingType meConstructionType = BuildingType.NONE;

        protected List<ResourceLevelType> maeResourceLevel = new List<ResourceLevelType>();
        protected List<VisibilityType> maeVisibility = new List<VisibilityType>();
        protected List<int> maiSabotagedCount = new List<int>();

        protected SabotageType meDefendSabotage = SabotageType.NONE;
        protected SabotageType meDefendSabotageHeld = SabotageType.NONE;
        protected int miDefendTime = 0;
        protected bool mbRevealDefendSabotage = false;
        protected int miDoubleTime = 0;
        protected int miHalfTime = 0;
        protected int miOverloadTime = 0;
        protected int miVirusTime = 0;
        protected int miFrozenTime = 0;
        protected SabotageType meFrozenSabotage = SabotageType.NONE;
        protected int miTakeoverTime = 0;
        protected bool mbWrongBuilding = false;
        protected HashSet<TeamType> maeRevealBuilding = new HashSet<TeamType>();

        public virtual void init(GameClient pGame, int iID, int iX, int iY)
        {
            mpGame = pGame;
            miID = iID;
            miX = iX;
            miY = iY;
            Infos pInfos = pGame.infos();
            for (ResourceType eResource = 0; eResource < pInfos.resourcesNum(); eResource++)
            {
                maeResourceLevel.Add(ResourceLevelType.NONE);
            }
            for (int i = 0; i < pGame.getNumPlayers(); i++)
            {
                maeVisibility.Add(VisibilityType.NONE);
            }
            maiSabotagedCount.AddRange(new int[(int)pInfos.sabotagesNum()]);
        }

#region Place and owner
        public virtual GameClient gameClient() { return mpGame; }
        public virtual int getID() { return miID; }
        public virtual int getX() { return miX; }
        public virtual int getY() { return miY; }
        public virtual PlayerType getOwner() { return meOwner; }
        public virtual PlayerType getRealOwner() { return meRealOwner; }
        public virtual bool isClaimed() { return meOwner != PlayerType.NONE; }
        /// <summary>True if the tile is claimed by its real owner (not taken over).</summary>
        public virtual bool isOwnerReal() { return isClaimed() && meOwner == meRealOwner; }
        public virtual bool isTakeover() { return miTakeoverTime > 0; }
        public virtual int getTakeoverTime() { return miTakeoverTime; }
        public virtual TeamType getTeam() { return isClaimed() ? mpGame.playerClient(meOwner).getTeam() : TeamType.NONE; }
        public virtual int getFirstClaimTurn() { return miFirstClaimTurn; }
        /// <summary>True if the tile is kept for another player (after a new resource appeared on it).</summary>
        public virtual bool isClaimBlocked(PlayerType ePlayer) { return miClaimBlockTime > 0 && meClaimBlockPlayer != ePlayer; }
        public virtual VisibilityType getVisibility(PlayerType ePlayer) { return maeVisibility[(int)ePlayer]; }

        /// <summary>True if a neighbour of this tile holds an HQ of ePlayer.</summary>
        public virtual bool adjacentToHQ(PlayerType ePlayer)
        {
            return countAdjacent(pAdj => pAdj.isHQ() && mpGame.hqClient(pAdj.getHQID()).getOwner() == ePlayer) > 0;
        }

        /// <summary>True if ePlayer can build here straight from his HQ (no claim unit needed): the tile is next to one of his HQs.</summary>
        public virtual bool isPotentialHQConnection(PlayerType ePlayer) { return adjacentToHQ(ePlayer); }
#endregion

#region What stands here
        public virtual bool isHQ() { return miHQID != -1; }
        public virtual int getHQID() { return miHQID; }
        public virtual bool isBuilding() { return miBuildingID != -1; }
        public virtual BuildingType getBuildingType() { return meBuildingType; }
        public virtual bool isConstruction() { return miConstructionID != -1; }
        public virtual BuildingType getConstructionOrBuildingType() { return isConstruction() ? meConstructionType : meBuildingType; }
        public virtual bool isEmpty() { return !isHQ() && !isBuilding() && !isConstruction(); }
#endregion

#region Resources
        /// <summary>The level of a resource's deposit here (NONE if none). bVisible asks for the level as a player's view shows it: the host's concern; the server always reads the real level.</summary>
        public virtual ResourceLevelType getResourceLevel(ResourceType eResource, bool bVisible = false)
        {
            return maeResourceLevel[(int)eResource];
        }

        /// <summary>How many resources have a deposit here.</summary>
        public virtual int getResourceCount()
        {
            return maeResourceLevel.FindAll(eLevel => eLevel != ResourceLevelType.NONE).Count;
        }
#endregion

#region Sabotage
        public virtual SabotageType getDefendSabotage() { return meDefendSabotage; }
        public virtual int getDoubleTime() { return miDoubleTime; }
        public virtual int getHalfTime() { return miHalfTime; }
        public virtual int getOverloadTime() { return miOverloadTime; }
        public virtual int getVirusTime() { return miVirusTime; }
        public virtual int getFrozenTime() { return miFrozenTime; }
        public virtual SabotageType getFrozenSabotage() { return meFrozenSabotage; }
        public virtual int getSabotagedCount(SabotageType eSabotage) { return maiSabotagedCount[(int)eSabotage]; }
        /// <summary>True if a hologram shows the wrong building here.</summary>
        public virtual bool isWrongBuilding() { return mbWrongBuilding; }
        public virtual bool isRevealBuilding(TeamType eTeam) { return maeRevealBuilding.Contains(eTeam); }

        /// <summary>True if eTeam sees the real building: there is no hologram, eTeam revealed it, or (bTestTeam) eTeam owns it.</summary>
        public virtual bool showCorrectBuilding(TeamType eTeam, bool bTestTeam)
        {
            return !mbWrongBuilding || isRevealBuilding(eTeam) || (bTestTeam && eTeam == getTeam());
        }
#endregion
    }
#endregion
}
