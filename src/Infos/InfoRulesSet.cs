/*
 * Holds one rules set entry read from XML; its only data is the bNoClaiming flag.
 */
namespace Offworld.GameCore
{
#region InfoRulesSet
    public class InfoRulesSet : InfoBase
    {
        public RulesSetType meType { get { return (RulesSetType)miType; } }
        public bool mbNoClaiming;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readBool(node, "bNoClaiming", ref mbNoClaiming);
        }
    }
#endregion
}
