using System;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Documents;

namespace ZalsaNia.Kernel.WX.DragDrop
{
	/// <summary>
	/// Provides mechanisms to drag objects using desktop drag-and-drop (DnD) operations.
	/// Manages internal and external drag & drop.
	/// </summary>
	public static class DragManager
	{
		/// <summary>
		/// Drag state: None between drags, Internal while DragStart runs its modal DoDragDrop,
		/// External while files dragged in from outside the application are over a host.
		/// </summary>
		private enum DragKind
		{
			None,
			Internal,
			External
		}

		#region IsDragging

		/// <summary>
		/// Gets a value indicating whether dragging is occurring in an internal or external source.
		/// </summary>
		/// <value>True if dragging is occurring; false otherwise.</value>
		public static bool IsDragging => dragKind != DragKind.None;

		#endregion IsDragging

		#region DragCommands

		private static List<DragCommand> startDragCommands = new List<DragCommand>();

		#endregion DragCommands

		#region CurrentDragCommand

		internal static DragCommand CurrentDragCommand => currentDragCommand;

		#endregion CurrentDragCommand

		#region DragStart

		/// <summary>
		/// Begins a drag-and-drop operation related to a ZalsaNia's application.
		/// </summary>
		/// <param name="e"></param>
		/// <returns>true if drag has effectively started</returns>
		public static bool DragStart(DragDropArgs e)
		{
			// Compute drag commands
			startDragCommands.Clear();

			foreach (DragCommand dc in DragCommandStore.SearchDragCommands(e))
			{
				// Each drag works on clones, so per-drag state set in DragEnter never leaks into
				// the commands held by DragCommandStore.
				startDragCommands.Add(dc.Clone() as DragCommand);
			}

			// With no candidate command no drag begins, and the caller gets false.
			if (startDragCommands.IsEmpty)
				return false;

			// Internal drag & drop
			dragKind = DragKind.Internal;
			// Set before DragEnter and DoDragDrop, because the Notify* handlers raised during the
			// modal loop read dragDropArgs and startDragCommands.
			dragDropArgs = e;

			// DragEnter
			foreach (DragCommand dc in startDragCommands)
			{
				dc.DragEnter(e);
			}

			// DoDragDrop
			DragDropEffects effects = e.Source.DoDragDrop("No data", DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);

			// DoDragDrop blocks until the drop ends; if NotifyDragDrop or NotifyCancelDrag already
			// reset the state, IsDragging is false here and no cleanup is left.
			if (IsDragging)
			{
				// CancelDrag
				if (effects == DragDropEffects.None)
				{
					foreach (DragCommand dc in startDragCommands)
					{
						dc.CancelDrag(e);
					}
				}
				dragKind = DragKind.None;
				dragDropArgs = null;

				startDragCommands.Clear();

				currentDragCommand = null;
			}

			return true;
		}

		#endregion DragStart

		#region NotifyDragLeave

		/// <summary>
		/// Notify drag manager of an drag leave event on a ZalsaNia's Macros host.
		/// </summary>
		/// <param name="inTarget"></param>
		/// <param name="ioArgs"></param>
		public static void NotifyDragLeave(Control inTarget, EventArgs ioArgs)
		{
			// DragLeave
			if (currentDragCommand != null)
			{
				// DragLeave goes to the command chosen on the last DragOver, before the state may
				// be reset below.
				currentDragCommand.DragLeave(inTarget);
			}

			// Internal drag & drop
			if (dragKind == DragKind.Internal)
				return;

			// For an external drag, leaving a host ends the drag; the next host's DragEnter
			// searches commands again. An internal drag stays alive until DoDragDrop returns in
			// DragStart.
			currentDragCommand = null;

			dragKind = DragKind.None;
		}

		#endregion NotifyDragLeave

		#region NotifyDragEnter

		/// <summary>
		/// Notify drag manager of an drag enter event on a ZalsaNia's application.
		/// </summary>
		/// <param name="inTarget"></param>
		/// <param name="ioArgs"></param>
		public static void NotifyDragEnter(Control inTarget, DragEventArgs ioArgs)
		{
			// Only a drag not already in progress can start an external one; an internal drag
			// keeps its commands across hosts.
			if (dragKind == DragKind.None)
			{
				// Make drag data above ioArgs.Data
				DragData dragData = MakeDragData(ioArgs.Data);

				// Only dropped file lists become drag data; any other clipboard format is ignored
				// and no drag starts.
				if (dragData != null)
				{
					// Find drag commands
					startDragCommands.Clear();
					DragDropArgs args = new DragDropArgs();
					args.Selections = dragData;

					foreach (DragCommand dc in DragCommandStore.SearchDragCommands(args))
					{
						startDragCommands.Add(dc.Clone() as DragCommand);
					}

					if (!startDragCommands.IsEmpty)
					{
						// External drag & drop
						dragKind = DragKind.External;
						dragDropArgs = args;

						// DragEnter
						foreach (DragCommand dc in startDragCommands)
						{
							dc.DragEnter(args);
						}
					}
				}
			}

			// Reached both for an internal drag and for a newly started external one.
			if (!IsDragging)
				return;

			UpdateCurrentDragCommand(inTarget, ioArgs);
		}

		#endregion NotifyDragEnter

		#region NotifyDragOver

		/// <summary>
		/// Notify drag manager of an drag over event on a ZalsaNia's Macros host.
		/// </summary>
		/// <param name="inTarget"></param>
		/// <param name="ioArgs"></param>
		public static void NotifyDragOver(Control inTarget, DragEventArgs ioArgs)
		{
			if (!IsDragging)
				return;

			UpdateCurrentDragCommand(inTarget, ioArgs);

			// No command accepts this target and position, so the cursor shows no drop.
			if (currentDragCommand == null)
			{
				ioArgs.Effect = DragDropEffects.None;
				return;
			}

			// Move is preferred over Copy when the source allows both; when neither is allowed the
			// Effect is left unchanged.
			if ((ioArgs.AllowedEffect & DragDropEffects.Move) > 0)
				ioArgs.Effect = DragDropEffects.Move;
			else if ((ioArgs.AllowedEffect & DragDropEffects.Copy) > 0)
				ioArgs.Effect = DragDropEffects.Copy;
		}

		#endregion NotifyDragOver

		#region UpdateCurrentDragCommand

		/// <summary>
		/// Picks, among commands whose CanDrop accepts the current target, the one whose dragged
		/// type is the most derived. Example: with candidates for Shape and Circle (Circle :
		/// Shape), the Circle command wins in either order.
		/// </summary>
		private static void UpdateCurrentDragCommand(Control inTarget, DragEventArgs ioArgs)
		{
			Point p = inTarget.PointToClient(new Point(ioArgs.X, ioArgs.Y));

			currentDragCommand = null;
			Type type = null;

			// ComputeCurrentDragCommand
			dragDropArgs.Target = inTarget;
			// Position is converted from screen to target client coordinates before CanDrop sees
			// it.
			dragDropArgs.TargetPosition = p;
			dragDropArgs.MouseButtons = Control.MouseButtons;
			dragDropArgs.ModifierKeys = Control.ModifierKeys;

			foreach (DragCommand dc in startDragCommands)
			{
				Type type2 = null;

				// CanDrop
				if (dc.CanDrop(dragDropArgs, out type2))
				{
					// The inheritance comparison below needs a type, so a command that accepts
					// must report one.
					if (type2 == null)
					{
						throw new Exception(dc.GetType().FullName + ".CanDrop returns a null outDraggedType parameter.");
					}

					// On the first candidate type is still null; after that a strictly more
					// derived type replaces the current one.
					if (currentDragCommand == null || type2.IsSubclassOf(type))
					{
						currentDragCommand = dc;
						type = type2;
					}
					else if (!type.IsSubclassOf(type2))
					{
						// Equal types or unrelated types cannot be ranked, so two such candidates
						// throw rather than one being picked silently.
						throw new Exception("Two DragCommands are candidate for dropping: " + currentDragCommand.GetType().FullName + "\n" +
											dc.GetType().FullName + "\n" +
											"\n" +
											"They either drag the same type of object or drag object types without any inheritance relationship.");
					}
				}
			}
		}

		#endregion UpdateCurrentDragCommand

		#region NotifyQueryContinueDrag

		/// <summary>
		/// Notify drag manager of an query continue drag event on a ZalsaNia's application.
		/// </summary>
		/// <param name="inTarget"></param>
		/// <param name="ioArgs"></param>
		public static void NotifyQueryContinueDrag(Control inTarget, QueryContinueDragEventArgs ioArgs)
		{
			if (!IsDragging)
				return;
		}

		#endregion NotifyQueryContinueDrag

		#region NotifyDragDrop

		/// <summary>
		/// Notify drag manager of an drag drop event on a ZalsaNia's application.
		/// </summary>
		/// <param name="inTarget"></param>
		/// <param name="ioArgs"></param>
		public static void NotifyDragDrop(Control inTarget, DragEventArgs ioArgs)
		{
			if (!IsDragging)
				return;

			Point p = inTarget.PointToClient(new Point(ioArgs.X, ioArgs.Y));

			// DoDragDrop
			if (currentDragCommand != null)
			{
				IDocument document = Application.ActiveDocument;
				// Commands without analysis-only support are refused on an analyzed-only document;
				// the drop still counts as finished and the state is reset.
				if (!currentDragCommand.SupportsAnalysisOnlyMode && !(document is null) && document.IsAnalyzedOnly)
				{
					Reporting.ReportInformation(Resources.Manager.GetString("This command is not supported in analysis only mode."));
				}
				else
				{
					currentDragCommand.DoDragDrop(dragDropArgs);
				}
			}
			// CancelDrag the other commands
			foreach (DragCommand dc in startDragCommands)
			{
				// Every command not chosen for the drop gets CancelDrag, so each clone sees
				// exactly one of DoDragDrop or CancelDrag.
				if (dc != currentDragCommand)
					dc.CancelDrag(dragDropArgs);
			}

			dragKind = DragKind.None;
			dragDropArgs = null;

			startDragCommands.Clear();

			currentDragCommand = null;
		}

		#endregion NotifyDragDrop

		#region NotiyCancelDrag

		/// <summary>
		/// Ends any drag: every candidate gets CancelDrag, then all drag state is reset.
		/// </summary>
		public static void NotifyCancelDrag()
		{
			// CancelDrag the commands
			foreach (DragCommand dc in startDragCommands)
			{
				dc.CancelDrag(dragDropArgs);
			}

			dragKind = DragKind.None;
			dragDropArgs = null;

			startDragCommands.Clear();

			currentDragCommand = null;
		}

		#endregion NotiyCancelDrag

		#region MakeDragData

		private static DragData MakeDragData(IDataObject inData)
		{
			// Computes the data based on the dropped files
			string[] fileDrop = inData.GetData(DataFormats.FileDrop) as string[];
			if (fileDrop != null)
				return new FilesDragData(fileDrop);

			return null;
		}

		#endregion MakeDragData

		private static DragKind dragKind = DragKind.None;
		private static DragDropArgs dragDropArgs = null;

		private static DragCommand currentDragCommand;
	}

	#region FilesDragData

	/// <summary>
	/// Represents dragged files where data is exchanged by path.
	/// </summary>
	public sealed class FilesDragData : DragData
	{
		// Members

		private System.Collections.Generic.List<string> paths;

		/// <summary>
		/// Initializes a new instance of the <see cref="FilesDragData"/> class.
		/// </summary>
		/// <param name="inPaths">The paths. Must be PDM files.</param>
		public FilesDragData(
			System.Collections.Generic.IEnumerable<string> inPaths)
		{
			// The paths are copied, so later changes to the caller's sequence are not seen.
			paths = new System.Collections.Generic.List<string>(inPaths);
		}

		/// <summary>
		/// Gets the file paths.
		/// </summary>
		/// <value>The paths.</value>
		public System.Collections.Generic.IList<string> Paths => paths;
	}

	#endregion FilesDragData
}
