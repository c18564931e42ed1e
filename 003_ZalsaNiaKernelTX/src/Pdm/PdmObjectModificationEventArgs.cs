/*
 * Event data describing a change to a PDM object: the kind of change and, optionally, the objects
 * that the change added, removed or restored.
 */
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
namespace ZalsaNia.Kernel.TX.Pdm
{
public sealed class PdmObjectModificationEventArgs : PdmObjectActionEventArgs
{
public IPdmAbstractObject AddedPdmObject;
public IPdmAbstractObject RemovedPdmObject;
public IPdmAbstractObject RestoredPdmObject;
public PdmObjectModificationType ModificationType;
public PdmObjectModificationEventArgs(IPdmAbstractObject inPdmObject, IPdmAbstractObject inAddedPdmObject, IPdmAbstractObject inRemovedPdmObject, IPdmAbstractObject inRestoredPdmObject, PdmObjectModificationType inModificationType) : base(inPdmObject, PdmAction.Locking)
{
AddedPdmObject = inAddedPdmObject;
RemovedPdmObject = inRemovedPdmObject;
RestoredPdmObject = inRestoredPdmObject;
ModificationType = inModificationType;
}
/// <summary>
/// For changes that need only the kind: the added, removed and restored objects are left null, so
/// handlers must check them before use.
/// </summary>
public PdmObjectModificationEventArgs(IPdmAbstractObject inPdmObject, PdmObjectModificationType inModificationType) : base(inPdmObject, PdmAction.Locking)
{
AddedPdmObject = null;
RemovedPdmObject = null;
RestoredPdmObject = null;
ModificationType = inModificationType;
}
}
}
