namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Specifies the possible undo types for commands.
	/// </summary>
	public enum CommandUndoType : byte
	{
		/// <summary>
		/// Indicates that the undo type is undefined.
		/// </summary>
		None = 0, 
		
		/// <summary>
		/// Indicates that the undo type is ending an undo sequence.
		/// </summary>
		EndUndoSequence = 1, 
		
		/// <summary>
		/// Indicates that the undo type is accepting an undo sequence.
		/// </summary>
		AcceptUndoSequence = 2
	}
}
