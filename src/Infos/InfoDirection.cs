namespace Offworld.GameCore
{
    using System.Xml;

    public class InfoDirection : InfoBase
    {
        // Methods
        public InfoDirection()
        {
        }

        public override void ReadData(XmlNode node, Infos infos)
        {
        }

        // Properties
        public DirectionType meType
        {
            get
            {
                return (DirectionType) this.miType;
            }
        }
    }
}
