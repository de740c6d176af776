using System;
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region PlayerClient
    /// <summary>
    /// A player's state: money, claims, stock, HQ, sabotages, units, buildings, patents and orders; the rules of his actions are in PlayerClient.Rules.cs.
    /// </summary>
    public partial class PlayerClient
    {
        protected GameClient mpGame = null;
        protected PlayerType mePlayer = PlayerType.NONE;
        protected TeamType meTeam = TeamType.NONE;
        protected bool mbHuman = false;
        protected bool mbEverHuman = false;
        protected CharacterType meCharacter = (CharacterType)0;

        protected int miMoney = 0;
        protected int miDebt = 0;
        protected int miClaims = 0;
        protected List<int> maiResourceStockpile = new List<int>();
        protected List<int> maiAIResourceRate = new List<int>();

        protected HQType meHQ = HQType.NONE;
        protected HQLevelType meHQLevel = HQLevelType.NONE;
        protected HQLevelType meHQClaimBonus = HQLevelType.NONE;
        protected bool mbHQFounded = false;
        protected List<int> maiHQs = new List<int>();

        protected List<int> maiSabotageCount = new List<int>();
        protected int miSabotagedCount = 0;
        protected List<int> maiUnits = new List<int>();
        protected List<int> maiBuildings = new List<int>();
        protected List<PerkType> maePerks = new List<PerkType>();
        protected HashSet<PatentType> maePatentAcquiredLab = new HashSet<PatentType>();
        protected Dictionary<TechnologyType, int> maiTechnologyLevel = new Dictionary<TechnologyType, int>();
        protected List<OrderInfo> maOrders = new List<OrderInfo>();

        /// <summary>Sets up a player with the game's starting money, claims and resources (and, human in a campaign, its perks).</summary>
        public virtual void init(GameClient pGame, PlayerType ePlayer, bool bHuman, TeamType eTeam, GameSettings pSettings)
        {
            mpGame = pGame;
            mePlayer = ePlayer;
            mbHuman = bHuman;
            mbEverHuman = bHuman;
            meTeam = eTeam;
            miMoney = pSettings.miStartMoney;
            miClaims = pSettings.miStartClaims;
            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                maiResourceStockpile.Add(pSettings.miStartResources);
                maiAIResourceRate.Add(0);
                maiAIResourceRateAverage.Add(0);
            }
            maiSabotageCount.AddRange(new int[(int)infos().sabotagesNum()]);
            if (bHuman && pSettings.mbCampaign)
            {
                maePerks.AddRange(pSettings.maePerks);
            }
        }

#region Who
        public virtual GameClient gameClient() { return mpGame; }
        public virtual Infos infos() { return mpGame.infos(); }
        public virtual PlayerType getPlayer() { return mePlayer; }
        public virtual TeamType getTeam() { return meTeam; }
        public virtual bool isHuman() { return mbHuman; }
        public virtual bool wasEverHuman() { return mbEverHuman; }
        public virtual CharacterType getCharacter() { return meCharacter; }

        /// <summary>True if a player of this player's team is human.</summary>
        public virtual bool isHumanTeam()
        {
            for (PlayerType eLoop = 0; (int)eLoop < mpGame.getNumPlayers(); eLoop++)
            {
                PlayerClient pOther = mpGame.playerClient(eLoop);
                if (pOther.getTeam() == getTeam() && pOther.isHuman())
                {
                    return true;
                }
            }
            return false;
        }
#endregion

#region Money, claims and stock
        public virtual int getMoney() { return miMoney; }
        public virtual int getDebt() { return miDebt; }
        public virtual int getClaims() { return miClaims; }
        public virtual int getResourceStockpile(ResourceType eResource) { return maiResourceStockpile[(int)eResource]; }
        /// <summary>The AI's net rate of a resource from its buildings (made less used, thousandths of a unit a turn), as AI_updateRates last counted it.</summary>
        public virtual int AI_getResourceRate(ResourceType eResource) { return maiAIResourceRate[(int)eResource]; }
#endregion

#region HQ
        public virtual HQType getHQ() { return meHQ; }
        public virtual HQLevelType getHQLevel() { return meHQLevel; }
        public virtual HQLevelType getHQClaimBonus() { return meHQClaimBonus; }
        public virtual bool isHQFounded() { return mbHQFounded; }
        public virtual int getNumHQs() { return maiHQs.Count; }
        public virtual int getUpgradeResourceCost(ResourceType eResource, HQLevelType eLevel) { return infos().HQLevel(eLevel).maiUpgradeResource[(int)eResource]; }
        /// <summary>The claims an HQ level gives: the level's claims, one more if the player's claim bonus is for that level.</summary>
        public virtual int getLevelClaims(HQLevelType eLevel) { return infos().HQLevel(eLevel).miClaims + ((getHQClaimBonus() == eLevel) ? 1 : 0); }
        /// <summary>The percent change of a sabotage's effect on tiles next to the player's HQ.</summary>
        public virtual int getAdjacentHQSabotageModifier() { return infos().HQ(getHQ()).miAdjacentSabotageModifier; }

        /// <summary>The player's HQ nearest to a tile, or null if he has none.</summary>
        public virtual HQClient findClosestHQClient(TileClient pTile)
        {
            HQClient pBest = null;
            foreach (int iID in maiHQs)
            {
                HQClient pHQ = mpGame.hqClient(iID);
                if (pBest == null || Utils.stepDistanceTile(pTile, pHQ.tileClient()) < Utils.stepDistanceTile(pTile, pBest.tileClient()))
                {
                    pBest = pHQ;
                }
            }
            return pBest;
        }
#endregion

#region Sabotage, units, buildings, perks
        public virtual int getSabotageCount(SabotageType eSabotage) { return maiSabotageCount[(int)eSabotage]; }
        /// <summary>How many times the player was hit by a hostile sabotage.</summary>
        public virtual int getSabotagedCount() { return miSabotagedCount; }
        public virtual List<int> getUnitList() { return maiUnits; }
        public virtual List<int> getBuildingList() { return maiBuildings; }
        public virtual int getPerkCount(PerkType ePerk) { return maePerks.FindAll(eLoop => eLoop == ePerk).Count; }

        /// <summary>The player's claim unit on its way to build on pTile, or null.</summary>
        public virtual UnitClient getConstructUnit(TileClient pTile)
        {
            foreach (int iID in maiUnits)
            {
                UnitClient pUnit = mpGame.getUnitDictionary()[iID];
                if (pUnit.getMissionInfo().meMission == MissionType.CONSTRUCT && pUnit.getMissionInfo().miData == pTile.getID())
                {
                    return pUnit;
                }
            }
            return null;
        }
#endregion

#region Patents, research, orders
        public virtual bool isPatentAcquiredLab(PatentType ePatent) { return maePatentAcquiredLab.Contains(ePatent); }
        public virtual List<OrderInfo> getOrders() { return maOrders; }

        public virtual int getTechnologyLevel(TechnologyType eTechnology)
        {
            int iLevel;
            return maiTechnologyLevel.TryGetValue(eTechnology, out iLevel) ? iLevel : 0;
        }

        /// <summary>The level a technology reaches once the queued research is done.</summary>
        public virtual int getTechnologyLevelResearching(TechnologyType eTechnology)
        {
            return getTechnologyLevel(eTechnology) + maOrders.FindAll(pOrder => pOrder.meType == OrderType.RESEARCH && pOrder.miData == (int)eTechnology).Count;
        }

        /// <summary>The time to research a technology's level: the technology's time a level, times the level.</summary>
        public static int getResearchTime(TechnologyType eTechnology, int iLevel, Infos pInfos)
        {
            return pInfos.technology(eTechnology).miTime * iLevel;
        }
#endregion
    }
#endregion
}
