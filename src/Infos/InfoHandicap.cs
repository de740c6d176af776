/*
 * Holds one handicap entry read from XML; its only data is the integer iAIStockRoll.
 */
namespace Offworld.GameCore
{
#region InfoHandicap
    public class InfoHandicap : InfoBase
    {
        public HandicapType meType { get { return (HandicapType)miType; } }
        public int miAIStockRoll;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readInt(node, "iAIStockRoll", ref miAIStockRoll);
        }
    }
#endregion
}
