/*
 * Holds one text entry: the string read from zText, starting empty. TextType fields in other
 * entries index these entries.
 */
using System;

namespace Offworld.GameCore
{
#region InfoText
    public class InfoText : InfoBase
    {
        public TextType meType { get { return (TextType)miType; } }
        public String mzText = String.Empty;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readString(node, "zText", ref mzText);
        }
    }
#endregion
}
