using System;

using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Families
{
  /// <summary>
  /// Type of a driver column.
  /// </summary>
  public enum InstanceDriverType : byte
  {
    /// <summary>
    /// Unknown type.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// Boolean type.
    /// </summary>
    Boolean = 1,

    /// <summary>
    /// Enumeration type.
    /// </summary>
    Enumeration = 2,

    /// <summary>
    /// Integer type.
    /// </summary>
    Integer = 3,

    /// <summary>
    /// Real type.
    /// </summary>
    Real = 4,

    /// <summary>
    /// Custom enumeration type.
    /// </summary>
    UserEnumeration = 5,

    /// <summary>
    /// Axis type.
    /// </summary>
    Axis = 6,

    /// <summary>
    /// Frame type.
    /// </summary>
    Frame = 7,

    /// <summary>
    /// Plane type.
    /// </summary>
    Plane = 8,

    /// <summary>
    /// Point type.
    /// </summary>
    Point = 9,

    /// <summary>
    /// Text type.
    /// </summary>
    Text = 10,

    /// <summary>
    /// Material type.
    /// </summary>
    Material = 11,

    /// <summary>
    /// Code type.
    /// </summary>
    Code = 12,

    /// <summary>
    /// Family type.
    /// </summary>
    Family = 13,

    /// <summary>
    /// Coating type.
    /// </summary>
    Coating = 14,

    /// <summary>
    /// Profile type.
    /// </summary>
    Profile = 15,

    /// <summary>
    /// Direction type.
    /// </summary>
    Direction = 16,

    /// <summary>
    /// Tolerance type.
    /// </summary>
    Tolerance = 17,

    /// <summary>
    /// D2Point type.
    /// </summary>
    D2Point = 18,

    /// <summary>
    /// D2Axis type.
    /// </summary>
    D2Axis = 19,

    /// <summary>
    /// D2Frame type
    /// </summary>
    D2Frame = 20,

    /// <summary>
    /// Finishing type.
    /// </summary>
    Finishing = 21,

    /// <summary>
    /// Block type.
    /// </summary>
    Block = 22,

    /// <summary>
    /// D2Profile type.
    /// </summary>
    D2Profile = 24,

    /// <summary>
    /// Section type.
    /// </summary>
    Section = 25,

    /// <summary>
    /// Clearance hole standard type.
    /// </summary>
    ClearanceHoleStandard = 26,

    /// <summary>
    /// Screw spot facing standard type.
    /// </summary>
    ScrewSpotFacingStandard = 27,

    /// <summary>
    /// Threading standard type.
    /// </summary>
    ThreadingStandard = 28,

    /// <summary>
    /// Multilayer material type.
    /// </summary>
    MultilayerMaterial = 29,

    /// <summary>
    /// Pattern modifier.
    /// </summary>
    PatternModifier = 30,

    /// <summary>
    /// Unfolding rules type.
    /// </summary>
    UnfoldingRules = 31,

    /// <summary>
    /// Planar profile type.
    /// </summary>
    PlanarProfile = 34,

    /// <summary>
    /// Color type.
    /// </summary>
    Color = 35
  }
}
