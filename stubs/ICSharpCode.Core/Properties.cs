// Part of the stand-in for the add-in tree library (ICSharpCode.Core), written from the calls src makes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;

namespace ICSharpCode.Core
{
	/// <summary>
	/// A thread-safe, string-keyed bag of values. Values are kept as invariant strings, except nested
	/// <see cref="Properties"/>, which are kept by reference. Keys keep their insertion order.
	/// </summary>
	/// <remarks>
	/// XML form, written inside an element the caller chooses:
	/// <c>&lt;Property key="k" value="v"/&gt;</c> for a value and
	/// <c>&lt;Properties key="k"&gt;...&lt;/Properties&gt;</c> for a nested bag.
	/// </remarks>
	public class Properties
	{
		private readonly List<string> keys = new List<string>();
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// The string stored under <paramref name="key"/>; empty when the key is missing or holds a
		/// nested bag. Setting null removes the key.
		/// </summary>
		public string this[string key]
		{
			get
			{
				lock (values)
				{
					object value;
					values.TryGetValue(key, out value);
					return value as string ?? string.Empty;
				}
			}
			set
			{
				Store(key, value);
			}
		}

		/// <summary>The keys, in insertion order (a copy).</summary>
		public string[] Elements
		{
			get
			{
				lock (values)
				{
					return keys.ToArray();
				}
			}
		}

		/// <summary>Number of keys.</summary>
		public int Count
		{
			get
			{
				lock (values)
				{
					return keys.Count;
				}
			}
		}

		/// <summary>True when <paramref name="key"/> is stored.</summary>
		public bool Contains(string key)
		{
			lock (values)
			{
				return values.ContainsKey(key);
			}
		}

		/// <summary>Removes <paramref name="key"/>; false when it was not stored.</summary>
		public bool Remove(string key)
		{
			lock (values)
			{
				keys.Remove(key);
				return values.Remove(key);
			}
		}

		/// <summary>
		/// The value under <paramref name="key"/> as <typeparamref name="T"/> (nested bags by
		/// reference, strings converted with the type's TypeConverter). A missing key stores and
		/// returns <paramref name="defaultValue"/>; a value that does not convert gives the default.
		/// </summary>
		public T Get<T>(string key, T defaultValue)
		{
			lock (values)
			{
				object value;
				if (!values.TryGetValue(key, out value))
				{
					Store(key, defaultValue);
					return defaultValue;
				}
				if (value is T)
				{
					return (T)value;
				}
				string text = value as string;
				if (text != null)
				{
					try
					{
						TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
						if (converter.CanConvertFrom(typeof(string)))
						{
							return (T)converter.ConvertFromInvariantString(text);
						}
					}
					catch (Exception)
					{
					}
				}
				return defaultValue;
			}
		}

		/// <summary>Stores <paramref name="value"/> (a nested bag by reference, anything else as its invariant string).</summary>
		public void Set<T>(string key, T value)
		{
			Store(key, value);
		}

		/// <summary>A deep copy: nested bags are copied too.</summary>
		public Properties Clone()
		{
			Properties copy = new Properties();
			lock (values)
			{
				foreach (string key in keys)
				{
					Properties nested = values[key] as Properties;
					copy.Store(key, nested != null ? nested.Clone() : values[key]);
				}
			}
			return copy;
		}

		/// <summary>
		/// Adds the entries of the XML that <paramref name="reader"/> is on. When the reader is on
		/// the start element <paramref name="endElement"/>, its children are read; otherwise reading
		/// starts at the next node. Stops after the matching end element.
		/// </summary>
		public void ReadProperties(XmlReader reader, string endElement)
		{
			if (reader.NodeType == XmlNodeType.Element && reader.LocalName == endElement && reader.IsEmptyElement)
			{
				return;
			}
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					if (reader.LocalName == endElement)
					{
						return;
					}
				}
				else if (reader.NodeType == XmlNodeType.Element)
				{
					string key = reader.GetAttribute("key");
					if (reader.LocalName == "Property")
					{
						Store(key, reader.GetAttribute("value") ?? string.Empty);
					}
					else if (reader.LocalName == "Properties")
					{
						Properties nested = new Properties();
						if (!reader.IsEmptyElement)
						{
							nested.ReadProperties(reader, "Properties");
						}
						Store(key, nested);
					}
				}
			}
		}

		/// <summary>Writes the entries as child elements of the element the writer is in.</summary>
		public void WriteProperties(XmlWriter writer)
		{
			lock (values)
			{
				foreach (string key in keys)
				{
					Properties nested = values[key] as Properties;
					if (nested != null)
					{
						writer.WriteStartElement("Properties");
						writer.WriteAttributeString("key", key);
						nested.WriteProperties(writer);
						writer.WriteEndElement();
					}
					else
					{
						writer.WriteStartElement("Property");
						writer.WriteAttributeString("key", key);
						writer.WriteAttributeString("value", (string)values[key]);
						writer.WriteEndElement();
					}
				}
			}
		}

		/// <summary>Reads a file written by <see cref="Save"/> (any root element name).</summary>
		public static Properties Load(string fileName)
		{
			Properties properties = new Properties();
			using (XmlTextReader reader = new XmlTextReader(fileName))
			{
				reader.MoveToContent();
				properties.ReadProperties(reader, reader.LocalName);
			}
			return properties;
		}

		/// <summary>Writes the bag to <paramref name="fileName"/> under root element <paramref name="rootElement"/>.</summary>
		public void Save(string fileName, string rootElement = "Properties")
		{
			using (XmlTextWriter writer = new XmlTextWriter(fileName, new UTF8Encoding(false)))
			{
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement(rootElement);
				WriteProperties(writer);
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
		}

		private void Store(string key, object value)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (value != null && !(value is Properties) && !(value is string))
			{
				value = TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
			}
			lock (values)
			{
				if (value == null)
				{
					keys.Remove(key);
					values.Remove(key);
					return;
				}
				if (!values.ContainsKey(key))
				{
					keys.Add(key);
				}
				values[key] = value;
			}
		}
	}
}
