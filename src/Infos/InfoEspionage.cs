/*
 * Holds one espionage entry read from XML; its only data is the integer iTime.
 */
namespace Offworld.GameCore
{
#region InfoEspionage
    public class InfoEspionage : InfoBase
    {
        public EspionageType meType { get { return (EspionageType)miType; } }
        public int miTime;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readInt(node, "iTime", ref miTime);
        }
    }
#endregion
}
