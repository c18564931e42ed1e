using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence lent by a licence server of the network: this computer asks the declared servers for a lease of a
	/// module or group, and the licence is in force while it holds a lease signed by the provider. A lease can be
	/// commuted (checked out for some days, to work away from the servers).
	/// </summary>
	public class FloatingLicense : License
	{
		#region Fields

		private LicenseText lease;
		private string leaseServer;

		#endregion

		#region Properties

		/// <summary>
		/// State of the floating licence service of this computer.
		/// </summary>
		public static SlmStatus SlmStatus
		{
			get
			{
				int lState = LicenseRuntime.GetServiceState();
				return Enum.IsDefined(typeof(SlmStatus), lState) ? (SlmStatus)lState : SlmStatus.SlmDisabled;
			}
		}

		/// <summary>
		/// Sets the declared servers, names or addresses separated by ';', kept in <see cref="Config"/>.
		/// </summary>
		public static string NetworkServersString
		{
			set => Config.SetStringValue(typeof(FloatingLicense), "NetworkServers", string.Empty, string.Join(";", SplitServers(value)), false, true);
		}

		/// <summary>
		/// The servers the user declared.
		/// </summary>
		public static List<string> DeclaredNetworkServers => SplitServers(Config.GetStringValue(typeof(FloatingLicense), "NetworkServers", null));

		/// <summary>
		/// The declared servers that answer; none while the service is not started.
		/// </summary>
		public static List<string> NetworkServers
		{
			get
			{
				List<string> lServers = new List<string>();
				if (SlmStatus != SlmStatus.SlmStarted)
					return lServers;
				foreach (string lServer in DeclaredNetworkServers)
				{
					if (LicenseRuntime.CheckServer(lServer) == LicenseRuntime.Ok)
						lServers.Add(lServer);
				}
				return lServers;
			}
		}

		public new LicenseModuleDefinition Module
		{
			get => base.Module;
			set => base.Module = value;
		}

		public new LicenseGroupDefinition Group
		{
			get => base.Group;
			set => base.Group = value;
		}

		/// <summary>
		/// The version asked for.
		/// </summary>
		public new Version Version
		{
			get => base.Version;
			set => base.Version = value;
		}

		public Version RequestedVersion => base.Version;

		/// <summary>
		/// Whether the licence is kept in the licences file (a licence asked for on the command line is not).
		/// </summary>
		public bool IsPermanent { get; set; }

		/// <summary>
		/// Whether the lease held may be commuted.
		/// </summary>
		public bool IsCommutable => lease != null && lease.IsCommutable;

		/// <summary>
		/// Whether the lease held is checked out.
		/// </summary>
		public bool IsCommuted => lease != null && lease.IsCommuted;

		public override DateTime? ExpirationDate => lease?.ExpirationDate;

		public override bool IsProfessional => lease == null || !lease.IsEducation;

		public override bool IsJapaneseLocalizationLicense => lease != null && lease.IsJapaneseLocalization;

		internal override string TypeName => "Floating";

		#endregion

		#region Methods

		/// <summary>
		/// The modules the started servers hold, with their server: the free ones (inAvailable) or the ones in use,
		/// with their users.
		/// </summary>
		public static Dictionary<LicenseModuleDefinition, string> GetServerLicenseModules(bool inAvailable)
		{
			Dictionary<LicenseModuleDefinition, string> lModules = new Dictionary<LicenseModuleDefinition, string>();
			foreach (string[] lFields in GetServerLicenses(inAvailable, "M"))
				lModules[LicenseModuleDefinitionStore.Get(LicenseManager.ProductProvider, uint.Parse(lFields[1], CultureInfo.InvariantCulture), null, null)] = lFields[2];
			return lModules;
		}

		/// <summary>
		/// The groups the started servers hold, as <see cref="GetServerLicenseModules"/>.
		/// </summary>
		public static Dictionary<LicenseGroupDefinition, string> GetServerLicenseGroups(bool inAvailable)
		{
			Dictionary<LicenseGroupDefinition, string> lGroups = new Dictionary<LicenseGroupDefinition, string>();
			foreach (string[] lFields in GetServerLicenses(inAvailable, "G"))
			{
				LicenseGroupDefinition lGroup = LicenseGroupDefinitionStore.Find(LicenseManager.ProductProvider, uint.Parse(lFields[1], CultureInfo.InvariantCulture));
				if (lGroup != null)
					lGroups[lGroup] = lFields[2];
			}
			return lGroups;
		}

		/// <summary>
		/// The servers of a list separated by ';', once each.
		/// </summary>
		private static List<string> SplitServers(string inServers)
		{
			List<string> lServers = new List<string>();
			foreach (string lServer in (inServers ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (lServer.Trim().Length > 0 && !lServers.Contains(lServer.Trim()))
					lServers.Add(lServer.Trim());
			}
			return lServers;
		}

		private static IEnumerable<string[]> GetServerLicenses(bool inAvailable, string inKind)
		{
			foreach (string lServer in NetworkServers)
			{
				if (LicenseRuntime.ListServerLicenses(lServer, inAvailable, out string lLines) != LicenseRuntime.Ok)
					continue;
				foreach (string lLine in lLines.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] lFields = lLine.Split(new[] { ';' }, 3);
					if (lFields.Length == 3 && lFields[0] == inKind && uint.TryParse(lFields[1], NumberStyles.None, CultureInfo.InvariantCulture, out uint _))
					{
						lFields[2] = inAvailable ? lServer : lFields[2] + " (" + lServer + ")";
						yield return lFields;
					}
				}
			}
		}

		public override LicenseStatus GetStatus()
		{
			if (!IsActive)
				return LicenseStatus.Inactive;
			if (lease == null)
				return LicenseStatus.Unavailable;
			return GetDateStatus(lease.ExpirationDate);
		}

		/// <summary>
		/// Switches the licence on or off: on asks the servers for a lease when inCheck (false is returned when no
		/// server lends it), off gives the lease back.
		/// </summary>
		public override bool SetActive(bool inActive, bool inCheck)
		{
			base.SetActive(inActive, false);
			if (!inActive)
				Release();
			else if (inCheck)
				Request(0);
			return !inActive || !inCheck || lease != null;
		}

		/// <summary>
		/// Checks the lease out for inDays days.
		/// </summary>
		public void Commute(int inDays)
		{
			if (IsCommutable && !IsCommuted)
				Request(inDays);
		}

		/// <summary>
		/// Gives the checked-out lease back; with inRequestAgain, asks for an ordinary lease instead.
		/// </summary>
		public void Uncommute(bool inRequestAgain)
		{
			if (!IsCommuted)
				return;
			Release();
			if (inRequestAgain)
				Request(0);
		}

		/// <summary>
		/// Asks the started servers, in turn, for a lease of the licence (commuted for inCommuteDays days when not 0),
		/// and keeps the first one signed by the provider in place of the lease held, which is given back.
		/// </summary>
		internal void Request(int inCommuteDays)
		{
			string lRequest = (Group != null ? "G;" + Group.Identifier : "M;" + Module.Identifier) + ";" + Version.GetMajorMinorString() + ";" + inCommuteDays.ToString(CultureInfo.InvariantCulture);
			foreach (string lServer in NetworkServers)
			{
				if (LicenseRuntime.RequestLicense(lServer, lRequest, out string lToken) != LicenseRuntime.Ok)
					continue;
				LicenseText lLease = LicenseText.Parse(lToken, out _, out _);
				if (lLease != null && lLease.Module == Module && lLease.Group == Group && !lLease.Version.IsBefore(Version.Major, Version.Minor, 0))
				{
					Release();
					lease = lLease;
					leaseServer = lServer;
					return;
				}
			}
		}

		/// <summary>
		/// Gives the lease held back to the server that lent it.
		/// </summary>
		internal void Release()
		{
			if (lease == null)
				return;
			LicenseRuntime.ReleaseLicense(leaseServer, lease.Text);
			lease = null;
			leaseServer = null;
		}

		public override bool Equals(object inObject)
		{
			FloatingLicense lOther = inObject as FloatingLicense;
			return lOther != null && lOther.IsFor(Module, Group) && lOther.Version == Version;
		}

		public override int GetHashCode()
		{
			return (Group != null ? (int)Group.Identifier : Module != null ? (int)Module.Identifier : 0) ^ Version.GetHashCode();
		}

		internal override string ToFileLine()
		{
			if (!IsPermanent)
				return null;
			return "F|" + (IsActive ? "1" : "0") + "|" + (Group != null ? "G;" + Group.Provider + ";" + Group.Identifier : "M;" + Module.Provider + ";" + Module.Identifier) + ";" + Version.GetMajorMinorString();
		}

		#endregion
	}
}
