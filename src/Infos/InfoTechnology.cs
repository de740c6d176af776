namespace Offworld.GameCore
{
#region InfoTechnology
    public class InfoTechnology : InfoBase
    {
        public TechnologyType meType { get { return (TechnologyType)miType; } }
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
        }
    }
#endregion
}
