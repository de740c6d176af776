/*
 * Loads the shipped XML data into Infos and checks sample entries of many kinds, confirming the
 * load also sets Globals.Infos and tells the listener. A second test loads a mod folder on top of
 * the data, then checks what it adds, changes and removes. The last test checks that a KeyBinding
 * holds KeyCombos in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Offworld.GameCore;
using UnityEngine;
using Xunit;

namespace Offworld.Tests.GameCore
{
    [Collection("Game")]
    public class InfosTests
    {
        /// <summary>
        /// The data is read from the Resources/XmlData folder beside the test binaries.
        /// </summary>
        public static readonly string DataPath = Path.Combine(AppContext.BaseDirectory, "Resources", "XmlData");

        [Fact]
        public void ShippedDataLoadsIntoTheInfosAndTellsTheListenerOnce()
        {
            Infos infos = new Infos();
            int iLoaded = 0;
            // The counter shows the listener is called exactly once for the whole load, not once
            // per file.
            infos.addListener(new InfosListenerAdapter(() => iLoaded++));

            infos.load(DataPath);

            Assert.Equal(1, iLoaded);
            // Loading also sets the static Globals.Infos, which is why these tests share the
            // "Game" collection.
            Assert.Same(infos, Globals.Infos);
            InfoEventAudio pAudio = infos.eventAudio(infos.getType<EventAudioType>("EVENT_AUDIO_SABOTAGE"));
            Assert.Equal(new List<AudioTypeT> { AudioTypeT.VO_MALE_SABOTAGE, AudioTypeT.VO_MALE_CLAIM }, pAudio.maeMaleAudio);
            Assert.Equal(new List<AudioTypeT> { AudioTypeT.VO_FEMALE_SABOTAGE }, pAudio.maeFemaleAudio);
            Assert.Equal("GAMEPHASE_END", infos.gamePhase((GamePhaseType)2).mzType);
            // Type values count up from NONE, so each entry's meType matches its position.
            Assert.Equal(GenderType.NONE + 2, infos.gender(infos.getType<GenderType>("GENDER_FEMALE")).meType);
            Assert.Equal(20, infos.globalsInt(infos.getType<GlobalsIntType>("LAUNCH_TIME")).miValue);
            Assert.Equal(20, infos.Globals.LAUNCH_TIME);
            Assert.Equal("Offworld Corp", infos.globalsString(infos.getType<GlobalsStringType>("DEFAULT_NAME")).mzValue);
            Assert.Equal(infos.getType<int>("UNIT_CLAIM"), infos.globalsType(infos.getType<GlobalsTypeType>("CLAIM_UNIT")).meValue);
            Assert.Equal(infos.getType<UnitType>("UNIT_CLAIM"), infos.Globals.CLAIM_UNIT);
            Assert.Equal(BlackMarketClassType.NONE + 2, infos.blackMarketClass(infos.getType<BlackMarketClassType>("BLACK_MARKET_CLASS_DEFENSE")).meType);
            InfoBuildingSuffix pSuffix = infos.buildingSuffix(infos.getType<BuildingSuffixType>("BUILDING_SUFFIX_LARGE"));
            Assert.Equal("II", pSuffix.mzSuffix);
            Assert.Equal(2, pSuffix.miBuildingTanks);
            InfoColonyBonusLevel pBonus = infos.colonyBonusLevel(infos.getType<ColonyBonusLevelType>("COLONY_BONUS_LEVEL_HIGH"));
            Assert.Equal("High colony bonus", infos.text(pBonus.meName).mzText);
            Assert.Equal(DirectionType.W, infos.direction(infos.getType<DirectionType>("DIRECTION_W")).meType);
        }

        [Fact]
        public void ModFolderAddsChangesAndRemovesEntries()
        {
            // A Guid in the folder name keeps each run's mod folder separate.
            string zMod = Path.Combine(Path.GetTempPath(), "offworld-mod-" + Guid.NewGuid());
            Directory.CreateDirectory(zMod);
            File.WriteAllText(Path.Combine(zMod, "buildingSuffix.xml"),
                "<Root><Add><Entry><zType>BUILDING_SUFFIX_HUGE</zType><zSuffix>III</zSuffix><iBuildingTanks>3</iBuildingTanks></Entry></Add>" +
                "<Change><Entry><zType>BUILDING_SUFFIX_LARGE</zType><iBuildingTanks>5</iBuildingTanks></Entry></Change>" +
                "<Remove><Entry><zType>BUILDING_SUFFIX_SMALL</zType></Entry></Remove></Root>");
            File.WriteAllText(Path.Combine(zMod, "resource.xml"), "<Root><Remove><Entry><zType>RESOURCE_STEEL</zType></Entry></Remove></Root>");
            Infos infos = new Infos();

            // The mod files apply after the shipped data. A Change entry replaces only the fields
            // it gives, so LARGE keeps suffix II but gets 5 tanks. A Remove makes a name look up
            // as NONE.
            infos.load(InfosTests.DataPath, zMod);

            Assert.Equal(BuildingSuffixType.NONE, infos.getType<BuildingSuffixType>("BUILDING_SUFFIX_SMALL"));
            InfoBuildingSuffix pLarge = infos.buildingSuffix(infos.getType<BuildingSuffixType>("BUILDING_SUFFIX_LARGE"));
            Assert.Equal(5, pLarge.miBuildingTanks);
            Assert.Equal("II", pLarge.mzSuffix);
            InfoBuildingSuffix pHuge = infos.buildingSuffix(infos.getType<BuildingSuffixType>("BUILDING_SUFFIX_HUGE"));
            Assert.Equal(3, pHuge.miBuildingTanks);
            Assert.Equal("III", pHuge.mzSuffix);
            Assert.Equal(ResourceType.NONE, infos.getType<ResourceType>("RESOURCE_STEEL"));
            // With steel removed, the steel mill's output list holds only zeros, one for each of
            // the three remaining resources.
            Assert.Equal(new List<int> { 0, 0, 0 }, infos.building(infos.getType<BuildingType>("BUILDING_STEEL_MILL")).maiResourceOutput);
            Directory.Delete(zMod, true);
        }

        [Fact]
        public void KeyBindingIsAListOfKeyCombos()
        {
            // A KeyBinding holds KeyCombos and can be filled by collection initializer. A KeyCombo
            // can be built from an array or an initializer and compares equal to its keys in
            // order.
            KeyBinding binding = new KeyBinding { new KeyCombo(new[] { KeyCode.LeftControl, KeyCode.S }), new KeyCombo { KeyCode.F5 } };

            Assert.Equal(2, binding.Count);
            Assert.Equal(new[] { KeyCode.LeftControl, KeyCode.S }, binding[0]);
        }
    }
}
