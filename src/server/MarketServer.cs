namespace Offworld.GameCore
{
#region MarketServer
    /// <summary>
    /// The market where players buy and sell resources: a resource's price is its base price (resource list's iPrice).
    /// Stock is kept in whole units, rates in thousandths of a unit a turn: a rate's money a turn is rate * getWholePrice / 1000.
    /// </summary>
    public class MarketServer
    {
        protected GameServer mpGame = null;

        public MarketServer(GameServer pGame)
        {
            mpGame = pGame;
        }

        /// <summary>The price of a unit of a player's stock of eResource (a whole unit).</summary>
        public virtual int getPrice(ResourceType eResource) { return mpGame.infos().resource(eResource).miPrice; }
        /// <summary>The price of a whole unit of eResource, at which rates are valued: the stock's unit is whole, so it is getPrice.</summary>
        public virtual int getWholePrice(ResourceType eResource) { return getPrice(eResource); }
    }
#endregion
}
