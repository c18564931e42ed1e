/*
 * Fixed set of categories that the universal property definitions are grouped under. Each string
 * is both the name and the resource key that UniversalPropertyCategory.LocalizedName looks up, so
 * renaming a category changes the key it looks up.
 */
namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// The categories of the universal property definitions.
	/// </summary>
	public static class UniversalPropertyCategories
	{
		public static readonly UniversalPropertyCategory General = new UniversalPropertyCategory("General");
		public static readonly UniversalPropertyCategory Dimension = new UniversalPropertyCategory("Dimension");
		public static readonly UniversalPropertyCategory Drafting = new UniversalPropertyCategory("Drafting");
		public static readonly UniversalPropertyCategory Project = new UniversalPropertyCategory("Project");
		public static readonly UniversalPropertyCategory TemplateAssociation = new UniversalPropertyCategory("Template Association");
	}
}
