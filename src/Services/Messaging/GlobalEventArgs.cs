using System;
using System.Collections.Generic;

namespace Fenvevo.Core.Services.Messaging
{
	/// <summary>
	/// Arguments of a global event: the event name and a string-keyed bag of values. A key that
	/// was never set reads as null.
	/// </summary>
	public class GlobalEventArgs : EventArgs
	{
		#region Fields
		private readonly string eventName;
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		#endregion

		#region Constructor
		/// <summary>
		/// Creates empty arguments for the named event.
		/// </summary>
		/// <param name="eventName">The name the event is fired under.</param>
		public GlobalEventArgs(string eventName)
		{
			this.eventName = eventName;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the name the event is fired under.
		/// </summary>
		public string EventName
		{
			get { return eventName; }
		}

		/// <summary>
		/// Gets or sets a value of the bag; null for a missing key.
		/// </summary>
		public object this[string key]
		{
			get
			{
				object value;
				return properties.TryGetValue(key, out value) ? value : null;
			}
			set
			{
				properties[key] = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Returns the live bag of values.
		/// </summary>
		public IDictionary<string, object> GetProperties()
		{
			return properties;
		}
		#endregion
	}

	/// <summary>
	/// Handler of a global event.
	/// </summary>
	public delegate void GlobalEventHandler(object sender, GlobalEventArgs e);
}
