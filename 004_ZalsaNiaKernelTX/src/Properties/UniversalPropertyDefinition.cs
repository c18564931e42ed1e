using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Properties.Conditions;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Defines a property every document may have, known by a global unique name.
	/// </summary>
	public sealed class UniversalPropertyDefinition : IPropertyDefinition
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inCategory"> category</param>
		/// <param name="inId"> identifier</param>
		/// <param name="inType"> type of the values</param>
		/// <param name="inIsVisibleInPdm"> shown in the PDM?</param>
		/// <param name="inIsVisibleInSearch"> shown in searches?</param>
		/// <param name="inIsVisibleInBom"> shown in bills of materials?</param>
		public UniversalPropertyDefinition(UniversalPropertyCategory inCategory, Gun inId, PropertyType inType, bool inIsVisibleInPdm, bool inIsVisibleInSearch, bool inIsVisibleInBom)
		{
			category = inCategory;
			id = inId;
			type = inType;
			isVisibleInPdm = inIsVisibleInPdm;
			isVisibleInSearch = inIsVisibleInSearch;
			isVisibleInBom = inIsVisibleInBom;
		}

		public UniversalPropertyCategory Category => category;
		public Gun Id => id;
		public string FullName => id.FullName;
		public PropertyType Type => type;
		public bool IsVisibleInPdm => isVisibleInPdm;
		public bool IsVisibleInSearch => isVisibleInSearch;
		public bool IsVisibleInBom => isVisibleInBom;
		/// <summary>
		/// Gets the name in the user's language, from the dictionary filled at the start of the session.
		/// </summary>
		public string LocalizedName => SX.Globalization.Dictionary.GetString(FullName);
		public string LocalizedNameWithColon => LocalizedName + ":";
		public string LocalizedDomainName => category.LocalizedName;

		/// <summary>
		/// Gets the paths under which the definition is shown: its category.
		/// </summary>
		public List<StringList> GetPaths()
		{
			return new List<StringList> { new StringList { category.LocalizedName } };
		}

		public bool Equals(IPropertyDefinition inOther) => inOther != null && id == inOther.Id;
		public int CompareTo(IPropertyDefinition inOther) => id.CompareTo(inOther.Id);
		public long FindMemoryUsage() => 64;
		public override string ToString() => LocalizedName;

		#region Private

		private UniversalPropertyCategory category;
		private Gun id;
		private PropertyType type;
		private bool isVisibleInPdm;
		private bool isVisibleInSearch;
		private bool isVisibleInBom;

		#endregion
	}
}
