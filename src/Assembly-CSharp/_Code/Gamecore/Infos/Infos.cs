/*
 * Loads the game's XML data into typed lists and maps each type name to an index. The constructor
 * registers one list per data file. load reads each base file and its optional mod file, gives
 * every entry a type index in one pass over all lists, and then reads entry data in a second pass,
 * so data may refer to a type from any list. All lists share one name-to-index dictionary, which
 * getType and the read helpers consult. Once loading ends, Globals is built and the listeners are
 * notified, and the accessors then index the lists directly by type value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Offworld.GameCore
{
    /// <summary>
    /// The game's data: every list read from its XML file (and a mod's changes), and the names of all their types.
    /// </summary>
    public class Infos
    {
#region Lists
        /// <summary>
        /// readTypes gives each new entry its position in the list it is added to as miType, so
        /// every entry sits at the index of its type value, which the accessors below rely on.
        /// </summary>
        private List<InfoEventAudio> maEventAudios = null;
        private List<InfoGamePhase> maGamePhases = null;
        private List<InfoGender> maGenders = null;
        private List<InfoGlobalsInt> maGlobalsInts = null;
        private List<InfoGlobalsString> maGlobalsStrings = null;
        private List<InfoGlobalsType> maGlobalsTypes = null;
        private List<InfoBlackMarketClass> maBlackMarketClasses = null;
        private List<InfoBuildingSuffix> maBuildingSuffixes = null;
        private List<InfoColonyBonusLevel> maColonyBonusLevels = null;
        private List<InfoDirection> maDirections = null;
        private List<InfoText> maTexts = null;
        private List<InfoSabotage> maSabotages = null;
        private List<InfoAchievement> maAchievements = null;
        private List<InfoUnit> maUnits = null;
        private List<InfoHQ> maHQs = null;
        private List<InfoHQLevel> maHQLevels = null;
        private List<InfoCharacter> maCharacters = null;
        private List<InfoResource> maResources = null;
        private List<InfoResourceLevel> maResourceLevels = null;
        private List<InfoPerk> maPerks = null;
        private List<InfoPatent> maPatents = null;
        private List<InfoEspionage> maEspionages = null;
        private List<InfoTechnology> maTechnologies = null;
        private List<InfoRulesSet> maRulesSets = null;
        private List<InfoHandicap> maHandicaps = null;
        private List<InfoPersonality> maPersonalities = null;
        private List<InfoBuilding> maBuildings = null;
        private List<InfoBuildingClass> maBuildingClasses = null;
        private List<InfoModule> maModules = null;
        private List<InfoBond> maBonds = null;
#endregion

        /// <summary>
        /// Order matters here: load reads files, types and data in this order, and when two lists
        /// use the same name, the list earlier here keeps it.
        /// </summary>
        private List<XmlDataListItemBase> maLists = new List<XmlDataListItemBase>();
        /// <summary>
        /// A single name-to-index map for all lists together; readTypes skips any name already
        /// present, whichever list holds it.
        /// </summary>
        private Dictionary<String, int> mTypes = new Dictionary<String, int>();
        /// <summary>
        /// These are notified, in the order they were added, at the end of every load. Listeners
        /// are never removed, so a second load notifies them again.
        /// </summary>
        private List<IInfosListener> maListeners = new List<IInfosListener>();

        /// <summary>
        /// Rebuilt at the end of each load, after every list holds its data.
        /// </summary>
        public Globals Globals { get; private set; }

        /// <summary>
        /// Registers thirty lists with their file names, each with readTypes as the way to create
        /// its entries.
        /// </summary>
        public Infos()
        {
            maLists.Add(new XmlDataListItem<InfoEventAudio>("eventAudio", readTypes, ref maEventAudios));
            maLists.Add(new XmlDataListItem<InfoGamePhase>("gamePhase", readTypes, ref maGamePhases));
            maLists.Add(new XmlDataListItem<InfoGender>("gender", readTypes, ref maGenders));
            maLists.Add(new XmlDataListItem<InfoGlobalsInt>("globalsInt", readTypes, ref maGlobalsInts));
            maLists.Add(new XmlDataListItem<InfoGlobalsString>("globalsString", readTypes, ref maGlobalsStrings));
            maLists.Add(new XmlDataListItem<InfoGlobalsType>("globalsType", readTypes, ref maGlobalsTypes));
            maLists.Add(new XmlDataListItem<InfoBlackMarketClass>("blackMarketClass", readTypes, ref maBlackMarketClasses));
            maLists.Add(new XmlDataListItem<InfoBuildingSuffix>("buildingSuffix", readTypes, ref maBuildingSuffixes));
            maLists.Add(new XmlDataListItem<InfoColonyBonusLevel>("colonyBonusLevel", readTypes, ref maColonyBonusLevels));
            maLists.Add(new XmlDataListItem<InfoDirection>("direction", readTypes, ref maDirections));
            maLists.Add(new XmlDataListItem<InfoText>("text", readTypes, ref maTexts));
            maLists.Add(new XmlDataListItem<InfoSabotage>("sabotage", readTypes, ref maSabotages));
            maLists.Add(new XmlDataListItem<InfoAchievement>("achievement", readTypes, ref maAchievements));
            maLists.Add(new XmlDataListItem<InfoUnit>("unit", readTypes, ref maUnits));
            maLists.Add(new XmlDataListItem<InfoHQ>("HQ", readTypes, ref maHQs));
            maLists.Add(new XmlDataListItem<InfoHQLevel>("HQLevel", readTypes, ref maHQLevels));
            maLists.Add(new XmlDataListItem<InfoCharacter>("character", readTypes, ref maCharacters));
            maLists.Add(new XmlDataListItem<InfoResource>("resource", readTypes, ref maResources));
            maLists.Add(new XmlDataListItem<InfoResourceLevel>("resourceLevel", readTypes, ref maResourceLevels));
            maLists.Add(new XmlDataListItem<InfoPerk>("perk", readTypes, ref maPerks));
            maLists.Add(new XmlDataListItem<InfoPatent>("patent", readTypes, ref maPatents));
            maLists.Add(new XmlDataListItem<InfoEspionage>("espionage", readTypes, ref maEspionages));
            maLists.Add(new XmlDataListItem<InfoTechnology>("technology", readTypes, ref maTechnologies));
            maLists.Add(new XmlDataListItem<InfoRulesSet>("rulesSet", readTypes, ref maRulesSets));
            maLists.Add(new XmlDataListItem<InfoHandicap>("handicap", readTypes, ref maHandicaps));
            maLists.Add(new XmlDataListItem<InfoPersonality>("personality", readTypes, ref maPersonalities));
            maLists.Add(new XmlDataListItem<InfoBuilding>("building", readTypes, ref maBuildings));
            maLists.Add(new XmlDataListItem<InfoBuildingClass>("buildingClass", readTypes, ref maBuildingClasses));
            maLists.Add(new XmlDataListItem<InfoModule>("module", readTypes, ref maModules));
            maLists.Add(new XmlDataListItem<InfoBond>("bond", readTypes, ref maBonds));
        }

#region Loading
        public virtual void addListener(IInfosListener pListener)
        {
            maListeners.Add(pListener);
        }

        /// <summary>
        /// Reads every list from zDataPath: first every list's types, then every list's data, so that an entry can name an entry of another list.
        /// A mod folder, if given, holds files of the same names whose Add, Change and Remove sections add, change and remove entries.
        /// </summary>
        public virtual void load(String zDataPath, String zModPath = null)
        {
            // Clearing first lets load run again without older names blocking new entries.
            mTypes.Clear();
            List<XmlElement> aBase = new List<XmlElement>();
            List<XmlElement> aMod = new List<XmlElement>();
            // Collects the names removed by every mod file before any types are read, so a Remove
            // in one file hides that name in every list.
            HashSet<String> removedTypes = new HashSet<String>();
            foreach (XmlDataListItemBase pList in maLists)
            {
                // Base files are required: readFile gives null for a missing one, and the passes
                // below select from it without a check. Mod files are optional, and a missing one
                // stays null.
                aBase.Add(readFile(Path.Combine(zDataPath, pList.GetFileName() + ".xml")));
                XmlElement pMod = (zModPath != null) ? readFile(Path.Combine(zModPath, pList.GetFileName() + ".xml")) : null;
                aMod.Add(pMod);
                if (pMod != null)
                {
                    foreach (XmlNode node in pMod.SelectNodes("Remove/Entry"))
                    {
                        removedTypes.Add(node["zType"].InnerText);
                    }
                }
            }

            for (int i = 0; i < maLists.Count; i++)
            {
                // Base types are read first, so mod additions get the indices after them; base
                // entries A and B with a mod entry C give 0, 1 and 2.
                maLists[i].ClearTypes();
                maLists[i].ReadTypes(aBase[i].SelectNodes("Entry"), false, removedTypes);
                if (aMod[i] != null)
                {
                    // A mod addition whose name is already in use is skipped here, so it cannot
                    // take over a base entry's index.
                    maLists[i].ReadTypes(aMod[i].SelectNodes("Add/Entry"), true, removedTypes);
                }
            }

            // Data is read only once every list's types exist, so an entry may name a type from a
            // list registered after its own.
            for (int i = 0; i < maLists.Count; i++)
            {
                maLists[i].ReadData(aBase[i].SelectNodes("Entry"), this, false, removedTypes);
                if (aMod[i] != null)
                {
                    // Change entries are read with the same flag as the base entries and after
                    // them, followed by Add entries, so a change applies on top of the base data.
                    maLists[i].ReadData(aMod[i].SelectNodes("Change/Entry"), this, false, removedTypes);
                    maLists[i].ReadData(aMod[i].SelectNodes("Add/Entry"), this, true, removedTypes);
                }
            }

            // Globals is built only after every list holds data, and the listeners are told after
            // that.
            Globals = new Globals(this);
            Globals.Infos = this;

            foreach (IInfosListener pListener in maListeners)
            {
                pListener.OnInfosLoaded();
            }
        }

        private static XmlElement readFile(String zPath)
        {
            // A missing file yields null rather than an exception; only the mod files are checked
            // for that.
            if (!File.Exists(zPath))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(zPath);
            return doc.DocumentElement;
        }

        private void readTypes<T>(XmlNodeList nodes, List<T> infos, HashSet<String> removedTypes, bool isAddedType) where T : InfoBase, new()
        {
            foreach (XmlNode node in nodes)
            {
                // Every entry needs a zType child; without one the indexer gives null and reading
                // InnerText throws.
                String zType = node["zType"].InnerText;
                // Removed names and names already known are skipped, so the first occurrence in
                // load order across all lists wins and a later duplicate creates no entry.
                if (removedTypes.Contains(zType) || mTypes.ContainsKey(zType))
                {
                    continue;
                }
                T pInfo = new T();
                // Indices are dense and follow file order among the kept entries: with A, a
                // removed B and C, A gets 0 and C gets 1.
                pInfo.miType = infos.Count;
                pInfo.mzType = zType;
                mTypes.Add(zType, pInfo.miType);
                infos.Add(pInfo);
            }
        }
#endregion

#region Readers
        /// <summary>
        /// The value of a type named zType: its index in its list, else the enum member of that name, else -1 (NONE).
        /// </summary>
        public virtual T getType<T>(String zType)
        {
            int iType = -1;
            // With a null name the lookup is skipped and -1 is returned.
            if (zType != null && !mTypes.TryGetValue(zType, out iType))
            {
                // TryGetValue sets its out value to 0 on a miss, so without this reset an unknown
                // name would map to index 0.
                iType = -1;
                object eValue;
                // A name not in the data can still match an enum member, and Enum.TryParse also
                // accepts a number written as text even if it is not a defined member. A name in
                // the data takes precedence over an enum member of the same name.
                if (typeof(T).IsEnum && Enum.TryParse(typeof(T), zType, out eValue))
                {
                    return (T)eValue;
                }
            }
            // T must be an enum or int, because any other type fails the cast; for an enum, -1
            // becomes the value -1.
            return typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), iType) : (T)(object)iType;
        }

        /// <summary>
        /// A missing child leaves iValue as it was, so callers preset their defaults. Present text
        /// is trimmed and parsed, and text that is not an int throws.
        /// </summary>
        public virtual void readInt(XmlNode node, String zName, ref int iValue)
        {
            XmlElement pChild = node[zName];
            if (pChild != null)
            {
                iValue = int.Parse(pChild.InnerText.Trim());
            }
        }

        public virtual void readBool(XmlNode node, String zName, ref bool bValue)
        {
            XmlElement pChild = node[zName];
            if (pChild != null)
            {
                // Only 1 or true, in any case, counts as true; any other present text, such as
                // yes, gives false.
                bValue = (pChild.InnerText.Trim() == "1" || pChild.InnerText.Trim().ToLower() == "true");
            }
        }

        public virtual void readString(XmlNode node, String zName, ref String zValue)
        {
            XmlElement pChild = node[zName];
            if (pChild != null)
            {
                // Unlike the other readers, this one does not trim the text.
                zValue = pChild.InnerText;
            }
        }

        public virtual void readType<T>(XmlNode node, String zName, ref T eValue)
        {
            XmlElement pChild = node[zName];
            if (pChild != null)
            {
                // An unknown name sets -1 rather than leaving the old value.
                eValue = getType<T>(pChild.InnerText.Trim());
            }
        }

        /// <summary>
        /// Reads a list of types: each child of the zName element names one type.
        /// </summary>
        public virtual void readTypeStrings<T>(out List<T> aeValues, XmlNode node, String zName)
        {
            // The output is always a new list, and it is empty when the element is missing.
            aeValues = new List<T>();
            XmlElement pChild = node[zName];
            if (pChild != null)
            {
                foreach (XmlNode pEntry in pChild.ChildNodes)
                {
                    // Comments and text between the children are skipped; an unknown name is added
                    // as -1, not dropped.
                    if (pEntry is XmlElement)
                    {
                        aeValues.Add(getType<T>(pEntry.InnerText.Trim()));
                    }
                }
            }
        }

        /// <summary>
        /// Reads one int for each type of a list of iCount types: each child of the zName element is named by its type and holds its value; the others are 0.
        /// </summary>
        public virtual void readIntsByType(ref List<int> aiValues, XmlNode node, String zName, int iCount)
        {
            XmlElement pChild = node[zName];
            // The list is replaced with iCount zeros when there is none yet or when the element is
            // present. When the element is missing and a list already exists, the earlier values
            // stay, so a Change entry without this element keeps the base data.
            if (aiValues == null || pChild != null)
            {
                aiValues = new List<int>(new int[iCount]);
            }
            if (pChild != null)
            {
                foreach (XmlNode pEntry in pChild.ChildNodes)
                {
                    // The child's element name, not its text, is looked up as a type. With iCount
                    // 3 and a child that names the type at index 1 and holds 5, the list becomes
                    // 0, 5, 0.
                    int iType = getType<int>(pEntry.Name);
                    if (pEntry is XmlElement && iType != -1)
                    {
                        // The index must be below iCount; a name from a longer list can exceed it,
                        // and the list then throws ArgumentOutOfRangeException.
                        aiValues[iType] = int.Parse(pEntry.InnerText.Trim());
                    }
                }
            }
        }
#endregion

#region Accessors
        /// <summary>
        /// Each accessor indexes its list by the type value, so NONE or any value at or past the
        /// count throws ArgumentOutOfRangeException.
        /// </summary>
        public virtual InfoEventAudio eventAudio(EventAudioType eType) { return maEventAudios[(int)eType]; }
        public virtual InfoGamePhase gamePhase(GamePhaseType eType) { return maGamePhases[(int)eType]; }
        public virtual InfoGender gender(GenderType eType) { return maGenders[(int)eType]; }
        public virtual InfoGlobalsInt globalsInt(GlobalsIntType eType) { return maGlobalsInts[(int)eType]; }
        public virtual InfoGlobalsString globalsString(GlobalsStringType eType) { return maGlobalsStrings[(int)eType]; }
        public virtual InfoGlobalsType globalsType(GlobalsTypeType eType) { return maGlobalsTypes[(int)eType]; }
        public virtual InfoBlackMarketClass blackMarketClass(BlackMarketClassType eType) { return maBlackMarketClasses[(int)eType]; }
        public virtual InfoBuildingSuffix buildingSuffix(BuildingSuffixType eType) { return maBuildingSuffixes[(int)eType]; }
        public virtual InfoColonyBonusLevel colonyBonusLevel(ColonyBonusLevelType eType) { return maColonyBonusLevels[(int)eType]; }
        public virtual InfoDirection direction(DirectionType eType) { return maDirections[(int)eType]; }
        public virtual InfoText text(TextType eType) { return maTexts[(int)eType]; }
        public virtual InfoSabotage sabotage(SabotageType eType) { return maSabotages[(int)eType]; }
        /// <summary>
        /// The Num methods return the list's count as that type, which serves as the bound for
        /// loops over all values, as in the console's sabotage counts.
        /// </summary>
        public virtual SabotageType sabotagesNum() { return (SabotageType)maSabotages.Count; }
        public virtual InfoAchievement achievement(AchievementType eType) { return maAchievements[(int)eType]; }
        public virtual InfoUnit unit(UnitType eType) { return maUnits[(int)eType]; }
        public virtual InfoHQ HQ(HQType eType) { return maHQs[(int)eType]; }
        public virtual InfoHQLevel HQLevel(HQLevelType eType) { return maHQLevels[(int)eType]; }
        public virtual HQLevelType HQLevelsNum() { return (HQLevelType)maHQLevels.Count; }
        public virtual InfoCharacter character(CharacterType eType) { return maCharacters[(int)eType]; }
        public virtual InfoResource resource(ResourceType eType) { return maResources[(int)eType]; }
        /// <summary>
        /// resources, perks, buildings and modules return the list itself, so a caller's changes
        /// alter the loaded data.
        /// </summary>
        public virtual List<InfoResource> resources() { return maResources; }
        public virtual ResourceType resourcesNum() { return (ResourceType)maResources.Count; }
        public virtual InfoResourceLevel resourceLevel(ResourceLevelType eType) { return maResourceLevels[(int)eType]; }
        public virtual ResourceLevelType resourceLevelsNum() { return (ResourceLevelType)maResourceLevels.Count; }
        public virtual List<InfoPerk> perks() { return maPerks; }
        public virtual InfoPatent patent(PatentType eType) { return maPatents[(int)eType]; }
        public virtual InfoEspionage espionage(EspionageType eType) { return maEspionages[(int)eType]; }
        public virtual InfoTechnology technology(TechnologyType eType) { return maTechnologies[(int)eType]; }
        public virtual InfoRulesSet rulesSet(RulesSetType eType) { return maRulesSets[(int)eType]; }
        public virtual InfoHandicap handicap(HandicapType eType) { return maHandicaps[(int)eType]; }
        public virtual InfoPersonality personality(PersonalityType eType) { return maPersonalities[(int)eType]; }
        public virtual InfoBuilding building(BuildingType eType) { return maBuildings[(int)eType]; }
        public virtual List<InfoBuilding> buildings() { return maBuildings; }
        public virtual BuildingType buildingsNum() { return (BuildingType)maBuildings.Count; }
        public virtual InfoBuildingClass buildingClass(BuildingClassType eType) { return maBuildingClasses[(int)eType]; }
        public virtual InfoModule module(ModuleType eType) { return maModules[(int)eType]; }
        public virtual List<InfoModule> modules() { return maModules; }
        public virtual InfoBond bond(BondType eType) { return maBonds[(int)eType]; }
        public virtual BondType bondsNum() { return (BondType)maBonds.Count; }
#endregion
    }
}
