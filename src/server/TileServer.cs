using System;

namespace Offworld.GameCore
{
#region TileServer
    /// <summary>
    /// The server side of a tile: every change to it, and its timers' count down each turn.
    /// </summary>
    public partial class TileServer : TileClient
    {
        public virtual GameServer gameServer() { return (GameServer)mpGame; }
        /// <summary>
        /// These three give null when the tile has no owner, building or construction.
        /// </summary>
        public virtual PlayerServer ownerServer() { return isClaimed() ? gameServer().playerServer(meOwner) : null; }
        public virtual BuildingServer buildingServer() { return isBuilding() ? gameServer().buildingServer(miBuildingID) : null; }
        public virtual ConstructionServer constructionServer() { return isConstruction() ? gameServer().constructionServer(miConstructionID) : null; }

#region Place and owner
        /// <summary>Sets who owns the tile; bReal: he really owns it (a claim), else he only holds it (a takeover). A tile left without an owner loses its building or construction.</summary>
        public virtual void setOwner(PlayerType ePlayer, bool bReal)
        {
            // Each kill must run before meOwner changes. killConstruction is reached through
            // ownerServer(), which reads meOwner and would give null once the owner is NONE.
            if (ePlayer == PlayerType.NONE && isBuilding())
            {
                buildingServer().ownerServer().killBuilding(buildingServer());
            }
            if (ePlayer == PlayerType.NONE && isConstruction())
            {
                ownerServer().killConstruction(constructionServer());
            }
            meOwner = ePlayer;
            // A takeover leaves meRealOwner as it was, and doTurn hands the tile back to it when
            // miTakeoverTime ends.
            if (bReal)
            {
                meRealOwner = ePlayer;
            }
        }

        public virtual void setFirstClaimTurn(int iTurn) { miFirstClaimTurn = iTurn; }
        public virtual void setClaimBlockPlayer(PlayerType ePlayer) { meClaimBlockPlayer = ePlayer; }
        public virtual void setClaimBlockTime(int iTime) { miClaimBlockTime = iTime; }
        public virtual void setTakeoverTime(int iTime) { miTakeoverTime = iTime; }

        /// <summary>Raises what ePlayer sees of the tile to eVisibility (bForce: sets it even if lower).</summary>
        public virtual void increaseVisibility(PlayerType ePlayer, VisibilityType eVisibility, bool bForce)
        {
            if (bForce || eVisibility > maeVisibility[(int)ePlayer])
            {
                maeVisibility[(int)ePlayer] = eVisibility;
            }
        }
#endregion

#region What stands here
        public virtual void setHQ(int iID) { miHQID = iID; }

        public virtual void setBuilding(int iID, BuildingType eType)
        {
            miBuildingID = iID;
            meBuildingType = eType;
        }

        public virtual void setConstruction(int iID, BuildingType eType)
        {
            miConstructionID = iID;
            meConstructionType = eType;
        }
#endregion

#region Resources
        public virtual void setResourceLevel(ResourceType eResource, ResourceLevelType eLevel) { maeResourceLevel[(int)eResource] = eLevel; }
        public virtual void setGeothermal(bool bGeothermal) { mbGeothermal = bGeothermal; }
        public virtual void setModule(ModuleType eModule) { meModule = eModule; }

        /// <summary>Raises or lowers a deposit by iChange levels, from none to the highest level.</summary>
        public virtual void changeResourceLevel(ResourceType eResource, int iChange)
        {
            int iLevel = (int)getResourceLevel(eResource) + iChange;
            // The new level is clamped between NONE and the last level, so a large change in
            // either direction stops at the bound.
            setResourceLevel(eResource, (ResourceLevelType)Math.Max((int)ResourceLevelType.NONE, Math.Min(iLevel, (int)gameServer().infos().resourceLevelsNum() - 1)));
        }
#endregion

#region Sabotage
        public virtual void setDefendSabotage(SabotageType eSabotage) { meDefendSabotage = eSabotage; }

        /// <summary>Takes the tile's defence down for iTime turns: it comes back when the time is over.</summary>
        public virtual void setDefendTime(int iTime)
        {
            miDefendTime = iTime;
            // If the defence is already down, the held one is kept. A second call only resets the
            // time.
            if (meDefendSabotage != SabotageType.NONE)
            {
                meDefendSabotageHeld = meDefendSabotage;
                meDefendSabotage = SabotageType.NONE;
            }
        }

        public virtual void setRevealDefendSabotage(bool bReveal) { mbRevealDefendSabotage = bReveal; }
        public virtual void setDoubleTime(int iTime) { miDoubleTime = iTime; }
        public virtual void setHalfTime(int iTime) { miHalfTime = iTime; }
        public virtual void setOverloadTime(int iTime) { miOverloadTime = iTime; }
        public virtual void setVirusTime(int iTime) { miVirusTime = iTime; }
        public virtual void setFrozenTime(int iTime) { miFrozenTime = iTime; }
        public virtual void setFrozenSabotage(SabotageType eSabotage) { meFrozenSabotage = eSabotage; }
        public virtual void setWrongBuilding(bool bWrong) { mbWrongBuilding = bWrong; }
        public virtual void incrementSabotagedCount(SabotageType eSabotage) { maiSabotagedCount[(int)eSabotage]++; }

        public virtual void setRevealBuilding(TeamType eTeam, bool bReveal)
        {
            if (bReveal)
            {
                maeRevealBuilding.Add(eTeam);
            }
            else
            {
                maeRevealBuilding.Remove(eTeam);
            }
        }
#endregion

        /// <summary>
        /// Counts the tile's timers down; what ends, ends: a takeover gives the tile back to its real owner,
        /// a defence taken down comes back, a freeze and a claim block are lifted.
        /// </summary>
        public virtual void doTurn()
        {
            // These timers stop at zero and fire nothing when they end.
            miDoubleTime = Math.Max(0, miDoubleTime - 1);
            miHalfTime = Math.Max(0, miHalfTime - 1);
            miOverloadTime = Math.Max(0, miOverloadTime - 1);
            miVirusTime = Math.Max(0, miVirusTime - 1);

            // Only a running timer counts down, so a zero timer never fires. A timer set to 1 ends
            // on the next turn.
            if (miFrozenTime > 0 && --miFrozenTime == 0)
            {
                meFrozenSabotage = SabotageType.NONE;
            }
            if (miTakeoverTime > 0 && --miTakeoverTime == 0)
            {
                // The real owner stays as it was. If that owner is NONE, the building or
                // construction is killed.
                setOwner(meRealOwner, false);
            }
            if (miDefendTime > 0 && --miDefendTime == 0)
            {
                // A defence set while the old one was down is kept, and the held one is dropped
                // either way.
                if (meDefendSabotage == SabotageType.NONE)
                {
                    meDefendSabotage = meDefendSabotageHeld;
                }
                meDefendSabotageHeld = SabotageType.NONE;
            }
            if (miClaimBlockTime > 0 && --miClaimBlockTime == 0)
            {
                meClaimBlockPlayer = PlayerType.NONE;
            }
        }
    }
#endregion
}
