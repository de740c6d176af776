/*
 * Gives a game-phase entry its GamePhaseType; ReadData reads no extra XML fields.
 */
namespace Offworld.GameCore
{
#region InfoGamePhase
    public class InfoGamePhase : InfoBase
    {
        public GamePhaseType meType { get { return (GamePhaseType)miType; } }
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
        }
    }
#endregion
}
