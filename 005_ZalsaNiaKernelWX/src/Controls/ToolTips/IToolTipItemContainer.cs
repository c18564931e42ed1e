using System.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls.ToolTips
{
	/// <summary>
	/// Represents an object than contains a collection of <c>ToolTipItem</c> instances.
	/// </summary>
	public interface IToolTipItemContainer
	{
		/// <summary>
		/// The collection of <c>ToolTipItem</c> instances contained in this container.
		/// </summary>
		IEnumerable<RichToolTipItem> Items { get; }

		/// <summary>
		/// Adds a new <c>TextToolTipItem</c> instance.
		/// </summary>
		/// <param name="inItem">The new tool tip item to add.</param>
		void AddItem(RichToolTipItem inItem);
	}
}
