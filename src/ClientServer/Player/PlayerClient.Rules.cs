using System.Text;

namespace Offworld.GameCore
{
#region PlayerClient rules
    /// <summary>
    /// The rules of a player's actions: what he may found, claim, build, cancel, give back, upgrade, sabotage and send.
    /// </summary>
    public partial class PlayerClient
    {
        /// <summary>Writes why an action is refused (if asked) and refuses it.</summary>
        protected static bool refuse(StringBuilder strWhy, string zWhy)
        {
            strWhy?.Append(zWhy);
            return false;
        }

        /// <summary>An HQ of type eHQ may go on an unclaimed, empty tile until all the HQ's tiles are placed; bTestClaimBlock: not on a tile kept for another player.</summary>
        public virtual bool canFound(TileClient pTile, HQType eHQ, bool bTestClaimBlock)
        {
            if (eHQ == HQType.NONE || isHQFounded() || (getHQ() != HQType.NONE && getHQ() != eHQ))
            {
                return false;
            }
            if (pTile.isClaimed() || !pTile.isEmpty())
            {
                return false;
            }
            return !(bTestClaimBlock && pTile.isClaimBlocked(getPlayer()));
        }

        /// <summary>A founded player may claim an unclaimed tile without an HQ that is neither kept for another player nor being auctioned; bTestClaims: if he has a claim left.</summary>
        public virtual bool canClaimTile(TileClient pTile, bool bTestClaims)
        {
            if (!isHQFounded() || pTile.isClaimed() || pTile.isHQ() || pTile.isClaimBlocked(getPlayer()) || mpGame.isAuctionTile(pTile))
            {
                return false;
            }
            return !(bTestClaims && getClaims() <= 0);
        }

        /// <summary>The player may build eBuilding on pTile (see canConstructPlayer and canConstructTile, with a claim left); bTestTile: the ground and deposit; bTestCost: the money and resources.</summary>
        public virtual bool canConstruct(TileClient pTile, BuildingType eBuilding, bool bTestTile, bool bTestCost)
        {
            return canConstructPlayer(eBuilding, bTestCost) && canConstructTile(pTile, eBuilding, true, bTestTile);
        }

        /// <summary>A construction may be cancelled while the player's claim unit is on its way to the tile.</summary>
        public virtual bool canCancelConstruct(TileClient pTile)
        {
            return getConstructUnit(pTile) != null;
        }

        /// <summary>A claim the player really holds (not his HQ's) may be given back if empty with nothing on its way, or by a sabotage (bSabotage) whatever stands on it.</summary>
        public virtual bool canReturnClaim(TileClient pTile, bool bSabotage)
        {
            if (pTile.getOwner() != getPlayer() || !pTile.isOwnerReal() || pTile.isHQ())
            {
                return false;
            }
            return bSabotage || (pTile.isEmpty() && getConstructUnit(pTile) == null);
        }

        /// <summary>A founded HQ below the top level may upgrade; bTestResources: if the player has the stock the upgrade costs.</summary>
        public virtual bool canUpgrade(bool bTestResources)
        {
            if (!isHQFounded() || (int)getHQLevel() + 1 >= (int)infos().HQLevelsNum())
            {
                return false;
            }
            for (ResourceType eResource = 0; bTestResources && eResource < infos().resourcesNum(); eResource++)
            {
                if (getResourceStockpile(eResource) < getUpgradeResourceCost(eResource, getHQLevel()))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>A tile a sabotage can touch: HQs are immune to hostile ones, and timed effects need a building.</summary>
        public virtual bool canSabotageTile(TileClient pTile, SabotageType eSabotage, StringBuilder strWhy)
        {
            InfoSabotage pSabotage = infos().sabotage(eSabotage);
            if (pSabotage.mbHostile && pTile.isHQ())
            {
                return refuse(strWhy, "An HQ is immune.");
            }
            if (pSabotage.miEffectTime > 0 && !pTile.isBuilding())
            {
                return refuse(strWhy, "No building to affect.");
            }
            return true;
        }

        /// <summary>A founded player may use a sabotage he has on a tile it can touch and that suits its effects (a defence: a tile he holds now; an auction: while none runs).</summary>
        public virtual bool canSabotage(TileClient pTile, SabotageType eSabotage, StringBuilder strWhy)
        {
            if (!isHQFounded())
            {
                return refuse(strWhy, "Found an HQ first.");
            }
            if (getSabotageCount(eSabotage) <= 0)
            {
                return refuse(strWhy, "None of this sabotage left.");
            }
            if (!canSabotageTile(pTile, eSabotage, strWhy))
            {
                return false;
            }

            InfoSabotage pSabotage = infos().sabotage(eSabotage);
            bool bMine = pTile.getOwner() == getPlayer();
            if ((pSabotage.mbDefendSabotage && !bMine) || ((pSabotage.mbWrongBuilding || pSabotage.mbReturnClaim) && !(bMine && pTile.isOwnerReal())))
            {
                return refuse(strWhy, "Needs a tile of your own.");
            }
            if (pSabotage.mbAuctionTile && mpGame.isAuction())
            {
                return refuse(strWhy, "An auction is running.");
            }
            if ((pSabotage.mbNewResource || pSabotage.mbAuctionTile) && (pTile.isClaimed() || pTile.isHQ()))
            {
                return refuse(strWhy, "Needs an unclaimed tile.");
            }
            if ((pSabotage.miDamageBuilding > 0 || pSabotage.mbRevealBuilding) && (!pTile.isClaimed() || pTile.isEmpty()))
            {
                return refuse(strWhy, "Needs a claimed building.");
            }
            if (pSabotage.miTakeoverTime > 0 && (bMine || !pTile.isClaimed() || !pTile.isBuilding()))
            {
                return refuse(strWhy, "Needs another player's building.");
            }
            return true;
        }

        /// <summary>A patent the player's lab acquired may go to a teammate who lacks it.</summary>
        public virtual bool canSendPatent(PatentType ePatent, PlayerType ePlayer)
        {
            if (ePlayer == PlayerType.NONE || ePlayer == getPlayer() || !isPatentAcquiredLab(ePatent))
            {
                return false;
            }
            PlayerClient pOther = mpGame.playerClient(ePlayer);
            return pOther.getTeam() == getTeam() && !pOther.isPatentAcquiredLab(ePatent);
        }
    }
#endregion
}
