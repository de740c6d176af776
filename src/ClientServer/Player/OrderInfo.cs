namespace Offworld.GameCore
{
#region OrderInfo
    /// <summary>
    /// A queued order (patent, research, hack or launch): its time and its data (the patent, technology, espionage or resource).
    /// </summary>
    public class OrderInfo
    {
        public OrderType meType = OrderType.NONE;
        public int miTime = 0;
        public int miData = -1;
    }
#endregion
}
