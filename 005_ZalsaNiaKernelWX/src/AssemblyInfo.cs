using System.Runtime.CompilerServices;

// The tests drive the kernel's internal classes (the docking manager, window captions, tab controls).
[assembly: InternalsVisibleTo("ZalsaNia.Kernel.WX.Tests")]
