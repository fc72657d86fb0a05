// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace ICSharpCode.Core
{
	/// <summary>
	/// Looks strings and images up in every registered <see cref="ResourceManager"/>, the most
	/// recently registered first. Never throws for a missing entry.
	/// </summary>
	public static class ResourceService
	{
		private static readonly List<ResourceManager> managers = new List<ResourceManager>();
		private static string language;

		/// <summary>Culture name used for look-ups (e.g. <c>en-US</c>); the UI culture when unset or unknown.</summary>
		public static string Language
		{
			get { return language; }
			set { language = value; }
		}

		/// <summary>
		/// Adds a manager to the search; the same manager is registered once. (Base names do not
		/// tell managers apart: every <c>new ResourceManager(typeof(StringResource))</c> has the base
		/// name "StringResource".)
		/// </summary>
		public static void RegisterNeutralStrings(ResourceManager manager)
		{
			lock (managers)
			{
				foreach (ResourceManager known in managers)
				{
					if (ReferenceEquals(known, manager))
					{
						return;
					}
				}
				managers.Insert(0, manager);
			}
		}

		/// <summary>The string <paramref name="key"/> from the first manager that has it; the key itself when none has.</summary>
		public static string GetString(string key)
		{
			object value = Find(key, (m, c) => m.GetString(key, c));
			return value != null ? (string)value : key;
		}

		/// <summary>The image <paramref name="name"/> (a bitmap, or an icon converted); null when no manager has it.</summary>
		public static Bitmap GetBitmap(string name)
		{
			object value = Find(name, (m, c) =>
			{
				object found = m.GetObject(name, c);
				return found is Image || found is Icon ? found : null;
			});
			if (value is Icon)
			{
				return ((Icon)value).ToBitmap();
			}
			return value as Bitmap ?? (value == null ? null : new Bitmap((Image)value));
		}

		private static object Find(string key, Func<ResourceManager, CultureInfo, object> lookup)
		{
			if (key == null)
			{
				return null;
			}
			CultureInfo culture = Culture;
			ResourceManager[] snapshot;
			lock (managers)
			{
				snapshot = managers.ToArray();
			}
			foreach (ResourceManager manager in snapshot)
			{
				try
				{
					object value = lookup(manager, culture);
					if (value != null)
					{
						return value;
					}
				}
				catch (Exception)
				{
				}
			}
			return null;
		}

		private static CultureInfo Culture
		{
			get
			{
				if (!string.IsNullOrEmpty(language))
				{
					try
					{
						return CultureInfo.GetCultureInfo(language);
					}
					catch (ArgumentException)
					{
					}
				}
				return CultureInfo.CurrentUICulture;
			}
		}
	}
}
