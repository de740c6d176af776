using System;
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region PlayerServer stock
    /// <summary>
    /// A player's trades: shares and buyouts, debt and loans, resources at the market, colony modules and shares, wholesale supplies, bids and perks.
    /// </summary>
    public partial class PlayerServer : PlayerClient
    {
        /// <summary>The alive players of the player's team, himself included.</summary>
        public virtual List<PlayerServer> getAliveTeammatesAll() { return gameServer().getPlayerServerAliveAll().FindAll(pPlayer => pPlayer.getTeam() == getTeam()); }

#region Shares
        public virtual void changeSharesOwned(PlayerType eCompany, int iChange) { maiSharesOwned[eCompany] = getSharesOwned(eCompany) + iChange; }
        public virtual void setBuyoutPlayer(PlayerType ePlayer) { meBuyoutPlayer = ePlayer; }

        /// <summary>Buys a share of eCompany at its price.</summary>
        public virtual void buyShares(PlayerType eCompany)
        {
            if (!canBuyShares(eCompany, true))
            {
                return;
            }
            changeMoney(-getBuySharePrice(eCompany));
            changeSharesOwned(eCompany, 1);
        }

        /// <summary>Sells a share of eCompany that the player holds, at its price.</summary>
        public virtual void sellShares(PlayerType eCompany)
        {
            if (getSharesOwned(eCompany) <= 0)
            {
                return;
            }
            changeMoney(gameServer().playerServer(eCompany).getSharePrice());
            changeSharesOwned(eCompany, -1);
        }

        /// <summary>
        /// Buys eCompany out: pays every share the player does not hold at its price (the holders get theirs), holds all its shares and takes
        /// over the shares it held; eCompany becomes his subsidiary.
        /// </summary>
        public virtual void buyout(PlayerType eCompany)
        {
            if (!canBuyout(eCompany, true))
            {
                return;
            }
            int iPrice = getBuySharePrice(eCompany);
            PlayerServer pCompany = gameServer().playerServer(eCompany);
            changeMoney(-getTotalBuyoutPrice(eCompany));
            foreach (PlayerServer pHolder in gameServer().getPlayerServerAll())
            {
                if (pHolder != this)
                {
                    int iShares = pHolder.getSharesOwned(eCompany);
                    pHolder.changeMoney(iShares * iPrice);
                    pHolder.changeSharesOwned(eCompany, -iShares);
                }
            }
            changeSharesOwned(eCompany, infos().Globals.STOCK_SHARES - getSharesOwned(eCompany));
            foreach (PlayerServer pOther in gameServer().getPlayerServerAll())
            {
                int iShares = pCompany.getSharesOwned(pOther.getPlayer());
                pCompany.changeSharesOwned(pOther.getPlayer(), -iShares);
                changeSharesOwned(pOther.getPlayer(), iShares);
            }
            pCompany.setBuyoutPlayer(getPlayer());
        }
#endregion

#region Debt and market
        /// <summary>Pays DEBT_PAYMENT (or what is left) off the debt.</summary>
        public virtual void payDebt()
        {
            if (!canPayDebt())
            {
                return;
            }
            int iPayment = Math.Min(infos().Globals.DEBT_PAYMENT, -getDebt());
            changeMoney(-iPayment);
            changeDebt(iPayment);
        }

        /// <summary>Borrows DEBT_PAYMENT.</summary>
        public virtual void takeLoan()
        {
            if (!canTakeLoans(1))
            {
                return;
            }
            changeMoney(infos().Globals.DEBT_PAYMENT);
            changeDebt(-infos().Globals.DEBT_PAYMENT);
        }

        /// <summary>Sells iQuantity of a resource at the market's price.</summary>
        public virtual void sellResource(ResourceType eResource, int iQuantity)
        {
            changeResourceStockpile(eResource, -iQuantity);
            changeMoney(iQuantity * gameServer().marketServer().getPrice(eResource));
        }

        /// <summary>Buys iQuantity of a resource at the market's price.</summary>
        public virtual void buyResource(ResourceType eResource, int iQuantity)
        {
            changeResourceStockpile(eResource, iQuantity);
            changeMoney(-iQuantity * gameServer().marketServer().getPrice(eResource));
        }
#endregion

#region Colony
        /// <summary>Gives a colony share, if one is left.</summary>
        protected virtual void gainColonyShare()
        {
            if (gameServer().getColonySharesAvailable() > 0)
            {
                miColonySharesOwned++;
            }
        }

        /// <summary>Builds a module for its money and resources; the builder gets a colony share.</summary>
        public virtual void buyColonyModule(ModuleType eModule)
        {
            if (!canBuyColonyModule(eModule, true))
            {
                return;
            }
            changeMoney(-getModuleMoneyCost(eModule));
            spendResources(infos().module(eModule).maiResourceCost);
            gameServer().addModule(eModule);
            gainColonyShare();
        }

        public virtual void buyColonyShares()
        {
            if (!canBuyColonyShares(true))
            {
                return;
            }
            changeMoney(-gameServer().getSharePrice());
            gainColonyShare();
        }

        /// <summary>Supplies a wholesale slot with its resources and money; the supplier gets a colony share and the slot waits WHOLESALE_DELAY turns.</summary>
        public virtual void supplyWholesale(int iSlot)
        {
            if (!canSupplyWholesale(iSlot, true))
            {
                return;
            }
            changeMoney(-getWholesaleMoneyCost(iSlot));
            spendResources(gameServer().buildWholesaleSlotResourceCost(iSlot));
            gameServer().setWholesaleSlotDelay(iSlot, infos().Globals.WHOLESALE_DELAY);
            gainColonyShare();
        }

        public virtual void spendResources(List<int> aiCost)
        {
            for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
            {
                spend(eResource, aiCost[(int)eResource]);
            }
        }
#endregion

        /// <summary>Bids the next step in the running auction.</summary>
        public virtual void increaseBid()
        {
            if (canBid())
            {
                gameServer().increaseAuctionBid(getPlayer());
            }
        }

        /// <summary>Gains a perk and its effect.</summary>
        public virtual void addPerk(PerkType ePerk)
        {
            maePerks.Add(ePerk);
            doPerk(ePerk, null);
        }
    }
#endregion
}
