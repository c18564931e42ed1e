namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Enumerates the possible state of the <see cref="TreeNode"/> (expanded, selected, shortcut, not up-to-date reference, etc.).</summary>
	[System.Flags]
	public enum TreeNodeState : byte
	{
		/// <summary>Indicates none of the states below.</summary>
		Normal = 0x00,

		/// <summary>Indicates the expanded state of the <c>TreeNode</c>.</summary>
		Expanded = 0x01,

		/// <summary>Indicates the selected state of the <c>TreeNode</c>.</summary>
		Selected = 0x02,

		/// <summary>Indicates the shortcut state of the <c>TreeNode</c>.</summary>
		Shortcut = 0x04,

		/// <summary>Indicates the not up-to-date reference state of the <c>TreeNode</c>.</summary>
		NotUpToDateReference = 0x08
	}
}
