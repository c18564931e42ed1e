using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Documents
{
  /// <summary>
  /// Reference to a document.
  /// </summary>
  public interface IDocumentReference : IWritable 
  {
    /// <summary>
    /// Reference is resolved or not.
    /// </summary>
    bool IsResolved { get; }

    /// <summary>
    /// Target document.
    /// </summary>
    IDocument Target { get; set; }

    /// <summary>
    /// File full name of the reference target document at the reading or creation of the reference.
    /// </summary>
    string TargetFileFullName { get; set; }

    /// <summary>
    /// Pdm document id of the reference target document at the reading or creation of the reference.
    /// </summary>
    string TargetPdmDocumentId { get; set; }

    /// <summary>
    /// Indicates if this reference is considered as a dependence.
    /// </summary>
    bool IsDependence { get; set; }

    /// <summary>
    /// Indicates if this reference is a synchronization.
    /// </summary>
    bool IsSynchronization { get; set; }

    /// <summary>
    /// Detected target modification identifier.
    /// </summary>
    int TargetModificationId { get; }

    /// <summary>
    /// Indicates if target modification detection is possible.
    /// </summary>
    bool IsTargetModificationDetectable { get; }

    /// <summary>
    /// Indicates if target has been modified since last update date.
    /// </summary>
    bool IsTargetModificationDetected { get; }

    /// <summary>
    /// Indicates if reference target has been replaced.
    /// </summary>
    bool HasTargetBeenReplaced { get; set; }

    /// <summary>
    /// Updates reference target modification detection.
    /// </summary>
    void UpdateTargetModificationDetection();

    /// <summary>
    /// Clones reference with a change in owner document.
    /// </summary>
    IDocumentReference Clone(IDocument inDocument);

    /// <summary>
    /// Sets target pdm document identifier raw. Use carefully.
    /// </summary>
    /// <param name="inTargetPdmDocumentId">Target PDM document identifier.</param>
    void SetTargetPdmDocumentIdRaw(string inTargetPdmDocumentId);
  }
}
