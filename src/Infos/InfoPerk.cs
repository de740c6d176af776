/*
 * Holds one perk entry read from XML: the bOnUpgrade flag and the iClaims count.
 */
namespace Offworld.GameCore
{
#region InfoPerk
    public class InfoPerk : InfoBase
    {
        public PerkType meType { get { return (PerkType)miType; } }
        public bool mbOnUpgrade;
        public int miClaims;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readBool(node, "bOnUpgrade", ref mbOnUpgrade);
            infos.readInt(node, "iClaims", ref miClaims);
        }
    }
#endregion
}
