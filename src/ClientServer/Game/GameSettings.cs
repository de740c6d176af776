using System.Collections.Generic;

namespace Offworld.GameCore
{
#region GameSettings
    /// <summary>
    /// What a caller chooses for a new game: the map, the seed, the players and the rules.
    /// </summary>
    public class GameSettings
    {
        public int miWidth = 20;
        public int miHeight = 20;
        public int miSeed = 0;
        /// <summary>One entry a player: true if the player is human.</summary>
        public List<bool> mabHuman = new List<bool> { true, false };
        /// <summary>One team a player; null puts each player on a team of his own.</summary>
        public List<TeamType> maeTeam = null;
        public RulesSetType meRulesSet = (RulesSetType)0;
        public HashSet<GameOptionType> maeGameOptions = new HashSet<GameOptionType>();
        public bool mbCampaign = false;
        /// <summary>The perks that the human players bring into a campaign game.</summary>
        public List<PerkType> maePerks = new List<PerkType>();
        public int miStartMoney = 1000;
        public int miStartClaims = 5;
        /// <summary>Each player's starting stock of each resource.</summary>
        public int miStartResources = 0;
        /// <summary>Money (or, below 0, debt) a player gets for founding when the map is revealed.</summary>
        public int miFoundMoney = 0;
        /// <summary>One tile in this many gets a resource deposit when the map is laid.</summary>
        public int miResourceOdds = 3;
        /// <summary>One tile in this many is geothermal; 0: none.</summary>
        public int miGeothermalOdds = 0;
        /// <summary>A Seven Sols game: the players trade in the colony's shares, got through modules or (mbSevenSolsWholesale) wholesale slots.</summary>
        public bool mbSevenSols = false;
        public bool mbSevenSolsWholesale = false;
        /// <summary>The turns of a day, and the game's last day.</summary>
        public int miDayTurns = 100;
        public int miLastDay = 7;
        /// <summary>The human players' handicap, which sets how often the AI trades stock.</summary>
        public HandicapType meHumanHandicap = (HandicapType)0;
    }
#endregion
}
