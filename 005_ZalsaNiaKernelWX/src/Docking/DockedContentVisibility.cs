namespace ZalsaNia.Kernel.WX.Docking
{
   /// <summary>Indicates the visibility of a docked content.</summary>
	[System.Flags]
	public enum DockedContentVisibility : byte
	{
      /// <summary>The docked element is not visible.</summary>
		NotVisible = 0x00,

      /// <summary>The docked element is visible during the CAD working mode.</summary>
		Cad = 0x01,

      /// <summary>The docked element is visible during the CAM working mode.</summary>
		Cam = 0x02,

      /// <summary>The docked element is visible during all working modes.</summary>
		Visible = Cad | Cam,

      /// <summary>Name callers use for <see cref="Visible"/>: the element is visible during all working modes.</summary>
		All = Visible,

      /// <summary>Name callers use for <see cref="Visible"/>: the element is visible during all working modes.</summary>
		VisibleAndHidden = Visible
	}
}
