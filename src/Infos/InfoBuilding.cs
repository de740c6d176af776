/*
 * Holds one building's data read from XML: per-resource lists for mining, input, output and cost,
 * plus scalar cost, build time, power and flags. Utils.isBuildingYield reads maiResourceMining and
 * maiResourceOutput at a resource's index to decide whether the building yields it.
 */
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region InfoBuilding
    public class InfoBuilding : InfoBase
    {
        public BuildingType meType { get { return (BuildingType)miType; } }
        public BuildingClassType meClass = BuildingClassType.NONE;
        public TextType meName = TextType.NONE;
        public List<int> maiResourceMining;
        public List<int> maiResourceInput;
        public List<int> maiResourceOutput;
        public List<int> maiResourceCost;
        public int miEntertainment;
        public bool mbSelfInput;
        public bool mbGeothermal;
        public int miPowerConsumption;
        public int miCost;
        public int miBuildTime;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readType<BuildingClassType>(node, "Class", ref meClass);
            infos.readType<TextType>(node, "Name", ref meName);
            // Each resource list is read with resourcesNum() as its length, so it can be indexed
            // by (int)ResourceType. That count comes from infos at the moment this node is read.
            infos.readIntsByType(ref maiResourceMining, node, "aiResourceMining", (int)infos.resourcesNum());
            infos.readIntsByType(ref maiResourceInput, node, "aiResourceInput", (int)infos.resourcesNum());
            infos.readIntsByType(ref maiResourceOutput, node, "aiResourceOutput", (int)infos.resourcesNum());
            infos.readIntsByType(ref maiResourceCost, node, "aiResourceCost", (int)infos.resourcesNum());
            infos.readInt(node, "iEntertainment", ref miEntertainment);
            infos.readBool(node, "bSelfInput", ref mbSelfInput);
            infos.readBool(node, "bGeothermal", ref mbGeothermal);
            infos.readInt(node, "iPowerConsumption", ref miPowerConsumption);
            infos.readInt(node, "iCost", ref miCost);
            infos.readInt(node, "iBuildTime", ref miBuildTime);
        }
    }
#endregion
}
