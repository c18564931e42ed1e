using System.Collections.Generic;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Undo;

namespace ZalsaNia.Kernel.WX.DragDrop
{
	internal static class DragCommandStore
	{
		// For commands on construction
		public static void AddCommand(object inCommand)
		{
			// Anything not a DragCommand is added as null, and SearchDragCommands would then fail
			// on it.
			storeCommands.Add(inCommand as DragCommand);
		}

		// It is important to simulate mouse down before launching this function
		// so as to run mouse down action in highlight command
		public static IEnumerable<DragCommand> SearchDragCommands(DragDropArgs e)
		{
			// The search is lazy; CanDrag runs only as the caller enumerates the results, which is
			// why the mouse down has to be simulated first.
			foreach (DragCommand command in storeCommands)
			{
				// Interrupting (interactive) commands are offered only when no command is active, as they would end it.
				if (command.InvokingMode != Commands.CommandInvokingMode.Interrupting || Application.ActiveCommand == null)
				{
					bool canDoIt = false;

					// Deal active selection event
					try
					{
						canDoIt = command.CanDrag(e);
					}
					catch (UndoableException)
					{
					}

					if (canDoIt)
					{
						yield return command;
					}
				}
			}
		}

		private static ZalsaNia.Kernel.SX.Collections.Generic.List<DragCommand> storeCommands = new ZalsaNia.Kernel.SX.Collections.Generic.List<DragCommand>();
	}
}
