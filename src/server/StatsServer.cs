/*
 * Counters live sparsely in a tuple-keyed dictionary, so unset ones read as zero; events are
 * stamped with the game's turn at the time they are added.
 */
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region StatsServer
    /// <summary>
    /// The game's statistics: counters by kind, sub-stat, player and index, and a log of stat events.
    /// </summary>
    public class StatsServer
    {
        protected GameServer mpGame = null;
        protected Dictionary<(StatsType, int, PlayerType, int), int> mStats = new Dictionary<(StatsType, int, PlayerType, int), int>();
        public List<(int iTurn, PlayerType ePlayer, StatEventType eType, int iData1, int iData2, int iData3, int iData4)> maEvents =
            new List<(int, PlayerType, StatEventType, int, int, int, int)>();

        public StatsServer(GameServer pGame)
        {
            mpGame = pGame;
        }

        public virtual void addEvent(PlayerType ePlayer, StatEventType eType, int iData1, int iData2, int iData3, int iData4)
        {
            // The turn comes from mpGame, so the constructor must have been given a game.
            maEvents.Add((mpGame.getTurnCount(), ePlayer, eType, iData1, iData2, iData3, iData4));
        }

        public virtual void changeStat(StatsType eType, int iStat, PlayerType ePlayer, int iIndex, int iChange = 1)
        {
            // Reading through getStat lets the first change start from zero: for a missing key,
            // the default change of 1 stores 1.
            mStats[(eType, iStat, ePlayer, iIndex)] = getStat(eType, iStat, ePlayer, iIndex) + iChange;
        }

        public virtual int getStat(StatsType eType, int iStat, PlayerType ePlayer, int iIndex)
        {
            int iValue;
            // A missing key returns 0 without adding an entry.
            return mStats.TryGetValue((eType, iStat, ePlayer, iIndex), out iValue) ? iValue : 0;
        }
    }
#endregion
}
