using Offworld.SystemCore;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Offworld.GameCore
{
    /// <summary>
    /// This class represents the player on the server side.  All function calls on this should affect the game state.
    /// </summary>
    public partial class PlayerServer : PlayerClient
    {

        //
        // Misc Functions
        //

        /// <summary>
        /// THis function performs a sabotage against another player and triggers all relevant retaliation and events.
        /// </summary>
        /// <param name="pTile">The tile the sabotage is targetting</param>
        /// <param name="eSabotage">The sabotage type</param>
        public virtual void sabotage(TileServer pTile, SabotageType eSabotage)
        {
            //ensure we can sabotage the tile
            if (!canSabotage(pTile, eSabotage, null))
            {
                // Returning before changeSabotageCount means a rejected sabotage uses up nothing.
                return;
            }

            //these sets are to track which secondary players we need to send events to and which we should record stats for
            HashSet<PlayerType> secPlayers = new HashSet<PlayerType>(); //track secondary players
            // Sets keep each affected player to one entry, even when several of their tiles or
            // units are hit. secPlayers may include non-real owners and the attacker; statPlayers
            // only gets the players added explicitly.
            HashSet<PlayerType> statPlayers = new HashSet<PlayerType>(); //track secondary players to record stats for

            //decrement the number of sabotges of this type we can use
            changeSabotageCount(eSabotage, -1);

            //track the original owner of a tile that gets taken over
            PlayerType eOldOwner = PlayerType.NONE;

            //get the sabotage info
            InfoSabotage pSabotage = infos().sabotage(eSabotage);

            //check if the tile contains a defense - trigger sabotage reversal
            if (pTile.getDefendSabotage() != SabotageType.NONE && pTile.isClaimed() && pSabotage.mbTriggersDefense)
            {
                //increment the sabotage count on the owner of the tile
                pTile.ownerServer().changeSabotageCount(eSabotage, 1);

                //add the owner of the tile to the list of player affected and to the stats list
                secPlayers.Add(pTile.getOwner());

                //if the owner is real, track his stat and event
                if (pTile.isOwnerReal())
                {
                    // Only real owners go into the stats set, while any owner still receives the
                    // reversal event.
                    statPlayers.Add(pTile.getOwner());

                    //if the owner is an ai, make a counter sabotage quip
                    if (isHuman() && !pTile.ownerServer().isHumanTeam())
                    {
                        pTile.ownerServer().AI_quip(getPlayer(), infos().character(pTile.ownerServer().getCharacter()).meQuipCaughtSabotage);
                    }
                }

                //create the sabotage reversal event
                gameServer().gameEventsServer().AddSabotageReversalEvent(pTile.getDefendSabotage(), eSabotage, pTile.getID(), getPlayer(), pTile.getOwner());

                //make stat for sabotage reversal
                gameServer().gameEventsServer().AddSteamStat(pTile.ownerServer(), "CaughtSabotage");
                // The event is recorded for the attacker, with the tile owner as the target.
                gameServer().statsServer().addEvent(getPlayer(), StatEventType.SABOTAGE_CAUGHT, (int)pTile.getOwner(), (int)eSabotage, -1, -1);

                //stats for sabotage
                if (pSabotage.mbHostile)
                {
                    gameServer().statsServer().changeStat(StatsType.SABOTAGED, 2, pTile.getOwner(), (int)eSabotage);
                }

                //set the defense of the owner to be temperarily removed
                pTile.setDefendTime(infos().sabotage(pTile.getDefendSabotage()).miDefendTime);
                // setDefendTime reads the defending sabotage's info, so it has to run before the
                // defense is cleared on the next line; swapped, it would look up NONE.
                pTile.setDefendSabotage(SabotageType.NONE);

                //test the achievement for catching a sabotage
                if (isHuman() && pTile.isOwnerReal() && !pTile.ownerServer().wasEverHuman())
                {
                    gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_AI_CAUGHT_SABOTAGE"));
                }
            }
            else
            {
                //track effected tiles
                List<int> iTileIDList = new List<int>();

                //track durations for overclocking or underclocking
                List<int> iDurationList = new List<int>();

                //track affected units
                List<int> iUnitIDList = new List<int>();

                //track the rule achievements - built 2 offworld markets
                AchievementType eAchievementBoost2OWMarket = infos().getType<AchievementType>("ACHIEVEMENT_BOOST_TWO_OFFWORLDS");
                int iOffworldMarketCount = 0;

                //apply unit damage to everything in range for either an air boost or EMP
                int iUnitRange = pSabotage.miDestroyUnitRange;
                // Unit destruction is independent of the tile effects below, so one sabotage type
                // can both kill units and affect tiles.
                if (iUnitRange > 0)
                {
                    // The configured range is widened by one step. A miDestroyUnitRange of 2
                    // reaches units up to 3 steps away.
                    iUnitRange++;

                    // killUnit and createUnit below change the unit collection, so the loop runs
                    // over a copy. Units recreated during the loop are not in the copy and survive
                    // this sabotage.
                    List<UnitServer> cUnitList = new List<UnitServer>();
                    foreach (KeyValuePair<int, UnitClient> pair in gameServer().getUnitDictionary())
                    {
                        cUnitList.Add((UnitServer)pair.Value);
                    }
                    int iUnitsDestroyed = 0;
                    foreach (UnitServer pUnit in cUnitList)
                    {
                        bool bDestroy = false;

                        //test immunity
                        if (!infos().unit(pUnit.getType()).mbImmuneDestroy)
                        {
                            if (Utils.stepDistanceTile(pTile, pUnit.tileServer()) <= iUnitRange)
                            {
                                bDestroy = true;
                            }
                        }

                        //destroy if needed
                        if (bDestroy)
                        {
                            //we need to capture the mission type/data so we can duplicate it and save it for ourselves
                            MissionType eMission = pUnit.getMissionInfo().meMission;
                            // The mission is read before killUnit so that a replacement unit can
                            // be given the same construct or repair job.
                            int iMissionData = pUnit.getMissionInfo().miData;

                            //kill the unit
                            pUnit.ownerServer().killUnit(pUnit, false, false);

                            //recreate the unit if it was a claim unit
                            if (eMission == MissionType.CONSTRUCT || eMission == MissionType.REPAIR)
                            {
                                // The replacement spawns at the owner's closest HQ. An owner with
                                // no HQ loses the unit for good.
                                HQServer pHQ = pUnit.ownerServer().findClosestHQServer(pUnit.tileServer());
                                if (pHQ != null)
                                {
                                    pUnit.ownerServer().createUnit(pUnit.getType(), pUnit.getConstructionType(), pHQ.tileServer()).setMissionInfo(eMission, iMissionData, false);
                                }
                            }
                            
                            secPlayers.Add(pUnit.getOwner());
                            statPlayers.Add(pUnit.getOwner());
                            iUnitIDList.Add(pUnit.getID());
                            iTileIDList.Add(pUnit.tileServer().getID());
                            // iTileIDList and iDurationList always grow together and stay
                            // index-aligned for the event. Destroyed units use duration 0.
                            iDurationList.Add(0);
                            iUnitsDestroyed++;
                        }
                    }

                    //test achievement
                    if (isHuman())
                    {
                        AchievementType eAchievement = infos().getType<AchievementType>("ACHIEVEMENT_DESTROY_10_UNITS");
                        // The threshold comes from the achievement info, not from the
                        // achievement's name.
                        int iUnitThreshhold = infos().achievement(eAchievement).miValue;
                        if (iUnitsDestroyed >= iUnitThreshhold)
                        {
                            gameServer().gameEventsServer().AddAchievement(getPlayer(), eAchievement);
                        }
                    }
                }

                //if we have an EMP, attack all tiles in range or pulse out from the target
                int iTileTime = pSabotage.miEffectTime;
                if (iTileTime > 0)
                {
                    //test range - tiles in all directions
                    int iTileRange = pSabotage.miEffectRange;
                    if (iTileRange > 0)
                    {
                        //test achievement
                        AchievementType eAchievementAllBuildings = infos().getType<AchievementType>("ACHIEVEMENT_EMP_20_BUILDINGS");
                        int iAllBuildingsCount = 0;

                        foreach (TileServer pCur in gameServer().tileServerRangeIterator(pTile, iTileRange))
                        {
                            //test immunity
                            if (canSabotageTile(pCur, eSabotage, null))
                            {
                                //test reflection
                                if (pCur.getDefendSabotage() != SabotageType.NONE && pSabotage.mbTriggersDefense)
                                {
                                    // A defended tile in the area is only revealed. It gets no
                                    // effect, no reversal and no entry in the tile lists.
                                    pCur.setRevealDefendSabotage(true);
                                }
                                else if (pCur.isClaimed()) //test for claim - ownerless buildings cannot be sabotaged
                                {
                                    //determine the sabotage time
                                    int iTime = iTileTime;

                                    //reduce the duration based on range and how sabotaged it has been
                                    iTime /= (Utils.stepDistanceTile(pTile, pCur) + 1);
                                    // Duration falls off with distance and with how often this
                                    // sabotage already hit the tile, using integer division at
                                    // each step. With miEffectTime 100, distance 2 and a sabotaged
                                    // count of 5: 100/3 = 33, times 10 = 330, divided by 15 = 22.
                                    iTime *= 10;
                                    iTime /= (10 + pCur.getSabotagedCount(eSabotage));

                                    //double building
                                    int iMaxDur = 0;
                                    // Double time is set before the HQ adjacency modifier below,
                                    // so the owner's HQ never shortens a double effect. Half,
                                    // overload, virus and freeze all use the reduced time.
                                    if (pSabotage.mbDoubleBuilding && pCur.getDoubleTime() < iTime)
                                    {
                                        pCur.setDoubleTime(iTime);
                                        iMaxDur = Math.Max(iMaxDur, iTime);

                                        //check achievement
                                        if (pCur.getTeam() == getTeam())
                                        {
                                            if (pCur.getBuildingType() == infos().achievement(eAchievementBoost2OWMarket).meBuilding)
                                            {
                                                iOffworldMarketCount++;
                                            }
                                        }
                                    }

                                    //apply the headquarters effect of sabotages
                                    if (pCur.isOwnerReal() && pCur.adjacentToHQ(pCur.getOwner()))
                                    {
                                        // The modifier is clamped so the factor is never negative.
                                        // A modifier of -25 turns 22 into 22*75/100 = 16, and -100
                                        // or lower turns the effect to zero.
                                        iTime *= Math.Max(0, pCur.ownerServer().getAdjacentHQSabotageModifier() + 100);
                                        iTime /= 100;
                                    }

                                    //half building
                                    if (pSabotage.mbHalfBuilding && pCur.getHalfTime() < iTime)
                                    {
                                        pCur.setHalfTime(iTime);
                                        iMaxDur = Math.Max(iMaxDur, iTime);
                                    }

                                    //overload building
                                    if (pSabotage.mbOverloadBuilding && pCur.getOverloadTime() < iTime)
                                    {
                                        pCur.setOverloadTime(iTime);
                                        iMaxDur = Math.Max(iMaxDur, iTime);
                                    }

                                    //virus building
                                    if (pSabotage.mbVirusBuilding)
                                    {
                                        if (pCur.getVirusTime() < iTime)
                                        {
                                            pCur.setVirusTime(iTime);
                                            iMaxDur = Math.Max(iMaxDur, iTime);
                                            
                                            testVirusAchievement(pCur);
                                        }

                                        // The hologram is cleared whenever a virus reaches the
                                        // tile, even if the existing virus time was already
                                        // longer.
                                        if (pCur.isWrongBuilding()) //destroy wrong building
                                        {
                                            pCur.setWrongBuilding(false);
                                            BuildingType buildingType = pCur.getConstructionOrBuildingType();
                                            if(buildingType != BuildingType.NONE && pCur.isOwnerReal())
                                            {
                                                gameServer().gameEventsServer().AddHologramRevealed(pCur.getOwner(), buildingType, pTile.getID());
                                            }

                                            if(isHuman())
                                            {
                                                gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_DESTROY_HOLOGRAM"));
                                            }
                                        }
                                    }

                                    //freeze building - possibly modified by the owner
                                    if (pSabotage.mbFreezeBuilding)
                                    {
                                        int iFrozenTime = iTime;
                                        if(pCur.isOwnerReal())
                                        {
                                            // The freeze time is scaled again by the owner's HQ
                                            // frozen modifier, on top of the adjacency modifier
                                            // already in iTime. For example, 16 with a +50
                                            // modifier gives 24.
                                            iFrozenTime *= Math.Max(0, infos().HQ(pCur.ownerServer().getHQ()).miFrozenEffectModifier + 100);
                                            iFrozenTime /= 100;
                                        }

                                        // Effects only ever lengthen; a shorter new time leaves
                                        // the existing one in place.
                                        if(pCur.getFrozenTime() < iFrozenTime)
                                        {
                                            pCur.setFrozenTime(iFrozenTime);
                                            pCur.setFrozenSabotage(eSabotage);
                                            iMaxDur = Math.Max(iMaxDur, iFrozenTime);
                                        }
                                    }

                                    //if we damaged the tile, record the stats/events
                                    secPlayers.Add(pCur.getOwner());
                                    // The tile is recorded even when every effect was already
                                    // longer, in which case its duration is 0.
                                    if (pCur.isOwnerReal())
                                    {
                                        statPlayers.Add(pCur.getOwner());
                                    }
                                    iTileIDList.Add(pCur.getID());
                                    // iMaxDur is the longest effect actually applied on this tile,
                                    // or 0 if none was.
                                    iDurationList.Add(iMaxDur);

                                    //check achievement
                                    if (infos().achievement(eAchievementAllBuildings).meSabotage == eSabotage)
                                    {
                                        // Only sabotages matching the achievement's sabotage type
                                        // count toward it.
                                        iAllBuildingsCount++;
                                    }
                                }
                            }
                        }

                        //test achievement
                        if (isHuman() && iAllBuildingsCount >= infos().achievement(eAchievementAllBuildings).miValue)
                        {
                            gameServer().gameEventsServer().AddAchievement(getPlayer(), eAchievementAllBuildings);
                        }
                    }

                    //if we have a length, we will pulse out from the tile to increase the range
                    int iEffectLength = pSabotage.miEffectLength;
                    // Surge tiles are affected whether claimed or not; only the area effect above
                    // skips unclaimed tiles.
                    if (iEffectLength > 0)
                    {
                        //test achievement
                        AchievementType eAchievementMaxSurge = infos().getType<AchievementType>("ACHIEVEMENT_MAXIMUM_SURGE");
                        int iMaxSurgeCount = 0;

                        //go down the whole length
                        TileServer pSurgeCur = pTile;
                        for (int i = 0; i < iEffectLength; i++)
                        {
                            //test reflection
                            if (pSurgeCur.getDefendSabotage() != SabotageType.NONE && pSabotage.mbTriggersDefense)
                            {
                                pSurgeCur.setRevealDefendSabotage(true);
                                // The surge stops on a defended tile without affecting it. A
                                // defended but unclaimed target skips the reversal branch above,
                                // so the surge ends here at step zero.
                                break;
                            }

                            // Linear falloff along the surge path, multiplying before dividing to
                            // keep precision. With miEffectTime 100 and length 4 the steps get
                            // 100, 75, 50 and 25.
                            int iTime = iTileTime * (iEffectLength - i) / iEffectLength;
                            int iMaxDur = 0;

                            //reduce the time if sabotages have been applied here multiple times recently
                            iTime *= 10;
                            iTime /= (10 + pSurgeCur.getSabotagedCount(eSabotage));

                            //double building
                            if (pSabotage.mbDoubleBuilding && pSurgeCur.getDoubleTime() < iTime)
                            {
                                pSurgeCur.setDoubleTime(iTime);
                                iMaxDur = Math.Max(iMaxDur, iTime);

                                //check achievement
                                if (pSurgeCur.getTeam() == getTeam())
                                {
                                    if (pSurgeCur.getBuildingType() == infos().achievement(eAchievementBoost2OWMarket).meBuilding)
                                    {
                                        iOffworldMarketCount++;
                                    }
                                }
                            }

                            //apply the headquarters effect of sabotages
                            if (pSurgeCur.isOwnerReal() && pSurgeCur.adjacentToHQ(pSurgeCur.getOwner()))
                            {
                                iTime *= Math.Max(0, pSurgeCur.ownerServer().getAdjacentHQSabotageModifier() + 100);
                                iTime /= 100;
                            }

                            //half an effect
                            if (pSabotage.mbHalfBuilding && pSurgeCur.getHalfTime() < iTime)
                            {
                                pSurgeCur.setHalfTime(iTime);
                                iMaxDur = Math.Max(iMaxDur, iTime);
                            }

                            //overload building
                            if (pSabotage.mbOverloadBuilding && pSurgeCur.getOverloadTime() < iTime)
                            {
                                pSurgeCur.setOverloadTime(iTime);
                                iMaxDur = Math.Max(iMaxDur, iTime);
                            }

                            //virus an effect
                            if (pSabotage.mbVirusBuilding)
                            {
                                if(pSurgeCur.getVirusTime() < iTime)
                                {
                                    pSurgeCur.setVirusTime(iTime);
                                    iMaxDur = Math.Max(iMaxDur, iTime);

                                    //test achievement
                                    testVirusAchievement(pSurgeCur);
                                }

                                if (pSurgeCur.isWrongBuilding())
                                {
                                    pSurgeCur.setWrongBuilding(false);

                                    BuildingType buildingType = pSurgeCur.getConstructionOrBuildingType();
                                    if(buildingType != BuildingType.NONE && pSurgeCur.isOwnerReal())
                                    {
                                        gameServer().gameEventsServer().AddHologramRevealed(pSurgeCur.getOwner(), buildingType, pTile.getID());
                                    }

                                    if(isHuman())
                                    {
                                        gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_DESTROY_HOLOGRAM"));
                                    }
                                }
                            }

                            //freeze a building - possibly modified by the building owner
                            if (pSabotage.mbFreezeBuilding)
                            {
                                int iFrozenTime = iTime;
                                if(pSurgeCur.isOwnerReal())
                                {
                                    iFrozenTime *= Math.Max(0, infos().HQ(pSurgeCur.ownerServer().getHQ()).miFrozenEffectModifier + 100);
                                    iFrozenTime /= 100;
                                }

                                if(pSurgeCur.getFrozenTime() < iFrozenTime)
                                {
                                    pSurgeCur.setFrozenTime(iFrozenTime);
                                    pSurgeCur.setFrozenSabotage(eSabotage);
                                    iMaxDur = Math.Max(iMaxDur, iFrozenTime);
                                }
                            }

                            //if we damaged the tile, record the stats/events
                            secPlayers.Add(pSurgeCur.getOwner());
                            if (pSurgeCur.isOwnerReal())
                            {
                                statPlayers.Add(pSurgeCur.getOwner());
                            }
                            iTileIDList.Add(pSurgeCur.getID());
                            iDurationList.Add(iMaxDur);

                            //check achievement
                            if (infos().achievement(eAchievementMaxSurge).meSabotage == eSabotage)
                            {
                                iMaxSurgeCount++;
                            }

                            //find highest tile in 4 direactions - create a super random ordering
                            TileServer pHighest = null;
                            // Starting at zero guarantees that any candidate, since it scores at
                            // least 1, replaces the null choice.
                            int iHighestSurge = 0;
                            foreach (TileServer pDir in gameServer().tileServerAdjacentAll(pSurgeCur))
                            {
                                if (canSabotageTile(pDir, eSabotage, null))
                                {
                                    //prevent backtracking
                                    if (!iTileIDList.Contains(pDir.getID()))
                                    {
                                        // Scores run from 1 to 1000, and undefended tiles get 1001
                                        // to 2000. Any undefended neighbour therefore beats any
                                        // defended one, and a defended tile is picked only when it
                                        // is the last option. Ties keep the first tile seen.
                                        int iChance = gameServer().random().Next(1000) + 1;

                                        //pulses prefer nondefending buildings
                                        if (pDir.getDefendSabotage() == SabotageType.NONE)
                                        {
                                            iChance += 1000;
                                        }

                                        if (iChance > iHighestSurge)
                                        {
                                            pHighest = pDir;
                                            iHighestSurge = iChance;
                                        }
                                    }
                                }
                            }

                            //go to the new highest tile - if we can't, we broke myself into a box on the map or found a dead end
                            if (pHighest != null)
                            {
                                pSurgeCur = pHighest;
                            }
                            else
                            {
                                break;
                            }
                        }

                        //test achievement
                        if (isHuman() && iMaxSurgeCount >= infos().achievement(eAchievementMaxSurge).miValue)
                        {
                            gameServer().gameEventsServer().AddAchievement(getPlayer(), eAchievementMaxSurge);
                        }
                    }
                }

                //check boost achievement for two offworld markets boosted
                if (isHuman() && iOffworldMarketCount > 1)
                {
                    // Counts boosted markets of the attacker's team from both the area effect and
                    // the surge; at least two are needed.
                    gameServer().gameEventsServer().AddAchievement(getPlayer(), eAchievementBoost2OWMarket);
                }

                //reduce the resource level on the target planet
                int iResourceLevel = pSabotage.miResourceLevelChange;
                // Only negative level changes are applied; zero or positive values do nothing
                // here.
                if (iResourceLevel < 0)
                {
                    //apply the headquarters effect of sabotages
                    if (pTile.isClaimed() && pTile.isOwnerReal() && pTile.adjacentToHQ(pTile.getOwner()))
                    {
                        iResourceLevel *= Math.Max(0, pTile.ownerServer().getAdjacentHQSabotageModifier() + 100);
                        iResourceLevel /= 100;
                    }
                    //don't allow featureless
                    if (iResourceLevel == 0)
                    {
                        // Scaling truncates toward zero, so a level change of -1 with a -50
                        // modifier gives -1*50/100 = 0. Forcing it back to -1 means HQ adjacency
                        // can weaken a bomb but never cancel it.
                        iResourceLevel = -1;
                    }

                    // Each pass lowers every bombable resource on the tile by one level. A
                    // resource stops dropping once it reaches a level whose info has mbCanBomb
                    // false.
                    for (int i = 0; i < -iResourceLevel; i++)
                    {
                        foreach (InfoResource pInfo in infos().resources())
                        {
                            ResourceLevelType eOldLevel = pTile.getResourceLevel(pInfo.meType, false);

                            if (eOldLevel > ResourceLevelType.NONE)
                            {
                                if (infos().resourceLevel(eOldLevel).mbCanBomb)
                                {
                                    //lower the resource by one level
                                    pTile.changeResourceLevel(pInfo.meType, -1);

                                    //record stats for achievement and quests
                                    if (pTile.isClaimed())
                                    {
                                        // Players are recorded only for claimed tiles, and only
                                        // when a level actually dropped.
                                        secPlayers.Add(pTile.getOwner());

                                        if (pTile.isOwnerReal())
                                        {
                                            statPlayers.Add(pTile.getOwner());
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //test the achievement for nuking two resources and leaving a bad environment behind
                    if (isHuman())
                    {
                        int iCount = 0;
                        foreach (InfoResource pInfo in infos().resources())
                        {
                            ResourceLevelType eLevel = pTile.getResourceLevel(pInfo.meType, false);

                            // Counts resources left at a level that can no longer be bombed; two
                            // or more qualify.
                            if (eLevel > ResourceLevelType.NONE && !infos().resourceLevel(eLevel).mbCanBomb)
                            {
                                iCount++;
                            }
                        }

                        if (iCount > 1)
                        {
                            gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_NUKE_TWO_RESOURCES_TRACE"));
                        }
                    }
                }

                //takeover the building over a period of time if this is the deathray
                int iTakeoverTime = pSabotage.miTakeoverTime;
                if (iTakeoverTime > 0)
                {
                    //apply the headquarters effect of sabotages
                    if (pTile.isClaimed() && pTile.isOwnerReal() && pTile.adjacentToHQ(pTile.getOwner()))
                    {
                        iTakeoverTime *= Math.Max(0, pTile.ownerServer().getAdjacentHQSabotageModifier() + 100);
                        iTakeoverTime /= 100;
                    }

                    // Checked again because the HQ modifier can bring the time to zero. For
                    // example, 30 with a -100 modifier gives 0, and then no takeover happens at
                    // all.
                    if (iTakeoverTime > 0)
                    {
                        //test the achievement for taking over a hidden market
                        if (isHuman() && pTile.isWrongBuilding() && !pTile.showCorrectBuilding(getTeam(), true))
                        {
                            BuildingType oldType = pTile.getBuildingType();
                            if (oldType != BuildingType.NONE)
                            {
                                AchievementType eAchievementTakeover = infos().getType<AchievementType>("ACHIEVEMENT_MUTINY_HIDDEN_OFFWORLD");
                                if (infos().achievement(eAchievementTakeover).meBuilding == oldType)
                                {
                                    gameServer().gameEventsServer().AddAchievement(getPlayer(), eAchievementTakeover);
                                }
                            }
                        }

                        // The previous owner must be read before setOwner below. It is only set
                        // here, so the sabotage event gets NONE for every other kind of sabotage.
                        eOldOwner = pTile.getOwner();
                        secPlayers.Add(pTile.getOwner());
                        if (pTile.isOwnerReal())
                        {
                            statPlayers.Add(pTile.getOwner());
                        }

                        //change the takeover time and owner
                        pTile.setOwner(getPlayer(), false);
                        // This is evaluated after the owner change, so it concerns the attacker.
                        // When the attacker is now the real owner the takeover time is zero;
                        // otherwise iTakeoverTime counts down.
                        pTile.setTakeoverTime(pTile.isOwnerReal() ? 0 : iTakeoverTime); //set for removal if original owner

                        //test achievements
                        if (isHuman())
                        {
                            if(pTile.isOwnerReal())
                            {
                                gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_MUTINY_BACK"));
                            }
                            else if(pTile.isBuilding()) //trigger for the first tile only recursively - don't need to recheck every time
                            {
                                //check adjacent for matching buildings
                                for (DirectionType dir = DirectionType.NW; dir < DirectionType.NUM_TYPES; dir++)
                                {
                                    TileClient adjTile = gameServer().tileServerAdjacent(pTile, dir);
                                    if(adjTile != null)
                                    {
                                        if(adjTile.isTakeover() && adjTile.getOwner() == getPlayer() && adjTile.getBuildingType() == pTile.getBuildingType())
                                        {
                                            gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_MUTINY_ADJACENT"));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //spawn a unit supporting the sabotage
                UnitType eSabotageUnitType = pSabotage.meUnit;
                if (eSabotageUnitType != UnitType.NONE)
                {
                    //if we plunder, spawn at the target
                    HQServer pHQ = findClosestHQServer(pTile);
                    // Spawns at the target when the sabotage plunders or when this player has no
                    // HQ; otherwise at the closest HQ.
                    TileServer pSpawnTile = (pSabotage.miPlunderQuantity <= 0 && pHQ != null) ? pHQ.tileServer() : pTile;

                    UnitServer pSabotageUnit = createUnit(eSabotageUnitType, BuildingType.NONE, pSpawnTile);
                    if (pSabotageUnit != null)
                    {
                        //set the unit for plundering
                        pSabotageUnit.setHarvestQuantity(pSabotage.miHarvestQuantity);
                        pSabotageUnit.setPlunderQuantity(pSabotage.miPlunderQuantity);

                        //mark the sabotage type
                        pSabotageUnit.setSabotageType(eSabotage);

                        //if the unit is a plunderer, order it to plunder (can never fill up from the newly spawned tile)
                        //NOTE: We need to still spawn a plunderer if we spawn to plunder (sabotage types that have plunder and a different unit in this case)
                        if (pSabotageUnit.getHarvestQuantity() > 0)
                        {
                            // Units with a harvest quantity are sent to mine the target tile
                            // itself.
                            pSabotageUnit.setMissionInfo(MissionType.MINE, pTile.getID(), false);

                            secPlayers.Add(getPlayer());
                            statPlayers.Add(getPlayer());
                        }
                    }
                }

                //damage a building
                int iBuildingDamage = pSabotage.miDamageBuilding;
                if (iBuildingDamage > 0)
                {
                    //capture the building type - may be none if nothing but an empty claim
                    BuildingType eType = pTile.getConstructionOrBuildingType();

                    //apply the headquarters effect of sabotages
                    if (pTile.isClaimed() && pTile.isOwnerReal() && pTile.adjacentToHQ(pTile.getOwner()))
                    {
                        iBuildingDamage *= Math.Max(0, pTile.ownerServer().getAdjacentHQSabotageModifier() + 100);
                        iBuildingDamage /= 100;
                    }

                    //damage the building if it exists
                    if (pTile.isBuilding())
                    {
                        // destroyBuilding replaces the building with a damaged construction. An
                        // existing construction just has its damage overwritten, and an empty
                        // claim takes no damage but still records players.
                        destroyBuilding(pTile.buildingServer(), iBuildingDamage);
                    }
                    else if(pTile.isConstruction())
                    {
                        ConstructionServer pConstruction = pTile.constructionServer();
                        pConstruction.setDamage(iBuildingDamage);
                    }

                    secPlayers.Add(pTile.getOwner());

                    if (pTile.isOwnerReal())
                    {
                        statPlayers.Add(pTile.getOwner());
                    }

                    //test achievements
                    if (isHuman())
                    {
                        // The real owner is tested, so dynamiting your own building counts even
                        // while another player holds it through takeover.
                        if (pTile.getRealOwner() == getPlayer())
                        {
                            gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_DYNAMITE_OWN_BUILDING"));
                        }

                        AchievementType eAchievementDynamiteOWM = infos().getType<AchievementType>("ACHIEVEMENT_DYNAMITE_OFFWORLD_MARKET");
                        // eType was captured before destroyBuilding, so this check sees the
                        // building that stood there.
                        if (eType == infos().achievement(eAchievementDynamiteOWM).meBuilding)
                        {
                            gameServer().gameEventsServer().AddAchievement(getPlayer(), eAchievementDynamiteOWM);
                        }
                    }
                }

                //take back claim
                if (pSabotage.mbReturnClaim)
                {
                    // Passing true marks this as a sabotage return. canReturnClaim may still
                    // refuse, but the players are recorded either way.
                    returnClaim(pTile, true); //sabotage so we don't get the credit and trigger half sabotages

                    secPlayers.Add(getPlayer());
                    statPlayers.Add(getPlayer());
                }

                //trigger this event
                if (pSabotage.mbAuctionTile)
                {
                    gameServer().startAuction(AuctionType.TILE, pTile.getID(), -1, false);

                    secPlayers.Add(getPlayer());
                    statPlayers.Add(getPlayer());
                }

                //wrong building
                if (pSabotage.mbWrongBuilding)
                {
                    pTile.setWrongBuilding(true);

                    secPlayers.Add(pTile.getOwner());

                    if (!pSabotage.mbAnnounce)
                    {
                        // Unannounced sabotages credit the real owner, even when the tile is shown
                        // as someone else's.
                        statPlayers.Add(pTile.getRealOwner());
                    }
                    else
                    {
                        if (pTile.isOwnerReal())
                        {
                            statPlayers.Add(pTile.getOwner());
                        }
                    }
                }

                //reveal building
                //NOTE: It only needs to be revealed for the same tile, other teams will just not see the enemy has already revealed it
                if (pSabotage.mbRevealBuilding)
                {
                    pTile.setRevealBuilding(getTeam(), true);

                    secPlayers.Add(pTile.getOwner());

                    if (!pSabotage.mbAnnounce)
                    {
                        statPlayers.Add(pTile.getRealOwner());
                    }
                    else
                    {
                        if (pTile.isOwnerReal())
                        {
                            statPlayers.Add(pTile.getOwner());
                        }
                    }

                    //test achievement
                    if (isHuman())
                    {
                        // Checks offsets from -1 to 1 on both axes, target included. The
                        // achievement may be added once for each matching tile.
                        int iDist = 1;
                        for (int iDX = -iDist; iDX <= iDist; iDX++)
                        {
                            for (int iDY = -iDist; iDY <= iDist; iDY++)
                            {
                                TileServer pAdj = gameServer().tileServerRange(pTile, iDX, iDY, iDist);
                                if (pAdj != null)
                                {
                                    if (pAdj.isWrongBuilding() && pAdj.getTeam() != getTeam())
                                    {
                                        gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_REVEALED_HOLOGRAM"));
                                    }
                                }
                            }
                        }
                    }
                }

                //new resource
                if (pSabotage.mbNewResource)
                {
                    TerrainGenerator.addResource(gameServer(), pTile, true);

                    //update the claim status for all clients
                    secPlayers.Add(getPlayer());
                    statPlayers.Add(getPlayer());

                    // After a new resource is added, only this player can claim the tile for
                    // NEW_RESOURCE_CLAIM_BLOCK_TIME.
                    pTile.setClaimBlockPlayer(getPlayer());
                    pTile.setClaimBlockTime(infos().Globals.NEW_RESOURCE_CLAIM_BLOCK_TIME);

                    //test for achievement for building a building on a triple deposit
                    if(isHuman() && pTile.getResourceCount() > 1)
                    {
                        gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_MULTIPLE_NEW_RESOURCES"));
                    }
                }

                //defend sabotages
                if (pSabotage.mbDefendSabotage)
                {
                    pTile.setDefendSabotage(eSabotage);

                    secPlayers.Add(pTile.getOwner());

                    if (!pSabotage.mbAnnounce)
                    {
                        statPlayers.Add(pTile.getRealOwner());
                    }
                    else
                    {
                        if (pTile.isOwnerReal())
                        {
                            statPlayers.Add(pTile.getOwner());
                        }
                    }

                    //test for achievement
                    if(isHuman() && pTile.getOwner() == getPlayer() && pTile.getRealOwner() != getPlayer())
                    {
                        gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_DEFEND_MUTINY_BUILDING"));
                    }
                }

                //increment the sabotaged count on all sabotaged tiles
                pTile.incrementSabotagedCount(eSabotage);
                foreach (int iID in iTileIDList)
                {
                    TileServer pRecord = gameServer().tileServer(iID);
                    // The target is counted once on the line above, whether or not it is also in
                    // the list.
                    if (pRecord != pTile) //don't double count this tile
                    {
                        pRecord.incrementSabotagedCount(eSabotage);
                    }
                }

                //send a quip if they are sabotaging someone who is claimed, human, and AI
                if (pTile.isClaimed() && pTile.isOwnerReal() && isHuman() && !pTile.ownerServer().isHumanTeam() && gameServer().randomMisc().Next(5) == 0)
                {
                    pTile.ownerServer().AI_quip(getPlayer(), infos().character(pTile.ownerServer().getCharacter()).meQuipHitSabotage);
                }

                //stats for sabotaging that secondary player (and yourself)
                foreach (PlayerType eSecPlayer in secPlayers)
                {
                    gameServer().statsServer().addEvent(getPlayer(), StatEventType.SABOTAGE, (int)eSecPlayer, (int)eSabotage, -1, -1);
                }


                //create the sabotage event
                gameServer().gameEventsServer().AddSabotageEvent(pTile, getPlayer(), eOldOwner, iTileIDList, iUnitIDList, iDurationList, statPlayers, eSabotage);
            }

            //statistics
            if (pSabotage.mbHostile)
            {
                // This runs for both the reversal and the normal path. In the normal path
                // secPlayers can include the attacker, who then also has their own sabotaged count
                // raised.
                foreach (PlayerType eSecPlayer in secPlayers)
                {
                    gameServer().playerServer(eSecPlayer).incrementSabotagedCount();

                    gameServer().statsServer().changeStat(StatsType.SABOTAGING, 0, getPlayer(), (int)eSecPlayer);
                    gameServer().statsServer().changeStat(StatsType.SABOTAGED, 1, eSecPlayer, (int)eSabotage);
                }
                gameServer().statsServer().changeStat(StatsType.SABOTAGED, 0, getPlayer(), (int)eSabotage);
            }
        }

        /// <summary>
        /// Tests a building to see if there would be negative revenue if it was infected with a virus
        /// </summary>
        /// <param name="pTile"></param>
        private void testVirusAchievement(TileServer pTile)
        {
            //if my building is AI
            if (!isHuman())
            {
                // Only human saboteurs can earn this achievement.
                return;
            }

            //if the building is not owned by a player, no achievement
            if (!pTile.isOwnerReal())
            {
                return;
            }

            //get the building
            BuildingServer pBuilding = pTile.buildingServer();

            //if the tile isn't a building, no achievement
            if (pBuilding == null)
            {
                return;
            }

            //compute the building income
            int iRevenue = gameServer().calculateRevenue(pBuilding.getType(), pTile, pBuilding.getOwner(), pBuilding.getConnections(), false, false, 0, 0, 100, false);

            //if the income is less than zero
            if (iRevenue < 0)
            {
                // Awarded when the infected building's computed revenue is negative.
                gameServer().gameEventsServer().AddAchievement(getPlayer(), infos().getType<AchievementType>("ACHIEVEMENT_NETWORK_VIRUS_UNPROFITABLE"));
            }
        }

        /// <summary>
        /// Returns null when founding is not allowed.
        /// </summary>
        public virtual HQServer found(TileServer pTile, HQType eHQ)
        {
            //test if the option is valid
            if (!canFound(pTile, eHQ, true))
            {
                return null;
            }

            //get HQ type
            setHQ(eHQ);

            //place the HQ
            HQServer pHQ = createHQ(pTile);

            //test for a visibility option
            if (getNumHQs() == 1)
            {
                //record the star stat
                gameServer().statsServer().changeStat(StatsType.MISCELLANEOUS, 10, getPlayer(), 0, gameServer().getTurnCount());

                // Found money is applied only for the first HQ and only with the reveal-map
                // option. A positive amount is added to money, a negative one is passed to
                // changeDebt, and zero does nothing.
                if (gameServer().isGameOption(GameOptionType.REVEAL_MAP))
                {
                    int iMoney = gameServer().getFoundMoney();
                    if (iMoney > 0)
                    {
                        changeMoney(iMoney);
                        gameServer().statsServer().changeStat(StatsType.MISCELLANEOUS, 0, getPlayer(), 0, iMoney);
                    }
                    else if (iMoney < 0)
                    {
                        changeDebt(iMoney);
                        gameServer().statsServer().changeStat(StatsType.MISCELLANEOUS, 1, getPlayer(), 0, iMoney);
                    }
                }
            }

            //all tiles become visible to this player
            gameServer().tileServerAll().ForEach(tile => tile.increaseVisibility(getPlayer(), VisibilityType.VISIBLE, false));

            //if we built all the HQs, mark founded
            if (getNumHQs() == 1 + infos().HQ(getHQ()).miExtraHQs)
            {
                // Founding completes when the HQ count reaches 1 + miExtraHQs. With miExtraHQs 2,
                // the third HQ completes it.
                makeHQFounded(pTile);
            }

            return pHQ;
        }

        public virtual void upgrade()
        {
            //ensure we can upgrade
            if (!canUpgrade(true))
            {
                return;
            }

            //spend resources for upgrade
            for (ResourceType eType = 0; eType < infos().resourcesNum(); eType++)
            {
                // The cost is read at the current level, before incrementHQLevel below.
                int iCost = getUpgradeResourceCost(eType, getHQLevel());
                if (iCost > 0)
                {
                    spend(eType, iCost);
                    // The stat records the cost scaled by 1000.
                    gameServer().statsServer().changeStat(StatsType.RESOURCE, 7, getPlayer(), (int)eType, iCost * 1000);
                }
            }

            //increment the HQ level
            incrementHQLevel();

            //upgrade claims
            changeClaims(getLevelClaims(getHQLevel()));

            //remove the claim bonus if it was for that level
            if (getHQClaimBonus() == getHQLevel())
            {
                // A claim bonus tied to the level just reached is used up by this upgrade.
                setHQClaimBonus(HQLevelType.NONE);
            }

            //increment sabotages
            for (SabotageType eType = 0; eType < infos().sabotagesNum(); eType++)
            {
                // maiUpgradeSabotage is indexed by sabotage type and needs an entry for every
                // type.
                changeSabotageCount(eType, infos().HQ(getHQ()).maiUpgradeSabotage[(int)eType]);
            }

            //trigger on upgrade perks in campaign mode for each perk level
            if (gameServer().isCampaign())
            {
                TileServer pStart = startingHQServer().tileServer();
                foreach (InfoPerk pPerk in Globals.Infos.perks())
                {
                    if (pPerk.mbOnUpgrade)
                    {
                        int iCount = getPerkCount(pPerk.meType);
                        for (int iCurCount = 0; iCurCount < iCount; iCurCount++)
                        {
                            // Each on-upgrade perk fires once per copy owned, always at the
                            // starting HQ's tile.
                            doPerk(pPerk.meType, pStart);
                        }
                    }
                }
            }

            //create the HQ upgraded event
            gameServer().gameEventsServer().AddHQUpgrade(getPlayer(), getHQLevel());

            //record the upgrade
            gameServer().statsServer().addEvent(getPlayer(), StatEventType.UPGRADE, (int)getHQLevel(), -1, -1, -1);

            //if we are an AI, test for first upgrade quip
            if (!isHumanTeam())
            {
                bool bFirst = true;
                foreach (PlayerServer pOtherPlayer in gameServer().getPlayerServerAliveAll())
                {
                    if (pOtherPlayer.getPlayer() != getPlayer())
                    {
                        // This AI is first only if no other living player is already at or above
                        // the new level.
                        if (pOtherPlayer.getHQLevel() >= getHQLevel())
                        {
                            bFirst = false;
                            break;
                        }
                    }
                }

                //leave a first upgrade quip
                if (bFirst)
                {
                    // Indexed by the new HQ level. NONE means there is no quip for that level.
                    TextType eQuip = infos().character(getCharacter()).maeQuipUpgradeFirst[(int)getHQLevel()];
                    if (eQuip != TextType.NONE)
                    {
                        AI_quip(PlayerType.NONE, eQuip);
                    }
                }
            }
        }

        public virtual void startClaim(TileServer pTile)
        {
            if (!canClaimTile(pTile, true))
            {
                return;
            }

            // Rule sets with mbNoClaiming stop manual claims even after canClaimTile passes.
            if (infos().rulesSet(gameServer().getRulesSet()).mbNoClaiming)
            {
                return;
            }

            //build the claim with no building
            finishClaim(pTile, BuildingType.NONE, false);
        }

        public virtual bool finishClaim(TileServer pTile, BuildingType eBuilding, bool bSpend)
        {
            //capture the claim if we don't already have it
            if (pTile.getOwner() != getPlayer())
            {
                if (!canClaimTile(pTile, true))
                {
                    return false;
                }

                // A claim is used up only when the tile changes hands. Finishing a claim on a tile
                // this player already owns costs nothing.
                changeClaims(-1);
                pTile.setOwner(getPlayer(), true);

                //record the first turn we owned this claim
                if(pTile.getFirstClaimTurn() == 0)
                {
                    // A first-claim turn of 0 means the tile was never claimed, so later owners
                    // keep the original turn.
                    pTile.setFirstClaimTurn(gameClient().getTurnCount());
                }
            }

            //create a construction if we wanted to start one
            if (eBuilding != BuildingType.NONE)
            {
                createConstruction(eBuilding, pTile, bSpend);

                gameServer().gameEventsServer().AddConstructionStarted(getPlayer(), eBuilding, pTile.getID());
            }
            else
            {
                gameServer().gameEventsServer().AddClaimFinish(getPlayer(), pTile.getID());
            }

            return true;
        }

        public virtual void returnClaim(TileServer pTile, bool bSabotage)
        {
            if (!canReturnClaim(pTile, bSabotage))
            {
                return;
            }

            //give up the claim
            pTile.setOwner(PlayerType.NONE, true);

            //the claim is given back
            changeClaims(1);

            //reset any sabotages on it
            pTile.setDoubleTime(0);
            // Only double and takeover times are cleared; the other sabotage timers stay on the
            // tile.
            pTile.setTakeoverTime(0);
        }

        public virtual void cancelConstruct(TileServer pTile)
        {
            if (!canCancelConstruct(pTile))
            {
                return;
            }

            //find everyone with a construct to this building - we only support single improvements at the moment
            HashSet<int> claimGuyList = new HashSet<int>();
            foreach (int iID in getUnitList())
            {
                claimGuyList.Add(iID);
            }
            foreach (int iCGID in claimGuyList)
            {
                UnitServer pClaimGuy = gameServer().unitServer(iCGID);
                // Only units building on this tile are killed. killUnit handles stopping the claim
                // and the refund.
                if (pClaimGuy.getMissionInfo().meMission == MissionType.CONSTRUCT && pClaimGuy.getMissionInfo().miData == pTile.getID())
                {
                    //kill them - this will stop the claiming and cause the refund
                    killUnit(pClaimGuy, true, false);
                }
            }
        }

        /// <summary>
        /// This function creates a construction on a tile that either has an existing claim or doesn't.
        /// </summary>
        /// <param name="pTile">The tile on which the construction and claim should be placed</param>
        /// <param name="eBuilding">The resulting building type</param>
        /// <returns></returns>
        public virtual bool construct(TileServer pTile, BuildingType eBuilding)
        {
            //ensure the construction is legal (minus legal and full tests)
            if (!canConstruct(pTile, eBuilding, true, true))
            {
                return false;
            }

            //construct the building now - create the claim for it (use claim money) if not on the player's tile
            bool bSuccess = false;
            HQServer pHQ = findClosestHQServer(pTile);
            // With no HQ, nothing is claimed and false is returned.
            if (pHQ != null)
            {
                // Tiles that can connect to an HQ are built directly, and the construction is paid
                // for. Any other tile is claimed empty, and a claim unit walks from the HQ to
                // build there.
                if (pTile.isPotentialHQConnection(getPlayer()))
                {
                    if (finishClaim(pTile, eBuilding, true))
                    {
                        bSuccess = true;
                    }
                }
                else if (finishClaim(pTile, BuildingType.NONE, false))
                {
                    UnitServer pClaimGuy = createUnit(infos().Globals.CLAIM_UNIT, eBuilding, pHQ.tileServer());
                    if (pClaimGuy != null)
                    {
                        pClaimGuy.setMissionInfo(MissionType.CONSTRUCT, pTile.getID(), false);
                    }

                    bSuccess = true;
                }
            }

            //recompute the ai guys
            if (bSuccess && !isHuman())
            {
                AI_updateRates();
            }

            return bSuccess;
        }

        public virtual void sendPatent(PatentType ePatent, PlayerType ePlayer)
        {
            if (!canSendPatent(ePatent, ePlayer))
            {
                return;
            }

            //move the patent forward (this should be the only change) - test acquisitions adding events
            setPatentAcquiredLab(ePatent, false);

            //send to player
            gameServer().playerServer(ePlayer).setPatentAcquiredLab(ePatent, true);

            //output the sent event
            gameServer().gameEventsServer().AddPatentSent(getPlayer(), ePlayer, ePatent);
        }

        public virtual void patent(PatentType ePatent)
        {
            addOrder(OrderType.PATENT, infos().patent(ePatent).miTime, (int)ePatent);
        }

        public virtual void research(TechnologyType eTechnology)
        {
            // Research time is for the next level of the technology.
            addOrder(OrderType.RESEARCH, PlayerClient.getResearchTime(eTechnology, getTechnologyLevelResearching(eTechnology) + 1, infos()), (int)eTechnology);
        }

        public virtual void espionage(EspionageType eEspionage)
        {
            addOrder(OrderType.HACK, infos().espionage(eEspionage).miTime, (int)eEspionage);
        }

        public virtual void launch(ResourceType eResource)
        {
            addOrder(OrderType.LAUNCH, infos().Globals.LAUNCH_TIME, (int)eResource);
        }

        /// <summary>
        /// Find the closest HQ to a tile.
        /// </summary>
        /// <param name="tile"></param>
        /// <returns>The closest HQ if we have one or null if we don't have any</returns>
        public virtual HQServer findClosestHQServer(TileServer tile)
        {
            return (HQServer)findClosestHQClient(tile);
        }

        /// <summary>
        /// This function permanently damages a building.
        /// </summary>
        /// <param name="pBuilding">The building to be damanged</param>
        public virtual void destroyBuilding(BuildingServer pBuilding, int iDamage = 100)
        {
            //record tile (we can't do the raw pointers of the other member functions because we destroy the object)
            TileServer pTile = pBuilding.tileServer();

            //get the building type
            BuildingType eType = pBuilding.getType();

            //kill the building (and connections) and then create a construction (owned by the same player)
            pBuilding.ownerServer().killBuilding(pBuilding);

            // The tile was captured before killBuilding destroys the building. The new
            // construction belongs to the tile's owner, with iDamage (100 by default).
            ConstructionServer pConstruction = pTile.ownerServer().createConstruction(eType, pTile, false);

            pConstruction.setDamage(iDamage);

            //if we killed it, add the event
            gameServer().gameEventsServer().AddBuildingDestroyed(getPlayer(), pTile.getID(), eType);
        }

        /// <summary>
        /// This function randomly destroys a building in the player's known universe.
        /// Creates an event after destroying the building.
        /// </summary>
        public virtual void destroyBuildingEvent()
        {
            BuildingServer pBuilding = null;
            int iBestChance = 0;
            foreach (int iBuildingID in getBuildingList())
            {
                BuildingServer pTestBuilding = gameServer().buildingServer(iBuildingID);
                // Only buildings on really owned tiles can be chosen.
                if (pTestBuilding.tileServer().isOwnerReal()) //can only destroy unsabotaged buildings from sabotages
                {
                    // The highest roll from 1 to 1000 wins, so each eligible building has a
                    // near-equal chance. With none eligible, nothing happens.
                    int iTestChance = gameServer().random().Next(1000) + 1;

                    if (iTestChance > iBestChance)
                    {
                        pBuilding = pTestBuilding;
                        iBestChance = iTestChance;
                    }
                }
            }

            if (pBuilding != null)
            {
                BuildingType eType = pBuilding.getType();
                destroyBuilding(pBuilding);
                makeBuildingDestroyEvent(eType);
            }
        }
    }
}
