/*
 * Builds GameEvent records and appends them to maEvents in call order, each stamped with the turn
 * count of the GameServer given at construction. Every public Add method goes through add, which
 * fills the common fields and returns the event, so a caller can set the fields add does not take:
 * a stat's name, a reversal's defence, a sabotage's lists. getEvents filters that list by type and
 * removes nothing.
 */
using System;
using System.Collections.Generic;

namespace Offworld.GameCore
{
#region GameEventsServer
    /// <summary>
    /// Records each event and achievement of the game, in order, for the host to read (maEvents).
    /// </summary>
    public class GameEventsServer
    {
        protected GameServer mpGame = null;
        /// <summary>
        /// This class only appends, so the list grows for the whole game; getEvents returns new
        /// lists that share the same event objects.
        /// </summary>
        public List<GameEvent> maEvents = new List<GameEvent>();

        public GameEventsServer(GameServer pGame)
        {
            mpGame = pGame;
        }

        /// <summary>
        /// The turn is read at call time, so every event added during one turn gets the same
        /// miTurn.
        /// </summary>
        protected virtual GameEvent add(GameEventType eType, PlayerType ePlayer, PlayerType eOther, int iTileID, int iData)
        {
            GameEvent pEvent = new GameEvent { meType = eType, miTurn = mpGame.getTurnCount(), mePlayer = ePlayer, meOtherPlayer = eOther, miTileID = iTileID, miData = iData };
            maEvents.Add(pEvent);
            return pEvent;
        }

        /// <summary>The events of one type, in order.</summary>
        public virtual List<GameEvent> getEvents(GameEventType eType) { return maEvents.FindAll(pEvent => pEvent.meType == eType); }

        /// <summary>
        /// Events without a place get tile -1, and miData holds the enum value cast to int.
        /// </summary>
        public virtual void AddAchievement(PlayerType ePlayer, AchievementType eAchievement) { add(GameEventType.ACHIEVEMENT, ePlayer, PlayerType.NONE, -1, (int)eAchievement); }
        /// <summary>
        /// Takes the player object but stores its PlayerType; the stat's name goes on the returned
        /// event.
        /// </summary>
        public virtual void AddSteamStat(PlayerServer pPlayer, String zStat) { add(GameEventType.STEAM_STAT, pPlayer.getPlayer(), PlayerType.NONE, -1, -1).mzName = zStat; }
        public virtual void AddClaimFinish(PlayerType ePlayer, int iTileID) { add(GameEventType.CLAIM_FINISH, ePlayer, PlayerType.NONE, iTileID, -1); }
        public virtual void AddConstructionStarted(PlayerType ePlayer, BuildingType eBuilding, int iTileID) { add(GameEventType.CONSTRUCTION_STARTED, ePlayer, PlayerType.NONE, iTileID, (int)eBuilding); }
        public virtual void AddBuildingDestroyed(PlayerType ePlayer, int iTileID, BuildingType eBuilding) { add(GameEventType.BUILDING_DESTROYED, ePlayer, PlayerType.NONE, iTileID, (int)eBuilding); }
        public virtual void AddBuildingDestroyEvent(PlayerType ePlayer, BuildingType eBuilding) { add(GameEventType.BUILDING_DESTROY_EVENT, ePlayer, PlayerType.NONE, -1, (int)eBuilding); }
        public virtual void AddHQFounded(PlayerType ePlayer, int iTileID) { add(GameEventType.HQ_FOUNDED, ePlayer, PlayerType.NONE, iTileID, -1); }
        public virtual void AddHQUpgrade(PlayerType ePlayer, HQLevelType eLevel) { add(GameEventType.HQ_UPGRADE, ePlayer, PlayerType.NONE, -1, (int)eLevel); }
        public virtual void AddHologramRevealed(PlayerType eOwner, BuildingType eBuilding, int iTileID) { add(GameEventType.HOLOGRAM_REVEALED, eOwner, PlayerType.NONE, iTileID, (int)eBuilding); }
        public virtual void AddPatentSent(PlayerType eFrom, PlayerType eTo, PatentType ePatent) { add(GameEventType.PATENT_SENT, eFrom, eTo, -1, (int)ePatent); }
        public virtual void AddQuip(PlayerType ePlayer, PlayerType eTo, TextType eQuip) { add(GameEventType.QUIP, ePlayer, eTo, -1, (int)eQuip); }

        public virtual void AddSabotageReversalEvent(SabotageType eDefend, SabotageType eSabotage, int iTileID, PlayerType ePlayer, PlayerType eOwner)
        {
            // The sabotage goes in miData and the defence in miData2; ePlayer is the actor and
            // eOwner the other player.
            add(GameEventType.SABOTAGE_REVERSAL, ePlayer, eOwner, iTileID, (int)eSabotage).miData2 = (int)eDefend;
        }

        public virtual void AddSabotageEvent(TileServer pTile, PlayerType ePlayer, PlayerType eOldOwner, List<int> aiTileIDs, List<int> aiUnitIDs, List<int> aiDurations, HashSet<PlayerType> aePlayers, SabotageType eSabotage)
        {
            // The tile's ID is read from pTile, so pTile must not be null here.
            GameEvent pEvent = add(GameEventType.SABOTAGE, ePlayer, eOldOwner, pTile.getID(), (int)eSabotage);
            // The lists and the set are stored by reference, not copied, so a later change by the
            // caller shows in the recorded event.
            pEvent.maiTileIDs = aiTileIDs;
            pEvent.maiUnitIDs = aiUnitIDs;
            pEvent.maiDurations = aiDurations;
            pEvent.maePlayers = aePlayers;
        }
    }
#endregion
}
