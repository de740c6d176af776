using System;
using System.Collections.Generic;
using System.Linq;

namespace Offworld.GameCore
{
#region GameClient stock
    /// <summary>
    /// The game's mode (Seven Sols, its days, teams, the handicap), the companies' majority, and the Seven Sols colony:
    /// its modules and people, its shares, and its wholesale slots.
    /// </summary>
    public partial class GameClient
    {
        /// <summary>The colony's wholesale slots.</summary>
        public const int WHOLESALE_SLOTS = 4;

        protected List<ModuleType> maeModules = new List<ModuleType>();
        protected List<int> maiWholesaleSlotDelay = new List<int>(new int[WHOLESALE_SLOTS]);

#region Mode
        public virtual bool isSevenSols() { return mpSettings.mbSevenSols; }
        /// <summary>A Seven Sols game whose colony shares come from wholesale slots (not modules).</summary>
        public virtual bool isSevenSolsWholesale() { return isSevenSols() && mpSettings.mbSevenSolsWholesale; }
        public virtual bool isCampaignSevenSols() { return isCampaign() && isSevenSols(); }
        /// <summary>The day (the first is 1): a day lasts the settings' miDayTurns turns.</summary>
        public virtual int getDays() { return getTurnCount() / mpSettings.miDayTurns + 1; }
        public virtual int getLastDay() { return mpSettings.miLastDay; }
        public virtual bool isLastDay() { return getDays() >= getLastDay(); }
        public virtual HandicapType getHumanHandicap() { return mpSettings.meHumanHandicap; }
        /// <summary>True if two players share a team.</summary>
        public virtual bool isTeamGame() { return mapPlayers.Select(pPlayer => pPlayer.getTeam()).Distinct().Count() < mapPlayers.Count; }
        /// <summary>Half a company's shares: a company that holds as many of its own cannot be bought out.</summary>
        public virtual int getMajorityShares() { return infos().Globals.STOCK_SHARES / 2; }
#endregion

#region Colony
        /// <summary>The people the colony houses: one for each population module.</summary>
        public virtual int getMaxPopulation() { return maeModules.Count(eModule => infos().module(eModule).mbPopulation); }
        /// <summary>The jobs of the colony: one for each labor module.</summary>
        public virtual int getLabor() { return maeModules.Count(eModule => infos().module(eModule).mbLabor); }
        /// <summary>The people living in the colony: as many as it both houses and employs.</summary>
        public virtual int getPopulation() { return Math.Min(getMaxPopulation(), getLabor()); }
        /// <summary>A colony share's price: the base price, once more for each colonist.</summary>
        public virtual int getSharePrice() { return infos().Globals.COLONY_SHARE_PRICE * (1 + getPopulation()); }
        /// <summary>The colony shares that no player holds.</summary>
        public virtual int getColonySharesAvailable() { return infos().Globals.COLONY_SHARES - mapPlayers.Sum(pPlayer => pPlayer.getColonySharesOwned()); }
#endregion

#region Wholesale
        /// <summary>The turns until a wholesale slot takes a supply again.</summary>
        public virtual int getWholesaleSlotDelay(int iSlot) { return maiWholesaleSlotDelay[iSlot]; }
        /// <summary>The resource a slot asks for: slot i, the i-th resource of the list (round it again if the slots outnumber the resources).</summary>
        public virtual ResourceType getWholesaleSlotResource(int iSlot) { return (ResourceType)(iSlot % (int)infos().resourcesNum()); }

        /// <summary>A slot's supply as a cost by resource: WHOLESALE_QUANTITY of its resource.</summary>
        public virtual List<int> buildWholesaleSlotResourceCost(int iSlot)
        {
            List<int> aiCost = new List<int>(new int[(int)infos().resourcesNum()]);
            aiCost[(int)getWholesaleSlotResource(iSlot)] = infos().Globals.WHOLESALE_QUANTITY;
            return aiCost;
        }
#endregion
    }
#endregion
}
