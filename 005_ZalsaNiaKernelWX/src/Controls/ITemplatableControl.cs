using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents a ZalsaNia control that can be initialized using a Windows template control.</summary>
	public interface ITemplatableControl : IControl
	{
		/// <summary>Gets a control with optional specific templates, including editing, filtering, sorting, and grouping support.</summary>
		/// <value>A control with optional specific templates, or <c>null</c> if no template is used.</value>
		Control TemplateControl { get; }

		/// <summary>Initializes the selector from a template control.</summary>
		/// <param name="inTemplateControl">The template control to be used to initialize the control.</param>
		void InitializeFromTemplate(Control inTemplateControl);
	}
}
