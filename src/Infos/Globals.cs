namespace Offworld.GameCore
{
#region Globals
    /// <summary>
    /// The globals that the code names, taken from the globalsInt and globalsType lists; Globals.Infos is the last game data loaded.
    /// </summary>
    public class Globals
    {
        public static Infos Infos { get; set; }

        public readonly UnitType CLAIM_UNIT;
        public readonly int DEBT_PAYMENT;
        public readonly ResourceType ENERGY_RESOURCE;
        public readonly int LAUNCH_TIME;
        public readonly int NEW_RESOURCE_CLAIM_BLOCK_TIME;

        public Globals(Infos infos)
        {
            CLAIM_UNIT = (UnitType)globalsType(infos, "CLAIM_UNIT");
            DEBT_PAYMENT = globalsInt(infos, "DEBT_PAYMENT");
            ENERGY_RESOURCE = (ResourceType)globalsType(infos, "ENERGY_RESOURCE");
            LAUNCH_TIME = globalsInt(infos, "LAUNCH_TIME");
            NEW_RESOURCE_CLAIM_BLOCK_TIME = globalsInt(infos, "NEW_RESOURCE_CLAIM_BLOCK_TIME");
        }

        private static int globalsInt(Infos infos, string zName)
        {
            return infos.globalsInt(infos.getType<GlobalsIntType>(zName)).miValue;
        }

        private static int globalsType(Infos infos, string zName)
        {
            return infos.globalsType(infos.getType<GlobalsTypeType>(zName)).meValue;
        }
    }
#endregion
}
