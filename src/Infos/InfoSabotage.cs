/*
 * Holds one sabotage's data read from XML: flags for the kinds of effect it has, a unit type, and
 * integer ranges, times and quantities, plus its black-market cost. Other entries refer to
 * sabotages by index. InfoAchievement names one directly, and InfoHQ keeps a list with one slot
 * per sabotage.
 */
namespace Offworld.GameCore
{
#region InfoSabotage
    public class InfoSabotage : InfoBase
    {
        /// <summary>
        /// meType is the sabotage's index in its list. BlackMarketType values and the slots of
        /// InfoHQ.maiUpgradeSabotage use the same index.
        /// </summary>
        public SabotageType meType { get { return (SabotageType)miType; } }
        public bool mbAnnounce;
        public bool mbAuctionTile;
        public bool mbDefendSabotage;
        public bool mbDoubleBuilding;
        public bool mbFreezeBuilding;
        public bool mbHalfBuilding;
        public bool mbHostile;
        public bool mbNewResource;
        public bool mbOverloadBuilding;
        public bool mbReturnClaim;
        public bool mbRevealBuilding;
        public bool mbTriggersDefense;
        public bool mbVirusBuilding;
        public bool mbWrongBuilding;
        public UnitType meUnit = UnitType.NONE;
        public int miDamageBuilding;
        public int miDefendTime;
        public int miDestroyUnitRange;
        public int miEffectLength;
        public int miEffectRange;
        public int miEffectTime;
        public int miHarvestQuantity;
        public int miPlunderQuantity;
        public int miResourceLevelChange;
        public int miTakeoverTime;
        /// <summary>Its price at the black market.</summary>
        public int miCost;
        /// <summary>
        /// Each field is read under an XML name made from a type prefix and the field's name: b for
        /// bools, i for ints, and no prefix for the Unit reference. Renaming a field in the data
        /// means changing its string here.
        /// </summary>
        public override void ReadData(System.Xml.XmlNode node, Infos infos)
        {
            infos.readBool(node, "bAnnounce", ref mbAnnounce);
            infos.readBool(node, "bAuctionTile", ref mbAuctionTile);
            infos.readBool(node, "bDefendSabotage", ref mbDefendSabotage);
            infos.readBool(node, "bDoubleBuilding", ref mbDoubleBuilding);
            infos.readBool(node, "bFreezeBuilding", ref mbFreezeBuilding);
            infos.readBool(node, "bHalfBuilding", ref mbHalfBuilding);
            infos.readBool(node, "bHostile", ref mbHostile);
            infos.readBool(node, "bNewResource", ref mbNewResource);
            infos.readBool(node, "bOverloadBuilding", ref mbOverloadBuilding);
            infos.readBool(node, "bReturnClaim", ref mbReturnClaim);
            infos.readBool(node, "bRevealBuilding", ref mbRevealBuilding);
            infos.readBool(node, "bTriggersDefense", ref mbTriggersDefense);
            infos.readBool(node, "bVirusBuilding", ref mbVirusBuilding);
            infos.readBool(node, "bWrongBuilding", ref mbWrongBuilding);
            // Unit is read by type name, like the other list references, so meUnit ends up as an
            // index into the unit list rather than a raw number.
            infos.readType<UnitType>(node, "Unit", ref meUnit);
            infos.readInt(node, "iDamageBuilding", ref miDamageBuilding);
            infos.readInt(node, "iDefendTime", ref miDefendTime);
            infos.readInt(node, "iDestroyUnitRange", ref miDestroyUnitRange);
            infos.readInt(node, "iEffectLength", ref miEffectLength);
            infos.readInt(node, "iEffectRange", ref miEffectRange);
            infos.readInt(node, "iEffectTime", ref miEffectTime);
            infos.readInt(node, "iHarvestQuantity", ref miHarvestQuantity);
            infos.readInt(node, "iPlunderQuantity", ref miPlunderQuantity);
            infos.readInt(node, "iResourceLevelChange", ref miResourceLevelChange);
            infos.readInt(node, "iTakeoverTime", ref miTakeoverTime);
            infos.readInt(node, "iCost", ref miCost);
        }
    }
#endregion
}
