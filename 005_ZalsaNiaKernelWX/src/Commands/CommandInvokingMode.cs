namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>Specifies the possible invoking modes of a command, that is the way in which it can be invoked, according to the user interface ocntext at the time it is invoked.</summary>
	/// <remarks>This concerns only the situation where a command is invoked while the user interface is already in command invokation state, that is in which a previous command is already invoked. In the case where the user interface is not in command invokation state when a command is invoked, the ICommandInvokingMode is irrelevant.</remarks>
	public enum CommandInvokingMode : byte
	{
		/// <summary>Indicates that the command is interrupting, that is that it will interrupt any previous invoking command, that is unconditionnally cancel any previous command state and start a new command state.</summary>
		Interrupting,
		
		/// <summary>Indicates that the command is stackable, that is it can be invoked during another command, in which case the previous command is put on hold and resumed only when the new command completion is requested or when the new command is invalidated by an interrupting command, or is invalidated and cancelled by another stackable command itself.</summary>
		Stackable,

		/// <summary>Indicates that the command is only stackable, that is it can be only invoked during another command, not when no command is being invoked.</summary>
		OnlyStackable,

		/// <summary>Indicates that the command is stackable exclusive, that is it can be invoked during another command, in which case the previous command is put on hold and will then not be resumed even if the new command completion is requested or if the new command is invalidated by an interrupting command, or is invalidated and cancelled by another stackable command itself.</summary>
		StackableExclusive,
	}

	/// <summary>Specifies the state of command invoking, as far as interrupting or stackable command are concerned.</summary>
	enum CommandInvokingState : byte
	{
		/// <summary>The state of the document user interface uninitialized.</summary>
		Uninitialized = 1,

		/// <summary>The state of the document user interface in which a command is currently being invoked.</summary>
		Invoking,

		/// <summary>The state of the document user interface in which an amodal stackable command is currently being invoked.</summary>
		InvokingAmodally,

		/// <summary>The state of the document user interface in which no command is currently being invoked.</summary>
		Invoked
	}
}
