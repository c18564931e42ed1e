using System;
using System.Collections.Generic;
using System.IO;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.AddIns
{
	/// <summary>
	/// Holds the add-ins. The registered ones are kept in the configuration, entry N under the keys
	/// "AddIn.FileName.N" (the assembly's full path), "AddIn.Loaded.N" (whether to load it) and,
	/// once loaded, "AddIn.Name.N", "AddIn.Version.N", "AddIn.Manufacturer.N", "AddIn.Guid.N" and
	/// "AddIn.RequiredAddIns.N" (GUIDs separated by ';').
	/// </summary>
	public static class AddInStore
	{
		/// <summary>
		/// Gets the loaded add-ins, in the order they were loaded.
		/// </summary>
		public static IEnumerable<AddIn> AddIns => addIns;

		/// <summary>
		/// Indicates whether an add-in outside the catalogue of standard add-ins is loaded.
		/// </summary>
		public static bool HasNonStandardAddIn => addIns.Exists(lAddIn => AddIn.GetZalsaNiaStandardAddInNameByGuid(lAddIn.Guid) == null);

		/// <summary>
		/// Searches a loaded add-in by the name or the full path of its file.
		/// </summary>
		/// <param name="inFileName"> name or full path of the file</param>
		/// <returns>add-in, or null</returns>
		public static AddIn SearchAddIn(string inFileName)
		{
			string lFileName = Path.GetFileName(inFileName);
			return addIns.Find(lAddIn => string.Equals(lAddIn.FileName, lFileName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Registers the assembly of an add-in, to be loaded by <see cref="StartSessions"/>.
		/// </summary>
		/// <param name="inFilePath"> full path of the assembly</param>
		/// <returns>index of the entry in the configuration</returns>
		public static int RegisterAddIn(string inFilePath)
		{
			int i = 0;
			string lFilePath;
			while (Config.IsStringValue(typeof(AddInStore), "AddIn.FileName." + i, out lFilePath))
			{
				if (string.Equals(lFilePath, inFilePath, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
				i++;
			}
			Config.SetStringValue(typeof(AddInStore), "AddIn.FileName." + i, inFilePath);
			Config.SetBoolValue(typeof(AddInStore), "AddIn.Loaded." + i, true);
			return i;
		}

		/// <summary>
		/// Loads the registered add-ins to be loaded whose file is there, records what they tell of themselves, then
		/// starts and initializes their sessions. An add-in whose required add-ins are not loaded
		/// is left out.
		/// </summary>
		public static void StartSessions()
		{
			string lFilePath;
			for (int i = 0; Config.IsStringValue(typeof(AddInStore), "AddIn.FileName." + i, out lFilePath); i++)
			{
				// An add-in not to load, already loaded or whose file is gone is left out.
				if (!Config.GetBoolValue(typeof(AddInStore), "AddIn.Loaded." + i, true) || SearchAddIn(lFilePath) != null || !File.Exists(lFilePath))
				{
					continue;
				}
				AddIn lAddIn = AddIn.Load(lFilePath);
				if (lAddIn == null)
				{
					continue;
				}
				Config.SetStringValue(typeof(AddInStore), "AddIn.Name." + i, lAddIn.Name);
				Config.SetStringValue(typeof(AddInStore), "AddIn.Version." + i, lAddIn.Version.ToString());
				Config.SetStringValue(typeof(AddInStore), "AddIn.Manufacturer." + i, lAddIn.Manufacturer);
				Config.SetStringValue(typeof(AddInStore), "AddIn.Guid." + i, lAddIn.Guid.ToString());
				Config.SetStringValue(typeof(AddInStore), "AddIn.RequiredAddIns." + i, string.Join(";", Array.ConvertAll(lAddIn.RequiredAddIns, lGuid => lGuid.ToString())));
				addIns.Add(lAddIn);
			}
			// Required add-ins are checked once all are loaded, whatever the order of registration.
			addIns.RemoveAll(lAddIn => Array.Exists(lAddIn.RequiredAddIns, lGuid => !addIns.Exists(lOther => lOther.Guid == lGuid)));
			foreach (AddIn lAddIn in addIns)
			{
				lAddIn.StartSession();
			}
			foreach (AddIn lAddIn in addIns)
			{
				lAddIn.InitializeSession();
				lAddIn.NotifyAddInInitialized();
			}
		}

		/// <summary>
		/// Ends the sessions of the loaded add-ins, the last loaded first.
		/// </summary>
		public static void EndSessions()
		{
			for (int i = addIns.Count - 1; i >= 0; i--)
			{
				addIns[i].EndSession();
			}
			addIns.Clear();
		}

		#region Private

		private static readonly List<AddIn> addIns = new List<AddIn>();

		#endregion
	}
}
