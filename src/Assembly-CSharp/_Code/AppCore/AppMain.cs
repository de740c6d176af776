using System;
using Offworld.GameCore;

namespace Offworld.AppCore
{
    /// <summary>
    /// The program's start, which the host calls: loads the game data, sets up the game once it is loaded, and runs it on each update.
    /// </summary>
    public class AppMain
    {
        private GameSettings mpSettings = null;
        private Infos mpInfos = null;
        private GameServer mpGame = null;

        public AppMain(GameSettings pSettings)
        {
            mpSettings = pSettings;
        }

        /// <summary>
        /// Loads the game data from zDataPath (and a mod folder when given); the game is set up when loading ends.
        /// </summary>
        public virtual void start(String zDataPath, String zModPath = null)
        {
            mpInfos = new Infos();
            mpInfos.addListener(new InfosListenerAdapter(onInfosLoaded));
            mpInfos.load(zDataPath, zModPath);
        }

        protected virtual void onInfosLoaded()
        {
            mpGame = new GameServer();
            mpGame.setup(mpInfos, mpSettings);
        }

        /// <summary>
        /// One update of the host: the game's turn, then Tachyon's callbacks.
        /// </summary>
        public virtual void update()
        {
            mpGame.doTurn();
            Jalmetro.TachyonNET.GameCore.Update();
        }

        public virtual Infos infos() { return mpInfos; }
        public virtual GameServer gameServer() { return mpGame; }
    }
}
