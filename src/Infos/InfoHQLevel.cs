namespace Offworld.GameCore
{
#region InfoHQLevel
    public class InfoHQLevel : InfoBase
    {
        public HQLevelType meType { get { return (HQLevelType)miType; } }
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
        }
    }
#endregion
}
