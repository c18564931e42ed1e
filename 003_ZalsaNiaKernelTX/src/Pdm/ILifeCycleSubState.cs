namespace ZalsaNia.Kernel.TX.Pdm
{
  /// <summary>
  /// Interface of a lifecycle subState.
  /// </summary>
  public interface ILifeCycleSubState : IPdmObject 
  {
    /// <summary>
    /// Name of the object.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Major revision life cycle main state linked.
    /// </summary>
    MajorRevisionLifeCycleMainState MajorRevisionLifeCycleMainState { get; }

    /// <summary>
    /// Indicates if the revision is publishable.
    /// </summary>
    bool IsPublishable { get; }

    /// <summary>
    /// Indicates if this sub state is the none one.
    /// </summary>
    bool IsNoneSubState { get; }
  }
}
