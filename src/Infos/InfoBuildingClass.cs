/*
 * Holds one building class entry read from XML: the order type linked to the class.
 */
namespace Offworld.GameCore
{
#region InfoBuildingClass
    public class InfoBuildingClass : InfoBase
    {
        public BuildingClassType meType { get { return (BuildingClassType)miType; } }
        public OrderType meOrderType = OrderType.NONE;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readType<OrderType>(node, "OrderType", ref meOrderType);
        }
    }
#endregion
}
