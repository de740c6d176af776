namespace Offworld.GameCore
{
    using System.Xml;

    public class InfoBuildingSuffix : InfoBase
    {
        public int miBuildingTanks;
        /// <summary>
        /// Starts empty, not null, before ReadData runs.
        /// </summary>
        public string mzSuffix = string.Empty;

        public override void ReadData(XmlNode node, Infos infos)
        {
            infos.readString(node, "zSuffix", ref this.mzSuffix);
            infos.readInt(node, "iBuildingTanks", ref this.miBuildingTanks);
        }
    }
}
