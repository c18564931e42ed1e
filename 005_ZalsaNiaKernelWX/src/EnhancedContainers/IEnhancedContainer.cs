using System.Collections.Generic;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.EnhancedContainers
{
	/// <summary>
	/// A container whose current error gathers the errors of its controls and of the containers inside it.
	/// </summary>
	public interface IEnhancedContainer : ICurrentErrorControl
	{
		/// <summary>
		/// Gets or sets the container this one reports its errors to, when it is not its parent in the control tree.
		/// </summary>
		IEnhancedContainer ParentEnhancedContainer { get; set; }

		/// <summary>
		/// Gets the containers reporting their errors to this one.
		/// </summary>
		List<IEnhancedContainer> ChildEnhancedContainers { get; }

		/// <summary>
		/// Gets or sets the first error of the controls inside the container.
		/// </summary>
		string ChildCurrentError { get; set; }

		/// <summary>
		/// Gets whether the container registers the error controls inside it.
		/// </summary>
		bool ManagesCurrentErrorControls { get; }
	}
}
