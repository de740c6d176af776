namespace Offworld.GameCore
{
#region InfoBond
    public class InfoBond : InfoBase
    {
        public BondType meType { get { return (BondType)miType; } }
        public bool mbNoBlackMarketSabotage;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readBool(node, "bNoBlackMarketSabotage", ref mbNoBlackMarketSabotage);
        }
    }
#endregion
}
