namespace Offworld.GameCore
{
    using System.Xml;

    public class InfoColonyBonusLevel : InfoBase
    {
        // Fields
        public TextType meName = TextType.NONE;

        // Methods
        public InfoColonyBonusLevel()
        {
        }

        public override void ReadData(XmlNode node, Infos infos)
        {
            infos.readType<TextType>(node, "Name", ref this.meName);
        }

        // Properties
        public ColonyBonusLevelType meType
        {
            get
            {
                return (ColonyBonusLevelType) this.miType;
            }
        }
    }
}
