/*
 * Black-market class info entry whose only data is its typed index.
 */
namespace Offworld.GameCore
{
    using System.Xml;

    public class InfoBlackMarketClass : InfoBase
    {
        public override void ReadData(XmlNode node, Infos infos)
        {
        }

        public BlackMarketClassType meType
        {
            get
            {
                // Casts the inherited integer miType to the black-market enum.
                return (BlackMarketClassType) this.miType;
            }
        }
    }
}
