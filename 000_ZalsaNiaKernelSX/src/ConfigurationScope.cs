namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Where the <see cref="Config"/> values are kept; selected by a <see cref="ConfigurationScopeSelector"/>.
	/// </summary>
	public enum ConfigurationScope
	{
		/// <summary>
		/// The user's settings, following the user (roaming application data); the default scope.
		/// </summary>
		User,
		/// <summary>
		/// Settings of the application shared by all users of the computer.
		/// </summary>
		Application,
		/// <summary>
		/// The user's settings kept on this computer only (local application data).
		/// </summary>
		Domain
	}
}
