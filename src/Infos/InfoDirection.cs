namespace Offworld.GameCore
{
    using System.Xml;

    public class InfoDirection : InfoBase
    {
        public override void ReadData(XmlNode node, Infos infos)
        {
        }

        public DirectionType meType
        {
            get
            {
                // Casts the inherited integer miType to DirectionType.
                return (DirectionType) this.miType;
            }
        }
    }
}
