using System;
using System.Runtime.InteropServices;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.IO;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.TX.Properties.Conditions
{
	/// <summary>
	/// Represents a condition on one property: its value compared with a value by an operator.
	/// The definition is written by identifier and found again, on reading, through the store of
	/// universal definitions or the delegates the session declares.
	/// </summary>
	[Serializable]
	[Guid("7afeee3c-2464-41d9-b399-6400ffed2285")]
	public class PropertyFieldCondition : PropertyCondition
	{
		/// <summary>
		/// Declares what finds the definitions of the PDM: by identifier, and for a condition on a
		/// referenced document or a function parameter, from the condition.
		/// </summary>
		/// <param name="inSearchPropertyDefinition"> finder by identifier</param>
		/// <param name="inSearchPropertyFieldDefinition"> finder from the condition</param>
		public static void DeclareDelegates(Func<Gun, IPdmPropertyDefinition> inSearchPropertyDefinition, Func<PropertyFieldCondition, IPropertyDefinition> inSearchPropertyFieldDefinition)
		{
			searchPropertyDefinition = inSearchPropertyDefinition;
			searchPropertyFieldDefinition = inSearchPropertyFieldDefinition;
		}

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inPropertyDefinition"> definition of the property</param>
		/// <param name="inPropertyOperator"> operator</param>
		/// <param name="inValue"> value the property is compared with, or null</param>
		public PropertyFieldCondition(IPropertyDefinition inPropertyDefinition, PropertyOperator inPropertyOperator, Property inValue)
		{
			PropertyDefinition = inPropertyDefinition;
			propertyOperator = inPropertyOperator;
			value = inValue;
		}
		/// <summary>
		/// Reads a new instance.
		/// </summary>
		/// <param name="inReader"> reader</param>
		public PropertyFieldCondition(IReader inReader)
		{
			propertyCategory = (PdmPropertyCategory)inReader.ReadInt32();
			definitionId = new Gun(inReader);
			docRefId = inReader.ReadInt32();
			functionParameterId = inReader.ReadInt32();
			propertyOperator = (PropertyOperator)inReader.ReadByte();
			value = Property.ReadNew(inReader);
		}
		/// <summary>
		/// Creates a copy.
		/// </summary>
		/// <param name="inOriginal"> original</param>
		public PropertyFieldCondition(PropertyFieldCondition inOriginal)
		{
			propertyCategory = inOriginal.propertyCategory;
			definitionId = inOriginal.definitionId;
			propertyDefinition = inOriginal.propertyDefinition;
			docRefId = inOriginal.docRefId;
			functionParameterId = inOriginal.functionParameterId;
			ownerDocument = inOriginal.ownerDocument;
			propertyOperator = inOriginal.propertyOperator;
			value = Property.MakeClone(inOriginal.value);
			rowIndex = inOriginal.rowIndex;
		}

		/// <summary>
		/// Gets or sets the definition of the property; after reading, it is found on first use.
		/// </summary>
		public IPropertyDefinition PropertyDefinition
		{
			get
			{
				if (propertyDefinition == null && !definitionId.IsEmpty)
				{
					switch (propertyCategory)
					{
						case PdmPropertyCategory.UniversalProperty:
							propertyDefinition = (IPropertyDefinition)UniversalPropertyDefinitionStore.SearchDefinition(definitionId) ?? searchPropertyDefinition?.Invoke(definitionId);
							break;
						case PdmPropertyCategory.ReferencedProperty:
						case PdmPropertyCategory.FunctionParameter:
							propertyDefinition = searchPropertyFieldDefinition?.Invoke(this);
							break;
						default:
							propertyDefinition = searchPropertyDefinition?.Invoke(definitionId);
							break;
					}
				}
				return propertyDefinition;
			}
			set
			{
				propertyDefinition = value;
				definitionId = value != null ? value.Id : Gun.Empty;
				IPdmPropertyDefinition lPdmDefinition = value as IPdmPropertyDefinition;
				propertyCategory = lPdmDefinition != null ? lPdmDefinition.Category : PdmPropertyCategory.UniversalProperty;
			}
		}
		/// <summary>
		/// Gets or sets the category of the property.
		/// </summary>
		public PdmPropertyCategory PropertyCategory
		{
			get { return propertyCategory; }
			set { propertyCategory = value; }
		}
		/// <summary>
		/// Gets or sets the operator.
		/// </summary>
		public PropertyOperator PropertyOperator
		{
			get { return propertyOperator; }
			set { propertyOperator = value; }
		}
		/// <summary>
		/// Gets or sets the value the property is compared with.
		/// </summary>
		public Property Value
		{
			get { return value; }
			set { this.value = value; }
		}
		/// <summary>
		/// Gets or sets the identifier, in the owner document, of the reference to the document
		/// whose property is compared (category ReferencedProperty or FunctionParameter).
		/// </summary>
		public int DocRefId
		{
			get { return docRefId; }
			set { docRefId = value; }
		}
		/// <summary>
		/// Gets or sets the identifier of the function parameter (category FunctionParameter).
		/// </summary>
		public int FunctionParameterId
		{
			get { return functionParameterId; }
			set { functionParameterId = value; }
		}
		/// <summary>
		/// Gets or sets the document holding the references the condition names.
		/// </summary>
		public IDocument OwnerDocument
		{
			get { return ownerDocument; }
			set { ownerDocument = value; }
		}
		/// <summary>
		/// Gets or sets the row showing the condition in an editor.
		/// </summary>
		public int RowIndex
		{
			get { return rowIndex; }
			set { rowIndex = value; }
		}

		/// <inheritdoc />
		public override PropertyConditionType Type => PropertyConditionType.Field;

		/// <summary>
		/// Indicates whether the property of the definition in the set satisfies the operator with
		/// the value; a property missing from the set is blank and satisfies no other operator.
		/// </summary>
		public override bool IsSatisfiedBy(UniversalPropertyList inProperties)
		{
			int lIx = inProperties.IndexOf(definitionId);
			Property lProperty = lIx < 0 ? null : inProperties[lIx].Value;
			if (propertyOperator == PropertyOperator.Blank || propertyOperator == PropertyOperator.NotBlank)
			{
				bool lIsBlank = lProperty == null || lProperty.IsEmpty || string.IsNullOrEmpty(lProperty.ToString());
				return lIsBlank == (propertyOperator == PropertyOperator.Blank);
			}
			return lProperty != null && lProperty.Satisfies(propertyOperator, value);
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return new PropertyFieldCondition(this);
		}

		/// <inheritdoc />
		public override void Write(IWriter inWriter)
		{
			inWriter.Write((int)propertyCategory);
			definitionId.Write(inWriter);
			inWriter.Write(docRefId);
			inWriter.Write(functionParameterId);
			inWriter.Write((byte)propertyOperator);
			Property.WriteNew(inWriter, value);
		}

		#region Private

		private static Func<Gun, IPdmPropertyDefinition> searchPropertyDefinition;
		private static Func<PropertyFieldCondition, IPropertyDefinition> searchPropertyFieldDefinition;

		private PdmPropertyCategory propertyCategory;
		private Gun definitionId = Gun.Empty;
		[NonSerialized]
		private IPropertyDefinition propertyDefinition;
		private int docRefId;
		private int functionParameterId;
		[NonSerialized]
		private IDocument ownerDocument;
		private PropertyOperator propertyOperator;
		private Property value;
		private int rowIndex = -1;

		#endregion
	}
}
