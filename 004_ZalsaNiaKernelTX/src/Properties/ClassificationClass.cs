using System;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a classification class.
  /// </summary>
  [Serializable]
  public sealed class ClassificationClass
  {
    #region Local data
    private int classId;
    private int ownerClassId;
    private int levelIx;
    private string description;
    private string code;
    private string notes;
    #endregion

    #region Static members
    /// <summary>
    /// Shared instance with zero identifiers and empty strings, used as a placeholder class.
    /// </summary>
    public static readonly ClassificationClass Empty = new ClassificationClass(0, 0, 0, string.Empty, string.Empty, string.Empty);
    #endregion

    #region Construction, initialization
    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationClass" /> class.
    /// </summary>
    /// <param name="inClassId">Class identifier.</param>
    /// <param name="inOwnerClassId">Owner class identifier. Useful for hierarchical classifications.</param>
    /// <param name="inLevelIx">Level index. Usable together with a <see cref="global::ZalsaNia.Kernel.TX.Properties.ClassificationLevelList" />.</param>
    /// <param name="inDescription">Description string.</param>
    /// <param name="inCode">Code string.</param>
    /// <param name="inNotes">Notes string.</param>
    public ClassificationClass(int inClassId, int inOwnerClassId, int inLevelIx, string inDescription,
        string inCode, string inNotes)
    {
      this.classId = inClassId;
      this.ownerClassId = inOwnerClassId;
      this.levelIx = inLevelIx;
      this.description = inDescription;
      this.code = inCode;
      this.notes = inNotes;
    }
    #endregion

    #region Access
    /// <summary>
    /// Class identifier.
    /// </summary>
    public int ClassId
    {
      get
      {
        return this.classId;
      }
    }

    /// <summary>
    /// Owner class identifier.
    /// </summary>
    public int OwnerClassId
    {
      get
      {
        return this.ownerClassId;
      }
    }

    /// <summary>
    /// Level index.
    /// </summary>
    public int LevelIx
    {
      get
      {
        return this.levelIx;
      }
    }

    /// <summary>
    /// Classification description.
    /// </summary>
    public string Description
    {
      get
      {
        return this.description;
      }
    }

    /// <summary>
    /// Classification code.
    /// </summary>
    public string Code
    {
      get
      {
        return this.code;
      }
    }

    /// <summary>
    /// Classification notes.
    /// </summary>
    public string Notes
    {
      get
      {
        return this.notes;
      }
    }
    #endregion

    /// <summary>
    /// Gets localized description string identifier.
    /// </summary>
    /// <param name="inClassId">Class identifier.</param>
    /// <returns>Description identifier.</returns>
    static public Gun MakeDescriptionStringId(int inClassId)
    {
      // The key depends only on the identifier, for example "Element 12" for class 12.
      return new Gun("Description", "Element " + inClassId.ToString());
    }

    /// <summary>
    /// Gets localized notes string identifier.
    /// </summary>
    /// <param name="inClassId">Class identifier.</param>
    /// <returns>Description identifier.</returns>
    static public Gun MakeNotesStringId(int inClassId)
    {
      // Uses the same element key as the description identifier, told apart only by the "Notes"
      // part.
      return new Gun("Notes", "Element " + inClassId.ToString());
    }

    #region Object overrides
    /// <summary>
    /// Returns a string containing the description of this class.
    /// </summary>
    /// <returns>Returns a string containing the description of this class.</returns>
    public override string ToString()
    {
      return this.description;
    }
    #endregion
  }
}
