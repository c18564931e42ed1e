namespace ZalsaNia.Kernel.WX.Documents
{
	/// <summary>
	/// How a document type is offered to the user; the values are in display order (common first),
	/// which <see cref="DocumentWindowFactoryStore"/> uses to sort the factories and the document type
	/// list to group them. Each value's localized group name is the string "$" + its name in the
	/// resources of this type.
	/// </summary>
	public enum DocumentUse
	{
		/// <summary>Documents everybody creates; the default of <see cref="DocumentWindowFactory.Use"/>.</summary>
		Common = 0,
		/// <summary>Documents for advanced users.</summary>
		Advanced = 1,
		/// <summary>Documents for special purposes.</summary>
		Special = 2,
		/// <summary>Documents never offered for creation.</summary>
		Ghost = 3,
	}
}
