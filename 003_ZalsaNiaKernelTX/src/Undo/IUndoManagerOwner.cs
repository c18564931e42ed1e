namespace ZalsaNia.Kernel.TX.Undo
{
	/// <summary>
	/// The owner of an undo manager, told when its edits are undone or redone.
	/// </summary>
	public interface IUndoManagerOwner
	{
		/// <summary>
		/// Called once an undo is done.
		/// </summary>
		void OnUndone();
		/// <summary>
		/// Called once a redo is done.
		/// </summary>
		void OnRedone();
		/// <summary>
		/// Adds the undo managers whose edits go with the owner's.
		/// </summary>
		/// <param name="outUndoManagers"> list receiving the undo managers</param>
		void GetRelatedUndoManagers(UndoManagerList outUndoManagers);
	}
}
