using System;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.TX.Pdm.Security;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Basic interface for every PDM Object (except BOM Specifications).</summary>
	public interface IPdmObject : IPdmAbstractObject
	{
		/// <summary>Gets the project that contains this object.</summary>
		IProject Project { get; }

		/// <summary>Represents an element that is a parent of other elements in the hierarchy.</summary>
		INodeObject ParentNode { get; }

		/// <summary>Whether this object needs check-in (member was modified and object status is CheckedOut or Unchecked).</summary>
		bool NeedsCheckIn { get; }

		/// <summary>Whether this object is saved once (mean the Id is opposite of PdmObjectId.DefaultId).</summary>
		bool IsSavedOnce { get; }
	
		/// <summary>Whether this object (Folder, Item, Document, Project) is intend to be destroyed.
		/// The destroy positive answer must be asked by the controller and the object must not be locked, then the destroy will be effective at check-in step.</summary>
		bool IsToDelete { get; }

		/// <summary>Whether this object (Folder, Item, Document, Project) is intend to be annihilated.
		/// The annihilated positive answer must be asked by the controller, then the annihilated will be effective at check-in step.</summary>
		bool IsToAnnihilate { get; }

		/// <summary>Whether this object (Folder, Item, Document, Project) is deleted (PhysDeleted or not).</summary>
		bool IsDeleted { get; }

		/// <summary>Whether this object is created. This is not an error to switch this property after a Check-In call.</summary>
		bool IsNew { get; }

		/// <summary>Returns the identifier of an object.</summary>
		PdmObjectId ObjectId { get; }

		/// <summary>Whether the object is in a read only project and modification is not allowed and checkin time has not been modified.</summary>
		bool IsInReadOnlyProjectAndModificationNotAllowed { get; }

		/// <summary>The original PdmObjectId for imported object.</summary>
		PdmObjectId OriginalImportedObjectId { get; }

		/// <summary>Indicates if an object has the specified access rights.</summary>
		/// <param name="inRight">The checked access rights.</param>
		/// <param name="outMotive">Human readable motive why right is not acquired.</param>
		/// <returns>True if the object has the specified access rights, otherwise false.</returns>
		bool HasPermission(Right inRight, out string outMotive);

		/// <summary>Returns whether Object can be moved in the new parent.</summary>
		/// <param name="inNewParent">The new parent.</param>
		/// <returns>Whether the operation is possible.</returns>
		bool CanMove(INodeObject inNewParent);

		/// <summary>Moving current object in another parent.</summary>
		void Move(INodeObject inNewParent);

		/// <summary>Gets the full path of this object (object path from root project).</summary>
		/// <returns>The full object path (like Folder1/Folder11/FileName)</returns>
		string GetFullObjectPath();

		/// <summary>Gets the path of this object (object path from the current root project).</summary>
		/// <returns>The full object path from current root project (like Folder1/Folder11/FileName)</returns>
		string GetObjectPath();

		/// <summary>Gets the full path of this document (list of objects names in the path).</summary>
		/// <returns>The full object path (like ("Folder1", "Folder11", "FileName"))</returns>
		StringList GetFullObjectListPath();

		/// <summary>Returns true if the object is a deep child of the given container.</summary>
		/// <param name="inContainerId">Identifier of the object to search for.</param>
		/// <returns>True if the given id was found in the parents hierarchy.</returns>
		bool IsDeepChildOf(PdmObjectId inContainerId);
	}
}
