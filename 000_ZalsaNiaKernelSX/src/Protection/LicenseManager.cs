using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// The protection of the application: the licences installed on this computer, checked against the keys of their
	/// providers, and the state they give the application. The host starts it with <see cref="StartProtection(string, string, IList{uint}, IList{uint})"/>,
	/// naming its provider, the provider's public key (RSA, XML form), the modules it requires and those it offers in
	/// evaluation. Licences are granted only by strings signed with a provider's private key, which nothing here has.
	/// </summary>
	public static class LicenseManager
	{
		#region Fields

		/// <summary>
		/// Provider of the product's own modules (<see cref="LicenseModule"/>).
		/// </summary>
		internal const string ProductProvider = "ZALSANIA";

		private static readonly object syncRoot = new object();
		private static readonly List<License> licenses = new List<License>();
		private static readonly Dictionary<string, string> providerKeys = new Dictionary<string, string>();
		private static readonly List<uint> compatibleModules = new List<uint>();
		private static readonly List<uint> compatibleGroups = new List<uint>();
		private static List<uint> requiredModules = new List<uint>();
		private static List<uint> evaluationModules = new List<uint>();
		private static string requiredProvider;
		private static bool checksRequiredModules = true;
		private static bool protectionCanBeUsed;

		#endregion

		#region Properties

		/// <summary>
		/// Whether the host started the protection; until then no licence is loaded and nothing is valid.
		/// </summary>
		public static bool ProtectionCanBeUsed => protectionCanBeUsed;

		/// <summary>
		/// State of the protection: valid when a required module (any module when none is required, or when the host
		/// does not check them) is licensed, in evaluation when an evaluation module is offered and the evaluation
		/// period runs, else unlicensed.
		/// </summary>
		public static ProtectionStatus Status
		{
			get
			{
				if (!protectionCanBeUsed)
					return ProtectionStatus.Unlicensed;
				if (AreRequiredModulesValid(checksRequiredModules))
					return ProtectionStatus.Valid;
				if (evaluationModules.Count > 0 && DateManager.IsInEvaluationSpan)
					return ProtectionStatus.Evaluation;
				return ProtectionStatus.Unlicensed;
			}
		}

		public static IList<License> Licenses
		{
			get
			{
				lock (syncRoot)
					return licenses.ToArray();
			}
		}

		/// <summary>
		/// The licences ordered by name, numbers by their value.
		/// </summary>
		public static IList<License> SortedLicenses
		{
			get
			{
				List<License> lLicenses = new List<License>(Licenses);
				lLicenses.Sort((lLeft, lRight) => String.LogicalComparer.Compare(lLeft.Name, lRight.Name));
				return lLicenses;
			}
		}

		public static IList<uint> RequiredModules => new ReadOnlyCollection<uint>(requiredModules);

		public static IList<uint> EvaluationModules => new ReadOnlyCollection<uint>(evaluationModules);

		/// <summary>
		/// Whether an education licence of the application's provider is in force (a provider a project declares with its
		/// own key grants none).
		/// </summary>
		public static bool HasEducationLicense => Exists((lLicense) => lLicense.Provider == requiredProvider && lLicense.IsInForce && !lLicense.IsProfessional);

		/// <summary>
		/// Whether a licence of the product's own provider is in force.
		/// </summary>
		public static bool HasZalsaNiaLicense => Exists((lLicense) => lLicense.IsInForce && lLicense.Provider == ProductProvider);

		/// <summary>
		/// Whether the user chose to work without licence, with the commands needing one hidden; kept in <see cref="Config"/>.
		/// </summary>
		public static bool IsReducedFunctionalityModeEnabled
		{
			get => Config.GetBoolValue(typeof(LicenseManager), "ReducedFunctionalityMode", false);
			set => Config.SetBoolValue(typeof(LicenseManager), "ReducedFunctionalityMode", false, value);
		}

		/// <summary>
		/// Whether the application runs in reduced functionality mode: chosen, and not licensed.
		/// </summary>
		public static bool IsInReducedFunctionalityMode => IsReducedFunctionalityModeEnabled && Status != ProtectionStatus.Valid;

		/// <summary>
		/// Whether the host keeps the licences dialog from opening at start-up; kept in <see cref="Config"/>.
		/// </summary>
		public static bool SilentLicenseDialogAtStartup
		{
			get => Config.GetBoolValue(typeof(LicenseManager), "SilentLicenseDialogAtStartup", false);
			set => Config.SetBoolValue(typeof(LicenseManager), "SilentLicenseDialogAtStartup", false, value);
		}

		/// <summary>
		/// The file the licences of this computer are kept in, for this user.
		/// </summary>
		internal static string LicensesFilePath => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "ZalsaNia", "Licenses.txt");

		#endregion

		#region Methods

		/// <summary>
		/// Starts the protection: registers the provider of the application and its key, then loads and checks the
		/// licences of this computer.
		/// </summary>
		public static void StartProtection(string inRequiredProvider, string inRequiredPublicKey, IList<uint> inRequiredModules, IList<uint> inEvaluationModules)
		{
			StartProtection(inRequiredProvider, inRequiredPublicKey, true, out bool _, inRequiredModules, inEvaluationModules);
		}

		/// <summary>
		/// Starts the protection, as the other overload. With inCheckRequiredModules false, any licence of the provider
		/// makes the application valid; outRequiredModulesValid tells whether a required module is licensed.
		/// </summary>
		public static void StartProtection(string inRequiredProvider, string inRequiredPublicKey, bool inCheckRequiredModules, out bool outRequiredModulesValid, IList<uint> inRequiredModules, IList<uint> inEvaluationModules)
		{
			lock (syncRoot)
			{
				requiredProvider = inRequiredProvider;
				AddLicenseProvider(inRequiredProvider, inRequiredPublicKey);
				checksRequiredModules = inCheckRequiredModules;
				requiredModules = inRequiredModules == null ? new List<uint>() : new List<uint>(inRequiredModules);
				evaluationModules = inEvaluationModules == null ? new List<uint>() : new List<uint>(inEvaluationModules);
				protectionCanBeUsed = true;
				ReadLicenses();
			}
			UpdateLicenses();
			outRequiredModulesValid = AreRequiredModulesValid(true);
		}

		/// <summary>
		/// Registers the public key of a licence provider. The key of a provider already known is kept: a later caller
		/// cannot put its own key in place of it.
		/// </summary>
		public static void AddLicenseProvider(string inProvider, string inPublicKey)
		{
			if (string.IsNullOrEmpty(inProvider) || string.IsNullOrEmpty(inPublicKey))
				return;
			lock (syncRoot)
			{
				if (!providerKeys.ContainsKey(inProvider))
					providerKeys.Add(inProvider, inPublicKey);
			}
		}

		internal static string GetProviderKey(string inProvider)
		{
			lock (syncRoot)
				return inProvider != null && providerKeys.TryGetValue(inProvider, out string lKey) ? lKey : null;
		}

		/// <summary>
		/// Declares the modules and groups of other applications that this one accepts.
		/// </summary>
		public static void DeclareCompatibleLicenses(IList<uint> inCompatibleModules, IList<uint> inCompatibleGroups)
		{
			lock (syncRoot)
			{
				if (inCompatibleModules != null)
					compatibleModules.AddRange(inCompatibleModules);
				if (inCompatibleGroups != null)
					compatibleGroups.AddRange(inCompatibleGroups);
			}
		}

		/// <summary>
		/// Whether the application accepts inModule: required, offered in evaluation or declared compatible.
		/// </summary>
		public static bool IsModuleCompatible(LicenseModuleDefinition inModule)
		{
			lock (syncRoot)
				return requiredModules.Contains(inModule.Identifier) || evaluationModules.Contains(inModule.Identifier) || compatibleModules.Contains(inModule.Identifier);
		}

		/// <summary>
		/// Whether the application accepts inGroup: declared compatible, or granting a module it accepts.
		/// </summary>
		public static bool IsGroupCompatible(LicenseGroupDefinition inGroup)
		{
			lock (syncRoot)
			{
				if (compatibleGroups.Contains(inGroup.Identifier))
					return true;
			}
			foreach (uint lModuleId in inGroup.ModuleIds)
			{
				LicenseModuleDefinition lModule = LicenseModuleDefinitionStore.Find(inGroup.Provider, lModuleId);
				if (lModule != null && IsModuleCompatible(lModule))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Whether inModule of the application's provider is licensed, or offered in the running evaluation.
		/// <see cref="LicenseModule.None"/> needs no licence; <see cref="LicenseModule.Undiscriminated"/> takes any.
		/// </summary>
		public static bool IsValid(LicenseModule inModule)
		{
			if (inModule == LicenseModule.None)
				return true;
			if (!protectionCanBeUsed)
				return false;
			if (Exists((lLicense) => lLicense.Provider == requiredProvider && (inModule == LicenseModule.Undiscriminated || lLicense.Grants((uint)inModule)) && lLicense.IsInForce))
				return true;
			return evaluationModules.Contains((uint)inModule) && Status == ProtectionStatus.Evaluation;
		}

		/// <summary>
		/// Whether module inModuleId of inProvider is licensed, by a licence checked with inPublicKey when given, for
		/// version inVersion ("major.minor") when given, or a later one with inAcceptsLaterVersion.
		/// </summary>
		public static bool IsValid(string inProvider, uint inModuleId, string inPublicKey, string inVersion, bool inAcceptsLaterVersion)
		{
			if (!protectionCanBeUsed)
				return false;
			Version? lVersion = string.IsNullOrEmpty(inVersion) ? (Version?)null : new Version(inVersion);
			return Exists((lLicense) =>
			{
				if (lLicense.Provider != inProvider || !lLicense.Grants(inModuleId) || !lLicense.IsInForce)
					return false;
				if (inPublicKey != null && !(lLicense is StandaloneLicense lStandalone && lStandalone.Text.ProviderKey == inPublicKey))
					return false;
				if (lVersion == null)
					return true;
				int lComparison = lLicense.Version.Major != lVersion.Value.Major ? lLicense.Version.Major.CompareTo(lVersion.Value.Major) : lLicense.Version.Minor.CompareTo(lVersion.Value.Minor);
				return lComparison == 0 || (lComparison > 0 && inAcceptsLaterVersion);
			});
		}

		/// <summary>
		/// Whether the Japanese user interface may be used with inCulture: any other language may; Japanese needs a
		/// Japanese localization licence of the application's provider in force.
		/// </summary>
		public static bool IsJapaneseLicenseValid(CultureInfo inCulture)
		{
			if (inCulture == null || inCulture.TwoLetterISOLanguageName != "ja")
				return true;
			return Exists((lLicense) => lLicense.Provider == requiredProvider && lLicense.IsJapaneseLocalizationLicense && lLicense.IsInForce);
		}

		/// <summary>
		/// Whether a licence installed is for the same module or group and version as a licence the cloud licence
		/// service offers, and of the same type (Standalone, Floating or User).
		/// </summary>
		public static bool HasClsEquivalentLicense(LicenseModuleDefinition inModule, LicenseGroupDefinition inGroup, Version inVersion, string inLicenseType)
		{
			return Exists((lLicense) => lLicense.IsFor(inModule, inGroup) && lLicense.Version.Major == inVersion.Major && lLicense.Version.Minor == inVersion.Minor && lLicense.TypeName == inLicenseType);
		}

		/// <summary>
		/// Name of module inModuleId of inProvider, or its identifier when it is not known.
		/// </summary>
		public static string GetModuleName(string inProvider, uint inModuleId)
		{
			LicenseModuleDefinition lModule = LicenseModuleDefinitionStore.Find(inProvider, inModuleId);
			return lModule != null ? lModule.Name : inModuleId.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The licences in force that expire within <see cref="License.WarningDays"/> days, one a line, or null when
		/// there are none.
		/// </summary>
		public static string GetExpiringMessage()
		{
			StringBuilder lMessage = new StringBuilder();
			foreach (License lLicense in SortedLicenses)
			{
				if (lLicense.GetStatus() != LicenseStatus.Warning)
					continue;
				if (lMessage.Length > 0)
					lMessage.AppendLine();
				DateTime? lEnd = lLicense is ClsStandaloneLicense lCls && !lCls.IsCommuted ? lCls.FinishDate : lLicense.ExpirationDate;
				lMessage.Append(string.Format(Resources.GetString("The license '{0}' expires on {1}."), lLicense.Name, lEnd.Value.ToLocalTime().ToShortDateString()));
			}
			return lMessage.Length > 0 ? lMessage.ToString() : null;
		}

		/// <summary>
		/// Installs inLicense; false when the same licence is installed already.
		/// </summary>
		public static bool AddNewLicense(License inLicense)
		{
			lock (syncRoot)
			{
				foreach (License lLicense in licenses)
				{
					if (inLicense.Equals(lLicense))
						return false;
				}
				licenses.Add(inLicense);
			}
			if (inLicense is FloatingLicense lFloating && lFloating.IsActive)
				lFloating.Request(0);
			WriteLicenses();
			return true;
		}

		/// <summary>
		/// Installs the licence of a licence string (a line of a licence file); null with ioErrorMessage set when the
		/// string is not a valid licence of the current version or a later one, or is installed already.
		/// </summary>
		public static StandaloneLicense AddStandaloneLicense(string inKeyAndCode, ref string ioErrorMessage)
		{
			StandaloneLicense lLicense = StandaloneLicense.CreateFromKeyAndCodeString(Version.Current.Major, Version.Current.Minor, inKeyAndCode, ref ioErrorMessage, ref ioErrorMessage);
			if (lLicense == null)
				return null;
			if (!AddNewLicense(lLicense))
			{
				ioErrorMessage = Resources.GetString("This license is installed already.");
				return null;
			}
			return lLicense;
		}

		/// <summary>
		/// Installs the licences of tokens the cloud licence service gave at inAcquisitionDate; the errors of the
		/// tokens refused are added to ioErrorMessage, one a line.
		/// </summary>
		public static void AddClsLicenses(IEnumerable<string> inTokens, DateTime inAcquisitionDate, ref string ioErrorMessage)
		{
			foreach (string lToken in inTokens)
			{
				ClsStandaloneLicense lLicense = ClsStandaloneLicense.Create(lToken, inAcquisitionDate, out string lError);
				if (lLicense == null || !AddNewLicense(lLicense))
					ioErrorMessage += " - " + (lError ?? Resources.GetString("This license is installed already.")) + System.Environment.NewLine;
			}
		}

		/// <summary>
		/// Removes inLicenses; with inRelease, the leases of floating licences are given back to their servers.
		/// </summary>
		public static void RemoveLicenses(IEnumerable<License> inLicenses, bool inRelease)
		{
			List<License> lRemoved = new List<License>(inLicenses);
			lock (syncRoot)
				licenses.RemoveAll((lLicense) => lRemoved.Contains(lLicense));
			if (inRelease)
			{
				foreach (License lLicense in lRemoved)
					(lLicense as FloatingLicense)?.Release();
			}
			WriteLicenses();
		}

		/// <summary>
		/// Checks the licences again: the dongles plugged in, and leases for the active floating licences that have
		/// none.
		/// </summary>
		public static void UpdateLicenses()
		{
			StandaloneLicense.GetDongleIdentifiers(true);
			foreach (License lLicense in Licenses)
			{
				if (lLicense is FloatingLicense lFloating && lFloating.IsActive && lFloating.GetStatus() == LicenseStatus.Unavailable)
					lFloating.Request(0);
			}
		}

		/// <summary>
		/// Writes the licences kept (all but floating licences that are not permanent) to the licences file.
		/// </summary>
		public static void WriteLicenses()
		{
			List<string> lLines = new List<string>();
			foreach (License lLicense in Licenses)
			{
				string lLine = lLicense.ToFileLine();
				if (lLine != null)
					lLines.Add(lLine);
			}
			Directory.CreateDirectory(Path.GetDirectoryName(LicensesFilePath));
			File.WriteAllLines(LicensesFilePath, lLines.ToArray());
		}

		/// <summary>
		/// Loads the licences file; lines that no longer hold a valid licence (of the current version or a later one for
		/// standalone licences) are dropped.
		/// </summary>
		private static void ReadLicenses()
		{
			licenses.Clear();
			if (!File.Exists(LicensesFilePath))
				return;
			foreach (string lLine in File.ReadAllLines(LicensesFilePath))
			{
				string[] lFields = lLine.Split(new[] { '|' }, 3);
				if (lFields.Length != 3)
					continue;
				License lLicense = ReadLicense(lFields[0], lFields[2]);
				if (lLicense == null)
					continue;
				lLicense.SetActive(lFields[1] == "1", false);
				licenses.Add(lLicense);
			}
		}

		private static License ReadLicense(string inKind, string inText)
		{
			string lError = null;
			switch (inKind)
			{
				case "S":
					return StandaloneLicense.CreateFromKeyAndCodeString(Version.Current.Major, Version.Current.Minor, inText, ref lError, ref lError);
				case "C":
					string[] lClsFields = inText.Split(new[] { '|' }, 2);
					if (lClsFields.Length != 2 || !long.TryParse(lClsFields[0], NumberStyles.None, CultureInfo.InvariantCulture, out long lTicks))
						return null;
					return ClsStandaloneLicense.Create(lClsFields[1], new DateTime(lTicks, DateTimeKind.Utc), out lError);
				case "F":
					string[] lFields = inText.Split(';');
					if (lFields.Length != 4 || !uint.TryParse(lFields[2], NumberStyles.None, CultureInfo.InvariantCulture, out uint lIdentifier))
						return null;
					FloatingLicense lFloating = new FloatingLicense { IsPermanent = true, Version = new Version(lFields[3]) };
					if (lFields[0] == "G")
						lFloating.Group = LicenseGroupDefinitionStore.Get(lFields[1], lIdentifier, null, null, null);
					else
						lFloating.Module = LicenseModuleDefinitionStore.Get(lFields[1], lIdentifier, null, null);
					return lFloating;
				default:
					return null;
			}
		}

		/// <summary>
		/// Whether a module the application requires is licensed; or any licence of its provider when none is required
		/// or inChecksRequiredModules is false.
		/// </summary>
		private static bool AreRequiredModulesValid(bool inChecksRequiredModules)
		{
			if (!inChecksRequiredModules || requiredModules.Count == 0)
				return Exists((lLicense) => lLicense.Provider == requiredProvider && lLicense.IsInForce);
			return requiredModules.Exists((lModule) => Exists((lLicense) => lLicense.Provider == requiredProvider && lLicense.Grants(lModule) && lLicense.IsInForce));
		}

		private static bool Exists(Predicate<License> inMatch)
		{
			foreach (License lLicense in Licenses)
			{
				if (inMatch(lLicense))
					return true;
			}
			return false;
		}

		#endregion
	}
}
