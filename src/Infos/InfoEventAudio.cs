/*
 * Holds one event-audio entry's separate male and female audio-type lists, read from its XML node
 * and keyed by EventAudioType.
 */
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region InfoEventAudio
    public class InfoEventAudio : InfoBase
    {
        public EventAudioType meType { get { return (EventAudioType)miType; } }
        public List<AudioTypeT> maeMaleAudio = new List<AudioTypeT>();
        public List<AudioTypeT> maeFemaleAudio = new List<AudioTypeT>();
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            // Because these are out parameters, readTypeStrings must assign each field, so the
            // empty lists set at declaration are replaced.
            infos.readTypeStrings<AudioTypeT>(out maeMaleAudio, node, "MaleAudio");
            infos.readTypeStrings<AudioTypeT>(out maeFemaleAudio, node, "FemaleAudio");
        }
    }
#endregion
}
