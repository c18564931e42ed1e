using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// A set of configuration values (bool, byte, int, double, string), each keyed by the type that owns it,
	/// a folder (empty for none) and a name; read from and written to an XML file. Safe to use from several threads.
	/// </summary>
	public sealed class ConfigData
	{
		#region Fields

		private readonly Dictionary<(string Type, string Folder, string Name), object> values = new Dictionary<(string, string, string), object>();

		#endregion

		#region Properties

		/// <summary>
		/// Whether values changed since the set was read or written.
		/// </summary>
		internal bool IsModified { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Reads the values written by <see cref="Write"/>; throws when the file is not a configuration file.
		/// </summary>
		public static ConfigData Read(string inPath)
		{
			ConfigData lData = new ConfigData();
			foreach (XElement lElement in XDocument.Load(inPath).Root.Elements("Value"))
			{
				string lText = lElement.Value;
				object lValue;
				switch ((string)lElement.Attribute("Kind"))
				{
					case "Boolean": lValue = bool.Parse(lText); break;
					case "Byte": lValue = byte.Parse(lText, CultureInfo.InvariantCulture); break;
					case "Int32": lValue = int.Parse(lText, CultureInfo.InvariantCulture); break;
					case "Double": lValue = double.Parse(lText, CultureInfo.InvariantCulture); break;
					case "String": lValue = lText; break;
					default: throw new FormatException("Unknown configuration value kind in " + inPath);
				}
				lData.values[((string)lElement.Attribute("Type"), (string)lElement.Attribute("Folder"), (string)lElement.Attribute("Name"))] = lValue;
			}
			return lData;
		}

		/// <summary>
		/// Writes all values to <paramref name="inPath"/>, creating its folder.
		/// </summary>
		public void Write(string inPath)
		{
			lock (values)
			{
				XElement lRoot = new XElement("Config");
				foreach (KeyValuePair<(string Type, string Folder, string Name), object> lPair in values)
				{
					lRoot.Add(new XElement("Value",
						new XAttribute("Type", lPair.Key.Type), new XAttribute("Folder", lPair.Key.Folder), new XAttribute("Name", lPair.Key.Name),
						new XAttribute("Kind", lPair.Value.GetType().Name), Convert.ToString(lPair.Value, CultureInfo.InvariantCulture)));
				}
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(inPath)));
				new XDocument(lRoot).Save(inPath);
				IsModified = false;
			}
		}

		/// <summary>
		/// Gets the value stored under the key when there is one of type <typeparamref name="T"/>.
		/// </summary>
		internal bool TryGetValue<T>(Type inType, string inFolder, string inName, out T outValue)
		{
			lock (values)
			{
				bool lFound = values.TryGetValue((inType.FullName, inFolder, inName), out object lValue) && lValue is T;
				outValue = lFound ? (T)lValue : default(T);
				return lFound;
			}
		}

		internal void SetValue(Type inType, string inFolder, string inName, object inValue)
		{
			lock (values)
			{
				values[(inType.FullName, inFolder, inName)] = inValue;
				IsModified = true;
			}
		}

		internal bool ValueExists(Type inType, string inFolder, string inName)
		{
			lock (values)
			{
				return values.ContainsKey((inType.FullName, inFolder, inName));
			}
		}

		internal void DeleteValue(Type inType, string inFolder, string inName)
		{
			lock (values)
			{
				IsModified |= values.Remove((inType.FullName, inFolder, inName));
			}
		}

		/// <summary>
		/// Moves a value to another name of the same type and folder, replacing a value of that name.
		/// </summary>
		internal void RenameValue(Type inType, string inFolder, string inName, string inNewName)
		{
			lock (values)
			{
				if (values.TryGetValue((inType.FullName, inFolder, inName), out object lValue))
				{
					values.Remove((inType.FullName, inFolder, inName));
					values[(inType.FullName, inFolder, inNewName)] = lValue;
					IsModified = true;
				}
			}
		}

		/// <summary>
		/// Names of the values in a folder of the type, in name order.
		/// </summary>
		internal IEnumerable<string> GetFolderNames(Type inType, string inFolder)
		{
			lock (values)
			{
				return values.Keys.Where(inKey => inKey.Type == inType.FullName && inKey.Folder == inFolder).Select(inKey => inKey.Name).OrderBy(inName => inName, StringComparer.Ordinal).ToArray();
			}
		}

		internal void DeleteFolder(Type inType, string inFolder)
		{
			lock (values)
			{
				RemoveWhere(inKey => inKey.Type == inType.FullName && inKey.Folder == inFolder);
			}
		}

		/// <summary>
		/// Deletes the values in every folder of the type, keeping those outside folders.
		/// </summary>
		internal void DeleteFolders(Type inType)
		{
			lock (values)
			{
				RemoveWhere(inKey => inKey.Type == inType.FullName && inKey.Folder.Length != 0);
			}
		}

		/// <summary>
		/// Deletes every value of the type.
		/// </summary>
		public void DeleteAll(Type inType)
		{
			lock (values)
			{
				RemoveWhere(inKey => inKey.Type == inType.FullName);
			}
		}

		/// <summary>
		/// Adds the values of <paramref name="inOther"/> this set does not have; returns whether any was added.
		/// </summary>
		internal bool AddMissingValues(ConfigData inOther)
		{
			lock (values)
			{
				bool lAdded = false;
				foreach (KeyValuePair<(string Type, string Folder, string Name), object> lPair in inOther.values)
				{
					if (!values.ContainsKey(lPair.Key))
					{
						values.Add(lPair.Key, lPair.Value);
						lAdded = IsModified = true;
					}
				}
				return lAdded;
			}
		}

		private void RemoveWhere(Func<(string Type, string Folder, string Name), bool> inPredicate)
		{
			lock (values)
			{
				foreach ((string, string, string) lKey in values.Keys.Where(inPredicate).ToArray())
					IsModified |= values.Remove(lKey);
			}
		}

		#endregion
	}
}
