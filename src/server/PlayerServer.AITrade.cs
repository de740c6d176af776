/*
 * Decides, for a computer-controlled player on the server, which stock, buyout, colony-module,
 * wholesale, debt or auction action to take. Each AI_doStock* method first passes a ladder of
 * gates (HQ level, a handicap roll, a cash-threshold roll). It then tries its priorities in a
 * fixed order and usually returns after the first purchase, so earlier blocks pre-empt later ones.
 * Most candidates are screened with AI_fundResources, ranked with a random jitter, and funded
 * again before the purchase call. AI_doDebt decides repayments in DEBT_PAYMENT steps, AI_doAuction
 * turns an item's AI value into a bid ceiling, and AI_saveResource reports whether a tradable
 * resource's stockpile is below one of three floors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Offworld.SystemCore;
using Offworld.AppCore;

namespace Offworld.GameCore
{
	public partial class PlayerServer : PlayerClient
	{
		/*======================================================================================
			AI functions
		======================================================================================*/

		protected virtual void			AI_doStockPlayers()
		{
			using (new UnityProfileScope("Player::AI_doStockPlayers"))
			{
				// The early returns on HQ level split the ladder into tiers. Level 1 does nothing.
				// Level 2 only defends its own and its teammates' shares. Level 3 stops before the
				// own-stock block at 296. Any other level reaches the speculative purchases at the
				// end.
				int iHQLevel = getHQLevelInt();

				if (iHQLevel == 1)
				{
					return;
				}

				// Defence against a majority buyout of this player runs before the random rolls,
				// so at HQ level 2 and above it is tried on every call. It buys a single share,
				// funded with multiplier 1 and this player passed as the target.
				if (canBuyShares(getPlayer(), false))
				{
					if (AI_vulnerableMajorityBuyout())
					{
						int iPrice = getBuySharePrice(getPlayer());
						if (AI_fundResources(iPrice, 1, false, false, null, null, true, getPlayer()))
						{
							buyShares(getPlayer());
							return;
						}
					}
				}

				// At level 2, pending claims end the call here. For higher levels the same claims
				// check returns later, at 234.
				if (iHQLevel == 2)
				{
					if (getClaims() > 0)
					{
						return;
					}
				}

				// Handicap gate. If Next(n) draws from 0 to n-1, the method continues on about one
				// call in miAIStockRoll; a roll of 1 always continues.
				if (gameServer().random().Next(infos().handicap(gameServer().getHumanHandicap()).miAIStockRoll) != 0)
				{
					return;
				}

				// Cash gate. The cash-and-resource value is compared with a fresh random draw
				// below the personality's miStockThreshold. A player under that draw still
				// proceeds one time in ten.
				if (calculateCashResourceValue() < gameServer().random().Next(infos().personality(getPersonality()).miStockThreshold))
				{
					if (gameServer().random().Next(10) != 0)
					{
						return;
					}
				}

				// Buy stock to prevent the team from losing by elimination.
				if (gameServer().isTeamGame())
				{
					// This is the same vulnerable-buyout check as above, now paid for by this
					// player on behalf of each living teammate. The first teammate whose share can
					// be funded gets one share, and the call ends.
					List<PlayerServer> aTeamPlayers = getAliveTeammatesAll();
					foreach (PlayerServer teammate in aTeamPlayers)
					{
						if (teammate != this)
						{
							if (canBuyShares(teammate.getPlayer(), false))
							{
								if (teammate.AI_vulnerableMajorityBuyout())
								{
									int iPrice = getBuySharePrice(teammate.getPlayer());
									if (AI_fundResources(iPrice, 1, false, false, null, null, true, teammate.getPlayer()))
									{
										buyShares(teammate.getPlayer());
										return;
									}
								}
							}
						}
					}
				}

				if (iHQLevel == 2)
				{
					return;
				}

				// Buy own stock to prevent a rival winning.
				if (canBuyShares(getPlayer(), false))
				{
					// While below the majority, own stock is topped up if rivals hold more than
					// own holding minus 3. For example, own 5 and rivals 3 gives 3 > 2, so it
					// buys. With own 3 or fewer the floor is 0, so any rival share triggers a buy.
					if (getOwnSharesOwned() < gameServer().getMajorityShares())
					{
						if (getSharesBoughtRivals() > Math.Max(0, getOwnSharesOwned() - 3))
						{
							int iPrice = getBuySharePrice(getPlayer());
							if (AI_fundResources(iPrice, 10, false))
							{
								buyShares(getPlayer());
								return;
							}
						}
					}
				}

				// Buy majority share holdings to prevent rivals from winning.
				if (isWinEligible())
				{
					// Scans living non-teammates for the cheapest way to lift rival-held shares in
					// one of them to majority+1. iBestPrice starts at int.MaxValue, so the first
					// fundable candidate always wins; eVictim stays NONE if none can be funded.
					PlayerType eVictim = PlayerType.NONE;
					bool bUseLoans = false;
					int iBestPrice = int.MaxValue;
					foreach (PlayerServer victim in gameServer().getPlayerServerAliveAll())
					{
						// Exclude teammates.
						if (victim.getTeam() != getTeam())
						{
							if (canBuyShares(victim.getPlayer(), false))
							{
								// Shares still needed to pass the majority. For example, majority
								// 5 with rivals already holding 3 gives 3, priced at 3 times the
								// per-share buy price. Zero or less means the threshold is already
								// passed, so the victim is skipped.
								int iShareRequired = gameServer().getMajorityShares() + 1 - victim.getSharesBoughtRivals();
								if (iShareRequired > 0)
								{
									if (iShareRequired <= victim.getSharesAvailable())
									{
										int iPrice = getBuySharePrice(victim.getPlayer()) * iShareRequired;
										// Loans (the third argument) are allowed only when more
										// than one share is needed, and the seventh argument is
										// passed as the opposite.
										bool bLoans = iShareRequired > 1;
										if (AI_fundResources(iPrice, 1, bLoans, true, null, null, !bLoans, victim.getPlayer()))
										{
											int iStockPrice = victim.getSharePrice();
											// A random 0 to 99 is added to the share price so
											// near-equal candidates are picked unpredictably. The
											// lowest jittered price wins.
											iStockPrice += gameServer().random().Next(100);
											if (iStockPrice < iBestPrice)
											{
												eVictim = victim.getPlayer();
												bUseLoans = bLoans;
												iBestPrice = iStockPrice;
											}
										}
									}
								}
							}
						}
					}

					if (eVictim != PlayerType.NONE)
					{
						// The scan priced all iShareRequired shares, but only one share is funded
						// and bought here. Later calls can repeat the step while the victim still
						// qualifies.
						AI_fundResources(getBuySharePrice(eVictim), 1, bUseLoans, false, null, null, !bUseLoans, eVictim);
						buyShares(eVictim);
						return;
					}
				}

				// Consider buyouts.
				if (isWinEligible())
				{
					// One-turn knockouts are tried only when this player's team has no human. The
					// canOnlyBuyout check separates these from the weaker buyouts handled in the
					// next block.
					if (isHumanTeam() == false)
					{
						// Buyouts killing the enemy in 1 turn.
						PlayerType eVictim = PlayerType.NONE;
						int iBestStockValue = 0;
						foreach (PlayerServer victim in gameServer().getPlayerServerAliveAll())
						{
							// Exclude teammates.
							if (victim.getTeam() != getTeam())
							{
								if (canBuyout(victim.getPlayer(), false))
								{
									if (canOnlyBuyout(victim.getPlayer()))
									{
										if (AI_fundResources(getTotalBuyoutPrice(victim.getPlayer()), 1, false, true, null, null, true, victim.getPlayer()))
										{
											int iStockValue = gameServer().playerServer(victim.getPlayer()).calculateTotalStockValue();
											// Total stock value is scaled by a random 100 to 149
											// percent, so 1000 becomes 1000 to 1490, and the
											// highest result is chosen. A value of 0 never beats
											// the starting best of 0.
											iStockValue *= 100 + gameServer().random().Next(50);
											iStockValue /= 100;
											if (iStockValue > iBestStockValue)
											{
												eVictim = victim.getPlayer();
												iBestStockValue = iStockValue;
											}
										}
									}
								}
							}
						}

						if (eVictim != PlayerType.NONE)
						{
							AI_fundResources(getTotalBuyoutPrice(eVictim), 1, false, false, null, null, true, eVictim);
							buyout(eVictim);
							return;
						}
					}
				}

				// Buyouts with less guaranteance of winning.
				if (isWinEligible())
				{
					PlayerType eVictim = PlayerType.NONE;
					int iBestStockValue = 0;
					// Same scan for victims where a buyout is possible but not the only route,
					// funded with multiplier 10 and loans. The winner then gets a single share
					// bought, not a buyout.
					foreach (PlayerServer victim in gameServer().getPlayerServerAliveAll())
					{
						// Exclude teammates.
						if (victim.getTeam() != getTeam())
						{
							if (canBuyout(victim.getPlayer(), false))
							{
								if (canOnlyBuyout(victim.getPlayer()) == false)
								{
									if (AI_fundResources(getTotalBuyoutPrice(victim.getPlayer()), 10, true, true))
									{
										int iStockValue = gameServer().playerServer(victim.getPlayer()).calculateTotalStockValue();
										iStockValue *= 100 + gameServer().random().Next(50);
										iStockValue /= 100;
										if (iStockValue > iBestStockValue)
										{
											eVictim = victim.getPlayer();
											iBestStockValue = iStockValue;
										}
									}
								}
							}
						}
					}

					if (eVictim != PlayerType.NONE)
					{
						AI_fundResources(getBuySharePrice(eVictim), 10, true);
						buyShares(eVictim);
						return;
					}
				}

				if (getClaims() > 0)
				{
					return;
				}

				// Buy own stock which has been heavily sabotaged, for the coolness and to deny a rival a big points boost.
				if (canBuyShares(getPlayer(), false))
				{
					// Uses integer halving. With own 5, rivals holding 2 or more trigger a buy.
					// With own 0 or 1, own/2 is 0, so the check fires whenever shares can be
					// bought.
					if (getSharesBoughtRivals() >= getOwnSharesOwned() / 2)
					{
						if (AI_fundResources(getBuySharePrice(getPlayer()), 10, true))
						{
							buyShares(getPlayer());
							return;
						}
					}
				}

				// Buy anything which needs a majority stake to solve debt.
				if (isWinEligible())
				{
					PlayerType ePlayer = PlayerType.NONE;
					bool bUseLoans = false;
					int iBestPrice = int.MaxValue;
					// Unlike the earlier scans, this loop iterates getPlayerServerAll rather than
					// the alive list and does not exclude teammates. It skips only this player and
					// subsidiaries.
					foreach (PlayerServer victim in gameServer().getPlayerServerAll())
					{
						if ((victim != this) && (victim.isSubsidiary() == false))
						{
							if (canBuyShares(victim.getPlayer(), false))
							{
								int iRating = 0;
								int iInterestRate = 0;
								// A victim qualifies only when its current debt rates at the last
								// bond index, bondsNum() - 1. The rating and interest outputs are
								// discarded.
								BondType eBond = victim.calculateBondRating(victim.getDebt(), 0, ref iRating, ref iInterestRate, true);
								if (eBond == infos().bondsNum() - 1)
								{
									// Loans are permitted only when the victim already holds a
									// majority of its own shares.
									bool bUseMajority = victim.getOwnSharesOwned() >= gameServer().getMajorityShares();
									if (AI_fundResources(getBuySharePrice(victim.getPlayer()), 20, bUseMajority, true, null, null, false, victim.getPlayer()))
									{
										int iStockPrice = victim.getSharePrice();
										iStockPrice += gameServer().random().Next(100);
										if (iStockPrice < iBestPrice)
										{
											ePlayer = victim.getPlayer();
											bUseLoans = bUseMajority;
											iBestPrice = iStockPrice;
										}
									}
								}
							}
						}
					}

					if (ePlayer != PlayerType.NONE)
					{
						AI_fundResources(getBuySharePrice(ePlayer), 20, bUseLoans, false, null, null, false, ePlayer);
						buyShares(ePlayer);
						return;
					}
				}

				// Buy up own stock for a chance of IPOing later.
				if (iHQLevel == 3)
				{
					return;
				}
				if (canBuyShares(getPlayer(), false))
				{
					// When a third of cash already exceeds the price, the share is bought without
					// calling AI_fundResources. For example, money 900 covers a price up to 299.
					if (getMoney() / 3 > getBuySharePrice(getPlayer()))
					{
						buyShares(getPlayer());
						return;
					}

					// Below the majority this returns whether or not the funded purchase
					// succeeded. The checks after it therefore run only once a majority is held.
					if (getOwnSharesOwned() < gameServer().getMajorityShares())
					{
						if (AI_fundResources(getBuySharePrice(getPlayer()), 10, true))
						{
							buyShares(getPlayer());
						}
						return;
					}

					// Above the majority, buys if rivals hold more than the surplus. For example,
					// own 7 and majority 5 give a surplus of 2, which rivals holding 3 exceed.
					if (getSharesBoughtRivals() > getOwnSharesOwned() - gameServer().getMajorityShares())
					{
						if (AI_fundResources(getBuySharePrice(getPlayer()), 10, true))
						{
							buyShares(getPlayer());
							return;
						}
					}

					// Totals the shares this player holds in every other corporation, and buys its
					// own stock when that total is at least its own holding.
					int iRivalOwnedShares = 0;
					foreach (PlayerServer rival in gameServer().getPlayerServerAll())
					{
						if (rival != this)
						{
							iRivalOwnedShares += getSharesOwned(rival.getPlayer());
						}
					}

					if (getOwnSharesOwned() <= iRivalOwnedShares)
					{
						if (AI_fundResources(getBuySharePrice(getPlayer()), 10, true))
						{
							buyShares(getPlayer());
							return;
						}
					}
				}

				// Buyouts with less guaranteance of winning, but now for the best score.
				if (isWinEligible())
				{
					// The branches below depend on whether the chosen target can only be taken by
					// buyout. In each branch the direct call (canBuyout or canBuyShares with true)
					// is tried first; only if that fails are resources raised for the purchase.
					PlayerType eVictim = AI_getBestBuyoutTarget(3, 50);
					if (eVictim != PlayerType.NONE)
					{
						if (canOnlyBuyout(eVictim))
						{
							// Rival can be knocked out of the score table with a considered outlay.
							if (canBuyout(eVictim, true))
							{
								buyout(eVictim);
								return;
							}

							// Own corp can be set up to wipe the floor with the leader this turn.
							if (AI_fundResources(getTotalBuyoutPrice(eVictim), 1, false, false, null, null, true, eVictim))
							{
								buyout(eVictim);
								return;
							}
						}
						else
						{
							// Rival can be knocked out of the score table with a super controlling interest.
							if (canBuyShares(eVictim, true))
							{
								buyShares(eVictim);
								return;
							}

							// Own corp can be coordinated to wipe the floor with the leader this turn.
							if (AI_fundResources(getBuySharePrice(eVictim), 10, true))
							{
								buyShares(eVictim);
								return;
							}
						}
					}
					// Grab anything that's going.
					else
					{
						// With no target, three fallback scans run in order: shares payable from
						// cash alone, then shares funded up to MIN_PRICE_MULTIPLIER_PATENT, then
						// subsidiary shares. Each scan ends the call on success.
						PlayerType eCheapVictim = PlayerType.NONE;
						int iBestPrice = int.MaxValue;
						foreach (PlayerServer victim in gameServer().getPlayerServerAll())
						{
							if ((victim != this) && (victim.isSubsidiary() == false))
							{
								if (canBuyShares(victim.getPlayer(), true))
								{
									// Only candidates priced under half of current cash qualify,
									// which is why no funding call precedes the purchase.
									if (getMoney() / 2 > getBuySharePrice(victim.getPlayer()))
									{
										int iStockPrice = victim.getSharePrice();
										// Randomize our target - better stories this way.
										iStockPrice += gameServer().random().Next(100);
										if (iStockPrice < iBestPrice)
										{
											eCheapVictim = victim.getPlayer();
											iBestPrice = iStockPrice;
										}
									}
								}
							}
						}

						if (eCheapVictim != PlayerType.NONE)
						{
							buyShares(eCheapVictim);
							return;
						}

						// Patents.
						{
							PlayerType eBestPlayer = PlayerType.NONE;
							int iBestSharePrice = int.MaxValue;
							foreach (PlayerServer victim in gameServer().getPlayerServerAll())
							{
								if ((victim != this) && (victim.isSubsidiary() == false))
								{
									if (canBuyShares(victim.getPlayer(), false))
									{
										if (AI_fundResources(getBuySharePrice(victim.getPlayer()), MIN_PRICE_MULTIPLIER_PATENT, true, true))
										{
											int iStockPrice = victim.getSharePrice();
											// Randomize our target - better stories this way.
											iStockPrice += gameServer().random().Next(100);
											if (iStockPrice < iBestSharePrice)
											{
												eBestPlayer = victim.getPlayer();
												iBestSharePrice = iStockPrice;
											}
										}
									}
								}
							}

							if (eBestPlayer != PlayerType.NONE)
							{
								AI_fundResources(getBuySharePrice(eBestPlayer), MIN_PRICE_MULTIPLIER_PATENT, true);
								buyShares(eBestPlayer);
								return;
							}
						}

						// Subsidiaries.
						{
							PlayerType eBestPlayer = PlayerType.NONE;
							int iBestDividend = 0;
							foreach (PlayerServer victim in gameServer().getPlayerServerAll())
							{
								if ((victim != this) && victim.isSubsidiary())
								{
									if (canBuyShares(victim.getPlayer(), false))
									{
										int iPrice = getBuySharePrice(victim.getPlayer());
										int iDividend = victim.getDividend(victim.getMoney(), 1);

										// Subsidiary shares qualify only if priced under 200 times
										// the dividend from getDividend(victim money, 1); a
										// dividend of 5 allows up to 999. The score adds a random
										// 0 to 9, so a zero dividend can still win with a positive
										// jitter.
										if (iPrice < iDividend * 200)
										{
											if (AI_fundResources(iPrice, 60, true, true))
											{
												int iSubsidiaryScore = iDividend;
												// Randomize our target - better stories this way.
												iSubsidiaryScore += gameServer().random().Next(10);
												if (iSubsidiaryScore > iBestDividend)
												{
													eBestPlayer = victim.getPlayer();
													iBestDividend = iSubsidiaryScore;
												}
											}
										}
									}
								}
							}

							if (eBestPlayer != PlayerType.NONE)
							{
								AI_fundResources(getBuySharePrice(eBestPlayer), 60, true);
								buyShares(eBestPlayer);
								return;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Seven Sols colony variant. After HQ, handicap and cash gates, it buys colony modules
		/// that push population or labor, then at HQ 3+ modules aimed at the colony score, then at
		/// HQ 4+ colony shares. Which modules qualify is set by flags built from rivals' colony
		/// shareholdings and the game's labor and population totals.
		/// </summary>
		protected virtual void			AI_doStockSevenSolsColony()
		{
			using (new UnityProfileScope("Player::AI_doStockSevenSolsColony"))
			{
				int iHQLevel = getHQLevelInt();

				// Nothing happens below HQ level 2, and level 2 waits while claims are pending.
				if (iHQLevel < 2)
				{
					return;
				}

				if (iHQLevel == 2)
				{
					if (getClaims() > 0)
					{
						return;
					}
				}

				if (gameServer().random().Next(infos().handicap(gameServer().getHumanHandicap()).miAIStockRoll) != 0)
				{
					return;
				}

				if (calculateCashResourceValue() < gameServer().random().Next(infos().personality(getPersonality()).miStockThreshold))
				{
					// Under the cash threshold, the call still proceeds one time in five on the
					// last day and one in twenty otherwise.
					if (gameServer().random().Next(gameServer().isLastDay() ? 5 : 20) != 0)
					{
						return;
					}
				}

				// Hold on while there's no point doing anything, but there might still be points available.
				bool bLevel3ColonyScore = ((getHQLevel() == infos().HQLevelsNum() - 1) && (getClaims() == 0));
				// bLevel3ColonyScore starts true at the top HQ level with no claims. It is cleared
				// only when some LAUNCH-order building could be constructed but none is built or
				// under construction. If no such building can ever be constructed, the flag stays
				// true.
				if (bLevel3ColonyScore)
				{
					bool bBuildingExistsToLaunchColony = false;
					bool bBuildingExistsToLaunchColonyConstructionStarted = false;
					for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); eBuilding++)
					{
						if (infos().buildingClass(infos().building(eBuilding).meClass).meOrderType == OrderType.LAUNCH)
						{
							if (canEverConstruct(eBuilding, true, true))
							{
								bBuildingExistsToLaunchColony = true;
								if (getRealConstructionCount(eBuilding) + getRealBuildingCount(eBuilding) > 0)
								{
									bBuildingExistsToLaunchColonyConstructionStarted = true;
									break;
								}
							}
						}
					}

					if (bBuildingExistsToLaunchColony)
					{
						if (bBuildingExistsToLaunchColonyConstructionStarted == false)
						{
							bLevel3ColonyScore = false;
						}
					}
				}

				// Defend against population / labor management.
				bool bCoordinateForPopulation = false;
				bool bCoordinateForLabor = false;
				// When colony scoring is live, the first other-team rival whose colony shares
				// times 3/2 exceed ours sets the flags; a rival with 4 gives 6, beating our 5.
				// Campaigns set each flag by comparing labor with half the max population, and the
				// reverse. Other modes set both flags.
				if (bLevel3ColonyScore)
				{
					foreach (PlayerServer rival in gameServer().getPlayerServerAll())
					{
						if (rival.getTeam() != getTeam())
						{
							if (rival.getColonySharesOwned() * 3 / 2 > getColonySharesOwned())
							{
								if (gameServer().isCampaign())
								{
									if (gameServer().getLabor() > gameServer().getMaxPopulation() / 2)
									{
										bCoordinateForPopulation = true;
									}
									if (gameServer().getMaxPopulation() > gameServer().getLabor() / 2)
									{
										bCoordinateForLabor = true;
									}
								}
								else
								{
									bCoordinateForPopulation = true;
									bCoordinateForLabor = true;
								}

								// Break the loop if we've made a decision.
								break;
							}
						}
					}
				}

				// A second trigger fires at the top HQ level, or when HQ level exceeds colony
				// shares owned. In campaigns it uses 3/4 instead of 1/2, and flags already set
				// above stay set.
				if ((getHQLevel() == infos().HQLevelsNum() - 1) || (getHQLevelInt() > getColonySharesOwned()))
				{
					if (gameServer().isCampaign())
					{
						if (gameServer().getLabor() > gameServer().getMaxPopulation() * 3 / 4)
						{
							bCoordinateForPopulation = true;
						}
						if (gameServer().getMaxPopulation() > gameServer().getLabor() * 3 / 4)
						{
							bCoordinateForLabor = true;
						}
					}
					else
					{
						bCoordinateForPopulation = true;
						bCoordinateForLabor = true;
					}
				}

				if (bCoordinateForPopulation || bCoordinateForLabor)
				{
					// The price multiplier shrinks with HQ level as 70 minus 10 per level, floored
					// at 1. Level 2 gives 50, level 6 gives 10, and level 7 or more gives 1.
					int iPriceLimitMultiplier = Math.Max(1, (70 - getHQLevelInt() * 10));
					ModuleType eBestModule = ModuleType.NONE;
					int iBestModuleScore = 0;
					foreach (InfoModule module in infos().modules())
					{
						if (canBuyColonyModule(module.meType, false))
						{
							if (AI_fundResources(getModuleMoneyCost(module.meType), iPriceLimitMultiplier, true, true, module.maiResourceCost, null))
							{
								if ((bCoordinateForPopulation && module.mbPopulation) || (bCoordinateForLabor && module.mbLabor))
								{
									// Random base of 1 to 100. It is doubled for a population
									// module when population is below labor, and again for a labor
									// module when population is below max population, so it can
									// reach 400.
									int iModuleScore = (gameServer().random().Next(100) + 1);
									if (module.mbPopulation && gameServer().getPopulation() < gameServer().getLabor())
									{
										iModuleScore *= 2;
									}
									if (module.mbLabor && gameServer().getPopulation() < gameServer().getMaxPopulation())
									{
										iModuleScore *= 2;
									}
									if (iModuleScore > iBestModuleScore)
									{
										eBestModule = module.meType;
										iBestModuleScore = iModuleScore;
									}
								}
							}
						}
					}

					if (eBestModule != ModuleType.NONE)
					{
						// The chosen module is funded again, with the fourth argument false,
						// before buying. If that fails, the call continues to the HQ 3 checks.
						if (AI_fundResources(getModuleMoneyCost(eBestModule), iPriceLimitMultiplier, true, false, infos().module(eBestModule).maiResourceCost, null))
						{
							buyColonyModule(eBestModule);
							return;
						}
					}
				}

				// No time to play around, go for the real colony score.
				if (getHQLevelInt() < 3)
				{
					return;
				}

				// HQ 3+: MONOPOLIZE SCORE.
				bool bCoordinateNegativePopulation = false;
				bool bCoordinateNegativeLabor = false;
				{
					// Sets both negative flags for the first other-team rival that is ahead. On
					// the last day, equal or more colony shares counts. Before then, the rival
					// must lead by more than the days left: last day 10, day 7 and own 3 means the
					// rival needs over 6.
					foreach (PlayerServer rival in gameServer().getPlayerServerAll())
					{
						if (rival.getTeam() != getTeam())
						{
							if (gameServer().isLastDay())
							{
								if (rival.getColonySharesOwned() >= getColonySharesOwned())
								{
									bCoordinateNegativePopulation = true;
									bCoordinateNegativeLabor = true;

									// Break the loop if we've made a decision.
									break;
								}
							}
							else if (rival.getColonySharesOwned() > getColonySharesOwned() + Math.Max(0, gameServer().getLastDay() - gameServer().getDays()))
							{
								bCoordinateNegativePopulation = true;
								bCoordinateNegativeLabor = true;

								// Break the loop if we've made a decision.
								break;
							}
						}
					}
				}

				// The first pass reuses the earlier population and labor flags and picks a
				// matching fundable module by random score. If none matched and a negative flag is
				// set, the second pass takes any fundable module. Both passes fund with multiplier
				// 1 and the third argument false.
				if (gameServer().isLastDay() || bLevel3ColonyScore || bCoordinateNegativePopulation || bCoordinateNegativeLabor)
				{
					ModuleType eBestModule = ModuleType.NONE;
					int iBestModuleScore = 0;

					// Aim for both scores if we can.
					if (eBestModule == ModuleType.NONE)
					{
						foreach (InfoModule module in infos().modules())
						{
							if (canBuyColonyModule(module.meType, false))
							{
								if (AI_fundResources(getModuleMoneyCost(module.meType), 1, false, true, module.maiResourceCost, null))
								{
									if ((bCoordinateForPopulation && module.mbPopulation) || (bCoordinateForLabor && module.mbLabor))
									{
										int iModuleScore = (gameServer().random().Next(100) + 1);
										if (iModuleScore > iBestModuleScore)
										{
											eBestModule = module.meType;
											iBestModuleScore = iModuleScore;
										}
									}
								}
							}
						}
					}

					// Try for a defensive score on either colony score.
					if (eBestModule == ModuleType.NONE)
					{
						if (bCoordinateNegativePopulation || bCoordinateNegativeLabor)
						{
							foreach (InfoModule module in infos().modules())
							{
								if (canBuyColonyModule(module.meType, false))
								{
									if (AI_fundResources(getModuleMoneyCost(module.meType), 1, false, true, module.maiResourceCost, null))
									{
										int iModuleScore = (gameServer().random().Next(100) + 1);
										if (iModuleScore > iBestModuleScore)
										{
											eBestModule = module.meType;
											iBestModuleScore = iModuleScore;
										}
									}
								}
							}
						}
					}

					if (eBestModule != ModuleType.NONE)
					{
						if (AI_fundResources(getModuleMoneyCost(eBestModule), 1, false, false, infos().module(eBestModule).maiResourceCost, null))
						{
							buyColonyModule(eBestModule);
							return;
						}
					}
				}

				// Colony share purchases are reserved for HQ level 4 and above.
				if (getHQLevelInt() < 4)
				{
					return;
				}

				// Buying colony shares to prevent a colony score loss.
				if (canBuyColonyShares(true))
				{
					// Buys colony shares without a funding call when an other-team rival passes
					// the same rival times 3/2 test. This does not return, so the last-day step
					// below can buy another share in the same call.
					bool bMajorityRivalExists = false;
					foreach (PlayerServer rival in gameServer().getPlayerServerAll())
					{
						if (rival.getTeam() != getTeam())
						{
							if (rival.getColonySharesOwned() * 3 / 2 > getColonySharesOwned())
							{
								bMajorityRivalExists = true;

								// Break the loop if we've made a decision.
								break;
							}
						}
					}

					if (bMajorityRivalExists)
					{
						buyColonyShares();
					}
				}

				// Iffy corps steal a single share (in order of priority).
				if (gameServer().isLastDay())
				{
					// On the last day, if a rival was found ahead above, one more colony share is
					// bought when gameServer().getSharePrice() can be funded with multiplier 1.
					if (bCoordinateNegativeLabor || bCoordinateNegativePopulation)
					{
						if (canBuyColonyShares(false))
						{
							if (AI_fundResources(gameServer().getSharePrice(), 1, false))
							{
								buyColonyShares();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Seven Sols wholesale variant. It uses the colony variant's gates, except the cash gate
		/// passes a flat one time in ten. It then supplies wholesale slots: first any ready,
		/// fundable slot with an HQ-scaled multiplier, then at HQ 3+ a slot funded with multiplier
		/// 1 when colony scoring or a rival's lead calls for it. At HQ 4+ it buys colony shares the
		/// same way the colony variant does.
		/// </summary>
		protected virtual void			AI_doStockSevenSolsWholesale()
		{
			using (new UnityProfileScope("Player::AI_doStockSevenSolsWholesale"))
			{
				int iHQLevel = getHQLevelInt();

				if (iHQLevel < 2)
				{
					return;
				}

				if (iHQLevel == 2)
				{
					if (getClaims() > 0)
					{
						return;
					}
				}

				if (gameServer().random().Next(infos().handicap(gameServer().getHumanHandicap()).miAIStockRoll) != 0)
				{
					return;
				}

				if (calculateCashResourceValue() < gameServer().random().Next(infos().personality(getPersonality()).miStockThreshold))
				{
					if (gameServer().random().Next(10) != 0)
					{
						return;
					}
				}

				// Hold on while there's no point doing anything, but there might still be points available.
				bool bLevel3ColonyScore = ((getHQLevel() == infos().HQLevelsNum() - 1) && (getClaims() == 0));
				if (bLevel3ColonyScore)
				{
					bool bBuildingExistsToLaunchColony = false;
					bool bBuildingExistsToLaunchColonyConstructionStarted = false;
					for (BuildingType eBuilding = 0; eBuilding < infos().buildingsNum(); eBuilding++)
					{
						if (infos().buildingClass(infos().building(eBuilding).meClass).meOrderType == OrderType.LAUNCH)
						{
							if (canEverConstruct(eBuilding, true, true))
							{
								bBuildingExistsToLaunchColony = true;
								if (getRealConstructionCount(eBuilding) + getRealBuildingCount(eBuilding) > 0)
								{
									bBuildingExistsToLaunchColonyConstructionStarted = true;
									break;
								}
							}
						}
					}

					if (bBuildingExistsToLaunchColony)
					{
						if (bBuildingExistsToLaunchColonyConstructionStarted == false)
						{
							bLevel3ColonyScore = false;
						}
					}
				}

				int iPriceLimitMultiplier = Math.Max(1, (70 - getHQLevelInt() * 10));

				// Try to provide under the maximum number of wholesalers, borrowing from the bank if necessary.
				int iBestWholesaleSlot = -1;
				int iBestWholesaleSlotScore = 0;
				// A candidate slot must pass canSupplyWholesale and have a zero slot delay. Its
				// resource cost comes from buildWholesaleSlotResourceCost, and it scores a random
				// 1 to 100; -1 marks that no slot was found. This pass runs regardless of the
				// colony flags.
				for (int iSlot = 0; iSlot < GameClient.WHOLESALE_SLOTS; iSlot++)
				{
					if (canSupplyWholesale(iSlot, false))
					{
						if (gameServer().getWholesaleSlotDelay(iSlot) == 0)
						{
							if (AI_fundResources(getWholesaleMoneyCost(iSlot), iPriceLimitMultiplier, true, true, gameServer().buildWholesaleSlotResourceCost(iSlot), null))
							{
								int iWholesaleScore = (gameServer().random().Next(100) + 1);
								if (iWholesaleScore > iBestWholesaleSlotScore)
								{
									iBestWholesaleSlot = iSlot;
									iBestWholesaleSlotScore = iWholesaleScore;
								}
							}
						}
					}
				}

				if (iBestWholesaleSlot != -1)
				{
					// The winning slot is funded again before supplyWholesale. On failure the call
					// falls through to the HQ 3 checks.
					if (AI_fundResources(getWholesaleMoneyCost(iBestWholesaleSlot), iPriceLimitMultiplier, true, false, gameServer().buildWholesaleSlotResourceCost(iBestWholesaleSlot), null))
					{
						supplyWholesale(iBestWholesaleSlot);
						return;
					}
				}

				// No time to play around, go for the real colony score.
				if (getHQLevelInt() < 3)
				{
					return;
				}

				// HQ 3+: MONOPOLIZE SCORE.
				bool bCoordinateNegativePopulation = false;
				bool bCoordinateNegativeLabor = false;
				{
					foreach (PlayerServer rival in gameServer().getPlayerServerAll())
					{
						if (rival.getTeam() != getTeam())
						{
							if (gameServer().isLastDay())
							{
								if (rival.getColonySharesOwned() >= getColonySharesOwned())
								{
									bCoordinateNegativePopulation = true;
									bCoordinateNegativeLabor = true;

									// Break the loop if we've made a decision.
									break;
								}
							}
							else if (rival.getColonySharesOwned() > getColonySharesOwned() + Math.Max(0, gameServer().getLastDay() - gameServer().getDays()))
							{
								bCoordinateNegativePopulation = true;
								bCoordinateNegativeLabor = true;

								// Break the loop if we've made a decision.
								break;
							}
						}
					}
				}

				// Unlike the colony variant, this pass filters by no population or labor flag. Any
				// ready, supplyable slot fundable with multiplier 1 and the third argument false
				// may be chosen.
				if (gameServer().isLastDay() || bLevel3ColonyScore || bCoordinateNegativePopulation || bCoordinateNegativeLabor)
				{
					int iBestScoreSlot = -1;
					int iBestScoreSlotScore = 0;
					for (int iSlot = 0; iSlot < GameClient.WHOLESALE_SLOTS; iSlot++)
					{
						if (canSupplyWholesale(iSlot, false))
						{
							if (gameServer().getWholesaleSlotDelay(iSlot) == 0)
							{
								if (AI_fundResources(getWholesaleMoneyCost(iSlot), 1, false, true, gameServer().buildWholesaleSlotResourceCost(iSlot), null))
								{
									int iWholesaleScore = (gameServer().random().Next(100) + 1);
									if (iWholesaleScore > iBestScoreSlotScore)
									{
										iBestScoreSlot = iSlot;
										iBestScoreSlotScore = iWholesaleScore;
									}
								}
							}
						}
					}

					if (iBestScoreSlot != -1)
					{
						if (AI_fundResources(getWholesaleMoneyCost(iBestScoreSlot), 1, false, false, gameServer().buildWholesaleSlotResourceCost(iBestScoreSlot), null))
						{
							supplyWholesale(iBestScoreSlot);
							return;
						}
					}
				}

				if (getHQLevelInt() < 4)
				{
					return;
				}

				// Buying colony shares to prevent a colony score loss.
				if (canBuyColonyShares(true))
				{
					bool bMajorityRivalExists = false;
					foreach (PlayerServer rival in gameServer().getPlayerServerAll())
					{
						if (rival.getTeam() != getTeam())
						{
							if (rival.getColonySharesOwned() * 3 / 2 > getColonySharesOwned())
							{
								bMajorityRivalExists = true;

								// Break the loop if we've made a decision.
								break;
							}
						}
					}

					if (bMajorityRivalExists)
					{
						buyColonyShares();
					}
				}

				// Iffy corps steal a single share (in order of priority).
				if (gameServer().isLastDay())
				{
					if (bCoordinateNegativeLabor || bCoordinateNegativePopulation)
					{
						if (canBuyColonyShares(false))
						{
							if (AI_fundResources(gameServer().getSharePrice(), 1, false))
							{
								buyColonyShares();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Repays debt in DEBT_PAYMENT steps on about one call in five, only when debt is payable
		/// and at least one payment deep. Three triggers can each fire in the same call: buyout
		/// exposure when no own shares are available, a bond flag, and interest-rate thresholds.
		/// </summary>
		protected virtual void			AI_doDebt()
		{
			using (new UnityProfileScope("Player::AI_doDebt"))
			{
				if (gameServer().random().Next(5) != 0)
				{
					return;
				}

				if (canPayDebt() == false)
				{
					return;
				}

				// Debt is held as a negative number. Debt -500 with a payment of 1000 gives 500 <
				// 1000, so the call returns.
				if (-getDebt() < infos().Globals.DEBT_PAYMENT)
				{
					return;
				}

				// With no own shares left on the market, each other-team rival's buyout percentage
				// against this player drives repayment. Above 80, the loop keeps paying while
				// funding with multiplier 10 and no loans succeeds and canPayDebt holds. Above 60,
				// it makes one payment with loans allowed.
				if (getSharesAvailable() == 0)
				{
					foreach (PlayerServer victim in gameServer().getPlayerServerAliveAll())
					{
						// Exclude teammates.
						if (victim.getTeam() != getTeam())
						{
							int iBuyoutPercent = victim.getBuyoutPercent(getPlayer());
							if (iBuyoutPercent > 80)
							{
								while (AI_fundResources(infos().Globals.DEBT_PAYMENT, 10, false))
								{
									if (canPayDebt())
									{
										payDebt();
									}
									else
									{
										break;
									}
								}
							}
							else if (iBuyoutPercent > 60)
							{
								if (AI_fundResources(infos().Globals.DEBT_PAYMENT, 10, true))
								{
									payDebt();
								}
							}
						}
					}
				}

				// Pays once more, funded with multiplier 20, when the current bond rating has
				// mbNoBlackMarketSabotage set.
				if (infos().bond(getBondRating()).mbNoBlackMarketSabotage)
				{
					if (AI_fundResources(infos().Globals.DEBT_PAYMENT, 20, true))
					{
						payDebt();
					}
				}

				// A rate below 10 triggers no interest-based repayment.
				int iInterestRate = getInterestRate(BondType.NONE);
				if (iInterestRate >= 10)
				{
					if (gameServer().isCampaignSevenSols())
					{
						// Seven Sols campaigns raise the bar with turn count, so turn 500 needs a
						// rate of 15, and they skip the last day. The multiplier 100 / rate falls
						// as the rate rises: 10 at rate 10, and 4 at rate 25.
						if (iInterestRate >= gameServer().getTurnCount() / 100 + 10)
						{
							if (gameServer().isLastDay() == false)
							{
								if (AI_fundResources(infos().Globals.DEBT_PAYMENT, 100 / iInterestRate, true))
								{
									payDebt();
								}
							}
						}
					}

					// The threshold grows with HQ levels still to go: (HQLevelsNum - level - 1) ×
					// 3 + 10. With 5 levels, level 2 needs 16 and the top level needs 10. The
					// multiplier is 400 / rate, or 200 / rate at the top level, so rate 20 gives
					// 20 or 10.
					if (iInterestRate >= (infos().HQLevelsNum() - getHQLevel() - 1) * 3 + 10)
					{
						if (AI_fundResources(infos().Globals.DEBT_PAYMENT, (getHQLevel() != (infos().HQLevelsNum() - 1) ? 400 : 200) / iInterestRate, true))
						{
							payDebt();
						}
					}
				}
			}
		}

		/// <summary>
		/// Places one bid increment for a non-human player when an auction is running, bidding is
		/// allowed and its own team is not already leading. Returns true only when a bid was made.
		/// </summary>
		public virtual bool				AI_doAuction()
		{
			if (gameServer().isAuction() == false)
			{
				return false;
			}

			if (isHuman())
			{
				return false;
			}

			if (canBid() == false)
			{
				return false;
			}

			// Already matching or exceeding our team's bid.
			if (gameServer().getAuctionLeader() != PlayerType.NONE)
			{
				// Returns without bidding when the current leader is on this team, so teammates
				// never bid against each other.
				if (gameServer().playerClient(gameServer().getAuctionLeader()).getTeam() == getTeam())
				{
					return false;
				}
			}

			// Auction types not listed in the switch leave the value at 0, so no bid is placed.
			int iValue = 0;
			AuctionType eAuction = gameServer().getAuction();
			switch (eAuction)
			{
				case AuctionType.PATENT:
				{
					iValue += AI_patentValue((PatentType)gameServer().getAuctionData1(), true);
					break;
				}
				case AuctionType.BLACK_MARKET_SABOTAGE:
				{
					iValue += AI_blackMarketValue((BlackMarketType)gameServer().getAuctionData1());
					break;
				}
				case AuctionType.TILE:
				{
					iValue += AI_tileValue(gameServer().tileServer(gameServer().getAuctionData1()));
					break;
				}
				case AuctionType.TILE_BUILDING:
				{
					TileServer	tlClaim = gameServer().tileServer(gameServer().getAuctionData1());
					iValue += AI_tileValue(tlClaim);
					BuildingType	eBuilding = (BuildingType)gameServer().getAuctionData2();
					// Adds the tile value to the building's total value times
					// AI_BUILDING_VALUE_TURNS. The building is valued with connections counted for
					// this player.
					iValue += AI_buildingValueTotal(eBuilding, tlClaim, getPlayer(), tlClaim.countConnections(eBuilding, getPlayer(), true), true, true, true) * AI_BUILDING_VALUE_TURNS;
					break;
				}
				case AuctionType.CLAIM:
				{
					iValue += AI_claimValue();
					break;
				}
				case AuctionType.PERK:
				{
					iValue += AI_perkValue((PerkType)gameServer().getAuctionData1());
					break;
				}
			}

			// Worked example: 400 × 5/4 = 500. In Seven Sols on day 6 of last day 10, × 24/30 =
			// 400. A personality modifier of 20 gives × 120/100 = 480, and interest 10 gives ×
			// 50/60 = 400. Each division truncates, and a modifier of -100 or less zeroes the
			// value.
			if (iValue > 0)
			{
				// Crank up the value to increase the appeal of each bidding increment.
				iValue *= 5;
				iValue /= 4;

				// Reduce the value as the game nears its end.
				if (gameServer().isSevenSols())
				{
					iValue *= gameServer().getLastDay() * 3 - gameServer().getDays();
					iValue /= gameServer().getLastDay() * 3;
				}

				// Crank up the AI based on personality.
				iValue *= Math.Max(0, infos().personality(getPersonality()).miAuctionValueModifier + 100);
				iValue /= 100;

				// Scale down by the interest rate.
				iValue *= 50;
				iValue /= 50 + getInterestRate(BondType.NONE);

				// The ceiling is compared with the current bid plus the next increment, so bidding
				// stops once that total exceeds the adjusted value.
				int iPrice = gameServer().getAuctionBid() + gameServer().getNextAuctionBid();
				if (iPrice <= iValue)
				{
					increaseBid();
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Non-tradable resources always return false. Otherwise three floors are tested in turn,
		/// and a later test runs only if no earlier one has set bNeed.
		/// </summary>
		protected virtual bool 			AI_saveResource(ResourceType eResource)
		{
			if (infos().resource(eResource).mbTrade == false)
			{
				return false;
			}

			bool bNeed = false;

			if (bNeed == false)
			{
				// Only a negative life-support figure matters, and the floor is 50 times its
				// magnitude. At -2, a stockpile below 100 marks the resource as needed.
				int iResourceLifeSupport = AI_getResourceLifeSupport(eResource);
				if (iResourceLifeSupport < 0)
				{
					if (getResourceStockpile(eResource) < -(50 * iResourceLifeSupport))
					{
						bNeed = true;
					}
				}
			}

			// Make sure we have enough resources to support our core building.
			if (bNeed == false)
			{
				if (eResource == infos().HQ(getHQ()).meBaseResource)
				{
					// The HQ's base resource floor is HQ level × 50 whole units. At level 3, a
					// stockpile of 150 or less marks it as needed.
					if (getWholeResourceStockpile(eResource) <= getHQLevelInt() * 50)
					{
						bNeed = true;
					}
				}
			}

			// Accumulate resources for upgrade points.
			if (bNeed == false)
			{
				// Last, a whole stockpile at or below AI_saveForUpgradeResource's amount for this
				// resource marks it as needed.
				if (getWholeResourceStockpile(eResource) <= AI_saveForUpgradeResource(eResource))
				{
					bNeed = true;
				}
			}

			return bNeed;
		}
	}
}
