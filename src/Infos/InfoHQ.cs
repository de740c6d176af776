using System.Collections.Generic;

namespace Offworld.GameCore
{
#region InfoHQ
    public class InfoHQ : InfoBase
    {
        public HQType meType { get { return (HQType)miType; } }
        public List<int> maiUpgradeSabotage;
        public ResourceType meBaseResource = ResourceType.NONE;
        public int miExtraHQs;
        public int miFrozenEffectModifier;
        public int miAdjacentSabotageModifier;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readIntsByType(ref maiUpgradeSabotage, node, "aiUpgradeSabotage", (int)infos.sabotagesNum());
            infos.readType<ResourceType>(node, "BaseResource", ref meBaseResource);
            infos.readInt(node, "iExtraHQs", ref miExtraHQs);
            infos.readInt(node, "iFrozenEffectModifier", ref miFrozenEffectModifier);
            infos.readInt(node, "iAdjacentSabotageModifier", ref miAdjacentSabotageModifier);
        }
    }
#endregion
}
