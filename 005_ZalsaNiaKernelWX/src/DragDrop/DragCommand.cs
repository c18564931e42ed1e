/*
 * Base for commands that take part in drag and drop: subclasses decide whether they can drag or
 * drop, and DoDragDrop runs the drop inside the command's invocation lifecycle. Cancelling the
 * command notifies DragManager only when this command is the drag in progress.
 */
using System;
using System.Windows.Forms;

namespace ZalsaNia.Kernel.WX.DragDrop
{
	public abstract class DragCommand : Commands.Command
	{
		public abstract bool CanDrag(DragDropArgs e);

		public abstract void DragEnter(DragDropArgs e);

		public abstract bool CanDrop(DragDropArgs e, out Type outDraggedType);

		public DragCommand()
		{
		}

		public virtual void DragDrop(DragDropArgs e)
		{
		}

		public virtual void CancelDrag(DragDropArgs e)
		{
		}

		protected override void OnCanceled()
		{
			base.OnCanceled();
			if (DragManager.CurrentDragCommand == this)
				DragManager.NotifyCancelDrag();
		}

		public virtual void DragLeave(Control inControl)
		{
		}

		public void DoDragDrop(DragDropArgs inArgs)
		{
			// If InitializeInvokation refuses or DragDrop throws, the method returns without
			// TerminateInvokation and without clearing auto-hide windows.
			try
			{
				string errorStrings;
				bool allowToContinue = this.InitializeInvokation(null, out errorStrings);
				if (!allowToContinue) return;
				inArgs.Target.Focus();
				this.DragDrop(inArgs);
			}
			catch (Exception ex)
			{
				if (!this.ProcessInvokeException(ex))
					Application.ProcessUnhandledException(ex, false);
				return;
			}
			this.TerminateInvokation();
			Application.Window.DockingManager.RemoveShowingAutoHideWindows();
		}
	}
}
