namespace Offworld.GameCore
{
#region InfoBond
    /// <summary>A bond rating, the list ordered from the best to the worst: a player's rating is the first whose iDebtPercent his debt does not pass (the last if it passes them all).</summary>
    public class InfoBond : InfoBase
    {
        public BondType meType { get { return (BondType)miType; } }
        public bool mbNoBlackMarketSabotage;
        /// <summary>The highest debt, in percent of the assets, that keeps this rating. A loan adds as much money as debt, so the debt's percent
        /// nears 100 as loans are taken: the last bond but one must stay below 100 for the loans a player may take to end.</summary>
        public int miDebtPercent;
        public int miInterestRate;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readBool(node, "bNoBlackMarketSabotage", ref mbNoBlackMarketSabotage);
            infos.readInt(node, "iDebtPercent", ref miDebtPercent);
            infos.readInt(node, "iInterestRate", ref miInterestRate);
        }
    }
#endregion
}
