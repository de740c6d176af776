/*
 * Holds one module's data read from XML: a per-resource cost list, population and labor flags, an
 * order type with its integer modifier, and a cost.
 */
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
        public OrderType meOrderType = OrderType.NONE;
        public int miOrderModifier;
        public int miCost;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            // Sized by resourcesNum(), so maiResourceCost is indexed by (int)ResourceType like the
            // building lists.
            infos.readIntsByType(ref maiResourceCost, node, "aiResourceCost", (int)infos.resourcesNum());
            infos.readBool(node, "bPopulation", ref mbPopulation);
            infos.readBool(node, "bLabor", ref mbLabor);
            infos.readType<OrderType>(node, "OrderType", ref meOrderType);
            infos.readInt(node, "iOrderModifier", ref miOrderModifier);
            infos.readInt(node, "iCost", ref miCost);
        }
    }
#endregion
}
