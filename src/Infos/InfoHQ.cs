/*
 * Holds one HQ type's data read from XML: its base and gas resources, the resources it gets free,
 * per-sabotage upgrade values, and flags and modifiers.
 */
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region InfoHQ
    public class InfoHQ : InfoBase
    {
        public HQType meType { get { return (HQType)miType; } }
        public List<int> maiUpgradeSabotage;
        public ResourceType meBaseResource = ResourceType.NONE;
        public ResourceType meGasResource = ResourceType.NONE;
        public List<ResourceType> maeFreeResource = new List<ResourceType>();
        public bool mbBorehole;
        public bool mbTeleportation;
        public int miExtraHQs;
        public int miFrozenEffectModifier;
        public int miAdjacentSabotageModifier;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            // This list is sized by sabotagesNum() rather than resourcesNum(), so it is indexed by
            // (int)SabotageType.
            infos.readIntsByType(ref maiUpgradeSabotage, node, "aiUpgradeSabotage", (int)infos.sabotagesNum());
            infos.readType<ResourceType>(node, "BaseResource", ref meBaseResource);
            infos.readType<ResourceType>(node, "GasResource", ref meGasResource);
            // maeFreeResource is a variable-length list of resource types that readTypeStrings
            // replaces through its out parameter, unlike the fixed-length per-sabotage list above.
            infos.readTypeStrings<ResourceType>(out maeFreeResource, node, "aeFreeResource");
            infos.readBool(node, "bBorehole", ref mbBorehole);
            infos.readBool(node, "bTeleportation", ref mbTeleportation);
            infos.readInt(node, "iExtraHQs", ref miExtraHQs);
            infos.readInt(node, "iFrozenEffectModifier", ref miFrozenEffectModifier);
            infos.readInt(node, "iAdjacentSabotageModifier", ref miAdjacentSabotageModifier);
        }
    }
#endregion
}
