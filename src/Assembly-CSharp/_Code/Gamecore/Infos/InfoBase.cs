/*
 * Base for data entries that read their fields from an XML node, then may resolve references to
 * other entries.
 */
using System;
using System.Xml;

namespace Offworld.GameCore
{
#region InfoBase
    public abstract class InfoBase
    {
        public int miType = -1;
        public String mzType = String.Empty;
        public abstract void ReadData(XmlNode node, Infos infos);
        public virtual void UpdateReferences(Infos infos)
        {
        }
    }
#endregion
}
