using System;
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region PlayerClient stock
    /// <summary>
    /// A player's company on the stock market: the shares each player holds of it, its price, buyouts, dividends;
    /// and its debt, rated by the bond list.
    /// </summary>
    public partial class PlayerClient
    {
        /// <summary>The shares this player holds of each company (by the company's player).</summary>
        protected Dictionary<PlayerType, int> maiSharesOwned = new Dictionary<PlayerType, int>();
        /// <summary>The player who bought this company out (NONE while it is its own).</summary>
        protected PlayerType meBuyoutPlayer = PlayerType.NONE;

#region Shares
        public virtual int getSharesOwned(PlayerType eCompany)
        {
            int iShares;
            return maiSharesOwned.TryGetValue(eCompany, out iShares) ? iShares : 0;
        }

        public virtual int getOwnSharesOwned() { return getSharesOwned(getPlayer()); }

        /// <summary>The shares of this company that the other players hold.</summary>
        public virtual int getSharesBoughtRivals()
        {
            int iShares = 0;
            for (PlayerType eLoop = 0; (int)eLoop < mpGame.getNumPlayers(); eLoop++)
            {
                if (eLoop != getPlayer())
                {
                    iShares += mpGame.playerClient(eLoop).getSharesOwned(getPlayer());
                }
            }
            return iShares;
        }

        /// <summary>The shares of this company that nobody holds yet.</summary>
        public virtual int getSharesAvailable() { return infos().Globals.STOCK_SHARES - getOwnSharesOwned() - getSharesBoughtRivals(); }

        public virtual bool isSubsidiary() { return meBuyoutPlayer != PlayerType.NONE; }
        /// <summary>A company bought out can no longer win.</summary>
        public virtual bool isWinEligible() { return !isSubsidiary(); }
#endregion

#region Value and price
        /// <summary>The money and the stock of tradeable resources at the market's prices.</summary>
        public virtual int calculateCashResourceValue()
        {
            int iValue = getMoney();
            foreach (InfoResource pResource in infos().resources())
            {
                if (pResource.mbTrade)
                {
                    iValue += getResourceStockpile(pResource.meType) * pResource.miPrice;
                }
            }
            return iValue;
        }

        /// <summary>What the company owns: money, resources, its buildings at their cost and (bStock) the shares it holds at their prices.</summary>
        public virtual int calculateAssetValue(bool bStock)
        {
            int iValue = calculateCashResourceValue();
            foreach (TileClient pTile in mpGame.mapClient().getTileArray())
            {
                if (pTile.isBuilding() && pTile.getRealOwner() == getPlayer())
                {
                    iValue += infos().building(pTile.getBuildingType()).miCost;
                }
            }
            foreach (KeyValuePair<PlayerType, int> pShares in maiSharesOwned)
            {
                iValue += bStock ? pShares.Value * mpGame.playerClient(pShares.Key).getSharePrice() : 0;
            }
            return iValue;
        }

        /// <summary>The value of all the company's shares at its price.</summary>
        public virtual int calculateTotalStockValue() { return getSharePrice() * infos().Globals.STOCK_SHARES; }

        /// <summary>A share's price: a tenth (one share) of the company's assets less its debt (not counting the shares it holds), cut by its interest rate; at least 1.</summary>
        public virtual int getSharePrice()
        {
            int iRating = 0;
            int iInterestRate = 0;
            calculateBondRating(getDebt(), 0, ref iRating, ref iInterestRate, false);
            int iWorth = (calculateAssetValue(false) + getDebt()) * (100 - iInterestRate) / 100;
            return Math.Max(1, iWorth / infos().Globals.STOCK_SHARES);
        }

        /// <summary>What this player pays for a share of eCompany: its price.</summary>
        public virtual int getBuySharePrice(PlayerType eCompany) { return mpGame.playerClient(eCompany).getSharePrice(); }

        /// <summary>A buyout of eCompany: every share of it this player does not hold, at its price.</summary>
        public virtual int getTotalBuyoutPrice(PlayerType eCompany) { return (infos().Globals.STOCK_SHARES - getSharesOwned(eCompany)) * getBuySharePrice(eCompany); }

        /// <summary>How much of eCompany's buyout price this player's money and resources make, in percent.</summary>
        public virtual int getBuyoutPercent(PlayerType eCompany) { return calculateCashResourceValue() * 100 / Math.Max(1, getTotalBuyoutPrice(eCompany)); }

        /// <summary>The dividend iShares shares get when the company pays DIVIDEND_PERCENT of iMoney out to all its shares.</summary>
        public virtual int getDividend(int iMoney, int iShares) { return iMoney * infos().Globals.DIVIDEND_PERCENT / 100 * iShares / infos().Globals.STOCK_SHARES; }
#endregion

#region Buying rules
        /// <summary>A share of eCompany may be bought while it has shares nobody holds; bTestMoney: if the player has its price.</summary>
        public virtual bool canBuyShares(PlayerType eCompany, bool bTestMoney)
        {
            if (mpGame.playerClient(eCompany).getSharesAvailable() <= 0)
            {
                return false;
            }
            return !bTestMoney || getMoney() >= getBuySharePrice(eCompany);
        }

        /// <summary>True if eCompany has no share left to buy: only a buyout gains it.</summary>
        public virtual bool canOnlyBuyout(PlayerType eCompany) { return mpGame.playerClient(eCompany).getSharesAvailable() == 0; }

        /// <summary>Another company may be bought out unless it already is, or it holds the majority of its own shares; bTestMoney: if the player has the price.</summary>
        public virtual bool canBuyout(PlayerType eCompany, bool bTestMoney)
        {
            PlayerClient pCompany = mpGame.playerClient(eCompany);
            if (eCompany == getPlayer() || pCompany.isSubsidiary() || pCompany.getOwnSharesOwned() >= mpGame.getMajorityShares())
            {
                return false;
            }
            return !bTestMoney || getMoney() >= getTotalBuyoutPrice(eCompany);
        }
#endregion

#region Debt
        /// <summary>
        /// Rates a debt iDebt (below 0) against the assets (plus iAssetsChange; bStock: with the shares held): iRating is the debt in percent
        /// of the assets, the rating the first bond whose iDebtPercent it does not pass (the last bond if it passes them all), iInterestRate its rate.
        /// </summary>
        public virtual BondType calculateBondRating(int iDebt, int iAssetsChange, ref int iRating, ref int iInterestRate, bool bStock)
        {
            iRating = -iDebt * 100 / Math.Max(1, calculateAssetValue(bStock) + iAssetsChange);
            BondType eBond = 0;
            while (eBond < infos().bondsNum() - 1 && iRating > infos().bond(eBond).miDebtPercent)
            {
                eBond++;
            }
            iInterestRate = infos().bond(eBond).miInterestRate;
            return eBond;
        }

        public virtual BondType getBondRating()
        {
            int iRating = 0;
            int iInterestRate = 0;
            return calculateBondRating(getDebt(), 0, ref iRating, ref iInterestRate, true);
        }

        /// <summary>The interest rate of eBond (NONE: of the player's rating).</summary>
        public virtual int getInterestRate(BondType eBond) { return infos().bond((eBond == BondType.NONE) ? getBondRating() : eBond).miInterestRate; }

        /// <summary>A debt may be paid off, DEBT_PAYMENT at a time (or what is left of it), with the money for it.</summary>
        public virtual bool canPayDebt() { return getDebt() < 0 && getMoney() >= Math.Min(infos().Globals.DEBT_PAYMENT, -getDebt()); }

        /// <summary>iLoans loans of DEBT_PAYMENT may be taken if they leave the rating better than the last bond's.</summary>
        public virtual bool canTakeLoans(int iLoans)
        {
            int iRating = 0;
            int iInterestRate = 0;
            int iLoan = iLoans * infos().Globals.DEBT_PAYMENT;
            return calculateBondRating(getDebt() - iLoan, iLoan, ref iRating, ref iInterestRate, true) < infos().bondsNum() - 1;
        }
#endregion
    }
#endregion
}
