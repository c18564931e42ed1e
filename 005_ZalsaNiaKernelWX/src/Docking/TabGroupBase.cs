using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// A part of the document groups: a <see cref="TabGroupLeaf"/> (one tab control) or a
	/// <see cref="TabGroupSequence"/> (parts side by side or one above the other).
	/// </summary>
	internal abstract class TabGroupBase
	{
		private TabbedGroups tabbedGroups;
		private TabGroupSequence parent;
		private decimal space;

		protected TabGroupBase(TabbedGroups inTabbedGroups, TabGroupSequence inParent)
		{
			tabbedGroups = inTabbedGroups;
			parent = inParent;
			space = 100M;
		}

		public TabbedGroups TabbedGroups
		{
			get { return tabbedGroups; }
		}

		/// <summary>The sequence holding this part; null for the root sequence.</summary>
		public TabGroupSequence Parent
		{
			get { return parent; }
			internal set { parent = value; }
		}

		/// <summary>Share, in percent, of its sequence this part takes.</summary>
		public decimal Space
		{
			get { return space; }
			set { space = value; }
		}

		/// <summary>The control showing this part.</summary>
		public abstract Control GroupControl { get; }
	}
}
