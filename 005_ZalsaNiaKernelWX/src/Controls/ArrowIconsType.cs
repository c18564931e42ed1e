namespace ZalsaNia.Kernel.WX.Controls
{
   /// <summary>Specifies the possible types of 2-way icons of the user interface.</summary>
	public enum ArrowIconsType : byte
	{
      /// <summary>Indicates that the icon contains two horizontal arrows intended to indocate a horizontal move (left/right).</summary>
		MovingHorizontally = 1,

      /// <summary>Indicates that the icon contains two vertical arrows intended to indocate a vertical move (up/down).</summary>
		MovingVertically,
		
      /// <summary>Indicates that the icon contains two horizontal arrows intednded to indocate the insertion of an element left and right to an other element.</summary>
		AddingHorizontally,

      /// <summary>Indicates that the icon contains two vertical arrows intednded to indocate the insertion of an element up and down to an other element.</summary>
		AddingVertically
	}
}
