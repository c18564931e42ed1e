/*
 * Holds one prototype MenuCommand per command type, keyed by the type's full name, and hands out
 * clones of it so that callers never run the stored instance. AddCommand registers prototypes, and
 * SearchCommand and CreateCommand look them up by name or Type. The GetCommandResourceBitmap
 * overloads get icons from the prototype, with the tool-strip default size when none is given.
 * OnCommandEnabledStateUpdating lets subscribers veto a command's enabled state.
 */
namespace ZalsaNia.Kernel.WX.Commands {
	public static class MenuCommandStore {
		/// <summary>
		/// Event data for an enabled-state query; a handler sets Cancel to veto.
		/// </summary>
		public class MenuCommandEnabledStateUpdatingEventArgs : System.EventArgs {
			private MenuCommand command;

			private bool cancel;

			public MenuCommand Command {
				get {
					return command;
				}
			}

			public bool Cancel {
				get {
					return cancel;
				}
				set {
					cancel = value;
				}
			}

			public MenuCommandEnabledStateUpdatingEventArgs(MenuCommand inCommand, bool inCancel) {
				command = inCommand;
				cancel = inCancel;
			}
		}

		public delegate void MenuCommandEnabledStateUpdatingEventHandler(object sender, MenuCommandEnabledStateUpdatingEventArgs e);

		/// <summary>
		/// Shared by all callers of this static class; keys are Type.FullName strings.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, MenuCommand> commandsByName = new System.Collections.Generic.Dictionary<string, MenuCommand>();

		public static System.Collections.Generic.ICollection<MenuCommand> Commands {
			get {
				return commandsByName.Values;
			}
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException if a command of the same type is already
		/// registered, so each type can be added once.
		/// </summary>
		public static void AddCommand(object inCommand) {
			var c = inCommand as MenuCommand;
			if (c == null) {
				throw new System.Exception("Object isn't a MenuCommand.");
			}
			commandsByName.Add(c.GetType().FullName, c);
		}

		/// <summary>
		/// Returns null instead of throwing when the name is unknown.
		/// </summary>
		public static MenuCommand SearchCommand(string inCommandStringType) {
			if (commandsByName.TryGetValue(inCommandStringType, out var c)) {
				return c;
			}
			return null;
		}

		/// <summary>
		/// Throws when the type is not registered; otherwise returns the prototype's Clone cast to
		/// MenuCommand.
		/// </summary>
		public static MenuCommand CreateCommand(string inCommandStringType) {
			MenuCommand c = SearchCommand(inCommandStringType);
			if (c == null) {
				throw new System.Exception(string.Format("Command not found in store: {0}", (object)inCommandStringType));
			}
			return c.Clone() as MenuCommand;
		}

		public static MenuCommand CreateCommand(System.Type inCommandType) {
			return CreateCommand(inCommandType.FullName);
		}

		public static System.Drawing.Bitmap GetCommandResourceBitmap(System.Type inCommandType) {
			return GetCommandResourceBitmap(inCommandType.FullName);
		}

		public static System.Drawing.Bitmap GetCommandResourceBitmap(string inCommandTypeString) {
			return GetCommandResourceBitmap(inCommandTypeString, WX.ToolStrips.ToolStrip.DefaultImageSize);
		}

		public static System.Drawing.Bitmap GetCommandResourceBitmap(System.Type inCommandType, System.Drawing.Size inDesiredSize) {
			return GetCommandResourceBitmap(inCommandType.FullName, inDesiredSize);
		}

		/// <summary>
		/// Unlike SearchCommand, throws when the command is not registered.
		/// </summary>
		public static System.Drawing.Bitmap GetCommandResourceBitmap(string inCommandTypeString, System.Drawing.Size inDesiredSize) {
			MenuCommand c = SearchCommand(inCommandTypeString);
			if (c != null) {
				return c.GetBitmap(inDesiredSize);
			}
			throw new System.Exception("Command not found.");
		}

		public static event MenuCommandEnabledStateUpdatingEventHandler MenuCommandEnabledStateUpdating;

		/// <summary>
		/// Each handler gets its own fresh args with Cancel false, so one handler's veto is not
		/// seen by the next. outCancel is true if any handler set Cancel, and the command is passed
		/// as sender. DynamicInvoke wraps a handler's exception in TargetInvocationException.
		/// </summary>
		public static void OnCommandEnabledStateUpdating(MenuCommand inCommand, out bool outCancel) {
			outCancel = false;
			if (MenuCommandEnabledStateUpdating == null) {
				return;
			}
			foreach (System.Delegate invocation in MenuCommandEnabledStateUpdating.GetInvocationList()) {
				MenuCommandEnabledStateUpdatingEventArgs menuCommandEnabledStateUpdatingEventArgs = new MenuCommandEnabledStateUpdatingEventArgs(inCommand, false);
				invocation.DynamicInvoke(new object[2] {
					inCommand,
					menuCommandEnabledStateUpdatingEventArgs
				});
				if (menuCommandEnabledStateUpdatingEventArgs.Cancel) {
					outCancel = true;
				}
			}
		}
	}
}
