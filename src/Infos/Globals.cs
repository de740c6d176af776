/*
 * Reads named global settings once from a loaded Infos into readonly fields. Each field is found
 * by its name string in the globalsInt or globalsType list, and type-valued entries are cast to
 * the enum they index. The constructor only reads from the infos passed in and never sets the
 * static Infos property.
 */
namespace Offworld.GameCore
{
#region Globals
    /// <summary>
    /// The globals that the code names, taken from the globalsInt and globalsType lists; Globals.Infos is the last game data loaded.
    /// </summary>
    public class Globals
    {
        public static Infos Infos { get; set; }

        public readonly int AUCTION_BID;
        public readonly int AUCTION_TIME;
        public readonly UnitType CLAIM_UNIT;
        public readonly int COLONY_SHARES;
        public readonly int COLONY_SHARE_PRICE;
        public readonly int CONNECTION_BONUS;
        public readonly int DEBT_PAYMENT;
        public readonly int DIVIDEND_PERCENT;
        public readonly ResourceType ENERGY_RESOURCE;
        public readonly int ENTERTAINMENT_RANGE;
        public readonly int LAUNCH_TIME;
        public readonly int NEW_RESOURCE_CLAIM_BLOCK_TIME;
        public readonly int STOCK_SHARES;
        public readonly int WHOLESALE_COST;
        public readonly int WHOLESALE_DELAY;
        public readonly int WHOLESALE_QUANTITY;

        public Globals(Infos infos)
        {
            // Each string must match an entry name in the loaded globals lists, because getType
            // turns the name into the list index that the lookup uses.
            AUCTION_BID = globalsInt(infos, "AUCTION_BID");
            AUCTION_TIME = globalsInt(infos, "AUCTION_TIME");
            // globalsType yields an int, which is cast here to the list the setting refers to: a
            // UnitType for CLAIM_UNIT, and a ResourceType for ENERGY_RESOURCE below.
            CLAIM_UNIT = (UnitType)globalsType(infos, "CLAIM_UNIT");
            COLONY_SHARES = globalsInt(infos, "COLONY_SHARES");
            COLONY_SHARE_PRICE = globalsInt(infos, "COLONY_SHARE_PRICE");
            CONNECTION_BONUS = globalsInt(infos, "CONNECTION_BONUS");
            DEBT_PAYMENT = globalsInt(infos, "DEBT_PAYMENT");
            DIVIDEND_PERCENT = globalsInt(infos, "DIVIDEND_PERCENT");
            ENERGY_RESOURCE = (ResourceType)globalsType(infos, "ENERGY_RESOURCE");
            ENTERTAINMENT_RANGE = globalsInt(infos, "ENTERTAINMENT_RANGE");
            LAUNCH_TIME = globalsInt(infos, "LAUNCH_TIME");
            NEW_RESOURCE_CLAIM_BLOCK_TIME = globalsInt(infos, "NEW_RESOURCE_CLAIM_BLOCK_TIME");
            STOCK_SHARES = globalsInt(infos, "STOCK_SHARES");
            WHOLESALE_COST = globalsInt(infos, "WHOLESALE_COST");
            WHOLESALE_DELAY = globalsInt(infos, "WHOLESALE_DELAY");
            WHOLESALE_QUANTITY = globalsInt(infos, "WHOLESALE_QUANTITY");
        }

        /// <summary>
        /// Resolves zName to its GlobalsIntType and returns that entry's miValue.
        /// </summary>
        private static int globalsInt(Infos infos, string zName)
        {
            return infos.globalsInt(infos.getType<GlobalsIntType>(zName)).miValue;
        }

        /// <summary>
        /// Works like globalsInt but over the globalsType list, returning the entry's meValue so
        /// the caller can cast it to the right enum.
        /// </summary>
        private static int globalsType(Infos infos, string zName)
        {
            return infos.globalsType(infos.getType<GlobalsTypeType>(zName)).meValue;
        }
    }
#endregion
}
