/*
 * Holds one personality's data read from XML: integer modifiers and thresholds named for auctions,
 * construction, order replacement and stock. InfoCharacter.mePersonality selects one of these
 * entries by its index.
 */
namespace Offworld.GameCore
{
#region InfoPersonality
    public class InfoPersonality : InfoBase
    {
        public PersonalityType meType { get { return (PersonalityType)miType; } }
        public int miAuctionValueModifier;
        public int miConstructPowerThreshold;
        public int miConstructRequiredThreshold;
        public int miReplaceForOrderValue;
        public int miStockThreshold;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readInt(node, "iAuctionValueModifier", ref miAuctionValueModifier);
            infos.readInt(node, "iConstructPowerThreshold", ref miConstructPowerThreshold);
            infos.readInt(node, "iConstructRequiredThreshold", ref miConstructRequiredThreshold);
            infos.readInt(node, "iReplaceForOrderValue", ref miReplaceForOrderValue);
            infos.readInt(node, "iStockThreshold", ref miStockThreshold);
        }
    }
#endregion
}
