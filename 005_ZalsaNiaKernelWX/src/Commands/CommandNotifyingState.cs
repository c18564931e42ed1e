namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>Specifies the state of execution with regard to the feedback about command acceptance or cancellation.</summary>
	enum CommandNotifyingState : byte
	{
		/// <summary>Indicates that the state of execution is in its normal state.</summary>
		None = 0,

		/// <summary>Indicates that the state of execution just requested command acceptance, that is that the current command may accept itself if its <c>AcceptState</c> property is <c>true</c>.</summary>
		Accept,

		/// <summary>Indicates that the state of execution just requested command cancellation, that is that the current command may cancel itself if its <c>CancelState</c> property is <c>true</c>.</summary>
		Cancel,

		/// <summary>Indicates that the state of execution just requested command reloading, that is that the current command may reload itself.</summary>
		Reload
	}
}
