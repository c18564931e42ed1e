namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Specifies the undo strategy for managing undo in wizards.
	/// </summary>
	public enum CommandWizardUndoType : byte
	{
		/// <summary>
		/// Specifies an undo strategy where a single sequence is used for the global wizard execution, but no sequence are used for each dialog session.
		/// </summary>
		GlobalSequence = 1,

		/// <summary>
		/// Specifies an undo strategy where no sequence is used for the global wizard execution, but a different sequences are used for each dialog session.
		/// </summary>
		DialogSequence,

		/// <summary>
		/// Specifies an undo strategy where a single sequence is used for the global wizard execution, and a sequence is used for each dialog session, if the first dialog session has modified the history.
		/// </summary>
		DialogThenGlobalSequence
	}
}
