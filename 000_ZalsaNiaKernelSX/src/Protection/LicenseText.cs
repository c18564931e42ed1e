using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A signed licence string, as licence files, licence servers and the cloud licence service give them: fields
	/// separated by ';', the last one the code, an RSA SHA-256 signature of all before it by the provider's key.
	/// Fields: provider; M (module) or G (group); identifier; name; module identifiers of a group (','); version
	/// (major.minor); identifier type; identifier; licensed to; expiration (yyyy-MM-dd, empty: none); flags (E
	/// education, J Japanese localization, C commutable). A cloud licence token starts with CLS; licence identifier;
	/// type (Standalone, Floating, User); commuted (0, 1); finish date (ISO 8601, empty: none).
	/// </summary>
	internal sealed class LicenseText
	{
		#region Fields

		private const int FieldCount = 11;
		private const string ClsPrefix = "CLS";
		private const int ClsFieldCount = 5;

		#endregion

		#region Properties

		internal string Text { get; private set; }

		internal string Provider { get; private set; }

		internal string ProviderKey { get; private set; }

		internal LicenseModuleDefinition Module { get; private set; }

		internal LicenseGroupDefinition Group { get; private set; }

		internal Version Version { get; private set; }

		internal IdentifierType? IdentifierType { get; private set; }

		internal string Identifier { get; private set; }

		internal string LicensedTo { get; private set; }

		internal DateTime? ExpirationDate { get; private set; }

		internal bool IsEducation { get; private set; }

		internal bool IsJapaneseLocalization { get; private set; }

		internal bool IsCommutable { get; private set; }

		internal string ClsId { get; private set; }

		internal string ClsType { get; private set; }

		internal bool IsCommuted { get; private set; }

		internal DateTime? FinishDate { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// Reads and checks inText. Returns null with outKeyError set when the fields cannot be read or the provider is
		/// unknown, with outCodeError set when the code is not the provider's signature of the fields.
		/// </summary>
		internal static LicenseText Parse(string inText, out string outKeyError, out string outCodeError)
		{
			outKeyError = null;
			outCodeError = null;
			string lText = inText == null ? string.Empty : inText.Trim();
			int lCodeStart = lText.LastIndexOf(';');
			string[] lFields = lCodeStart < 0 ? new string[0] : lText.Substring(0, lCodeStart).Split(';');
			int lOffset = lFields.Length > 0 && lFields[0] == ClsPrefix ? ClsFieldCount : 0;
			LicenseText lResult = new LicenseText { Text = lText };
			try
			{
				if (lFields.Length != lOffset + FieldCount)
					throw new FormatException();
				lResult.Read(lFields, lOffset);
			}
			catch (Exception lException) when (lException is FormatException || lException is OverflowException || lException is ArgumentException)
			{
				outKeyError = Resources.GetString("The license string is not valid.");
				return null;
			}
			lResult.ProviderKey = LicenseManager.GetProviderKey(lResult.Provider);
			if (lResult.ProviderKey == null)
			{
				outKeyError = Resources.GetString("The license provider is unknown.");
				return null;
			}
			if (!IsSignatureValid(lText.Substring(0, lCodeStart), lText.Substring(lCodeStart + 1), lResult.ProviderKey))
			{
				outCodeError = Resources.GetString("The license code is not valid.");
				return null;
			}
			return lResult;
		}

		private void Read(string[] inFields, int inOffset)
		{
			if (inOffset > 0)
			{
				ClsId = inFields[1];
				ClsType = inFields[2];
				IsCommuted = inFields[3] == "1";
				FinishDate = inFields[4].Length == 0 ? (DateTime?)null : DateTime.Parse(inFields[4], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			}
			Provider = inFields[inOffset];
			uint lIdentifier = uint.Parse(inFields[inOffset + 2], CultureInfo.InvariantCulture);
			string lName = inFields[inOffset + 3];
			if (inFields[inOffset + 1] == "M")
			{
				Module = LicenseModuleDefinitionStore.Get(Provider, lIdentifier, lName, null);
			}
			else if (inFields[inOffset + 1] == "G")
			{
				List<uint> lModuleIds = new List<uint>();
				foreach (string lModuleId in inFields[inOffset + 4].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
					lModuleIds.Add(uint.Parse(lModuleId, CultureInfo.InvariantCulture));
				Group = LicenseGroupDefinitionStore.Get(Provider, lIdentifier, lName, lModuleIds, null);
			}
			else
			{
				throw new FormatException();
			}
			Version = new Version(inFields[inOffset + 5]);
			IdentifierType = inFields[inOffset + 6].Length == 0 ? (IdentifierType?)null : (IdentifierType)Enum.Parse(typeof(IdentifierType), inFields[inOffset + 6]);
			Identifier = inFields[inOffset + 7];
			LicensedTo = inFields[inOffset + 8];
			ExpirationDate = inFields[inOffset + 9].Length == 0 ? (DateTime?)null : DateTime.ParseExact(inFields[inOffset + 9], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			IsEducation = inFields[inOffset + 10].IndexOf('E') >= 0;
			IsJapaneseLocalization = inFields[inOffset + 10].IndexOf('J') >= 0;
			IsCommutable = inFields[inOffset + 10].IndexOf('C') >= 0;
		}

		private static bool IsSignatureValid(string inSignedText, string inCode, string inProviderKey)
		{
			try
			{
				using (RSACryptoServiceProvider lRsa = new RSACryptoServiceProvider())
				{
					lRsa.PersistKeyInCsp = false;
					lRsa.FromXmlString(inProviderKey);
					return lRsa.VerifyData(Encoding.UTF8.GetBytes(inSignedText), CryptoConfig.MapNameToOID("SHA256"), Convert.FromBase64String(inCode));
				}
			}
			catch (Exception lException) when (lException is CryptographicException || lException is FormatException || lException is System.Xml.XmlException)
			{
				return false;
			}
		}

		#endregion
	}
}
