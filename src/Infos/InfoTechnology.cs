/*
 * Holds one technology entry read from XML; its only data is the integer iTime.
 */
namespace Offworld.GameCore
{
#region InfoTechnology
    public class InfoTechnology : InfoBase
    {
        public TechnologyType meType { get { return (TechnologyType)miType; } }
        public int miTime;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readInt(node, "iTime", ref miTime);
        }
    }
#endregion
}
