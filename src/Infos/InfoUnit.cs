/*
 * Holds one unit entry read from XML; its only data is the bImmuneDestroy flag.
 */
namespace Offworld.GameCore
{
#region InfoUnit
    public class InfoUnit : InfoBase
    {
        public UnitType meType { get { return (UnitType)miType; } }
        public bool mbImmuneDestroy;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readBool(node, "bImmuneDestroy", ref mbImmuneDestroy);
        }
    }
#endregion
}
