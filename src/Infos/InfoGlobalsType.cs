/*
 * Stores one global setting whose value names another type, keyed by GlobalsTypeType.
 */
namespace Offworld.GameCore
{
#region InfoGlobalsType
    public class InfoGlobalsType : InfoBase
    {
        public GlobalsTypeType meType { get { return (GlobalsTypeType)miType; } }
        public int meValue;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            // readType is given int, so meValue holds a plain integer index rather than a specific
            // enum type.
            infos.readType<int>(node, "zValue", ref meValue);
        }
    }
#endregion
}
