using System;
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region GameEvent
    /// <summary>
    /// One event of the game, for the host to show: what happened, when, who did it, to whom and where.
    /// </summary>
    public class GameEvent
    {
        public GameEventType meType;
        public int miTurn;
        /// <summary>The player who acted (or got the achievement, the quip's speaker...).</summary>
        public PlayerType mePlayer = PlayerType.NONE;
        /// <summary>The other player: the target's owner, the patent's receiver, the old owner after a takeover, the quip's listener.</summary>
        public PlayerType meOtherPlayer = PlayerType.NONE;
        public int miTileID = -1;
        /// <summary>The event's type value: the achievement, building, HQ level, patent, sabotage or quip text.</summary>
        public int miData = -1;
        /// <summary>A sabotage reversal's defence.</summary>
        public int miData2 = -1;
        /// <summary>A Steam stat's name.</summary>
        public String mzName = null;
        /// <summary>A sabotage's tiles hit, each with its effect's duration, and the units destroyed.</summary>
        public List<int> maiTileIDs = null;
        public List<int> maiDurations = null;
        public List<int> maiUnitIDs = null;
        /// <summary>The players whose stats a sabotage touched.</summary>
        public HashSet<PlayerType> maePlayers = null;
    }
#endregion
}
