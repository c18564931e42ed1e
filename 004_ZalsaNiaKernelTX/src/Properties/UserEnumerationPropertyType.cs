using System;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Describes the type of the values of a user enumeration, defined in a PDM document.
	/// </summary>
	[Serializable]
	public class UserEnumerationPropertyType : PropertyType
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inDocumentId"> identifier of the document defining the enumeration</param>
		public UserEnumerationPropertyType(string inDocumentId)
			: base(PropertyTypeId.UserEnumeration)
		{
			documentId = inDocumentId;
		}

		/// <summary>
		/// Gets the identifier of the document defining the enumeration.
		/// </summary>
		public string DocumentId
		{
			get { return documentId; }
		}

		/// <inheritdoc />
		public override Property MakeDefault()
		{
			return new UserEnumerationProperty();
		}
		/// <inheritdoc />
		public override bool Equals(object inObject)
		{
			return base.Equals(inObject) && ((UserEnumerationPropertyType)inObject).documentId == documentId;
		}
		/// <inheritdoc />
		public override int GetHashCode()
		{
			return base.GetHashCode() ^ (documentId ?? string.Empty).GetHashCode();
		}

		#region Private

		private string documentId;

		#endregion
	}
}
