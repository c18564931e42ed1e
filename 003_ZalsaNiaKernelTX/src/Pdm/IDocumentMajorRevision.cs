using System;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Document major revision.
  /// </summary>
  public interface IDocumentMajorRevision : IPdmAbstractObject
  {
    /// <summary>
    /// Indicates if major revision is valid to be used.
    /// </summary>
    bool IsValidAndNotObsolete { get; }

    /// <summary>
    /// Indicates if parent document of this major revision needs a new major revision for 
    /// it to be checked-out.
    /// </summary>
    bool NeedsNewMajorRevisionForCheckout { get; }

    /// <summary>
    /// Document item the document minor revision belongs to.
    /// </summary>
    IDocumentItem DocumentItem { get; }

    /// <summary>
    /// Text of major revision.
    /// </summary>
    string MajorRevisionText { get; }

    /// <summary>
    /// Index of major revision.
    /// </summary>
    short MajorRevisionIndex { get; }

    /// <summary>
    /// Lifecycle main state.
    /// </summary>
    MajorRevisionLifeCycleMainState LifeCycleMainState { get; }

    /// <summary>
    /// Sub state of lifecycle main state of document.
    /// </summary>
    ILifeCycleSubState LifeCycleSubState { get; }

    /// <summary>
    /// Major revision identifier.
    /// </summary>
    MajorRevisionId MajorRevisionId { get; }

    /// <summary>
    /// Gets last document minor revision.
    /// </summary>
    IDocumentMinorRevision GetLastDocumentMinorRevision();

    /// <summary>
    /// Gets last saved document minor revision.
    /// </summary>
    IDocumentMinorRevision GetLastSavedDocumentMinorRevision();

    /// <summary>
    /// Opens document at last valid minor revision.
    /// </summary>
    IDocument OpenLastValidMinorRevisionDocument();

    /// <summary>
    /// Gets all minor revisions.
    /// </summary>
    List<MinorRevisionId> GetAllMinorRevisionIds();

    /// <summary>
    /// Gets lifecyle transition history.
    /// </summary>
    /// <param name="outChangeDates">Change date.</param>
    /// <param name="outUserIds">User identifier/</param>
    /// <param name="outLifeCycleMainStates">Lifecycle main state.</param>
    void GetLifeCycleMainStateHistory(
        out List<DateTime> outChangeDates,
        out List<UserId> outUserIds,
        out List<MajorRevisionLifeCycleMainState> outLifeCycleMainStates);

    /// <summary>
    /// Gets several life cycle change informations, including user ids, dates and workflow state.
    /// </summary>
    /// <param name="outRequestUserId">Request user id.</param>
    /// <param name="outApprovingUserId">Approving user id.</param>
    /// <param name="outRequestDate">Request date.</param>
    /// <param name="outApprovingDate">Approving date.</param>
    /// <param name="outRequestMotive">Request motive.</param>
    /// <param name="outApprovingMotive">Approving motive.</param>
    /// <param name="outWorkflowState">WorkFlow state.</param>
    void GetLastLifeCycleChangeInfos(
        out UserId? outRequestUserId,
        out UserId? outApprovingUserId,
        out DateTime? outRequestDate,
        out DateTime? outApprovingDate,
        out string outRequestMotive,
        out string outApprovingMotive,
        out WorkflowActionState outWorkflowState);
  }
}
