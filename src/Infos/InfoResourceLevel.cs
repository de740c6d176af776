/*
 * Holds one resource level entry read from XML: the bCanBomb flag and the integer iRate.
 */
namespace Offworld.GameCore
{
#region InfoResourceLevel
    public class InfoResourceLevel : InfoBase
    {
        public ResourceLevelType meType { get { return (ResourceLevelType)miType; } }
        public bool mbCanBomb;
        public int miRate;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readBool(node, "bCanBomb", ref mbCanBomb);
            infos.readInt(node, "iRate", ref miRate);
        }
    }
#endregion
}
