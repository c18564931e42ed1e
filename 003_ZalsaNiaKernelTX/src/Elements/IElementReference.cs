namespace ZalsaNia.Kernel.TX.Elements
{
  /// <summary>
  /// Element reference kernel interface.
  /// </summary>
  public interface IElementReference
  {
    /// <summary>
    /// Target element.
    /// </summary>
    IElement Target { get; }

    /// <summary>
    /// Indicates if this reference is considered as a dependence.
    /// </summary>
    bool IsDependence { get; }

    /// <summary>
    /// Indicates if target modification detection is possible.
    /// </summary>
    bool IsTargetModificationDetectable { get; }

    /// <summary>
    /// Indicates if target has been modified since last update date.
    /// </summary>
    bool IsTargetModificationDetected { get; }

    /// <summary>
    /// Computes element's true modification identifier in the case it is managed.
    /// </summary>
    void InitializeTargetModificationDetection();

    /// <summary>
    /// Updates reference graphically, and if necessary, synchronously.
    /// </summary>
    void Update();

    /// <summary>
    /// Updates element's target modification detection.
    /// </summary>
    void UpdateTargetModificationDetection();
  }
}
