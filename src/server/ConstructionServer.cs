using System;

namespace Offworld.GameCore
{
#region ConstructionServer
    /// <summary>
    /// A building under construction: it becomes the building when its build time is done.
    /// </summary>
    public class ConstructionServer
    {
        protected int miID = -1;
        protected BuildingType meType = BuildingType.NONE;
        protected PlayerType meOwner = PlayerType.NONE;
        protected TileServer mpTile = null;
        protected int miBuildTime = 0;
        protected int miProgress = 0;
        protected int miDamage = 0;

        /// <summary>bNew: a construction just begun; else the remains of a building, whole until setDamage undoes part of it.</summary>
        public virtual void init(int iID, BuildingType eType, PlayerType eOwner, TileServer pTile, int iBuildTime, bool bNew)
        {
            miID = iID;
            meType = eType;
            meOwner = eOwner;
            mpTile = pTile;
            miBuildTime = iBuildTime;
            miProgress = bNew ? 0 : iBuildTime;
        }

        public virtual int getID() { return miID; }
        public virtual BuildingType getType() { return meType; }
        public virtual PlayerType getOwner() { return meOwner; }
        public virtual TileServer tileServer() { return mpTile; }
        public virtual int getDamage() { return miDamage; }
        public virtual int getTurnsLeft() { return miBuildTime - miProgress; }

        /// <summary>Damages the construction: iDamage percent of its build time is (at least) left to do.</summary>
        public virtual void setDamage(int iDamage)
        {
            miDamage = iDamage;
            miProgress = Math.Min(miProgress, miBuildTime * (100 - iDamage) / 100);
        }

        /// <summary>A turn of building; true when the construction is done.</summary>
        public virtual bool doTurn()
        {
            miProgress++;
            return miProgress >= miBuildTime;
        }
    }
#endregion
}
