/*
 * Holds one achievement entry read from its XML node: a building, a sabotage and an integer value.
 * meType is the entry's list index taken as an AchievementType.
 */
namespace Offworld.GameCore
{
#region InfoAchievement
    public class InfoAchievement : InfoBase
    {
        public AchievementType meType { get { return (AchievementType)miType; } }
        public BuildingType meBuilding = BuildingType.NONE;
        public SabotageType meSabotage = SabotageType.NONE;
        public int miValue;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readType<BuildingType>(node, "Building", ref meBuilding);
            infos.readType<SabotageType>(node, "Sabotage", ref meSabotage);
            infos.readInt(node, "iValue", ref miValue);
        }
    }
#endregion
}
