/*
 * Holds one HQ level's data: its claim count and maiUpgradeResource, a list sized to the resource
 * count so it is indexed by (int)ResourceType.
 */
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region InfoHQLevel
    public class InfoHQLevel : InfoBase
    {
        public HQLevelType meType { get { return (HQLevelType)miType; } }
        public int miClaims;
        public List<int> maiUpgradeResource;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readInt(node, "iClaims", ref miClaims);
            infos.readIntsByType(ref maiUpgradeResource, node, "aiUpgradeResource", (int)infos.resourcesNum());
        }
    }
#endregion
}
