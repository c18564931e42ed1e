using System;

namespace ZalsaNia.Deployment.Update.Updates
{

  public class UpdateType
  {
    /// <summary>
    /// Equality depends only on this name, so two instances built with the same name are
    /// interchangeable.
    /// </summary>
    public UpdateType(string name)
    {
      Name = name;
    }

    /// <summary>
    /// Description du type de mise à jour
    /// </summary>
    public string Name { get; private set; }

    public override bool Equals(Object obj)
    {
      UpdateType other = obj as UpdateType;
      if (other == null)
      {
        return false;
      }

      // The overloaded operator is used here, so two instances match by Name, not by reference.
      return other == this;
    }

    public override int GetHashCode()
    {
      // Hashes on Name to stay consistent with equality; a null Name makes this throw.
      return Name.GetHashCode();
    }

    public static bool operator ==(UpdateType updateType1, UpdateType updateType2)
    {
      // On cet contenu si a et b valent null en meme temps
      if (((object)updateType1 == null) && ((object)updateType2 == null))
      {
        return true;
      }

      // On sait que a ou b est different de null
      // Si a est null ou b est nul alors les 2 ne sont pas égaux.
      if (((object)updateType1 == null) || ((object)updateType2 == null))
      {
        return false;
      }

      return updateType1.Name == updateType2.Name;
    }

    public static bool operator !=(UpdateType updateType1, UpdateType updateType2)
    {
      return !(updateType1 == updateType2);
    }

    public override string ToString()
    {
      return Name;
    }

    public static readonly UpdateType None = new UpdateType("None");
    public static readonly UpdateType Cad = new UpdateType("Cad");
    public static readonly UpdateType Cam = new UpdateType("Cam");
    public static readonly UpdateType Interop = new UpdateType("Interop");
    public static readonly UpdateType Erp = new UpdateType("Erp");
    public static readonly UpdateType Custom = new UpdateType("Custom");
    public static readonly ZalsaNia.Kernel.SX.Collections.Generic.List<UpdateType> UserDefined = new ZalsaNia.Kernel.SX.Collections.Generic.List<UpdateType>();
  }
}
