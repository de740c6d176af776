namespace Offworld.GameCore
{
    using System.Xml;

    public class InfoBlackMarketClass : InfoBase
    {
        // Methods
        public InfoBlackMarketClass()
        {
        }

        public override void ReadData(XmlNode node, Infos infos)
        {
        }

        // Properties
        public BlackMarketClassType meType
        {
            get
            {
                return (BlackMarketClassType) this.miType;
            }
        }
    }
}
