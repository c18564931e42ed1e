namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>Specifies the different filter conditions that can be combined to define a user criteria for filtering a data grid view.</summary>
	[System.Flags]
	public enum DataGridViewFilterCondition
	{
		/// <summary>Indicates the empty criteria.</summary>
		None = 0,

		/// <summary>Indicates the <c>Contains</c> criteria.</summary>
		Contains = 0x00000001,

		/// <summary>Indicates the <c>DoesNotContain</c> criteria.</summary>
		DoesNotContain = 0x00000002,

		/// <summary>Indicates the <c>BeginsWith</c> criteria.</summary>
		BeginsWith = 0x00000004,

		/// <summary>Indicates the <c>EndsWith</c> criteria.</summary>
		EndsWith = 0x00000008,

		/// <summary>Indicates the <c>Equals</c> criteria.</summary>
		Equals = 0x00000010,

		/// <summary>Indicates the <c>Different</c> criteria.</summary>
		Different = 0x00000020,

		/// <summary>Indicates the <c>IsLessThan</c> criteria.</summary>
		IsLessThan = 0x00000040,

		/// <summary>Indicates the <c>IsLessThanOrEqualTo</c> criteria.</summary>
		IsLessThanOrEqualTo = 0x00000080,

		/// <summary>Indicates the <c>IsGreaterThan</c> criteria.</summary>
		IsGreaterThan = 0x00000100,

		/// <summary>Indicates the <c>IsGreaterThanOrEqualTo</c> criteria.</summary>
		IsGreaterThanOrEqualTo = 0x00000200,

		/// <summary>Indicates the <c>IsBlank</c> criteria.</summary>
		IsBlank = 0x00000400,

		/// <summary>Indicates the <c>IsNotBlank</c> criteria.</summary>
		IsNotBlank = 0x00000800
	}
}
