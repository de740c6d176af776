namespace Offworld.GameCore
{
#region HQServer
    /// <summary>
    /// The server side of an HQ.
    /// </summary>
    public class HQServer : HQClient
    {
        public virtual void init(int iID, PlayerType eOwner, TileServer pTile)
        {
            miID = iID;
            meOwner = eOwner;
            mpTile = pTile;
        }

        public virtual TileServer tileServer() { return (TileServer)mpTile; }
    }
#endregion
}
