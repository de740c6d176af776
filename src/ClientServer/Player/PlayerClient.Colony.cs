using System.Collections.Generic;

namespace Offworld.GameCore
{
#region PlayerClient colony
    /// <summary>
    /// A player in the Seven Sols colony (its shares, the modules he may build, the wholesale slots he may supply) and at the auction.
    /// </summary>
    public partial class PlayerClient
    {
        protected int miColonySharesOwned = 0;

        public virtual int getColonySharesOwned() { return miColonySharesOwned; }

        /// <summary>True if the player's stock holds every resource of aiCost.</summary>
        public virtual bool hasResources(List<int> aiCost)
        {
            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                if (getResourceStockpile(eResource) < aiCost[(int)eResource])
                {
                    return false;
                }
            }
            return true;
        }

#region Modules and colony shares
        public virtual int getModuleMoneyCost(ModuleType eModule) { return infos().module(eModule).miCost; }

        /// <summary>A founded player may build modules in a Seven Sols colony that has no wholesale slots; bTestCost: if he has the money and resources.</summary>
        public virtual bool canBuyColonyModule(ModuleType eModule, bool bTestCost)
        {
            if (!mpGame.isSevenSols() || mpGame.isSevenSolsWholesale() || !isHQFounded())
            {
                return false;
            }
            return !bTestCost || (getMoney() >= getModuleMoneyCost(eModule) && hasResources(infos().module(eModule).maiResourceCost));
        }

        /// <summary>A colony share may be bought in Seven Sols while one is left; bTestMoney: if the player has its price.</summary>
        public virtual bool canBuyColonyShares(bool bTestMoney)
        {
            if (!mpGame.isSevenSols() || mpGame.getColonySharesAvailable() <= 0)
            {
                return false;
            }
            return !bTestMoney || getMoney() >= mpGame.getSharePrice();
        }
#endregion

#region Wholesale
        public virtual int getWholesaleMoneyCost(int iSlot) { return infos().Globals.WHOLESALE_COST; }

        /// <summary>A founded player may supply a wholesale slot that waits for no delay; bTestCost: if he has the money and the slot's resources.</summary>
        public virtual bool canSupplyWholesale(int iSlot, bool bTestCost)
        {
            if (!mpGame.isSevenSolsWholesale() || !isHQFounded() || mpGame.getWholesaleSlotDelay(iSlot) > 0)
            {
                return false;
            }
            return !bTestCost || (getMoney() >= getWholesaleMoneyCost(iSlot) && hasResources(mpGame.buildWholesaleSlotResourceCost(iSlot)));
        }
#endregion

        /// <summary>A founded player may bid in the running auction if he does not lead it and has the money for the next bid.</summary>
        public virtual bool canBid()
        {
            if (!mpGame.isAuction() || !isHQFounded() || mpGame.getAuctionLeader() == getPlayer())
            {
                return false;
            }
            return getMoney() >= mpGame.getAuctionBid() + mpGame.getNextAuctionBid();
        }
    }
#endregion
}
