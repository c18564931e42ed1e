using System.Collections.Generic;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
	/// <summary>
	/// A container whose current error gathers the errors of the controls it holds and of the enhanced
	/// containers nested in it.
	/// </summary>
	public interface IEnhancedContainer : ICurrentErrorControl
	{
		/// <summary>
		/// The enhanced container this one is nested in, when that one manages its current error controls.
		/// </summary>
		IEnhancedContainer ParentEnhancedContainer { get; set; }

		/// <summary>
		/// The enhanced containers nested in this one whose errors it gathers.
		/// </summary>
		List<IEnhancedContainer> ChildEnhancedContainers { get; }

		/// <summary>
		/// The first current error of the controls of the container (null for none).
		/// </summary>
		string ChildCurrentError { get; set; }

		/// <summary>
		/// Tells whether the container registers its controls to follow their current errors.
		/// </summary>
		bool ManagesCurrentErrorControls { get; }
	}
}
