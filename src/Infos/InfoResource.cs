/*
 * Holds one resource's data read from XML: a trade flag, the TextType of its name and an integer
 * price. meType is its index in the resource list.
 */
namespace Offworld.GameCore
{
#region InfoResource
    public class InfoResource : InfoBase
    {
        public ResourceType meType { get { return (ResourceType)miType; } }
        public bool mbTrade;
        public TextType meName = TextType.NONE;
        public int miPrice;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readBool(node, "bTrade", ref mbTrade);
            infos.readType<TextType>(node, "Name", ref meName);
            infos.readInt(node, "iPrice", ref miPrice);
        }
    }
#endregion
}
