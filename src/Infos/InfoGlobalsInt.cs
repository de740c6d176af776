/*
 * Stores one global integer setting, keyed by GlobalsIntType and read from the node's iValue
 * entry.
 */
namespace Offworld.GameCore
{
#region InfoGlobalsInt
    public class InfoGlobalsInt : InfoBase
    {
        public GlobalsIntType meType { get { return (GlobalsIntType)miType; } }
        public int miValue;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readInt(node, "iValue", ref miValue);
        }
    }
#endregion
}
