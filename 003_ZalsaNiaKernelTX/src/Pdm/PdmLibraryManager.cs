/*
 * Keeps a single static set of library folders for the PDM layer. The static constructor sets the
 * root folders: the install directory's Libraries folder first, then an optional common-files
 * location. It also registers any Custom subfolders it finds there. DeclareStandardLibrary and
 * DeclareCustomLibrary add more folders later, and LibraryFolders reads them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Documents;
namespace ZalsaNia.Kernel.TX.Pdm
{
public static class PdmLibraryManager
{
private static ZalsaNia.Kernel.SX.Collections.StringList libraryFolders;
private static ZalsaNia.Kernel.SX.Collections.StringList libraryRootFolders;
static PdmLibraryManager()
{
libraryFolders = new ZalsaNia.Kernel.SX.Collections.StringList();
libraryRootFolders = new ZalsaNia.Kernel.SX.Collections.StringList();
libraryRootFolders.Add(ZalsaNia.Kernel.SX.IO.Path.InstallDirectory + "\\Libraries");
System.String zalsaNiaCommonFiles = System.Environment.GetEnvironmentVariable("ZalsaNiaCommonFiles");
if (zalsaNiaCommonFiles != null) {
// Example: with the variable set to C:\Common and version 7.12 this gives C:\Common\ZalsaNia
// 7.12\Libraries.
System.String fullLibraryPath = zalsaNiaCommonFiles + "\\ZalsaNia " + ZalsaNia.Kernel.SX.Version.Current.GetMajorMinorString() + "\\Libraries";
// The common-files root is used only when its versioned Libraries folder exists; otherwise the
// install root is the only root.
if (System.IO.Directory.Exists(fullLibraryPath)) {
libraryRootFolders.Add(fullLibraryPath);
System.String customLibraryPath = fullLibraryPath + "\\Custom";
if (System.IO.Directory.Exists(customLibraryPath)) {
System.String[] dirList = System.IO.Directory.GetDirectories(customLibraryPath, "*", SearchOption.TopDirectoryOnly);
foreach (System.String directory in dirList) {
// Only the top-level subfolders of Custom are registered, each as its own library.
libraryFolders.InsertSortedIfNew(directory);
}
}
}
}
}
public static System.Collections.Generic.IEnumerable<string> LibraryFolders {
get
{
// The iterator runs again on each enumeration, so it includes folders declared after the property
// was read.
foreach (System.String folder in libraryFolders)
{
yield return folder;
}
}
}
public static void DeclareStandardLibrary(System.String inFolderName)
{
// Roots are tried in the order they were added, so the install directory wins over the
// common-files copy. If neither root contains the folder, nothing is declared and no error is
// raised.
foreach (System.String rootFolder in libraryRootFolders) {
System.String completeFolder = rootFolder + "\\" + inFolderName;
if (System.IO.Directory.Exists(completeFolder)) {
libraryFolders.InsertSortedIfNew(completeFolder);
break;
}
}
}
public static void DeclareCustomLibrary(System.String inRelativeFolder)
{
// Unlike standard libraries, there is no existence check here; the path is always taken relative
// to the install directory.
libraryFolders.InsertSortedIfNew(ZalsaNia.Kernel.SX.IO.Path.InstallDirectory + "\\" + inRelativeFolder);
}
}
}
