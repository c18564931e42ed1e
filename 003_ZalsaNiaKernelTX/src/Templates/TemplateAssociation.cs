namespace ZalsaNia.Kernel.TX.Templates
{
	/// <summary>
	/// The kinds of parts a document template may be associated with; each has its universal
	/// property (see DocumentTemplateManager.GetTemplateAssociationPropertyDefinition).
	/// </summary>
	public enum TemplateAssociation
	{
		ExtrudedBar,
		Derivation,
		Mirror,
		PartialPart,
		BaseShape,
		Insert,
		Plate,
		AnglePin,
		Slide,
		Pin,
		Baffle,
		CoreCavityBlock,
		Electrode,
		Laminate,
		PlasticSprue
	}
}
