namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Represents a category grouping universal property definitions.
	/// </summary>
	public sealed class UniversalPropertyCategory
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inName"> name, also the resource key of the localized name</param>
		internal UniversalPropertyCategory(string inName)
		{
			name = inName;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get { return name; }
		}
		/// <summary>
		/// Gets the localized name.
		/// </summary>
		public string LocalizedName
		{
			get { return Resources.Manager.GetString(name); }
		}

		/// <inheritdoc />
		public override string ToString()
		{
			return LocalizedName;
		}

		#region Private

		private string name;

		#endregion
	}
}
