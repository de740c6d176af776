namespace Offworld.GameCore
{
#region GameServer colony
    /// <summary>
    /// The changes to the Seven Sols colony: a module built, a wholesale slot supplied and its delay counting down.
    /// </summary>
    public partial class GameServer
    {
        public virtual void addModule(ModuleType eModule) { maeModules.Add(eModule); }
        public virtual void setWholesaleSlotDelay(int iSlot, int iDelay) { maiWholesaleSlotDelay[iSlot] = iDelay; }

        public virtual void doWholesaleTurn()
        {
            for (int iSlot = 0; iSlot < WHOLESALE_SLOTS; iSlot++)
            {
                if (maiWholesaleSlotDelay[iSlot] > 0)
                {
                    maiWholesaleSlotDelay[iSlot]--;
                }
            }
        }
    }
#endregion
}
