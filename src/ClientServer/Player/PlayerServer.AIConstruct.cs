/*
 * Chooses where and what the AI player should build, by scoring every map tile for a building type
 * and resource and then paying for the winner. AI_doConstructRequired and
 * AI_doConstructPowerResource pick a resource that the player lacks. AI_doConstructResource then
 * asks AI_bestResourceConstruct, which runs AI_bestBuildingResourceConstruct once for each
 * building type. The best tile and best value are passed by ref through these calls, so one
 * running maximum is shared across every building type tried. Test calls stop at the choice, while
 * real calls end by passing the chosen tile to AI_constructFund. Small random terms from
 * gameServer().random() break near-ties, so repeated runs can pick different tiles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Offworld.AppCore;
using Offworld.GameCore.Text;
using Offworld.SystemCore;


namespace Offworld.GameCore
{
	public partial class PlayerServer : PlayerClient
	{
		/// <summary>
		/// Scores each tile for building eBuilding yielding eResource and overwrites pBestTile and
		/// iBestValue only when a tile beats the incoming iBestValue. It returns true only if this
		/// call changed the best, so a caller looping over several buildings ends up holding the
		/// overall winner. Up to three scoring passes run: mining, input-consuming output, and
		/// plain output. Each pass has its own tie-break distance.
		/// </summary>
		protected virtual bool AI_bestBuildingResourceConstruct(BuildingType eBuilding, ResourceType eResource, int iMinPriceMultiplier, bool bTestFunding, ref TileServer pBestTile, ref int iBestValue, List<int> aiExtraResources, bool bTestClaims = true)
		{
			using (UnityProfileScope profile = new UnityProfileScope("Player::AI_bestBuildingResourceConstruct"))
			{
				// Buildings that cannot yield this resource at all are never scored.
				if (!Utils.isBuildingYield(eBuilding, eResource, gameServer()))
				{
					return false;
				}

				if (!canConstructPlayer(eBuilding, false))
				{
					return false;
				}

				// A building that the AI would currently switch off is not worth placing.
				if (AI_turnOffBuilding(eBuilding, null, true, true))
				{
					return false;
				}

				// When testing funding, aiExtraResources is added to the cost.
				// AI_doConstructResource uses this to reserve the main building's cost while it
				// scouts an input building.
				if (bTestFunding)
				{
					if (!AI_constructFund(null, eBuilding, iMinPriceMultiplier, true, aiExtraResources))
					{
						return false;
					}
				}

				// There are two production caps: the campaign cap applies to tiles that are
				// potential HQ connections and the normal cap to all other tiles. If team
				// production already meets both caps, no tile can qualify.
				int iResourceProductionCount = AI_getResourceProductionCountTeam(eResource);
				bool bConstructNormal = iResourceProductionCount < AI_resourceProductionMax(eBuilding, false);
				bool bConstructCampaign = iResourceProductionCount < AI_resourceProductionMax(eBuilding, true);
				if (!bConstructNormal && !bConstructCampaign)
				{
					return false;
				}

				bool bFound = false;
				List<TileClient> aTiles = gameServer().mapClient().getTileArray();
				int iNumTiles = gameServer().mapClient().numTiles();
				// Mining pass, only for buildings that mine this resource.
				if (infos().building(eBuilding).maiResourceMining[(int)eResource] > 0)
				{
					// Lower is better, and it is only consulted when a tile ties the best value.
					int iBestDistance = int.MaxValue;
					for (int iTile = 0; iTile < iNumTiles; iTile++)
					{
						TileServer pTile = (TileServer)aTiles[iTile];
						bool bPotentialHQConnection = pTile.isPotentialHQConnection(getPlayer());
						if ((bPotentialHQConnection ? bConstructCampaign : bConstructNormal) && canConstructTile(pTile, eBuilding, bTestClaims))
						{
							int iConnect = pTile.countConnections(eBuilding, getPlayer());
							// The primary resource must give a positive value before the other
							// resources the building mines on this tile are added in.
							int iValue = gameServer().resourceMiningTile(eBuilding, eResource, pTile, getPlayer(), infos().building(eBuilding).maiResourceMining[(int)eResource], iConnect);
							if (iValue > 0)
							{
								for (ResourceType eOtherResource = 0; eOtherResource < infos().resourcesNum(); ++eOtherResource)
								{
									if (eOtherResource != eResource)
									{
										iValue += gameServer().resourceMiningTile(eBuilding, eOtherResource, pTile, getPlayer(), infos().building(eBuilding).maiResourceMining[(int)eOtherResource], iConnect);
									}
								}

								// Connection bonus of (2 + n) / 2: one connection gives ×1.5 and
								// two connections double the value.
								int iConnect2 = pTile.countConnections(eBuilding, getPlayer(), true, true);
								if (iConnect2 > 0)
								{
									iValue *= 2 + iConnect2;
									iValue /= 2;
								}

								// Potential HQ-connection tiles are doubled. Other tiles shrink
								// with distance to the closest HQ by (20 - d) / 20, so at d = 5 a
								// value of 100 becomes 75; tiles 20 or more steps away are
								// unchanged.
								if (bPotentialHQConnection)
								{
									iValue *= 2;
								}
								else
								{
									HQServer pHQ = findClosestHQServer(pTile);
									int iDist = Utils.stepDistanceTile(pTile, pHQ.tileClient());
									if (iDist < 20)
									{
										iValue *= 20 - iDist;
										iValue /= 20;
									}
								}

								// A borehole player placing a power-consuming building on or next
								// to geothermal gets ×7/6, so 60 becomes 70.
								if (isBorehole() && infos().building(eBuilding).miPowerConsumption > 0 && pTile.onOrAdjacentToGeothermal())
								{
									iValue *= 7;
									iValue /= 6;
								}

								// Tiles the player already owns are doubled.
								if (pTile.getOwner() == getPlayer())
								{
									iValue *= 2;
								}

								// Using >= lets an equal-value tile compete on distance plus a
								// random 0–9. A strictly higher value wins whatever its distance.
								if (iValue >= iBestValue)
								{
									int iDistance = AI_constructTileValue(pTile, eBuilding, bPotentialHQConnection);
									iDistance += gameServer().random().Next(10);

									if (iValue > iBestValue || iDistance < iBestDistance)
									{
										pBestTile = pTile;
										iBestValue = iValue;
										iBestDistance = iDistance;
										bFound = true;
									}
								}
							}
						}
					}
				}

				// Input pass, for buildings that consume inputs and output this resource.
				if (gameServer().isBuildingHasInput(eBuilding))
				{
					if (gameServer().getBuildingResourceOutput(eBuilding, eResource) > 0)
					{
						bool bSelfInput = infos().building(eBuilding).mbSelfInput;
						int iBestDistance = int.MaxValue;
						for (int iTile = 0; iTile < iNumTiles; iTile++)
						{
							TileServer pTile = (TileServer)aTiles[iTile];
							bool bPotentialHQConnection = pTile.isPotentialHQConnection(getPlayer());
							if (bPotentialHQConnection ? bConstructCampaign : bConstructNormal)
							{
								// Self-input buildings may go anywhere; the others are only
								// considered on potential HQ-connection tiles.
								if (bSelfInput || bPotentialHQConnection)
								{
									if (canConstructTile(pTile, eBuilding, bTestClaims))
									{
										bool bValueValid = true;
										int iDistance = 0;
										int iNumConstructedInputs = 0;
										if (bSelfInput)
										{
											int iNumRequiredInputs = 0;
											for (ResourceType eInputResource = 0; eInputResource < infos().resourcesNum(); ++eInputResource)
											{
												if (infos().building(eBuilding).maiResourceInput[(int)eInputResource] > 0 && !isBuildingFreeResource(eInputResource))
												{
													if (pTile.supplySelfInputPlayer(eInputResource, getPlayer()))
													{
														// An input already present adds (resource level
														// count − tile level) × 20, so a richer deposit adds
														// less. An absent input adds 2000 and counts as
														// still required.
														iDistance += ((int)infos().resourceLevelsNum() - (int)pTile.getResourceLevel(eInputResource)) * 20; //input already exists
														iNumConstructedInputs++;
													}
													else
													{
														iDistance += 2000; //input doesnt exist
														iNumRequiredInputs++;
													}
												}
											}

											// When inputs are missing and none is present, the
											// tile is rejected unless it is an HQ connection or
											// the player has teleportation. When some are present,
											// the closest HQ must be within 10 steps per missing
											// input; two missing inputs allow 20 steps.
											if (iNumRequiredInputs > 0)
											{
												if (iNumConstructedInputs == 0)
												{
													if (!bPotentialHQConnection && !isTeleportation())
													{
														bValueValid = false;
													}
												}
												else
												{
													HQServer pHQ = findClosestHQServer(pTile);
													if (pHQ != null && Utils.stepDistanceTile(pTile, pHQ.tileServer()) > iNumRequiredInputs * 10)
													{
														bValueValid = false;
													}
												}
											}
										}

										if (bValueValid)
										{
											// The connection count here uses flags (true, false),
											// unlike the bonus count below, which uses (true,
											// true).
											int iValue = gameServer().resourceOutput(eBuilding, eResource, pTile, getPlayer(), pTile.countConnections(eBuilding, getPlayer(), true, false), true);
											if (iValue > 0)
											{
												// Each input already on the tile adds one multiple:
												// two present inputs triple the value.
												iValue *= 1 + iNumConstructedInputs;
												iValue /= 1;

												int iConnect = pTile.countConnections(eBuilding, getPlayer(), true, true);
												if (iConnect > 0)
												{
													iValue *= 2 + iConnect;
													iValue /= 2;
												}

												if (pTile.getOwner() == getPlayer())
												{
													iValue *= 2;
												}

												if (isBorehole() && infos().building(eBuilding).miPowerConsumption > 0 && pTile.onOrAdjacentToGeothermal())
												{
													iValue *= 7;
													iValue /= 6;
												}

												// An HQ-connection tile that touches the HQ gets
												// ×9/8.
												if (bPotentialHQConnection && pTile.adjacentToHQ(getPlayer()))
												{
													iValue *= 9;
													iValue /= 8;
												}

												//final check
												if (iValue >= iBestValue)
												{
													// iDistance already carries the input penalties
													// gathered above.
													iDistance += AI_constructTileValue(pTile, eBuilding, bPotentialHQConnection);

													if (bSelfInput)
													{
														// Counts (neighbour, input resource) pairs where the
														// neighbour supplies that input and the building
														// could stand there, ignoring claims. A single
														// neighbour can therefore count more than once.
														int iITSurroundingResource = 0;
														for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; ++eDirection)
														{
															TileServer pAdjacentTile = gameServer().tileServerAdjacent(pTile, eDirection);
															for (ResourceType eResource2 = 0; eResource2 < infos().resourcesNum(); ++eResource2)
															{
																if (infos().building(eBuilding).maiResourceInput[(int)eResource2] > 0 && !isBuildingFreeResource(eResource2) && pAdjacentTile != null)
																{
																	if (pAdjacentTile.supplySelfInputPlayer(eResource2, getPlayer()) && canConstructTile(pAdjacentTile, eBuilding, false))
																	{
																		iITSurroundingResource++;
																	}
																}
															}
														}

														// The penalty is 100 for each count short of 2 on
														// HQ-connection tiles and short of 6 elsewhere; a
														// count of 4 off-HQ adds 200.
														if (bPotentialHQConnection)
														{
															if (iITSurroundingResource < 2)
															{
																iDistance += (2 - iITSurroundingResource) * 100;
															}
														}
														else
														{
															iDistance += (6 - iITSurroundingResource) * 100;
														}
													}

													// Energy producers away from the HQ-connection zone
													// are pushed back by 200.
													if (eResource == infos().Globals.ENERGY_RESOURCE && !bPotentialHQConnection)
													{
														iDistance += 200;
													}

													iDistance += gameServer().random().Next(10);

													if (iValue > iBestValue || iDistance < iBestDistance)
													{
														pBestTile = pTile;
														iBestValue = iValue;
														iBestDistance = iDistance;
														bFound = true;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				else if (gameServer().getBuildingResourceOutput(eBuilding, eResource) > 0)
				{
					// Plain output pass, for buildings with no inputs that output this resource.
					int iBestDistance = int.MaxValue;
					for (int iTile = 0; iTile < iNumTiles; iTile++)
					{
						TileServer pTile = (TileServer)aTiles[iTile];
						bool bPotentialHQConnection = pTile.isPotentialHQConnection(getPlayer());
						if ((bPotentialHQConnection ? bConstructCampaign : bConstructNormal) && canConstructTile(pTile, eBuilding, bTestClaims))
						{
							HQServer pHQ = findClosestHQServer(pTile);
							int iDist = Utils.stepDistanceTile(pTile, pHQ.tileServer());
							// Tiles must lie within 20 steps of the closest HQ unless the building
							// is geothermal or the resource is tradeable.
							if (iDist < 20 || infos().building(eBuilding).mbGeothermal || infos().resource(eResource).mbTrade)
							{
								int iValue = gameServer().resourceOutput(eBuilding, eResource, pTile, getPlayer(), pTile.countConnections(eBuilding, getPlayer(), true, false), true);
								if (iValue > 0)
								{
									int iConnect = pTile.countConnections(eBuilding, getPlayer(), true, true);
									if (iConnect > 0)
									{
										iValue *= 2 + iConnect;
										iValue /= 2;
									}

									// For trade resources, HQ-adjacent tiles get ×9/4 and other
									// HQ-connection tiles ×2. Off-HQ tiles get distance bands:
									// ×3/2 under 10 steps, ×4/3 under 20 and ×5/4 under 30.
									if (infos().resource(eResource).mbTrade)
									{
										if (bPotentialHQConnection)
										{
											if (pTile.adjacentToHQ(getPlayer()))
											{
												iValue *= 9;
												iValue /= 4;
											}
											else
											{
												iValue *= 2;
											}
										}
										else
										{
											if (iDist < 10)
											{
												iValue *= 3;
												iValue /= 2;
											}
											else if (iDist < 20)
											{
												iValue *= 4;
												iValue /= 3;
											}
											else if (iDist < 30)
											{
												iValue *= 5;
												iValue /= 4;
											}
										}
									}
									else
									{
										// For non-trade resources, HQ-adjacent tiles get ×7/4 and
										// other connection tiles ×3/2. Off-HQ tiles under 10 steps
										// get (30 - d) / 20, so d = 4 gives ×1.3 and d = 0 gives
										// ×1.5.
										if (bPotentialHQConnection)
										{
											if (pTile.adjacentToHQ(getPlayer()))
											{
												iValue *= 7;
												iValue /= 4;
											}
											else
											{
												iValue *= 3;
												iValue /= 2;
											}
										}
										else
										{
											if (iDist < 10)
											{
												iValue *= 30 - iDist;
												iValue /= 20;
											}
										}
									}

									if (pTile.getOwner() == getPlayer())
									{
										iValue *= 2;
									}

									if (isBorehole() && infos().building(eBuilding).miPowerConsumption > 0 && pTile.onOrAdjacentToGeothermal())
									{
										iValue *= 7;
										iValue /= 6;
									}

									if (iValue >= iBestValue)
									{
										int iDistance = AI_constructTileValue(pTile, eBuilding, bPotentialHQConnection);
										iDistance += gameServer().random().Next(10);

										if (iValue > iBestValue || iDistance < iBestDistance)
										{
											pBestTile = pTile;
											iBestValue = iValue;
											iBestDistance = iDistance;
											bFound = true;
										}
									}
								}
							}
						}
					}
				}

				// The result is false when no tile in any pass beat the incoming best value.
				return bFound;
			}
		}

		/// <summary>
		/// Tries every building type with funding tested. Because the best tile and value are
		/// shared by ref, eBestBuilding ends as the last type that improved them, which is the
		/// overall best. It is left untouched if none did, so callers must initialise all three
		/// refs.
		/// </summary>
		protected virtual void AI_bestResourceConstruct(ResourceType eResource, int iMinPriceMultiplier, ref TileServer pBestTile, ref BuildingType eBestBuilding, ref int iBestValue, List<int> aiExtraResources, bool bTestClaims = true)
		{
			for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); ++eBuilding)
			{
				if (AI_bestBuildingResourceConstruct(eBuilding, eResource, iMinPriceMultiplier, true, ref pBestTile, ref iBestValue, aiExtraResources, bTestClaims))
				{
					eBestBuilding = eBuilding;
				}
			}
		}

		/// <summary>
		/// Picks the constructible tile with the highest entertainmentProfit. It returns null if
		/// the player cannot build or fund the building, or if no tile scores above 0.
		/// </summary>
		protected virtual TileServer AI_bestEntertainmentConstruct(BuildingType eBuilding, int iMinPriceMultiplier)
		{
			TileServer pBestTile = null;
			if (canConstructPlayer(eBuilding, false))
			{
				if (AI_constructFund(null, eBuilding, iMinPriceMultiplier, true))
				{
					int iBestValue = 0;
					int iBestDistance = int.MaxValue;
					foreach (TileServer pTile in gameServer().tileServerAll())
					{
						if (canConstructTile(pTile, eBuilding, true))
						{
							int iValue = gameServer().entertainmentProfit(eBuilding, pTile, getPlayer(), true, true);
							if (iValue > iBestValue)
							{
								// The tie score is 100 per empty usable tile around, plus 10 per
								// step to the closest HQ, plus a random 0–9.
								int iDistance = 0;
								iDistance += pTile.countEmptyUsableTiles() * 100;

								HQServer pHQ = findClosestHQServer(pTile);
								if (pHQ != null)
								{
									iDistance += Utils.stepDistance(pTile.getX(), pTile.getY(), pHQ.getX(), pHQ.getY()) * 10;
								}
								iDistance += gameServer().random().Next(10);

								if ((iValue > iBestValue) || (iValue == iBestValue && iDistance < iBestDistance))
								{
									pBestTile = pTile;
									iBestValue = iValue;
									iBestDistance = iDistance;
								}
							}
						}
					}
				}
			}

			return pBestTile;
		}

		/// <summary>
		/// Picks a tile for an order building in two stages: first an empty buildable tile, then,
		/// if none is found, an owned building to replace. It returns null when neither stage finds
		/// a tile.
		/// </summary>
		protected virtual TileServer AI_bestOrderConstruct(BuildingType eBuilding, int iMinPriceMultiplier)
		{
			TileServer pBestTile = null;
			if (canConstructPlayer(eBuilding, false))
			{
				if (AI_constructFund(null, eBuilding, iMinPriceMultiplier, true))
				{
					// The order type is read from the building's class and drives both the
					// neighbour modifiers and the launch exceptions below.
					OrderType eOrderType = infos().buildingClass(infos().building(eBuilding).meClass).meOrderType;

					//empty slot
					if (pBestTile == null)
					{
						int iBestValue = 0;
						int iBestLimit = 0;
						foreach (TileServer pTile in gameServer().tileServerAll())
						{
							if (canConstructTile(pTile, eBuilding, true))
							{
								bool bValid = true;
								// Tiles next to an existing building or construction of the same
								// type are rejected.
								for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; ++eDirection)
								{
									TileServer pAdj = gameServer().tileServerAdjacent(pTile, eDirection);
									if (pAdj != null)
									{
										if (pAdj.isBuilding())
										{
											if (pAdj.buildingServer().getType() == eBuilding)
											{
												bValid = false;
												break;
											}
										}
										else if (pAdj.isConstruction())
										{
											if (pAdj.constructionServer().getType() == eBuilding)
											{
												bValid = false;
												break;
											}
										}
									}
								}

								int iPrestige = 0;
								if (bValid)
								{
									// Prestige is the sum of the order modifiers of neighbouring
									// modules for this order type.
									for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; ++eDirection)
									{
										TileServer pAdj = gameServer().tileServerAdjacent(pTile, eDirection);
										if (pAdj != null)
										{
											if (pAdj.isModule())
											{
												iPrestige += gameServer().getModuleOrderModifier(pAdj.getModule(), eOrderType);
											}
										}
									}

									// Without prestige, only potential HQ-connection tiles remain
									// valid.
									if (iPrestige == 0)
									{
										if (!pTile.isPotentialHQConnection(getPlayer()))
										{
											bValid = false;
										}
									}
								}

								if (bValid)
								{
									// Example: prestige 2 and a random 30 give 51. With 5 other
									// buildings this becomes 510 / 15 = 34, then ×100 = 3400. One
									// resource with potential rate 500 (scaled to 5) then gives
									// 680, so rich resource tiles are avoided.
									int iValue = 1;

									iValue += iPrestige * 10;

									iValue += gameServer().random().Next(100);

									iValue *= 10;
									iValue /= 10 + pTile.countOtherBuildings();

									iValue *= 100;

									for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
									{
										int iPotentialRate = pTile.getPotentialResourceRate(eResource, 0) * 10 / 1000;
										if (iPotentialRate > 0)
										{
											iValue /= iPotentialRate;
										}
									}

									if (iValue > iBestValue)
									{
										// A higher value is accepted only if the tile has no
										// prestige or at least the prestige of the current best.
										if (iPrestige == 0 || iPrestige >= iBestLimit)
										{
											pBestTile = pTile;
											iBestValue = iValue;
											iBestLimit = iPrestige;
										}
									}
								}
							}
						}
					}

					//best replace
					if (pBestTile == null)
					{
						// Replacement is allowed only while real order buildings number fewer than
						// HQ level − 3, or for launch orders. At HQ level 5 that means fewer than
						// 2.
						if (getRealOrderBuildingCount() < getHQLevelInt() - 3 || eOrderType == OrderType.LAUNCH)
						{
							int iBestValue = int.MaxValue;
							foreach (TileServer pTile in gameServer().tileServerAll())
							{
								// Candidates are owned, scrappable buildings of another type with
								// no order role, not next to the same type, and on a tile that can
								// hold eBuilding.
								if (pTile.getOwner() == getPlayer())
								{
									BuildingServer pBuilding = pTile.buildingServer();
									if (pBuilding != null)
									{
										if (pBuilding.canScrap())
										{
											if (pBuilding.getType() != eBuilding)
											{
												if (infos().buildingClass(pBuilding.getClass()).meOrderType == OrderType.NONE)
												{
													bool bValid = true;
													for (DirectionType eDirection = DirectionType.NW; eDirection < DirectionType.NUM_TYPES; ++eDirection)
													{
														TileServer pAdj = gameServer().tileServerAdjacent(pTile, eDirection);
														if (pAdj != null)
														{
															if (pAdj.isBuilding())
															{
																if (pAdj.buildingServer().getType() == eBuilding)
																{
																	bValid = false;
																	break;
																}
															}
															else if (pAdj.isConstruction())
															{
																if (pAdj.constructionServer().getType() == eBuilding)
																{
																	bValid = false;
																	break;
																}
															}
														}
													}

													if (bValid)
													{
														if (gameServer().canTileHaveBuilding(pTile, eBuilding, getPlayer()))
														{
															// The lowest-valued building is replaced. It must
															// fall below the personality's
															// miReplaceForOrderValue unless the order is a
															// launch.
															int iValue = AI_buildingValueTotal(pBuilding, true);

															if (iValue < infos().personality(getPersonality()).miReplaceForOrderValue || eOrderType == OrderType.LAUNCH)
															{
																if (iValue < iBestValue)
																{
																	pBestTile = pTile;
																	iBestValue = iValue;
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return pBestTile;
		}

		/// <summary>
		/// Finds the building and tile for eResource and, unless bTest is set, funds a needed input
		/// building first and then the main building. The out refs are written only when a tile is
		/// returned.
		/// </summary>
		protected virtual TileServer AI_doConstructResource(ResourceType eResource, int iMinPriceMultiplier, bool bIgnoreInput, bool bTest, ref BuildingType eBestBuildingOut, ref BuildingType eBestInputBuildingOut)
		{
			using (UnityProfileScope profile = new UnityProfileScope("Player::AI_doConstructResource"))
			{
				if (eResource == ResourceType.NONE)
				{
					return null;
				}

				if (!isCanProduceResource(eResource))
				{
					return null;
				}

				BuildingType eBestBuilding = BuildingType.NONE;
				TileServer pBestTile = null;
				TileServer pBestTile2 = null;
				BuildingType eBestBuilding2 = BuildingType.NONE;
				int iBestValue = 0;

				// The accumulators start at 0, so only a positive-value placement counts.
				AI_bestResourceConstruct(eResource, iMinPriceMultiplier, ref pBestTile2, ref eBestBuilding2, ref iBestValue, null);

				if (iBestValue > 0)
				{
					eBestBuilding = eBestBuilding2;
					pBestTile = pBestTile2;
				}

				if (eBestBuilding != BuildingType.NONE && pBestTile != null)
				{
					BuildingType eBestInputBuilding = BuildingType.NONE;
					TileServer pBestInputTile = null;
					// Estimates revenue as output × price over all resources. Input cost counts
					// only inputs that are not ignored and whose whole-rate average is not
					// positive; iInputs2 counts those inputs.
					if (!bIgnoreInput)
					{
						int iInputs2 = 0;
						int iConnections = pBestTile.countConnections(eBestBuilding, getPlayer());
						int iRevenue = 0;
						int iInputCost = 0;

						for (ResourceType eInputResource = 0; eInputResource < infos().resourcesNum(); ++eInputResource)
						{
							iRevenue += gameServer().resourceOutput(eBestBuilding, eInputResource, pBestTile, getPlayer(), iConnections) * gameServer().marketServer().getPrice(eInputResource);

							int iInput = gameServer().resourceInput(eBestBuilding, eInputResource, pBestTile, getPlayer());
							if (iInput > 0)
							{
								if (!isBuildingIgnoresInput(eBestBuilding, eInputResource, pBestTile))
								{
									if (AI_getWholeResourceRateAverage(eInputResource) <= 0)
									{
										iInputCost += iInput * gameServer().marketServer().getPrice(eInputResource);
										iInputs2++;
									}
								}
							}
						}

						//input too expensive?
						if (iInputCost * 2 > iRevenue)
						{
							if (iInputs2 > 0)
							{
								if (getClaims() <= 1)
								{
									return null;
								}
							}

							if (iInputs2 > 1)
							{
								if (getHQLevelInt() <= 1)
								{
									return null;
								}
							}
						}

						if (iInputs2 > 0)
						{
							// An extra claim is needed to place an input building. Candidates must
							// be real, unproduced inputs of eResource that are not already under
							// construction and are not produced more than eResource is.
							if (getClaims() > 1)
							{
								//get valid eInputResource items - require construction
								int iBestValue2 = 0;
								for (ResourceType eInputResource = 0; eInputResource < infos().resourcesNum(); ++eInputResource)
								{
									if (eInputResource != eResource &&
										gameServer().isResourceInputPlayer(eResource, eInputResource, getPlayer()) &&
										!isBuildingIgnoresInput(eBestBuilding, eInputResource, pBestTile) &&
										AI_getWholeResourceRateAverage(eInputResource) <= 0 &&
										AI_getResourceProductionCountTeam(eInputResource) <= AI_getResourceProductionCountTeam(eResource) &&
										AI_getResourceConstructionCount(eInputResource) == 0)
									{
										TileServer pTestTile = null;
										BuildingType eTestBuilding = BuildingType.NONE;
										int iValue = 0;
										// Passing the main building's cost as extra resources
										// makes the funding test cover both buildings.
										AI_bestResourceConstruct(eInputResource, iMinPriceMultiplier, ref pTestTile, ref eTestBuilding, ref iValue, getBuildingResourceCost(eBestBuilding));

										if (iValue > 0)
										{
											// The best input is the one whose tile value times
											// whole price is highest.
											iValue *= gameServer().marketServer().getWholePrice(eInputResource);
											if (iValue > iBestValue2)
											{
												pBestInputTile = pTestTile;
												eBestInputBuilding = eTestBuilding;
												iBestValue2 = iValue;
											}
										}
									}
								}
							}
						}
					}

					// Test mode reports the choice without spending anything.
					if (bTest)
					{
						eBestBuildingOut = eBestBuilding;
						eBestInputBuildingOut = eBestInputBuilding;
						return pBestTile;
					}

					if (eBestInputBuilding != BuildingType.NONE && pBestInputTile != null)
					{
						// The input building is funded first, with the main building's cost held
						// back.
						if (AI_constructFund(pBestInputTile, eBestInputBuilding, iMinPriceMultiplier, false, getBuildingResourceCost(eBestBuilding)))
						{
							if (AI_LOGGING)
							{
								Debug.Log("->Construct INPUT " + TextHelpers.TEXT(infos().building(eBestInputBuilding).meName) + " at " + pBestInputTile.getX() + ", " + pBestInputTile.getY() + " [" + getRealName() + "]");
							}

							pBestTile = null;
							eBestBuilding = BuildingType.NONE;
							iBestValue = 0;
							// The search restarts from zero because the input construction and its
							// spending can change which tile and building are best. If nothing is
							// left, the method returns null.
							AI_bestResourceConstruct(eResource, iMinPriceMultiplier, ref pBestTile, ref eBestBuilding, ref iBestValue, null);

							if (eBestBuilding == BuildingType.NONE || pBestTile == null)
							{
								if (AI_LOGGING)
								{
									Debug.Log("### AI_bestResourceConstruct() failed after building " + TextHelpers.TEXT(infos().building(eBestInputBuilding).meName) + " at " + pBestInputTile.getX() + ", " + pBestInputTile.getY() + " [" + getRealName() + "]");
								}
								return null;
							}
						}
					}

					// The refs are set only once the main building is funded.
					if (AI_constructFund(pBestTile, eBestBuilding, iMinPriceMultiplier))
					{
						if (AI_LOGGING)
						{
							Debug.Log("Construct " + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " at " + pBestTile.getX() + ", " + pBestTile.getY() + " [" + getRealName() + "]");
						}

						eBestBuildingOut = eBestBuilding;
						eBestInputBuildingOut = eBestInputBuilding;
						return pBestTile;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Builds one energy producer when energy production count is below HQ level − 1, none is
		/// under construction, and energy income (rate × whole price / 1000) is under the
		/// personality threshold. That threshold is raised by 20 in the Seven Sols campaign.
		/// </summary>
		protected virtual bool AI_doConstructPowerResource(int iMinPriceMultiplier)
		{
			using (UnityProfileScope profile = new UnityProfileScope("Player::AI_doConstructPowerResource"))
			{
				ResourceType eEnergyResource = getEnergyResource();
				if (AI_getResourceProductionCount(eEnergyResource) < getHQLevelInt() - 1)
				{
					if (AI_getResourceConstructionCount(eEnergyResource) == 0)
					{
						int iMinConstructionProfit = infos().personality(getPersonality()).miConstructPowerThreshold;
						if (gameServer().isCampaignSevenSols())
						{
							iMinConstructionProfit += 20;
						}

						if (AI_getResourceRateAverage(eEnergyResource) * gameServer().marketServer().getWholePrice(eEnergyResource) / 1000 < iMinConstructionProfit)
						{
							BuildingType eBestBuilding = BuildingType.NONE;
							int iBestValue = 0;
							TileServer pBestTile = null;
							int iBestValue2 = 0;

							foreach (InfoBuilding pBuilding in infos().buildings())
							{
								if (canEverConstruct(pBuilding.meType, true, true))
								{
									if (Utils.isBuildingYield(pBuilding.meType, eEnergyResource, gameServer()))
									{
										TileServer pTestTile = null;
										int iTestValue = 0;
										// Each energy building type is scored with fresh
										// accumulators and no funding test, so every type gets its
										// own best tile.
										if (AI_bestBuildingResourceConstruct(pBuilding.meType, eEnergyResource, iMinPriceMultiplier, false, ref pTestTile, ref iTestValue, null))
										{
											int iConnections = pTestTile.countConnections(pBuilding.meType, getPlayer());
											int iResourceAmount = gameServer().calculateRevenue(pBuilding.meType, pTestTile, getPlayer(), iConnections, true, true, 100, 100, 100, false);
											if (iResourceAmount > 0)
											{
												// The building's score is revenue plus energy rate ×
												// whole price / 1000.
												iResourceAmount += gameServer().calculateRate(pBuilding.meType, eEnergyResource, pTestTile, getPlayer(), iConnections, true, 100) * gameServer().marketServer().getWholePrice(eEnergyResource) / 1000;

												//arbitrary weiting
												int iResourcePercent = AI_fundResourcesPercent(0, iMinPriceMultiplier, true, true, getBuildingResourceCost(pBuilding.meType), null);

												//boost buildings that we can more easily afford
												if (iResourcePercent == 100)
												{
													// A fully fundable building gets ×6/5; otherwise the
													// score scales by the fundable percent, so 80% keeps
													// 80 of 100.
													iResourceAmount *= 6;
													iResourceAmount /= 5;
												}
												else
												{
													iResourceAmount *= iResourcePercent;
													iResourceAmount /= 100;
												}

												if (iResourceAmount >= iBestValue)
												{
													// On equal scores, the higher tile value from
													// AI_bestBuildingResourceConstruct wins.
													if (iResourceAmount > iBestValue || iTestValue > iBestValue2)
													{
														eBestBuilding = pBuilding.meType;
														iBestValue = iResourceAmount;
														pBestTile = pTestTile;
														iBestValue2 = iTestValue;
													}
												}
											}
										}
									}
								}
							}

							if (pBestTile != null && eBestBuilding != BuildingType.NONE)
							{
								// True is returned only when funding succeeds; a skipped build is
								// logged and returns false.
								if (AI_constructFund(pBestTile, eBestBuilding, iMinPriceMultiplier))
								{
									if (AI_LOGGING)
									{
										Debug.Log("--->Construct Power (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " -$" + -(AI_getResourceRateAverage(eEnergyResource) * gameServer().marketServer().getWholePrice(eEnergyResource) / 1000) + ") at " + pBestTile.getX() + ", " + pBestTile.getY() + " [" + getRealName() + "]");
									}
									return true;
								}
								else if (AI_LOGGING)
								{
									Debug.Log("--->(" + getRealName() + " SKIPPED) Construct Power (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " -$" + -(AI_getResourceRateAverage(eEnergyResource) * gameServer().marketServer().getWholePrice(eEnergyResource) / 1000) + ") at " + pBestTile.getX() + ", " + pBestTile.getY() + "[" + getRealName() + "]");
								}
							}
						}
					}
				}

				return false;
			}
		}

		//uses extra product test to avoid bankrupting ourselves
		//i.e. building #1 requires 2x silica for construction, building #2 requires 1x silica for construction
		//both buildings produce some amount of silica and we have 2x silica
		//test checks that we have 1x silica for construction of building #2 and that we have 2x silica for construction of building #1
		protected virtual bool AI_validBuilding(BuildingType eBuilding, BuildingType eInputBuilding, TileServer pTile, int iMinPriceMultiplier)
		{
			// Buildings without inputs, or already connected, pass at once. Otherwise claims must
			// exceed 0 (at HQ level ≤ 1) or 1, plus 1 more when an input building is planned; HQ
			// level 2 with an input therefore needs 3 claims.
			if (!gameServer().isBuildingHasInput(eBuilding) || pTile.countConnections(eBuilding, getPlayer()) > 0)
			{
				return true;
			}
			if (getClaims() > (getHQLevelInt() <= 1 ? 0 : 1) + (eInputBuilding == BuildingType.NONE ? 0 : 1))
			{
				List<int> aiResource = null;
				if (eInputBuilding != BuildingType.NONE)
				{
					// Builds a zero list with one slot per resource, then adds the costs of both
					// buildings so one funding test covers the pair.
					aiResource = infos().resources().Select(i => 0).ToList<int>();
					for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
					{
						aiResource[(int)eResource] += getBuildingResourceCost(eBuilding, eResource);
						aiResource[(int)eResource] += getBuildingResourceCost(eInputBuilding, eResource);
					}
				}
				else
				{
					aiResource = getBuildingResourceCost(eBuilding);
				}

				if (AI_constructFund(null, eBuilding, iMinPriceMultiplier, true, aiResource))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// From HQ level 2, builds the most valuable missing supply among trade resources that have
		/// a life-support deficit or are the gas resource. The score to beat starts at 30, or 10 in
		/// Seven Sols.
		/// </summary>
		protected virtual bool AI_doConstructRequired(int iMinPriceMultiplier)
		{
			using (UnityProfileScope profile = new UnityProfileScope("Player::AI_doConstructRequired"))
			{
				if (getHQLevelInt() >= 2)
				{
					BuildingType eBestBuilding = BuildingType.NONE;
					BuildingType eBestInputBuilding = BuildingType.NONE;
					ResourceType eBestResource = ResourceType.NONE;
					int iBestValue = ((!gameServer().isCampaignSevenSols()) ? 30 : 10);

					for (ResourceType eResource = 0; eResource < infos().resourcesNum(); ++eResource)
					{
						if (infos().resource(eResource).mbTrade)
						{
							if (AI_getResourceLifeSupport(eResource) < 0 || eResource == getGasResource())
							{
								int iMinConstructionProfit = infos().personality(getPersonality()).miConstructRequiredThreshold;
								if (gameServer().isCampaignSevenSols())
								{
									iMinConstructionProfit += 10;
								}
								// A resource is considered only while its income is below the
								// personality threshold, raised by 10 in Seven Sols.
								if (AI_getResourceRateAverage(eResource) * gameServer().marketServer().getWholePrice(eResource) / 1000 < iMinConstructionProfit)
								{
									BuildingType eBuilding = BuildingType.NONE;
									BuildingType eInputBuilding = BuildingType.NONE;
									// A test call gives the building and tile without spending
									// anything.
									TileServer pTile = AI_doConstructResource(eResource, iMinPriceMultiplier, false, true, ref eBuilding, ref eInputBuilding);
									if (pTile != null && AI_validBuilding(eBuilding, eInputBuilding, pTile, iMinPriceMultiplier))
									{
										//arbitrary weiting
										int iValue = gameServer().calculateRevenue(eBuilding, pTile, getPlayer(), pTile.countConnections(eBuilding, getPlayer()), true, true, 50, 50, 100, false);
										if (iValue > 0)
										{
											// The current deficit is added: revenue 40 with an
											// income of −15 scores 55, so larger shortfalls rank
											// higher.
											iValue += -(AI_getResourceRateAverage(eResource) * gameServer().marketServer().getWholePrice(eResource) / 1000);

											if (iValue > iBestValue)
											{
												eBestBuilding = eBuilding;
												eBestInputBuilding = eInputBuilding;
												eBestResource = eResource;
												iBestValue = iValue;
											}
										}
									}
								}
							}
						}
					}

					if (eBestBuilding != BuildingType.NONE && eBestResource != ResourceType.NONE)
					{
						//no spams
						if (AI_getResourceConstructionCount(eBestResource) > 0 || gameServer().calculateOpenCount(60, eBestBuilding, getPlayer()) < 20)
						{
							return false;
						}

						// A real call, which updates the building refs with what was actually
						// funded.
						var bestOutTile = AI_doConstructResource(eBestResource, iMinPriceMultiplier, false, false, ref eBestBuilding, ref eBestInputBuilding);
						if (bestOutTile != null)
						{
							if (AI_LOGGING)
							{
								Debug.Log("-->Construct Required " + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " -$" + -(AI_getResourceRateAverage(eBestResource) * gameServer().marketServer().getWholePrice(eBestResource) / 1000) + ")");
							}

							//double
							if (gameServer().isBuildingHasInput(eBestBuilding) && !gameServer().isNoAdjacency())
							{
								// With adjacency active for input buildings, a test call ignoring
								// inputs finds the next tile. A second copy is built only if that
								// tile touches the first.
								TileServer bestInputTile = AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, true, ref eBestBuilding, ref eBestInputBuilding);

								if (bestInputTile != null && Utils.adjacentTiles(bestOutTile, bestInputTile))
								{
									if (AI_doConstructResource(eBestResource, iMinPriceMultiplier, true, false, ref eBestBuilding, ref eBestInputBuilding) != null)
									{
										if (AI_LOGGING)
										{
											Debug.Log("--->Construct Required (X2) " + TextHelpers.TEXT(infos().resource(eBestResource).meName) + " (" + TextHelpers.TEXT(infos().building(eBestBuilding).meName) + " -$" + -(AI_getResourceRateAverage(eBestResource) * gameServer().marketServer().getWholePrice(eBestResource) / 1000) + ")");
										}
									}
								}
							}

							// True is returned once the first build succeeds, whether or not the
							// second copy was built.
							return true;
						}
					}
				}

				return false;
			}
		}
	}
}
