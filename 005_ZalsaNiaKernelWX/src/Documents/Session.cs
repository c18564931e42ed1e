namespace ZalsaNia.Kernel.WX.Documents
{
  using ZalsaNia.Kernel.SX.Reflection;
  using ZalsaNia.Kernel.WX.Statistics;

  /// <summary>
  /// Represents the session to use <see cref="Documents"/> namespaces.
  /// It is used to initialize and terminate documents namespaces.
  /// </summary>
  static class Session
  {
    /// <summary>
    /// Starts the session.
    /// </summary>
    public static void Start()
    {
      // Every assembly that is searched registers its importer and exporter option commands with
      // their stores.
      Assembly.AddSearch(new ClassInstanceSearch(typeof(DocumentImporterOptionsCommand), DocumentImporterOptionsCommandStore.AddCommand));
      Assembly.AddSearch(new ClassInstanceSearch(typeof(DocumentExporterOptionsCommand), DocumentExporterOptionsCommandStore.AddCommand));

      // Must be declared here, before documents are opened, so that document openings can be
      // counted under this statistic.
      StatisticsManager.DeclareStatistic("General", "Documents Use", "How many times the user opens and shows a type of document.");
    }

    /// <summary>
    /// Ends the session.
    /// </summary>
    public static void End()
    {
    }
  }
}
