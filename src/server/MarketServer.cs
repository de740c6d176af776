namespace Offworld.GameCore
{
#region MarketServer
    /// <summary>
    /// The market where players buy and sell resources: a resource's price is its base price (resource list's iPrice).
    /// </summary>
    public class MarketServer
    {
        protected GameServer mpGame = null;

        public MarketServer(GameServer pGame)
        {
            mpGame = pGame;
        }

        /// <summary>The price of a unit of eResource.</summary>
        public virtual int getPrice(ResourceType eResource) { return mpGame.infos().resource(eResource).miPrice; }
        /// <summary>The price of a whole unit of eResource: prices here have no fraction, so it is getPrice.</summary>
        public virtual int getWholePrice(ResourceType eResource) { return getPrice(eResource); }
    }
#endregion
}
