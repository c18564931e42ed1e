/*
 * Carries the PDM object that an event concerns; the field is public and can be replaced after
 * construction.
 */
using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
  public class PdmAbstractObjectEventArgs : EventArgs
  {
    public PdmAbstractObjectEventArgs( IPdmAbstractObject inPdmObject )
    {
      this.PdmObject = inPdmObject;
    }

    public IPdmAbstractObject PdmObject;
  }
}
