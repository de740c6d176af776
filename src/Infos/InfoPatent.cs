/*
 * Holds one patent entry read from XML; its only data is the integer iTime.
 */
namespace Offworld.GameCore
{
#region InfoPatent
    public class InfoPatent : InfoBase
    {
        public PatentType meType { get { return (PatentType)miType; } }
        public int miTime;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readInt(node, "iTime", ref miTime);
        }
    }
#endregion
}
