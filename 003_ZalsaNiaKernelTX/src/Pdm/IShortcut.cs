namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Object that represents a shortcut to an other content object.</summary>
	public interface IShortcut : IPdmObject, IPdmAbstractObject
	{
		/// <summary>Get the target object (null if not accessible).</summary>
		IPdmObject Target { get; }

		/// <summary>Get the target object ID.</summary>
		PdmObjectId TargetId { get; }

		/// <summary>True if the shortcut is in the project.</summary>
		bool IsShortcutOnProject { get; }
	}
}
