/*
 * Holds one character's data read from XML: the quip texts used for a first upgrade and for
 * sabotage events, and the personality entry it uses.
 */
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region InfoCharacter
    public class InfoCharacter : InfoBase
    {
        public CharacterType meType { get { return (CharacterType)miType; } }
        public List<TextType> maeQuipUpgradeFirst = new List<TextType>();
        public TextType meQuipCaughtSabotage = TextType.NONE;
        public TextType meQuipHitSabotage = TextType.NONE;
        public PersonalityType mePersonality = PersonalityType.NONE;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            // The out parameter always replaces the list, so the empty initializer only matters
            // before ReadData runs.
            infos.readTypeStrings<TextType>(out maeQuipUpgradeFirst, node, "aeQuipUpgradeFirst");
            infos.readType<TextType>(node, "QuipCaughtSabotage", ref meQuipCaughtSabotage);
            infos.readType<TextType>(node, "QuipHitSabotage", ref meQuipHitSabotage);
            infos.readType<PersonalityType>(node, "Personality", ref mePersonality);
        }
    }
#endregion
}
