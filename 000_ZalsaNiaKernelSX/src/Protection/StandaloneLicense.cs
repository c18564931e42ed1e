using System;
using System.Collections.Generic;
using System.IO;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence bound to one computer: to a dongle, a network adapter or the UUID of the computer, granted by a signed
	/// licence string (the key and its code).
	/// </summary>
	public class StandaloneLicense : License
	{
		#region Fields

		private const string SystemUuidFile = "/sys/class/dmi/id/product_uuid";

		private static List<string> dongleIdentifiers;
		private static readonly Lazy<string> systemUuid = new Lazy<string>(ReadSystemUuid);

		private readonly LicenseText text;

		#endregion

		#region Constructors

		internal StandaloneLicense(LicenseText inText)
		{
			text = inText;
			Module = inText.Module;
			Group = inText.Group;
			Version = inText.Version;
		}

		#endregion

		#region Properties

		public override string Provider => text.Provider;

		public IdentifierType IdentifierType => text.IdentifierType ?? IdentifierType.SystemUuid;

		public string LicensedTo => text.LicensedTo;

		public override DateTime? ExpirationDate => text.ExpirationDate;

		public override bool IsProfessional => !text.IsEducation;

		public override bool IsJapaneseLocalizationLicense => text.IsJapaneseLocalization;

		internal LicenseText Text => text;

		internal override string TypeName => "Standalone";

		#endregion

		#region Methods

		/// <summary>
		/// Reads a licence string for version inMajor.inMinor (or later). Returns null and sets ioKeyErrorMessage when
		/// the string cannot be read, is for an unknown provider or for an earlier version, ioCodeErrorMessage when its
		/// code is not valid.
		/// </summary>
		public static StandaloneLicense CreateFromKeyAndCodeString(int inMajor, int inMinor, string inKeyAndCode, ref string ioKeyErrorMessage, ref string ioCodeErrorMessage)
		{
			LicenseText lText = LicenseText.Parse(inKeyAndCode, out string lKeyError, out string lCodeError);
			if (lText == null)
			{
				ioKeyErrorMessage = lKeyError ?? ioKeyErrorMessage;
				ioCodeErrorMessage = lCodeError ?? ioCodeErrorMessage;
				return null;
			}
			if (lText.ClsId != null || lText.IdentifierType == null)
			{
				ioKeyErrorMessage = Resources.GetString("The license string is not valid.");
				return null;
			}
			if (lText.Version.IsBefore(inMajor, inMinor, 0))
			{
				ioKeyErrorMessage = Resources.GetString("The license is for an earlier version.");
				return null;
			}
			return new StandaloneLicense(lText);
		}

		/// <summary>
		/// UUID of this computer (SMBIOS), or null when it cannot be read.
		/// </summary>
		public static string GetSystemUuidIdentifier()
		{
			return systemUuid.Value;
		}

		private static string ReadSystemUuid()
		{
			try
			{
				if (File.Exists(SystemUuidFile))
					return File.ReadAllText(SystemUuidFile).Trim().ToUpperInvariant();
				using (System.Management.ManagementObjectSearcher lSearcher = new System.Management.ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
				{
					foreach (System.Management.ManagementBaseObject lProduct in lSearcher.Get())
						return ((string)lProduct["UUID"]).ToUpperInvariant();
				}
			}
			catch (Exception lException) when (lException is IOException || lException is UnauthorizedAccessException || lException is System.Management.ManagementException || lException is PlatformNotSupportedException || lException is NotImplementedException || lException is TypeInitializationException)
			{
			}
			return null;
		}

		/// <summary>
		/// Identifiers of the dongles plugged in, as the licence runtime reported them last; with inRefresh, or the
		/// first time, the runtime is asked again.
		/// </summary>
		public static List<string> GetDongleIdentifiers(bool inRefresh)
		{
			if (inRefresh || dongleIdentifiers == null)
			{
				List<string> lIdentifiers = new List<string>();
				if (LicenseRuntime.GetDongles(out string lLines) == LicenseRuntime.Ok)
					lIdentifiers.AddRange(lLines.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
				dongleIdentifiers = lIdentifiers;
			}
			return new List<string>(dongleIdentifiers);
		}

		/// <summary>
		/// Whether the licence has not expired, so its expiration date is one to show.
		/// </summary>
		public bool IsExpiredDateToShow()
		{
			return ExpirationDate == null || ExpirationDate.Value.ToUniversalTime() > DateTime.UtcNow;
		}

		public override LicenseStatus GetStatus()
		{
			if (!IsActive)
				return LicenseStatus.Inactive;
			if (!IsOnThisComputer())
				return LicenseStatus.Unavailable;
			return GetDateStatus(ExpirationDate);
		}

		/// <summary>
		/// Whether the dongle, network adapter or computer the licence is bound to is this one.
		/// </summary>
		internal bool IsOnThisComputer()
		{
			switch (IdentifierType)
			{
				case IdentifierType.Usb:
					return GetDongleIdentifiers(false).Contains(text.Identifier);
				case IdentifierType.MacAddress:
					return NetworkAdapters.GetMainPhysicalAddresses().FindIndex((lAddress) => string.Equals(lAddress, text.Identifier, StringComparison.OrdinalIgnoreCase)) >= 0;
				default:
					return string.Equals(GetSystemUuidIdentifier(), text.Identifier, StringComparison.OrdinalIgnoreCase);
			}
		}

		/// <summary>
		/// Standalone licences are the same when their licence strings are.
		/// </summary>
		public override bool Equals(object inObject)
		{
			return inObject is StandaloneLicense lOther && lOther.text.Text == text.Text;
		}

		public override int GetHashCode()
		{
			return text.Text.GetHashCode();
		}

		internal override string ToFileLine()
		{
			return "S|" + (IsActive ? "1" : "0") + "|" + text.Text;
		}

		#endregion
	}
}
