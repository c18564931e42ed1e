namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Enumerated value that reports an object state.</summary>
	public enum PdmClientSideObjectState
	{
		/// <summary>No particular state.</summary>
		None,

		/// <summary>Object being created.</summary>
		New,

		/// <summary>Object checked in.</summary>
		CheckedIn,

		/// <summary>Object being checked in, which the current class locks in use.</summary>
		LockedByDirtySession,

		/// <summary>Document being modified.</summary>
		ExclusiveModification,

		/// <summary>Document being modified, which the current class locks in use.</summary>
		LockedByExclusiveModification,

		/// <summary>Object to be deleted during the next checkin.</summary>
		ToDelete,

		/// <summary>Object deleted during the next checkin.</summary>
		Deleted,

		/// <summary>Object intented to be useless (opposed to ToDelete, for exemple substitute an existing object) but the undo isn't possible.</summary>
		LockedByToDelete,

		/// <summary>Object to be permanently destroyed during the next checkin.</summary>
		ToAnnihilate,

		/// <summary>Object intented to be completely destroyed (opposed to ToDelete, for exemple desintegrate an object to decrease his communicability) but the undo isn't possible.</summary>
		LockedByToAnnihilate,

		/// <summary>Object is not up to date because has been moved.</summary>
		NotUpToDateBecauseMoved,

		/// <summary>Object is validated.</summary>
		Validated,

		/// <summary>An older version of the object.</summary>
		Obsolete,

		/// <summary>
		/// States of objects shown by the application.
		/// </summary>
		Default,
		DiskBeingEvaluated,
		InErrorBeingCreated,
		LockOwnedByAnotherUserGlobal,
		LockOwnedByAnotherUserGlobalNotFound,
		LockOwnedByAnotherUserMySpace,
		LockOwnedByAnotherUserMySpaceNotFound,
		LockOwnedByAnotherUserReleasedConflict,
		LockOwnedByCurrentUserGlobal,
		LockOwnedByCurrentUserMySpace,
		LockSharedByAnUser,
		NormalReleasedModified,
		OwnLockFound,
		ReadOnly,
		ReleasedGlobal,
		ReleasedOrphanMySpace
	}
}
