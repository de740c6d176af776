using System.Collections.Generic;

namespace Offworld.GameCore
{
#region InfoModule
    public class InfoModule : InfoBase
    {
        public ModuleType meType { get { return (ModuleType)miType; } }
        public List<int> maiResourceCost;
        public bool mbPopulation;
        public bool mbLabor;
        public int miCost;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readIntsByType(ref maiResourceCost, node, "aiResourceCost", (int)infos.resourcesNum());
            infos.readBool(node, "bPopulation", ref mbPopulation);
            infos.readBool(node, "bLabor", ref mbLabor);
            infos.readInt(node, "iCost", ref miCost);
        }
    }
#endregion
}
