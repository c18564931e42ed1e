namespace ZalsaNia.Kernel.WX.Docking
{
	/// <summary>
	/// A control or form that offers drop places of its own while a <see cref="Redocker"/> drags.
	/// </summary>
	internal interface IDragAreaSource
	{
		/// <summary>
		/// Adds the drop places of this source, in screen coordinates, to the list of the drag.
		/// </summary>
		void AddDragAreas(Redocker inRedocker, DragAreaList ioDragAreas);
	}
}
