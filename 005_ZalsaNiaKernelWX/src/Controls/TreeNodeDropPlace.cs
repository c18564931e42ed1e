using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Represents the place to drop items relatively to a <see cref="TreeNode"/> in an <see cref="OrderedListBox"/>.</summary>
	public enum TreeNodeDropPlace
	{
		/// <summary>Indicates that the dropped item is going to the place above of the place of the hovered node.</summary>
		Above = 1,

		/// <summary>Indicates that the dropped item is going to the place below of the place of the hovered node.</summary>
		Under = 3,

		/// <summary>Indicates that the dropped item is going to the place inside the hovered node.</summary>
		Inside = 2
	}
}
