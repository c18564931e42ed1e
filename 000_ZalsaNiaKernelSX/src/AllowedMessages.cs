namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// The <see cref="UI.Messages"/> flags of the messages a locked message loop still dispatches, by kind.
	/// </summary>
	public static class AllowedMessages
	{
		public const UI.Messages MouseMessages = UI.Messages.MOUSE;
	}
}
