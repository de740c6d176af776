/*
 * Stores one global string setting, keyed by GlobalsStringType and read from the node's zValue
 * entry.
 */
using System;

namespace Offworld.GameCore
{
#region InfoGlobalsString
    public class InfoGlobalsString : InfoBase
    {
        public GlobalsStringType meType { get { return (GlobalsStringType)miType; } }
        /// <summary>
        /// Starting as an empty string keeps the field non-null before ReadData runs.
        /// </summary>
        public String mzValue = String.Empty;
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readString(node, "zValue", ref mzValue);
        }
    }
#endregion
}
