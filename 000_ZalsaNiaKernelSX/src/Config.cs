using System;
using System.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Configuration of the application: typed values keyed by the type that owns them and a name, optionally in a folder,
	/// kept between runs in a file per <see cref="ConfigurationScope"/>. In the user scope, values the user has not set are
	/// taken from the company configuration.
	/// </summary>
	public static class Config
	{
		#region Fields

		/// <summary>
		/// Name of the user configuration file, also its name in the Pdm.
		/// </summary>
		private const string UserConfigFileName = "Config.ConfigData";

		private const string CompanyConfigFileName = "Config.CompanyConfigData";

		private static readonly object syncRoot = new object();

		[ThreadStatic]
		private static ConfigurationScope currentScope;

		private static ConfigData userConfigData;
		private static ConfigData companyConfigData;
		private static ConfigData applicationConfigData;
		private static ConfigData domainConfigData;

		#endregion

		#region Constructors

		static Config()
		{
			// Values set and not written yet are kept for the next run, at the end of the process or of its application domain.
			AppDomain.CurrentDomain.ProcessExit += (inSender, inArguments) => WriteModified();
			AppDomain.CurrentDomain.DomainUnload += (inSender, inArguments) => WriteModified();
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised after the user configuration is written to <see cref="UserConfigPath"/>.
		/// </summary>
		public static event EventHandler UserConfigurationWriting;

		/// <summary>
		/// Raised after the company configuration is written to <see cref="CompanyConfigPath"/>.
		/// </summary>
		public static event EventHandler CompanyConfigurationWriting;

		#endregion

		#region Properties

		/// <summary>
		/// Scope the calls of the current thread address; set by <see cref="ConfigurationScopeSelector"/>.
		/// </summary>
		internal static ConfigurationScope CurrentScope
		{
			get { return currentScope; }
			set { currentScope = value; }
		}

		public static string UserConfigPath => MakePath(System.Environment.SpecialFolder.ApplicationData, UserConfigFileName);

		public static string CompanyConfigPath => MakePath(System.Environment.SpecialFolder.ApplicationData, CompanyConfigFileName);

		/// <summary>
		/// The user's values, read from <see cref="UserConfigPath"/> at first use.
		/// </summary>
		public static ConfigData UserConfigData
		{
			get { lock (syncRoot) return userConfigData ?? (userConfigData = ReadOrCreate(UserConfigPath)); }
			set { lock (syncRoot) userConfigData = value; }
		}

		/// <summary>
		/// The company's values, null when there is no company configuration.
		/// </summary>
		public static ConfigData CompanyConfigData
		{
			get { lock (syncRoot) return companyConfigData ?? (companyConfigData = File.Exists(CompanyConfigPath) ? ConfigData.Read(CompanyConfigPath) : null); }
			set { lock (syncRoot) companyConfigData = value; }
		}

		private static string ApplicationConfigPath => MakePath(System.Environment.SpecialFolder.CommonApplicationData, UserConfigFileName);

		private static string DomainConfigPath => MakePath(System.Environment.SpecialFolder.LocalApplicationData, UserConfigFileName);

		private static ConfigData CurrentData
		{
			get
			{
				switch (currentScope)
				{
					case ConfigurationScope.Application:
						lock (syncRoot) return applicationConfigData ?? (applicationConfigData = ReadOrCreate(ApplicationConfigPath));
					case ConfigurationScope.Domain:
						lock (syncRoot) return domainConfigData ?? (domainConfigData = ReadOrCreate(DomainConfigPath));
					default:
						return UserConfigData;
				}
			}
		}

		#endregion

		#region Methods

		#region Reading

		public static bool GetBoolValue(Type inType, string inName, bool inDefault) => GetValue(inType, string.Empty, inName, inDefault);

		public static byte GetByteValue(Type inType, string inName, byte inDefault) => GetValue(inType, string.Empty, inName, inDefault);

		public static int GetIntValue(Type inType, string inName, int inDefault) => GetValue(inType, string.Empty, inName, inDefault);

		public static int GetIntValue(Type inType, int inIndex, string inName, int inDefault) => GetValue(inType, string.Empty, MakeName(inIndex, inName), inDefault);

		public static double GetDoubleValue(Type inType, string inName, double inDefault) => GetValue(inType, string.Empty, inName, inDefault);

		public static double GetDoubleValue(Type inType, int inIndex, string inName, double inDefault) => GetValue(inType, string.Empty, MakeName(inIndex, inName), inDefault);

		public static string GetStringValue(Type inType, string inName, string inDefault) => GetValue(inType, string.Empty, inName, inDefault);

		public static string GetStringValue(Type inType, int inIndex, string inName, string inDefault) => GetValue(inType, string.Empty, MakeName(inIndex, inName), inDefault);

		public static int GetFolderIntValue(Type inType, string inFolder, string inName, int inDefault) => GetValue(inType, inFolder, inName, inDefault);

		public static string GetFolderStringValue(Type inType, string inFolder, string inName, string inDefault) => GetValue(inType, inFolder, inName, inDefault);

		/// <summary>
		/// Names of the values in a folder of the type; in the user scope, with those the company configuration adds.
		/// </summary>
		public static Collections.Generic.List<string> GetFolderNames(Type inType, string inFolder)
		{
			Collections.Generic.List<string> lNames = new Collections.Generic.List<string>(CurrentData.GetFolderNames(inType, inFolder));
			if (currentScope == ConfigurationScope.User && CompanyConfigData != null)
				lNames.AddIfNewRange(CompanyConfigData.GetFolderNames(inType, inFolder));
			return lNames;
		}

		public static bool IsBoolValue(Type inType, string inName, out bool outValue) => TryGetValue(inType, string.Empty, inName, out outValue);

		public static bool IsIntValue(Type inType, string inName, out int outValue) => TryGetValue(inType, string.Empty, inName, out outValue);

		public static bool IsDoubleValue(Type inType, string inName, out double outValue) => TryGetValue(inType, string.Empty, inName, out outValue);

		public static bool IsStringValue(Type inType, string inName, out string outValue) => TryGetValue(inType, string.Empty, inName, out outValue);

		public static bool ValueExists(Type inType, string inName)
		{
			return CurrentData.ValueExists(inType, string.Empty, inName) || (currentScope == ConfigurationScope.User && CompanyConfigData != null && CompanyConfigData.ValueExists(inType, string.Empty, inName));
		}

		#endregion

		#region Writing

		public static void SetBoolValue(Type inType, string inName, bool inValue) => CurrentData.SetValue(inType, string.Empty, inName, inValue);

		/// <summary>
		/// Sets the value, or deletes it when it is the default.
		/// </summary>
		public static void SetBoolValue(Type inType, string inName, bool inDefault, bool inValue) => SetValue(inType, string.Empty, inName, inDefault, inValue, false, true);

		public static void SetByteValue(Type inType, string inName, byte inValue) => CurrentData.SetValue(inType, string.Empty, inName, inValue);

		public static void SetIntValue(Type inType, string inName, int inValue) => CurrentData.SetValue(inType, string.Empty, inName, inValue);

		public static void SetIntValue(Type inType, string inName, int inDefault, int inValue) => SetValue(inType, string.Empty, inName, inDefault, inValue, false, true);

		/// <summary>
		/// Sets the value, or deletes it when it is the default, in the company and/or the user configuration.
		/// </summary>
		public static void SetIntValue(Type inType, string inName, int inDefault, int inValue, bool inWritesCompany, bool inWritesUser) => SetValue(inType, string.Empty, inName, inDefault, inValue, inWritesCompany, inWritesUser);

		public static void SetIntValue(Type inType, int inIndex, string inName, int inValue) => CurrentData.SetValue(inType, string.Empty, MakeName(inIndex, inName), inValue);

		public static void SetIntValue(Type inType, int inIndex, string inName, int inDefault, int inValue, bool inWritesCompany, bool inWritesUser) => SetValue(inType, string.Empty, MakeName(inIndex, inName), inDefault, inValue, inWritesCompany, inWritesUser);

		public static void SetDoubleValue(Type inType, string inName, double inValue) => CurrentData.SetValue(inType, string.Empty, inName, inValue);

		public static void SetDoubleValue(Type inType, string inName, double inDefault, double inValue) => SetValue(inType, string.Empty, inName, inDefault, inValue, false, true);

		public static void SetDoubleValue(Type inType, int inIndex, string inName, double inDefault, double inValue) => SetValue(inType, string.Empty, MakeName(inIndex, inName), inDefault, inValue, false, true);

		public static void SetStringValue(Type inType, string inName, string inValue) => CurrentData.SetValue(inType, string.Empty, inName, inValue ?? string.Empty);

		public static void SetStringValue(Type inType, int inIndex, string inName, string inValue) => CurrentData.SetValue(inType, string.Empty, MakeName(inIndex, inName), inValue ?? string.Empty);

		public static void SetStringValue(Type inType, string inName, string inDefault, string inValue, bool inWritesCompany, bool inWritesUser) => SetValue(inType, string.Empty, inName, inDefault, inValue ?? string.Empty, inWritesCompany, inWritesUser);

		public static void SetStringValue(Type inType, int inIndex, string inName, string inDefault, string inValue, bool inWritesCompany, bool inWritesUser) => SetValue(inType, string.Empty, MakeName(inIndex, inName), inDefault, inValue ?? string.Empty, inWritesCompany, inWritesUser);

		public static void SetFolderIntValue(Type inType, string inFolder, string inName, int inValue) => CurrentData.SetValue(inType, inFolder, inName, inValue);

		public static void SetFolderIntValue(Type inType, string inFolder, string inName, int inValue, bool inWritesCompany, bool inWritesUser)
		{
			foreach (ConfigData lData in GetWrittenData(inWritesCompany, inWritesUser))
				lData.SetValue(inType, inFolder, inName, inValue);
		}

		public static void SetFolderStringValue(Type inType, string inFolder, string inName, string inValue) => CurrentData.SetValue(inType, inFolder, inName, inValue ?? string.Empty);

		public static void SetFolderStringValue(Type inType, string inFolder, string inName, string inDefault, string inValue, bool inWritesCompany, bool inWritesUser) => SetValue(inType, inFolder, inName, inDefault, inValue ?? string.Empty, inWritesCompany, inWritesUser);

		#endregion

		#region Deleting and renaming

		public static void DeleteValue(Type inType, string inName) => CurrentData.DeleteValue(inType, string.Empty, inName);

		public static void DeleteFolderValue(Type inType, string inFolder, string inName) => CurrentData.DeleteValue(inType, inFolder, inName);

		public static void DeleteFolder(Type inType, string inFolder) => CurrentData.DeleteFolder(inType, inFolder);

		public static void DeleteFolders(Type inType) => CurrentData.DeleteFolders(inType);

		public static void DeleteAll(Type inType) => CurrentData.DeleteAll(inType);

		public static void RenameValue(Type inType, string inName, string inNewName) => CurrentData.RenameValue(inType, string.Empty, inName, inNewName);

		#endregion

		/// <summary>
		/// Adds to the user configuration the company values the user has not set; returns whether it changed.
		/// </summary>
		public static bool MergeCompanyAndUserConfig()
		{
			ConfigData lCompanyData = CompanyConfigData;
			return lCompanyData != null && UserConfigData.AddMissingValues(lCompanyData);
		}

		/// <summary>
		/// Writes every configuration in use to its file, then tells the listeners of the user and company configurations.
		/// </summary>
		public static void Write()
		{
			ConfigData lUserData, lCompanyData, lApplicationData, lDomainData;
			lock (syncRoot)
			{
				lUserData = userConfigData;
				lCompanyData = companyConfigData;
				lApplicationData = applicationConfigData;
				lDomainData = domainConfigData;
			}
			lApplicationData?.Write(ApplicationConfigPath);
			lDomainData?.Write(DomainConfigPath);
			if (lCompanyData != null)
			{
				lCompanyData.Write(CompanyConfigPath);
				CompanyConfigurationWriting?.Invoke(null, EventArgs.Empty);
			}
			if (lUserData != null)
			{
				lUserData.Write(UserConfigPath);
				UserConfigurationWriting?.Invoke(null, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Writes the configurations changed since they were read or written, at the end of the process.
		/// </summary>
		private static void WriteModified()
		{
			try
			{
				lock (syncRoot)
				{
					if (applicationConfigData?.IsModified == true)
						applicationConfigData.Write(ApplicationConfigPath);
					if (domainConfigData?.IsModified == true)
						domainConfigData.Write(DomainConfigPath);
					if (companyConfigData?.IsModified == true)
						companyConfigData.Write(CompanyConfigPath);
					if (userConfigData?.IsModified == true)
						userConfigData.Write(UserConfigPath);
				}
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				Diagnostics.Trace.WriteTimeAndLine("Config: the configuration could not be written: " + e.Message);
			}
		}

		private static T GetValue<T>(Type inType, string inFolder, string inName, T inDefault)
		{
			return TryGetValue(inType, inFolder, inName, out T lValue) ? lValue : inDefault;
		}

		private static bool TryGetValue<T>(Type inType, string inFolder, string inName, out T outValue)
		{
			if (CurrentData.TryGetValue(inType, inFolder, inName, out outValue))
				return true;
			// The user scope falls back on the company configuration, unless the user has a value of his own.
			return currentScope == ConfigurationScope.User && !UserConfigData.ValueExists(inType, inFolder, inName)
				&& CompanyConfigData != null && CompanyConfigData.TryGetValue(inType, inFolder, inName, out outValue);
		}

		private static void SetValue<T>(Type inType, string inFolder, string inName, T inDefault, T inValue, bool inWritesCompany, bool inWritesUser)
		{
			foreach (ConfigData lData in GetWrittenData(inWritesCompany, inWritesUser))
			{
				if (Equals(inValue, inDefault))
					lData.DeleteValue(inType, inFolder, inName);
				else
					lData.SetValue(inType, inFolder, inName, inValue);
			}
		}

		private static ConfigData[] GetWrittenData(bool inWritesCompany, bool inWritesUser)
		{
			if (inWritesCompany)
			{
				lock (syncRoot)
					companyConfigData = companyConfigData ?? CompanyConfigData ?? new ConfigData();
			}
			if (inWritesCompany && inWritesUser)
				return new[] { companyConfigData, CurrentData };
			return inWritesCompany ? new[] { companyConfigData } : inWritesUser ? new[] { CurrentData } : new ConfigData[0];
		}

		private static string MakeName(int inIndex, string inName)
		{
			return inName + "." + inIndex;
		}

		private static string MakePath(System.Environment.SpecialFolder inFolder, string inFileName)
		{
			return Path.Combine(IO.Path.GetDirectoryWithVersion(inFolder), inFileName);
		}

		private static ConfigData ReadOrCreate(string inPath)
		{
			return File.Exists(inPath) ? ConfigData.Read(inPath) : new ConfigData();
		}

		#endregion
	}
}
