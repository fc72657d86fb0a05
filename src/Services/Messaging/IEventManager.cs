namespace Fenvevo.Core.Services.Messaging
{
	/// <summary>
	/// The event bus that joins modules which do not reference each other.
	/// </summary>
	public interface IEventManager
	{
		/// <summary>
		/// Subscribes a handler to the named event.
		/// </summary>
		void AddHandler(string eventName, GlobalEventHandler handler);

		/// <summary>
		/// Removes one subscription of the handler from the named event.
		/// </summary>
		void RemoveHandler(string eventName, GlobalEventHandler handler);

		/// <summary>
		/// Runs the handlers of the named event on the calling thread, in the order they were added.
		/// </summary>
		void FireEvent(string eventName, object sender, GlobalEventArgs args);
	}
}
