/*
 * Gives a gender entry its GenderType; ReadData reads no extra XML fields.
 */
namespace Offworld.GameCore
{
#region InfoGender
    public class InfoGender : InfoBase
    {
        public GenderType meType { get { return (GenderType)miType; } }
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
        }
    }
#endregion
}
