using System;
using System.Diagnostics;

using ZalsaNia.Deployment.TX;

namespace ZalsaNia.Deployment.Update.Updates
{
  /// <summary>
  /// Configuration d'un executable
  /// </summary>
  internal class Executable
  {
    /// <summary>
    /// Nom de l'executable
    /// </summary>
    public string ApplicationName;

    /// <summary>
    /// Nom du process executant cet executable
    /// </summary>
    public string ProcessName;

    /// <summary>
    /// Process en cours d'execution
    /// </summary>
    public Process Process;

    /// <summary>
    /// Nom du service windows executant cet executable
    /// </summary>
    public string ServiceName;

    /// <summary>
    /// Platform ciblée
    /// </summary>
    public Platform Platform;

    /// <summary>
    /// Nom de l'executable à redemarrer
    /// En general c'est le WindowTitle de la fenètre
    /// mais S'il n'y a aucune fenètre ZALSANIA est une cas particulier il faut utiliser le nom du fichier
    /// </summary>
    public string FileNameToRestart;

    /// <summary>
    /// Mise à jour à appliquer
    /// </summary>
    public BaseUpdate Update;

    /// <summary>
    /// Killer le processus EXE avant de mettre à jour
    /// </summary>
    public bool ToKill;

    public static bool operator ==(Executable inExecutable1, Executable inExecutable2)
    {
      // Casting to object avoids calling this operator recursively; a null right operand is
      // handled by Equals, which returns false.
      if ((object)inExecutable1 == null)
        return (object)inExecutable2 == null;
      return inExecutable1.Equals(inExecutable2);
    }

    public static bool operator !=(Executable inExecutable1, Executable inExecutable2)
    {
      return !(inExecutable1 == inExecutable2);
    }

    #region constructeur

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inApplicationName">Nom de l'application</param>
    /// <param name="inProcessName">Nom du process (nom du fichier exe sans l'extension exe)</param>
    /// <param name="inToKill">Permet de killer le processus s il n est pas arreté</param>
    public Executable(string inApplicationName, string inProcessName, bool inToKill)
      : this(inApplicationName, inProcessName, null, inToKill)
    { }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inApplicationName">Nom de l'application</param>
    /// <param name="inProcessName">Nom du process (nom du fichier exe sans l'extension exe)</param>
    public Executable(string inApplicationName, string inProcessName)
      : this(inApplicationName, inProcessName, null, false)
    { }

    /// <summary>
    /// Constructeur
    /// </summary>
    /// <param name="inApplicationName">Nom de l'application</param>
    /// <param name="inProcessName">Nom du process (nom du fichier exe sans l'extension exe)</param>
    public Executable(string inApplicationName, string inProcessName, Platform inPlatform)
      : this(inApplicationName, inProcessName, null, false)
    {
      // Set after chaining because the chained constructor has no platform parameter; the other
      // constructors leave Platform at its default.
      Platform = inPlatform;
    }

    /// <summary>
    /// Constructeur du service
    /// </summary>
    /// <param name="inApplicationName">Nom de l'application</param>
    /// <param name="inProcessName">Nom du process (nom du fichier exe sans l'extension exe)</param>
    /// <param name="inServiceName">Nom du service</param>
    public Executable(string inApplicationName, string inProcessName, string inServiceName)
      : this(inApplicationName, inProcessName, inServiceName, false)
    { }

    /// <summary>
    /// Constructeur du service
    /// </summary>
    /// <param name="inApplicationName">Nom de l'application</param>
    /// <param name="inProcessName">Nom du process (nom du fichier exe sans l'extension exe)</param>
    /// <param name="inServiceName">Nom du service</param>
    /// <param name="inToKill">Permet de killer le processus s il n est pas arreté</param>
    public Executable(string inApplicationName, string inProcessName, string inServiceName, bool inToKill)
    {
      ApplicationName = inApplicationName;
      ProcessName = inProcessName;
      ServiceName = inServiceName;
      ToKill = inToKill;
      // No restart file name until one is assigned; it also takes part in equality.
      FileNameToRestart = null;
    }

    #endregion

    /// <summary>
    /// Recupere la version de la mise à jour majeure
    /// </summary>
    public int MajorVersion
    {
      get
      {
        // Without an attached update both versions read 0, so such entries still compare equal on
        // version.
        if (Update != null)
          return Update.MajorVersion;

        return 0;
      }
    }

    /// <summary>
    /// Recupere la version de la mise à jour mineure
    /// </summary>
    public int MinorVersion
    {
      get
      {
        if (Update != null)
          return Update.MinorVersion;

        return 0;
      }
    }

    /// <summary>
    /// Only read by ToString: when false, the version is left out of an application's label.
    /// </summary>
    public bool IsVersionRelevant = true;
    /// <summary>
    /// Si l'executable doit etre redemarrer
    /// </summary>
    public bool IsRestarted = true;

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public override bool Equals(object obj)
    {
      Executable other = obj as Executable;
      if ((object)other == null)
      {
        return false;
      }

      // ApplicationName, ToKill, IsVersionRelevant and IsRestarted are not compared, and the
      // versions come from the attached update. Processes match when they are the same reference,
      // including both null, or share an Id.
      return ProcessName == other.ProcessName 
        && ServiceName == other.ServiceName 
        && FileNameToRestart == other.FileNameToRestart 
        && Platform == other.Platform
        && MajorVersion == other.MajorVersion
        && MinorVersion == other.MinorVersion
        && ((Process == other.Process) || (Process != null && other.Process != null && Process.Id == other.Process.Id));
    }

    public override string ToString()
    {
      // Without an update only the process name is shown.
      if (Update != null)
      {
        if (string.IsNullOrEmpty(ServiceName))
        {
          // For example "App" with update 5.1 on x86 gives "App 5.1 x86"; on x64 the suffix is
          // left out.
          string result = ApplicationName + (IsVersionRelevant ? " " + MajorVersion + "." + MinorVersion : string.Empty);
          // Any platform other than x64 is labelled x86.
          if (Platform != Platform.x64)
            result += " x86";
          return result;
        }
        else
        {
          // Services show no version; "Svc" on x86 gives "Svc x86 - Service".
          string result = ServiceName;
          if (Platform != Platform.x64)
            result += " x86";
          result += " - Service";
          return result;
        }
      }
      else
        return ProcessName;
    }
  }
}
