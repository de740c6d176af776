/*
 * Wraps a callback so it can be registered as an IInfosListener; OnInfosLoaded invokes that
 * callback.
 */
using System;
namespace Offworld.GameCore
{
	public class InfosListenerAdapter : IInfosListener
	{
		private Action onInfosLoadedAction;
		public InfosListenerAdapter(Action onInfosLoadedAction)
		{
			this.onInfosLoadedAction = onInfosLoadedAction;
		}
		public void OnInfosLoaded()
		{
			this.onInfosLoadedAction();
		}
	}
}
