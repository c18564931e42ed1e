namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Enumerates the possible bitmaps for icons in <see cref="PlayerToolStrip"/>.</summary>
	public enum PlayerIcon : int
	{
		/// <summary>Represents the stepping to the next collision.</summary>
		NextCollision = 0,

		/// <summary>Represents stopping.</summary>
		Stop = 1,

		/// <summary>Represents the fast moving backwards.</summary>
		FastBackward = 2,

		/// <summary>Represents the one-time moving backwards.</summary>
		PlayBackward = 3,

		/// <summary>Represents the one-time moving forwards.</summary>
		Play = 4,

		/// <summary>Represents pausing.</summary>
		Pause = 5,

		/// <summary>Represents the fast moving forwards.</summary>
		FastForward = 6,

		/// <summary>Represents the infinite loop.</summary>
		PlayLoop = 7,

		/// <summary>Represents the stepping to the next move in a translating step.</summary>
		NextMove = 8,

		/// <summary>Represents the stepping to the next move in a translating step and pausing.</summary>
		NextMoveAndPause = 9
	}
}
