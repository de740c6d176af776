/*
 * Lets an object be called when the game data has loaded.
 */
namespace Offworld.GameCore
{
	public interface IInfosListener
	{
		void OnInfosLoaded();
	}
}
