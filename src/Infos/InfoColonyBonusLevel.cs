namespace Offworld.GameCore
{
    using System.Xml;

    public class InfoColonyBonusLevel : InfoBase
    {
        /// <summary>
        /// Holds NONE until ReadData runs.
        /// </summary>
        public TextType meName = TextType.NONE;

        public override void ReadData(XmlNode node, Infos infos)
        {
            infos.readType<TextType>(node, "Name", ref this.meName);
        }

        public ColonyBonusLevelType meType
        {
            get
            {
                return (ColonyBonusLevelType) this.miType;
            }
        }
    }
}
