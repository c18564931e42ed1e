namespace ZalsaNia.Kernel.TX.Pdm
{
    using Kernel.SX;
    using System;

    /// <summary>
    /// PdmAction enumeration.
    /// </summary>
    [Serializable]
    public enum PdmAction : byte
    {
        /// <summary>
        /// No action.
        /// </summary>
        None,

        /// <summary>
        /// Save action.
        /// </summary>
        Save,

        /// <summary>
        /// CheckIn action.
        /// </summary>
        CheckIn,

        /// <summary>
        /// ExclusiveCheckOut action.
        /// </summary>
        ExclusiveCheckOut,

        /// <summary>
        /// MultipleCheckOut action.
        /// </summary>
        MultipleCheckOut,

        /// <summary>
        /// UndoCheckOut action.
        /// </summary>
        UndoCheckOut,

        /// <summary>
        /// Delete action.
        /// </summary>
        Delete,

        /// <summary>
        /// Purge action.
        /// </summary>
        Purge,

        /// <summary>
        /// Validation
        /// </summary>
        Validation,

        /// <summary>
        /// Obsolete
        /// </summary>
        Obsolete,

        /// <summary>
        /// Annihilate
        /// </summary>
        Annihilate = 11,

        /// <summary>
        /// CancelToDelete
        /// </summary>
        CancelToDelete,

        /// <summary>
        /// Restore
        /// </summary>
        Restore,

        /// <summary>
        /// CloseWithoutSaving
        /// </summary>
        CloseWithoutSaving,

        /// <summary>
        /// RestoreAsLastRevision
        /// </summary>
        RestoreAsLastRevision,

        /// <summary>
        /// Creation
        /// </summary>
        Creation,

        /// <summary>
        /// Move
        /// </summary>
        Move,

        /// <summary>
        /// ResetToDesign
        /// </summary>
        ResetToDesign,

        /// <summary>
        /// RestoreLastBackup
        /// </summary>
        RestoreLastBackup,

        /// <summary>
        /// ChangeLifeCycleSubState
        /// </summary>
        ChangeLifeCycleSubState,

        /// <summary>
        /// WorkflowTransition
        /// </summary>
        WorkflowTransition,

        /// <summary>
        /// AssignWorkflow
        /// </summary>
        AssignWorkflow,

        /// <summary>
        /// ValidateAndSetObsoletePreviousOnes
        /// </summary>
        ValidateAndSetObsoletePreviousOnes,

        /// <summary>
        /// DeleteMajorRevision
        /// </summary>
        DeleteMajorRevision,

        /// <summary>
        /// AutomaticPartNumbering
        /// </summary>
        AutomaticPartNumbering,

        /// <summary>
        /// CreateMinorRevisionFromDocument
        /// </summary>
        CreateMinorRevisionFromDocument,

        /// <summary>
        /// PurgeMinorRevisions
        /// </summary>
        PurgeMinorRevisions,

        /// <summary>
        /// PurgeMajorRevision
        /// </summary>
        PurgeMajorRevision,

        /// <summary>
        /// The object was locked or modified.
        /// </summary>
        Locking,

        /// <summary>
        /// Actions the PDM tells the application of.
        /// </summary>
        Confirm,
        ObjectModified,
        ObjectStateChanged,
        ProjectRenamed,
        SetDocumentProperty,
        SetProjectProperty
    }
}
