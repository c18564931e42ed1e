using System;
using Version = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Deployment.TX.Updates
{
	/// <summary>
	/// One file of an update list (ZalsaNia'Update.txt): a setup, a patch or the updates notes of one of them.
	/// Two entries are equal when they name the same file (RelativePath) at the same version and access level,
	/// whatever folder FilePath points into.
	/// </summary>
	public class UpdateFile
	{
		/// <summary>
		/// File name without extension, for instance "ZalsaNia'Design 7.18.314.0 x64".
		/// </summary>
		public string Name => System.IO.Path.GetFileNameWithoutExtension(RelativePath ?? string.Empty);

		/// <summary>
		/// Where the file is read from: a server address, a shared folder or the download folder.
		/// </summary>
		public string FilePath { get; set; }

		/// <summary>
		/// "major.minor/platform/product/file name", the same under every folder holding the list.
		/// </summary>
		public string RelativePath { get; set; }

		public long FileSize { get; set; }

		/// <summary>
		/// Hexadecimal MD5 of the content, null when unknown.
		/// </summary>
		public string MD5Checksum { get; set; }

		public bool IsUpdatesNotes => UpdatesNotesLanguage != null;

		/// <summary>
		/// Language ("en", "fr") of an updates notes file, null for an update.
		/// </summary>
		public string UpdatesNotesLanguage { get; set; }

		public Version TargetVersion { get; set; }

		/// <summary>
		/// Lowest installed version a patch applies to; Empty for a full setup.
		/// </summary>
		public Version SourceVersion { get; set; }

		public string ProductName { get; set; }

		public Platform Platform { get; set; }

		public AccessLevel AccessLevel { get; set; }

		public override bool Equals(object inObject)
		{
			UpdateFile lOther = inObject as UpdateFile;
			return lOther != null &&
				string.Equals(RelativePath, lOther.RelativePath, StringComparison.OrdinalIgnoreCase) &&
				TargetVersion == lOther.TargetVersion &&
				AccessLevel == lOther.AccessLevel;
		}

		public override int GetHashCode()
		{
			return (RelativePath ?? string.Empty).ToLowerInvariant().GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
