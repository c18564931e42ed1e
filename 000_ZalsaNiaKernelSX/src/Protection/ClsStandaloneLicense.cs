using System;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// A licence lent to this computer by the cloud licence service (CLS): a signed token for the machine identifier,
	/// valid until its finish date, or until its expiration date once commuted (checked out for a number of days).
	/// </summary>
	public class ClsStandaloneLicense : StandaloneLicense
	{
		#region Fields

		private readonly DateTime acquisitionDate;

		#endregion

		#region Constructors

		internal ClsStandaloneLicense(LicenseText inText, DateTime inAcquisitionDate)
			: base(inText)
		{
			acquisitionDate = inAcquisitionDate;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Identifier of the licence at the cloud licence service.
		/// </summary>
		public string ClsId => Text.ClsId;

		public DateTime AcquisitionDate => acquisitionDate;

		/// <summary>
		/// End of the lease of a licence not commuted.
		/// </summary>
		public DateTime? FinishDate => Text.FinishDate;

		public bool IsCommuted => Text.IsCommuted;

		#endregion

		#region Methods

		/// <summary>
		/// The licence a token of the cloud licence service grants, of the kind the token names; null with
		/// outErrorMessage set when the token is not valid.
		/// </summary>
		internal static ClsStandaloneLicense Create(string inToken, DateTime inAcquisitionDate, out string outErrorMessage)
		{
			LicenseText lText = LicenseText.Parse(inToken, out string lKeyError, out string lCodeError);
			outErrorMessage = lKeyError ?? lCodeError;
			if (lText == null)
				return null;
			if (lText.ClsId == null)
			{
				outErrorMessage = Resources.GetString("The license string is not valid.");
				return null;
			}
			switch (lText.ClsType)
			{
				case "Floating":
					return new ClsFloatingLicense(lText, inAcquisitionDate);
				case "User":
					return new ClsUserLicense(lText, inAcquisitionDate);
				default:
					return new ClsStandaloneLicense(lText, inAcquisitionDate);
			}
		}

		public override LicenseStatus GetStatus()
		{
			LicenseStatus lStatus = base.GetStatus();
			if (lStatus != LicenseStatus.Active && lStatus != LicenseStatus.Warning)
				return lStatus;
			return IsCommuted ? lStatus : GetDateStatus(FinishDate);
		}

		internal override string ToFileLine()
		{
			return "C|" + (IsActive ? "1" : "0") + "|" + acquisitionDate.ToUniversalTime().Ticks + "|" + Text.Text;
		}

		#endregion
	}
}
