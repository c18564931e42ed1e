using System;
using System.Reflection;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Documents;

namespace ZalsaNia.Kernel.WX.Commands.Prediction
{
	/// <summary>
	/// Command prediction store. The commands inside are shown in a ribbon control context.
	/// They are commands than can be invoked from the prediction results.
	/// Any number of commands can be added but only the first commands are shown in the ribbon control context of the main window.
	/// Use the command's Number field to figure the order
	/// </summary>
	/// <seealso cref="MenuCommandStore" />
	public class ProposalCommandStore
	{
		#region Private class fields

		/// <summary>
		/// Kept sorted by Number; the index in this list is the proposal slot that receives the
		/// matching predicted name.
		/// </summary>
		private static List<ProposalCommandBase> storeCommands = new List<ProposalCommandBase>();
		#endregion

		#region Static Constructor
		static ProposalCommandStore()
		{
			// Subscribes once, when the type is first used, so prediction changes refill the slots
			// from then on.
			ApplicationUpdater.CommandPredictionChanged += ApplicationUpdater_CommandPredictionChanged;
		}
		#endregion

		#region Private class properties

		public static List<ProposalCommandBase> Commands
		{
			get
			{
				return storeCommands;
			}
		}

		#endregion

		#region Automations

		private static void ApplicationUpdater_CommandPredictionChanged(object sender, ApplicationUpdater.CommandPredictionChangedEventArgs e)
		{
			var result = PrepareCommands(e.CommandNames);
			UpdateCommands(result);
		}

		/// <summary>
		/// Keeps predicted names in order and stops once every slot is filled. For example, five
		/// names with three slots and the second one not invocable give names one, three and four.
		/// </summary>
		private static List<string> PrepareCommands(System.Collections.Generic.IList<string> inCommands)
		{
			List<string> result = new List<string>();
			foreach (string commandName in inCommands)
			{
				MenuCommand command = MenuCommandStore.SearchCommand(commandName);
				// A name unknown to MenuCommandStore is assumed to return a command here.
				if (command.CanInvoke)
				{
					result.Add(commandName);
					if (result.Count == storeCommands.Count)
					{
						break;
					}
				}

			}
			return result;
		}
		#endregion

		#region Private class methods

		public static void AddCommand(object inCommand)
		{
			storeCommands.Add(inCommand as ProposalCommandBase);
			// Sorting after every add keeps slot order by Number whatever the registration order.
			storeCommands.Sort();
		}

		/// <summary>Retrieves the first command that matches a command type.</summary>
		/// <param name="inCommandStringType">The full name of the command type.</param>
		/// <returns>The retrieved command, or <c>null</c> if none matches.</returns>
		public static ProposalCommandBase SearchCommand(string inCommandStringType)
		{
			// Returns the first exact full-name match, so a duplicate type registration is never
			// reached.
			foreach (ProposalCommandBase item in storeCommands)
			{
				if (item.GetType().FullName == inCommandStringType)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>Creates a new instance of the stored command matching the passed command type.</summary>
		/// <param name="inCommandStringType">The full name of the command type you want.</param>
		/// <returns>The new command instance.</returns>
		/// <exception cref="Exception">Command not found in store.</exception>
		public static ProposalCommandBase CreateCommand(string inCommandStringType)
		{
			ProposalCommandBase result = SearchCommand(inCommandStringType);
			if (result == null)
			{
				throw new Exception("Command not found in store.");
			}
			// Requires a public parameterless constructor on the stored type.
			ConstructorInfo cs = result.GetType().GetConstructor(Type.EmptyTypes);
			return cs.Invoke(null) as ProposalCommandBase;
		}

		public static void UpdateCommands(System.Collections.Generic.IList<string> inCommands)
		{
			// An empty prediction leaves the current proposals unchanged instead of clearing them.
			if (inCommands.Count == 0)
			{
				return;
			}

			bool hasChanged = false;
			// Slot i takes name i. Extra names beyond the slot count are ignored.
			for (int i = 0; i < inCommands.Count && i < storeCommands.Count; i++)
			{
				if (storeCommands[i].CommandNamespace != inCommands[i])
				{
					storeCommands[i].CommandNamespace = inCommands[i];
					hasChanged = true;
				}
			}

			// Slots without a name are cleared. For example, two names with three slots null the
			// third slot.
			if (inCommands.Count < storeCommands.Count)
			{
				for (int i = inCommands.Count; i < storeCommands.Count; i++)
				{
					if (storeCommands[i].CommandNamespace != null)
					{
						storeCommands[i].CommandNamespace = null;
						hasChanged = true;
					}
				}
			}

			// The ribbon and toolstrips are refreshed only when some slot actually changed.
			if (!hasChanged)
			{
				return;
			}

			int current = Application.Window.InnerRibbonControl.Menu.ActiveContextIndex;
			Application.Window.InnerRibbonControl.UpdateCurrentContext();
			
			// Falls back to the active window when none has focus; with neither, only the ribbon
			// is refreshed.
			DocumentWindow documentWindow = Application.FocusedDocumentWindow;
			if (documentWindow == null)
			{
				documentWindow = Application.ActiveDocumentWindow;
				if (documentWindow == null)
				{
					return;
				}
			}
			documentWindow.ActiveView.UpdateToolStrips();
		}
		#endregion
	}
}
