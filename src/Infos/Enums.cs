/*
 * Declares the game's enums in two groups. The list types name only NONE = -1, so every other
 * value is an int cast from a position in a loaded list. The code types spell out the members that
 * code switches on and indexes by.
 */
namespace Offworld.GameCore
{
#region List types
    // one type a list of the game data: an entry's value is its index in its list
    public enum EventAudioType { NONE = -1 }
    public enum GamePhaseType { NONE = -1 }
    public enum GenderType { NONE = -1 }
    public enum GlobalsIntType { NONE = -1 }
    public enum GlobalsStringType { NONE = -1 }
    public enum GlobalsTypeType { NONE = -1 }
    public enum BlackMarketClassType { NONE = -1 }
    public enum BuildingSuffixType { NONE = -1 }
    public enum ColonyBonusLevelType { NONE = -1 }
    public enum TextType { NONE = -1 }
    public enum SabotageType { NONE = -1 }
    public enum AchievementType { NONE = -1 }
    public enum UnitType { NONE = -1 }
    public enum HQType { NONE = -1 }
    public enum HQLevelType { NONE = -1 }
    public enum CharacterType { NONE = -1 }
    public enum ResourceType { NONE = -1 }
    public enum ResourceLevelType { NONE = -1 }
    public enum PerkType { NONE = -1 }
    public enum PatentType { NONE = -1 }
    public enum EspionageType { NONE = -1 }
    public enum TechnologyType { NONE = -1 }
    public enum RulesSetType { NONE = -1 }
    public enum HandicapType { NONE = -1 }
    public enum PersonalityType { NONE = -1 }
    public enum BuildingType { NONE = -1 }
    public enum BuildingClassType { NONE = -1 }
    public enum ModuleType { NONE = -1 }
    public enum BondType { NONE = -1 }
#endregion

#region Code types
    public enum DirectionType
    {
        /// <summary>
        /// Utils.adjacentDX and adjacentDY index their six-entry offset arrays by (int)eDir, so the
        /// order must stay NW, NE, E, SE, SW, W to match them. NUM_TYPES is 6, the count of real
        /// directions.
        /// </summary>
        NONE = -1, NW, NE, E, SE, SW, W, NUM_TYPES
    }
    public enum AudioTypeT
    {
        NONE = -1, VO_MALE_CLAIM, VO_MALE_SABOTAGE, VO_FEMALE_CLAIM, VO_FEMALE_SABOTAGE
    }
    /// <summary>A black-market item: the sabotage of the same index.</summary>
    public enum BlackMarketType
    {
        NONE = -1
    }
    public enum AuctionType
    {
        NONE = -1, BLACK_MARKET_SABOTAGE, CLAIM, PATENT, PERK, TILE, TILE_BUILDING
    }
    public enum GameOptionType
    {
        NONE = -1, REVEAL_MAP, NO_ADJACENCY
    }
    public enum MissionType
    {
        /// <summary>
        /// MissionInfo starts at NONE with miData -1, so a unit with no mission also has no target
        /// tile.
        /// </summary>
        NONE = -1, CONSTRUCT, MINE, REPAIR
    }
    public enum OrderType
    {
        NONE = -1, PATENT, RESEARCH, HACK, LAUNCH
    }
    public enum PlayerType
    {
        NONE = -1
    }
    public enum TeamType
    {
        NONE = -1
    }
    public enum GameEventType
    {
        /// <summary>
        /// This enum and the two that follow have no NONE member, so their first member is 0 and no
        /// value marks an absent entry.
        /// </summary>
        ACHIEVEMENT, BUILDING_DESTROYED, BUILDING_DESTROY_EVENT, CLAIM_FINISH, CONSTRUCTION_STARTED, HQ_FOUNDED, HQ_UPGRADE,
        HOLOGRAM_REVEALED, PATENT_SENT, QUIP, SABOTAGE, SABOTAGE_REVERSAL, STEAM_STAT
    }
    public enum StatEventType
    {
        SABOTAGE, SABOTAGE_CAUGHT, UPGRADE
    }
    public enum StatsType
    {
        MISCELLANEOUS, RESOURCE, SABOTAGED, SABOTAGING
    }
    public enum VisibilityType
    {
        NONE = -1, VISIBLE
    }
#endregion
}
