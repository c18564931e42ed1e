using System;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a classification level.
  /// </summary>
  [Serializable]
  public sealed class ClassificationLevel
  {
    #region Construction, initialization
    /// <summary>
    /// Initializes a new instance of the <see cref="ClassificationLevel" /> class.
    /// </summary>
    /// <param name="inLevelId">Level identifier.</param>
    /// <param name="inLevelDescription">Level description.</param>
    public ClassificationLevel(int inLevelId, string inLevelDescription)
    {
      this.levelId = inLevelId;
      this.levelDescription = inLevelDescription;
    }
    #endregion

    /// <summary>
    /// Level identifier.
    /// </summary>
    public int LevelId
    {
      get
      {
        return this.levelId;
      }
    }

    /// <summary>
    /// Level description.
    /// </summary>
    public string LevelDescription
    {
      get
      {
        return this.levelDescription;
      }
    }
    #region local data
    private int levelId;
    private string levelDescription;
    #endregion

    /// <summary>
    /// Gets localized description string identifier.
    /// </summary>
    /// <param name="inLevelId">Level identifier.</param>
    /// <returns>Description identifier.</returns>
    static public Gun MakeStringId(int inLevelId)
    {
      // The key depends only on the level identifier, for example "Element 3" for level 3.
      return new Gun("Description", "Element " + inLevelId.ToString());
    }

    #region Object overrides
    /// <summary>
    /// Returns a string containing the description of this class level.
    /// </summary>
    /// <returns>Returns a string containing the description of this class level.</returns>
    public override string ToString()
    {
      // Returns the description passed to the constructor, which may be null.
      return this.levelDescription;
    }
    #endregion
  }
}
