using System.Runtime.CompilerServices;

// The tests drive the program's internal classes (UpdateManager, UpdateStore, BaseUpdate, the forms).
[assembly: InternalsVisibleTo("ZalsaNia.Deployment.Update.Tests")]
