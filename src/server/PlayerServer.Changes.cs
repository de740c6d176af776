using System.Collections.Generic;

namespace Offworld.GameCore
{
#region PlayerServer changes
    /// <summary>
    /// The changes to a player's state that his actions (PlayerServer.cs) and the game's turn make.
    /// </summary>
    public partial class PlayerServer : PlayerClient
    {
        public virtual GameServer gameServer() { return (GameServer)mpGame; }

#region Money, claims and stock
        public virtual void changeMoney(int iChange) { miMoney += iChange; }
        /// <summary>Changes the debt (a debt is below 0).</summary>
        public virtual void changeDebt(int iChange) { miDebt += iChange; }
        public virtual void changeClaims(int iChange) { miClaims += iChange; }
        public virtual void changeResourceStockpile(ResourceType eResource, int iChange) { maiResourceStockpile[(int)eResource] += iChange; }
        public virtual void spend(ResourceType eResource, int iCost) { changeResourceStockpile(eResource, -iCost); }
#endregion

#region HQ
        public virtual void setHQ(HQType eHQ) { meHQ = eHQ; }
        public virtual void incrementHQLevel() { meHQLevel++; }
        public virtual void setHQClaimBonus(HQLevelType eLevel) { meHQClaimBonus = eLevel; }
        public virtual HQServer startingHQServer() { return gameServer().hqServer(maiHQs[0]); }

        /// <summary>Places an HQ of the player on pTile, which becomes his.</summary>
        public virtual HQServer createHQ(TileServer pTile)
        {
            HQServer pHQ = new HQServer();
            pHQ.init(gameServer().nextID(), getPlayer(), pTile);
            gameServer().addHQ(pHQ);
            maiHQs.Add(pHQ.getID());
            pTile.setOwner(getPlayer(), true);
            pTile.setHQ(pHQ.getID());
            return pHQ;
        }

        /// <summary>All the player's HQs are placed: he is founded, at the first HQ level.</summary>
        public virtual void makeHQFounded(TileServer pTile)
        {
            mbHQFounded = true;
            meHQLevel = (HQLevelType)0;
            gameServer().gameEventsServer().AddHQFounded(getPlayer(), pTile.getID());
        }
#endregion

#region Sabotage, perks, patents, orders
        public virtual void changeSabotageCount(SabotageType eSabotage, int iChange) { maiSabotageCount[(int)eSabotage] += iChange; }
        public virtual void incrementSabotagedCount() { miSabotagedCount++; }

        /// <summary>A perk's effect (its claims) for the player, at pTile (his starting HQ's tile).</summary>
        public virtual void doPerk(PerkType ePerk, TileServer pTile) { changeClaims(infos().perks()[(int)ePerk].miClaims); }

        public virtual void setPatentAcquiredLab(PatentType ePatent, bool bAcquired)
        {
            if (bAcquired)
            {
                maePatentAcquiredLab.Add(ePatent);
            }
            else
            {
                maePatentAcquiredLab.Remove(ePatent);
            }
        }

        /// <summary>Queues an order with its time and data.</summary>
        public virtual void addOrder(OrderType eOrder, int iTime, int iData) { maOrders.Add(new OrderInfo { meType = eOrder, miTime = iTime, miData = iData }); }

        /// <summary>
        /// A turn of the orders: each goes down by one for each of the player's buildings whose class does it (none, and it waits).
        /// One done leaves the queue: a patent is acquired, a technology goes up a level; a hack or a launch only ends.
        /// </summary>
        public virtual void doOrdersTurn()
        {
            foreach (OrderInfo pOrder in new List<OrderInfo>(maOrders))
            {
                pOrder.miTime -= maiBuildings.FindAll(iID => infos().buildingClass(gameServer().buildingServer(iID).getClass()).meOrderType == pOrder.meType).Count;
                if (pOrder.miTime > 0)
                {
                    continue;
                }
                maOrders.Remove(pOrder);
                if (pOrder.meType == OrderType.PATENT)
                {
                    setPatentAcquiredLab((PatentType)pOrder.miData, true);
                }
                else if (pOrder.meType == OrderType.RESEARCH)
                {
                    maiTechnologyLevel[(TechnologyType)pOrder.miData] = getTechnologyLevel((TechnologyType)pOrder.miData) + 1;
                }
            }
        }
#endregion

#region Units
        public virtual UnitServer createUnit(UnitType eUnit, BuildingType eConstruction, TileServer pTile)
        {
            UnitServer pUnit = new UnitServer();
            pUnit.init(gameServer(), gameServer().nextID(), eUnit, getPlayer(), eConstruction, pTile);
            gameServer().getUnitDictionary().Add(pUnit.getID(), pUnit);
            maiUnits.Add(pUnit.getID());
            return pUnit;
        }

        /// <summary>
        /// Removes a unit. bRefund: a claim unit that had not begun its construction gives its claim back (the tile is free again);
        /// bRecreate: a new unit of its type waits at the nearest HQ.
        /// </summary>
        public virtual void killUnit(UnitServer pUnit, bool bRefund, bool bRecreate)
        {
            MissionInfo pMission = pUnit.getMissionInfo();
            if (bRefund && pMission.meMission == MissionType.CONSTRUCT)
            {
                TileServer pTile = gameServer().tileServer(pMission.miData);
                if (pTile.getOwner() == getPlayer() && pTile.isOwnerReal() && pTile.isEmpty())
                {
                    pTile.setOwner(PlayerType.NONE, true);
                    changeClaims(1);
                }
            }
            gameServer().getUnitDictionary().Remove(pUnit.getID());
            maiUnits.Remove(pUnit.getID());

            HQServer pHQ = bRecreate ? findClosestHQServer(pUnit.tileServer()) : null;
            if (pHQ != null)
            {
                createUnit(pUnit.getType(), pUnit.getConstructionType(), pHQ.tileServer());
            }
        }
#endregion

#region Constructions and buildings
        /// <summary>Starts a construction on pTile. bSpend: a new construction, its money and resources paid now; else the remains of a building (see ConstructionServer).</summary>
        public virtual ConstructionServer createConstruction(BuildingType eBuilding, TileServer pTile, bool bSpend)
        {
            InfoBuilding pBuilding = infos().building(eBuilding);
            if (bSpend)
            {
                changeMoney(-pBuilding.miCost);
                spendResources(getBuildingResourceCost(eBuilding));
            }
            ConstructionServer pConstruction = new ConstructionServer();
            pConstruction.init(gameServer().nextID(), eBuilding, getPlayer(), pTile, pBuilding.miBuildTime, bSpend);
            gameServer().getConstructionDictionary().Add(pConstruction.getID(), pConstruction);
            pTile.setConstruction(pConstruction.getID(), eBuilding);
            return pConstruction;
        }

        /// <summary>A construction is done: it becomes the player's building.</summary>
        public virtual BuildingServer finishConstruction(ConstructionServer pConstruction)
        {
            TileServer pTile = pConstruction.tileServer();
            killConstruction(pConstruction);

            BuildingServer pBuilding = new BuildingServer();
            pBuilding.init(gameServer(), gameServer().nextID(), pConstruction.getType(), getPlayer(), pTile);
            gameServer().getBuildingDictionary().Add(pBuilding.getID(), pBuilding);
            maiBuildings.Add(pBuilding.getID());
            pTile.setBuilding(pBuilding.getID(), pBuilding.getType());
            return pBuilding;
        }

        /// <summary>Removes a construction from the game and from its tile.</summary>
        public virtual void killConstruction(ConstructionServer pConstruction)
        {
            gameServer().getConstructionDictionary().Remove(pConstruction.getID());
            pConstruction.tileServer().setConstruction(-1, BuildingType.NONE);
        }

        public virtual void killBuilding(BuildingServer pBuilding)
        {
            gameServer().getBuildingDictionary().Remove(pBuilding.getID());
            maiBuildings.Remove(pBuilding.getID());
            pBuilding.tileServer().setBuilding(-1, BuildingType.NONE);
        }

        /// <summary>Tells the player that a random event destroyed one of his buildings.</summary>
        public virtual void makeBuildingDestroyEvent(BuildingType eBuilding) { gameServer().gameEventsServer().AddBuildingDestroyEvent(getPlayer(), eBuilding); }
#endregion

#region AI
        /// <summary>An AI player's remark to ePlayer (NONE: to all), recorded as an event.</summary>
        public virtual void AI_quip(PlayerType ePlayer, TextType eQuip) { gameServer().gameEventsServer().AddQuip(getPlayer(), ePlayer, eQuip); }

        /// <summary>Counts the AI's net rate of each resource from its buildings (thousandths of a unit a turn): what they make less their inputs and power.</summary>
        public virtual void AI_updateRates()
        {
            for (int i = 0; i < maiAIResourceRate.Count; i++)
            {
                maiAIResourceRate[i] = 0;
            }
            foreach (int iID in maiBuildings)
            {
                BuildingServer pBuilding = gameServer().buildingServer(iID);
                int iConnections = pBuilding.getConnections();
                for (ResourceType eResource = 0; eResource < infos().resourcesNum(); eResource++)
                {
                    maiAIResourceRate[(int)eResource] += gameServer().calculateRate(pBuilding.getType(), eResource, pBuilding.tileServer(), getPlayer(), iConnections, true, 100);
                }
            }
        }
#endregion
    }
#endregion
}
