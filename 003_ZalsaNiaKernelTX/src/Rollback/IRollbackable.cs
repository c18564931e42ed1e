using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Rollback
{
	/// <summary>Rollbackable objects.</summary>
	public interface IRollbackable
	{
		/// <summary>Gets a value the indicates if the object is rollbackable.</summary>
		bool IsRollbackable { get; }

		/// <summary>Gets a value that indicates if the rollback is deferred.</summary>
		bool IsRollbackDeferred { get; }

		/// <summary>Gets a value that indicates if the rollback is active.</summary>
		bool IsRollbackActive { get; }

		/// <summary>Gets a value that indicates if the rollback is at creation mark.</summary>
		bool IsRollbackAtCreationMark { get; }

		/// <summary>Gets a value that indicates if the rollback is compressible.</summary>
		bool IsRollbackCompressible { get; }

		/// <summary>Gets the identifier of the current rollback mark.</summary>
		int CurrentRollbackMarkId { get; }

		/// <summary>Returns the size of the current rollback memory in unit bytes.</summary>
		long FindRollbackMarkMemoryUsage();

		/// <summary>Add an identified rollback mark.</summary>
		/// <remarks>All previous states are overridden by the last mark.</remarks>
		/// <returns>The number identifier of the mark.</returns>
		int AddRollbackMark(bool inIsCreation, bool inIsTemporary, bool inIsInvalid, bool inIsRequired, out bool outIsMarkNew);

		/// <summary>Rollback to previous mark identifier.</summary>
		void Rollback();

		/// <summary>Complete rollback after all rollack.</summary>
		/// <remarks>has to be called after all rollback back only (to avoid updating processes to restart everytime during multi-rollback).</remarks>
		void CompleteRollback();

		/// <summary>Rollforward to a mark id, return false if rollforward is not possible (maybe to many consecutive changes).</summary>
		bool CanRollForward(int inMarkId, bool inNeedsLast);

		/// <summary>Rollforward to a rollback mark.</summary>
		/// <param name="inMarkId">Identifier of the mark to roll forward.</param>
		void RollForward(int inMarkId);

		/// <summary>Complete rollforward after all rollfordward (and . (to avoid updating processes to restart everytime during multi-rollforward).</summary>
		void CompleteRollForward();

		/// <summary>Delete all underlying object states up to a specified rollback mark.</summary>
		void DeleteRollbackMark(int inMarkId);

		/// <summary>Accepts all options since rollback mark id is invalid.</summary>
		void AcceptRollbackMark(int inMarkId);

		/// <summary>Serialises only the differencies with the last rollback mark (for "undo efficient" transactions).</summary>
		/// <param name="inReader">Stream from which rollback data is to be read.</param>
		void ReadRollbackDeltas(IReader inReader);

		/// <summary>Implementation to <c>CanWriteDeltas</c>.</summary>
		/// <param name="outWhyNot">Human readable short explanation why stream cannot be written.</param>
		/// <returns>Returns whether only the differencies with the last rollback mark can be written.</returns>
		bool CanWriteRollbackDeltas(out string outWhyNot);

		/// <summary>Implementation to <c>WriteDeltas</c>.</summary>
		/// <param name="inWriter">Stream onto which rollback data is to be written.</param>
		void WriteRollbackDeltas(IWriter inWriter);
	}
}
