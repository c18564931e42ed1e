/*
 * Specializes undo sequences for PDM work. The first constructor records whether the sequence is
 * top-most. The second builds from an existing sequence and then removes, from each of its groups,
 * the actions marked optional in PDM undo.
 */
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Undo;
using ZalsaNia.Kernel.SX;

namespace ZalsaNia.Kernel.TX.Pdm
{
  internal sealed class PdmUndoSequence : UndoSequence
  {
    public PdmUndoSequence( string inName, bool inIsGhost, bool inTopMostSequence )
    : base( inName, inIsGhost )
    {
      this.isTopMostSequence = inTopMostSequence;
    }

    public PdmUndoSequence( string inName, bool inIsGhost, UndoSequence ioUndoSequence )
      : base( inName, inIsGhost, ioUndoSequence )
    {
      foreach ( UndoGroup lGroup in this.Groups )
      {
        lGroup.RemoveActionsOptionalInPdmUndo();
      }
    }

    public bool IsTopMostSequence  { get { return this.isTopMostSequence; } }

    /// <summary>
    /// The second constructor does not set this flag, so sequences built that way report true.
    /// </summary>
    private bool isTopMostSequence = true;
  }
}
