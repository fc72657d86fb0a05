using System.Collections.Generic;

namespace Fenvevo.Core.Services.Messaging
{
	/// <summary>
	/// Gives the one event bus of the process. It needs nothing else to be started, so the audit
	/// log can subscribe before the add-in core runs.
	/// </summary>
	public static class EventManagerFactory
	{
		#region Fields
		private static readonly IEventManager eventManager = new EventManager();
		#endregion

		#region Methods
		/// <summary>
		/// Returns the event bus; every call gives the same object.
		/// </summary>
		public static IEventManager GetEventManager()
		{
			return eventManager;
		}
		#endregion

		#region EventManager
		/// <summary>
		/// Keeps one multicast handler per event name and runs it synchronously.
		/// </summary>
		private sealed class EventManager : IEventManager
		{
			private readonly Dictionary<string, GlobalEventHandler> handlers = new Dictionary<string, GlobalEventHandler>();

			public void AddHandler(string eventName, GlobalEventHandler handler)
			{
				lock (handlers)
				{
					GlobalEventHandler current;
					handlers.TryGetValue(eventName, out current);
					handlers[eventName] = current + handler;
				}
			}

			public void RemoveHandler(string eventName, GlobalEventHandler handler)
			{
				lock (handlers)
				{
					GlobalEventHandler current;
					if (handlers.TryGetValue(eventName, out current))
					{
						handlers[eventName] = current - handler;
					}
				}
			}

			public void FireEvent(string eventName, object sender, GlobalEventArgs args)
			{
				GlobalEventHandler current;
				// The handlers run outside the lock, so a handler may add or remove handlers.
				lock (handlers)
				{
					handlers.TryGetValue(eventName, out current);
				}
				if (current != null)
				{
					current(sender, args);
				}
			}
		}
		#endregion
	}
}
