using System;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
  /// <summary>
  /// Represents a list of condition operators used in queries.
  /// </summary>
  [Serializable]
  public class ConditionOperatorList : List<ConditionOperator>, IWritable
  {
    /// <overloads>
    /// Initializes a new instance of the <see cref="ConditionOperatorList" /> class.
    /// </overloads>
    /// <summary>
    /// Initializes a new instance of the <see cref="ConditionOperatorList" /> class.
    /// </summary>
    public ConditionOperatorList()
    {
      // void
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConditionOperatorList" /> class keeping the given capacity.
    /// </summary>
    /// <param name="inCapacity">Capacity.</param>
    public ConditionOperatorList(int inCapacity)
      : base(inCapacity)
    {
      // void
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConditionOperatorList" /> class from an object that can be read.
    /// </summary>
    /// <param name="inReader"><see cref="IReader" /> object containing the condition operators list to read.</param>
    public ConditionOperatorList(IReader inReader)
      : base(inReader, null)
    {
      // void
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConditionOperatorList" /> class as a copy from another instance.
    /// </summary>
    /// <param name="inOriginal">The <see cref="global::ZalsaNia.Kernel.TX.Properties.ConditionOperatorList" /> to copy.</param>
    public ConditionOperatorList(ConditionOperatorList inOriginal)
      : base(inOriginal, false)
    {
      // void
    }

    /// <inheritdoc />
    protected override ConditionOperator ReadNewObject(IReader inReader, object inParent)
    {
      // Each operator is stored as a single byte, so its enum values must fit in 0 to 255.
      return (ConditionOperator)inReader.ReadByte();
    }

    /// <inheritdoc />
    protected override void WriteObject(ConditionOperator inObject, IWriter inWriter)
    {
      inWriter.Write((byte)inObject);
    }
  }
}
