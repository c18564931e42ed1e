/*
 * Holds a fixed set of universal property definitions in static fields and exposes each one
 * through a get-only property. The fields are filled only by the internal StartSession method.
 * StartSession builds each definition through Make, which turns a name string into an SX.Gun under
 * the shared ZalsaNiaDomain string and pairs it with a category, a property type and three
 * visibility flags (PDM, search, BOM). StartSession passes each result to
 * UniversalPropertyDefinitionStore.AddDefinition right after building it. Once the definitions
 * exist, StartSession loads this class's embedded resources and adds localized display strings to
 * SX.Globalization.Dictionary, keyed by the definitions' FullName values and by the domain string
 * itself. Reading any property before StartSession has run returns the field's default value, so
 * callers must wait until the session has started.
 */
namespace ZalsaNia.Kernel.TX.Properties
{
  #region Summary

  /// <summary>
  /// The universal property definitions.
  /// </summary>
  public static class UniversalPropertyDefinitions
  {
    #region Fields

    /// <summary>
    /// These fields are written only by the assignments in StartSession; Make never touches them,
    /// and the properties only read them. Until StartSession runs, each one holds its type's
    /// default value.
    /// </summary>
    static UniversalPropertyDefinition angle;
    static UniversalPropertyDefinition anglePinTemplateAssociation;
    /// <summary>
    /// Built with PropertyType.Element in the Drafting category, with all three visibility flags
    /// false, so it is hidden from PDM, search and BOM alike.
    /// </summary>
    static UniversalPropertyDefinition annexDocumentProvider;
    /// <summary>
    /// Its property type is not a built-in PropertyType member; StartSession declares the
    /// Bom.AssemblyTypeForBom enumeration and then looks its type up before building this
    /// definition.
    /// </summary>
    static UniversalPropertyDefinition assemblyTypeForBom;
    static UniversalPropertyDefinition author;
    /// <summary>
    /// Registered under the name "BaffleLineTemplateAssociation", not "Baffle…", and its display
    /// string comes from the resource key "Baffle"; its identifier depends on the registered name,
    /// not on this field's name.
    /// </summary>
    static UniversalPropertyDefinition baffleTemplateAssociation;
    static UniversalPropertyDefinition baseShapeTemplateAssociation;
    static UniversalPropertyDefinition code;
    static UniversalPropertyDefinition comment;
    /// <summary>
    /// The identifier for this field is built from the string "ErpPartNumber", while its display
    /// text comes from the resource key "Complementary Part Number".
    /// </summary>
    static UniversalPropertyDefinition complementaryPartNumber;
    /// <summary>
    /// An integer definition that is visible in PDM only; its search and BOM flags are false.
    /// </summary>
    static UniversalPropertyDefinition contributorLicenseModuleIdentifier;
    static UniversalPropertyDefinition coreCavityBlockTemplateAssociation;
    static UniversalPropertyDefinition creationDate;
    static UniversalPropertyDefinition customer;
    static UniversalPropertyDefinition customerAddress;
    static UniversalPropertyDefinition customerContact;
    static UniversalPropertyDefinition customerEmailAddress;
    static UniversalPropertyDefinition customerIdentificationNumber;
    static UniversalPropertyDefinition customerPhoneNumber;
    static UniversalPropertyDefinition customerProjectDescription;
    static UniversalPropertyDefinition customerProjectIdentificationNumber;
    /// <summary>
    /// Set up in StartSession like the others, as a Boolean in the General category that is visible
    /// only in PDM.
    /// </summary>
    static UniversalPropertyDefinition deletableOnlyWithParentDocument;
    static UniversalPropertyDefinition deliveryDate;
    static UniversalPropertyDefinition depth;
    static UniversalPropertyDefinition derivationTemplateAssociation;
    static UniversalPropertyDefinition description;
    /// <summary>
    /// A text definition in the General category with only the PDM flag set. Its field and property
    /// sit among the D entries, but its registered name begins with "License".
    /// </summary>
    static UniversalPropertyDefinition licenseDatabaseSignature;
    static UniversalPropertyDefinition diameter;
    static UniversalPropertyDefinition dimensions;
    static UniversalPropertyDefinition domain;
    static UniversalPropertyDefinition draftingFormat;
    static UniversalPropertyDefinition drivingDefinition;
    static UniversalPropertyDefinition electrodeTemplateAssociation;
    static UniversalPropertyDefinition enclosingProjectedArea;
    static UniversalPropertyDefinition laminateTemplateAssociation;
    static UniversalPropertyDefinition erpClassification;
    static UniversalPropertyDefinition explicitFamilyDocument;
    static UniversalPropertyDefinition extrudedBarTemplateAssociation;
    static UniversalPropertyDefinition frozenDocument;
    static UniversalPropertyDefinition functionDefinition;
    static UniversalPropertyDefinition genericDocumentType;
    static UniversalPropertyDefinition ghostDocument;
    static UniversalPropertyDefinition height;
    /// <summary>
    /// The only definition that uses an ElementListPropertyType. StartSession creates that type
    /// instance inline, and all three visibility flags are false.
    /// </summary>
    static UniversalPropertyDefinition indexableElements;
    static UniversalPropertyDefinition plasticSprueTemplateAssociation;
    static UniversalPropertyDefinition insertTemplateAssociation;
    static UniversalPropertyDefinition instanceDocument;
    static UniversalPropertyDefinition invalidDocument;
    static UniversalPropertyDefinition isSlave;
    static UniversalPropertyDefinition isWorkspace;
    static UniversalPropertyDefinition isWorkspaceBackground;
    static UniversalPropertyDefinition isWorkspaceContextAssembly;
    static UniversalPropertyDefinition length;
    static UniversalPropertyDefinition licenseProvider;
    static UniversalPropertyDefinition majorRevision;
    static UniversalPropertyDefinition manufacturer;
    static UniversalPropertyDefinition manufacturerPartNumber;
    static UniversalPropertyDefinition mass;
    static UniversalPropertyDefinition minorRevision;
    static UniversalPropertyDefinition mirrorTemplateAssociation;
    static UniversalPropertyDefinition modificationDate;
    static UniversalPropertyDefinition multipleClassifying;
    static UniversalPropertyDefinition name;
    static UniversalPropertyDefinition needsRefreshingDocument;
    static UniversalPropertyDefinition pageCount;
    static UniversalPropertyDefinition partCount;
    static UniversalPropertyDefinition partialPartTemplateAssociation;
    static UniversalPropertyDefinition partNumber;
    static UniversalPropertyDefinition partTypeForBom;
    static UniversalPropertyDefinition pinTemplateAssociation;
    static UniversalPropertyDefinition plateTemplateAssociation;
    /// <summary>
    /// Registered under "projectedArea" with a lower-case first letter, unlike the other registered
    /// names. The identifier is built from that exact spelling.
    /// </summary>
    static UniversalPropertyDefinition projectedArea;
    static UniversalPropertyDefinition projectAuthor;
    static UniversalPropertyDefinition projectCategory;
    static UniversalPropertyDefinition projectCreationDate;
    static UniversalPropertyDefinition projectDescription;
    static UniversalPropertyDefinition projectName;
    static UniversalPropertyDefinition projectPartNumber;
    static UniversalPropertyDefinition projectType;
    static UniversalPropertyDefinition projectVerifier;
    /// <summary>
    /// Despite the field name, this is registered as "ProjectVersion" in the Project category,
    /// while its display string uses the resource key "License Version".
    /// </summary>
    static UniversalPropertyDefinition licenseVersion;
    /// <summary>
    /// Registered under the shorter name "PublicKey"; the display string comes from "License Public
    /// Key".
    /// </summary>
    static UniversalPropertyDefinition licensePublicKey;
    static UniversalPropertyDefinition radius;
    /// <summary>
    /// Registered under "Saving date", with a space and a lower-case d. That string is what forms
    /// the identifier, and the display lookup uses the separate key "Saving Date".
    /// </summary>
    static UniversalPropertyDefinition savingDate;
    static UniversalPropertyDefinition scaleFactor;
    static UniversalPropertyDefinition singleProvidingFunction;
    static UniversalPropertyDefinition slideTemplateAssociation;
    /// <summary>
    /// Typed by the StandardType enumeration, which StartSession looks up by GUID without declaring
    /// it first in this class.
    /// </summary>
    static UniversalPropertyDefinition standard;
    static UniversalPropertyDefinition surfaceArea;
    static UniversalPropertyDefinition text;
    static UniversalPropertyDefinition thickness;
    static UniversalPropertyDefinition trueModificationSearch;
    /// <summary>
    /// Inside Make, a local variable with this same name hides this field, so code added there that
    /// means to reach the field must qualify it with the class name.
    /// </summary>
    static UniversalPropertyDefinition universalIdentifier;
    /// <summary>
    /// One of the few definitions built with all three visibility flags false; it is a Boolean in
    /// the General category.
    /// </summary>
    static UniversalPropertyDefinition createNewUniversalIdentifierAtCopy;
    static UniversalPropertyDefinition unexportableDocument;
    static UniversalPropertyDefinition unmovableDocument;
    static UniversalPropertyDefinition unsynchronizableDocument;
    /// <summary>
    /// Registered as "LicenseModuleIdentifier" without the "User" prefix; the display string uses
    /// "User License Module Identifier".
    /// </summary>
    static UniversalPropertyDefinition userLicenseModuleIdentifier;
    static UniversalPropertyDefinition verifier;
    static UniversalPropertyDefinition virtualDocument;
    static UniversalPropertyDefinition volume;
    static UniversalPropertyDefinition width;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Gets the angle.
    /// </summary>
    public static UniversalPropertyDefinition Angle
    {
      // Like every property here, this just returns the field StartSession assigned. The
      // definition is a real value in angle units, in the Dimension category, visible in PDM,
      // search and BOM.
      get { return angle; }
    }
    /// <summary>
    /// Gets the anglePinTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition AnglePinTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category, visible in PDM and search but not BOM. Its
      // display text comes from the resource key "Angle Pin".
      get { return anglePinTemplateAssociation; }
    }
    /// <summary>
    /// Gets the annexDocumentProvider.
    /// </summary>
    public static UniversalPropertyDefinition AnnexDocumentProvider
    {
      // Returns the Element-typed Drafting definition, which is built with all visibility flags
      // false.
      get { return annexDocumentProvider; }
    }
    /// <summary>
    /// Gets the assemblyTypeForBom.
    /// </summary>
    public static UniversalPropertyDefinition AssemblyTypeForBom
    {
      // The value type here is the enumeration PropertyType found for Bom.AssemblyTypeForBom. It
      // is visible in PDM only.
      get { return assemblyTypeForBom; }
    }
    /// <summary>
    /// Gets the author.
    /// </summary>
    public static UniversalPropertyDefinition Author
    {
      // A plain text definition in the General category, visible in PDM, search and BOM.
      get { return author; }
    }
    /// <summary>
    /// Gets the baffleTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition BaffleTemplateAssociation
    {
      // Backed by the definition registered as "BaffleLineTemplateAssociation". Code that looks it
      // up by name must use that string, not the property name.
      get { return baffleTemplateAssociation; }
    }
    /// <summary>
    /// Gets the baseShapeTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition BaseShapeTemplateAssociation
    {
      get { return baseShapeTemplateAssociation; }
    }
    /// <summary>
    /// Gets the code.
    /// </summary>
    public static UniversalPropertyDefinition Code
    {
      // A Text definition in the General category with all three flags set.
      get { return code; }
    }
    /// <summary>
    /// Gets the comment.
    /// </summary>
    public static UniversalPropertyDefinition Comment
    {
      // Uses PropertyType.LocalizableText rather than Text, as Description, Name, Domain,
      // ProjectDescription and ProjectName also do.
      get { return comment; }
    }
    /// <summary>
    /// The definition behind this property is registered under the name "ErpPartNumber" in the
    /// General category, as text visible in PDM, search and BOM.
    /// </summary>
    public static UniversalPropertyDefinition ComplementaryPartNumber
    {
      get { return complementaryPartNumber; }
    }
    /// <summary>
    /// An integer in the General category, visible in PDM only; the display key is "Contributor
    /// License Module Identifier".
    /// </summary>
    public static UniversalPropertyDefinition ContributorLicenseModuleIdentifier
    {
      get { return contributorLicenseModuleIdentifier; }
    }
    /// <summary>
    /// Gets the coreCavityBlockTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition CoreCavityBlockTemplateAssociation
    {
      get { return coreCavityBlockTemplateAssociation; }
    }
    /// <summary>
    /// Gets the creationDate.
    /// </summary>
    public static UniversalPropertyDefinition CreationDate
    {
      // A DateTime definition in the General category with all three flags set. It is built after
      // the customer block in StartSession, even though its field comes before them.
      get { return creationDate; }
    }
    /// <summary>
    /// Gets the customer.
    /// </summary>
    public static UniversalPropertyDefinition Customer
    {
      // The Customer definitions are all Text in the Project category with all three flags true,
      // unlike Author or Code, which sit in General.
      get { return customer; }
    }
    /// <summary>
    /// Gets the customerAddress.
    /// </summary>
    public static UniversalPropertyDefinition CustomerAddress
    {
      // Project-category text, registered as "CustomerAddress".
      get { return customerAddress; }
    }
    /// <summary>
    /// Gets the customerContact.
    /// </summary>
    public static UniversalPropertyDefinition CustomerContact
    {
      // Project-category text, registered as "CustomerContact".
      get { return customerContact; }
    }
    /// <summary>
    /// Gets the customerEmailAddress.
    /// </summary>
    public static UniversalPropertyDefinition CustomerEmailAddress
    {
      // Project-category text, registered as "CustomerEmailAddress"; the property type is plain
      // Text, with no format of its own.
      get { return customerEmailAddress; }
    }
    /// <summary>
    /// Gets the customerIdentificationNumber.
    /// </summary>
    public static UniversalPropertyDefinition CustomerIdentificationNumber
    {
      // Project-category text, registered as "CustomerIdentificationNumber"; despite the name, its
      // type is Text, not Integer.
      get { return customerIdentificationNumber; }
    }
    /// <summary>
    /// Gets the customerPhoneNumber.
    /// </summary>
    public static UniversalPropertyDefinition CustomerPhoneNumber
    {
      // Project-category text, registered as "CustomerPhoneNumber".
      get { return customerPhoneNumber; }
    }
    /// <summary>
    /// Gets the customerProjectDescription.
    /// </summary>
    public static UniversalPropertyDefinition CustomerProjectDescription
    {
      // Plain Text, unlike ProjectDescription, which is LocalizableText.
      get { return customerProjectDescription; }
    }
    /// <summary>
    /// Gets the customerProjectIdentificationNumber.
    /// </summary>
    public static UniversalPropertyDefinition CustomerProjectIdentificationNumber
    {
      // Project-category text, visible in PDM, search and BOM.
      get { return customerProjectIdentificationNumber; }
    }
    /// <summary>
    /// Gets the deliveryDate.
    /// </summary>
    public static UniversalPropertyDefinition DeliveryDate
    {
      // A DateTime in the Project category, whereas CreationDate and ModificationDate are in
      // General.
      get { return deliveryDate; }
    }
    /// <summary>
    /// Gets the depth.
    /// </summary>
    public static UniversalPropertyDefinition Depth
    {
      // A real value in length units, in the Dimension category, visible everywhere. Each
      // length-typed definition gets its own new RealPropertyType instance.
      get { return depth; }
    }
    /// <summary>
    /// Gets the description.
    /// </summary>
    public static UniversalPropertyDefinition Description
    {
      // LocalizableText in the General category with all three flags set.
      get { return description; }
    }
    /// <summary>
    /// A text definition registered as "LicenseDatabaseSignature", with only the PDM flag set.
    /// </summary>
    public static UniversalPropertyDefinition LicenseDatabaseSignature
    {
      get { return licenseDatabaseSignature; }
    }
    /// <summary>
    /// Gets the diameter.
    /// </summary>
    public static UniversalPropertyDefinition Diameter
    {
      // A real value in length units, like Depth, Height, Length, Radius, Thickness and Width.
      get { return diameter; }
    }
    /// <summary>
    /// Gets the dimensions.
    /// </summary>
    public static UniversalPropertyDefinition Dimensions
    {
      // Despite the similar name, this is a single Text value in the General category, not a real
      // value in the Dimension category.
      get { return dimensions; }
    }
    /// <summary>
    /// Gets the domain.
    /// </summary>
    public static UniversalPropertyDefinition Domain
    {
      // A LocalizableText definition visible in PDM and search but not BOM. It is separate from
      // the ZalsaNiaDomain string that prefixes every identifier in this class.
      get { return domain; }
    }
    /// <summary>
    /// Gets the draftingFormat.
    /// </summary>
    public static UniversalPropertyDefinition DraftingFormat
    {
      // Text in the Drafting category, visible in PDM and search but not BOM.
      get { return draftingFormat; }
    }
    /// <summary>
    /// Gets the drivingDefinition.
    /// </summary>
    public static UniversalPropertyDefinition DrivingDefinition
    {
      // A Boolean in the General category with only the PDM flag set.
      get { return drivingDefinition; }
    }
    /// <summary>
    /// A Boolean in the General category with only the PDM flag set. StartSession builds it just
    /// after the ErpPartNumber definition.
    /// </summary>
    public static UniversalPropertyDefinition DeletableOnlyWithParentDocument
    {
      get { return deletableOnlyWithParentDocument; }
    }
    /// <summary>
    /// Gets the derivationTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition DerivationTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category, visible in PDM and search only.
      get { return derivationTemplateAssociation; }
    }
    /// <summary>
    /// Gets the electrodeTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition ElectrodeTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category; its display key is just "Electrode".
      get { return electrodeTemplateAssociation; }
    }
    /// <summary>
    /// Gets the enclosingProjectedArea.
    /// </summary>
    public static UniversalPropertyDefinition EnclosingProjectedArea
    {
      // A real value in area units, in the Dimension category; ProjectedArea and SurfaceArea share
      // this unit type.
      get { return enclosingProjectedArea; }
    }
    /// <summary>
    /// Gets the laminateTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition LaminateTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category; StartSession builds it near the end of the
      // template block, though its field sits among the E entries.
      get { return laminateTemplateAssociation; }
    }
    /// <summary>
    /// Gets the erpClassification.
    /// </summary>
    public static UniversalPropertyDefinition ErpClassification
    {
      // Text in the General category, visible in PDM only.
      get { return erpClassification; }
    }
    /// <summary>
    /// Gets the explicitFamilyDocument.
    /// </summary>
    public static UniversalPropertyDefinition ExplicitFamilyDocument
    {
      // A Boolean visible in PDM only; its display key is "Explicit Family".
      get { return explicitFamilyDocument; }
    }
    /// <summary>
    /// Gets the extrudedBarTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition ExtrudedBarTemplateAssociation
    {
      // The first definition StartSession builds in its template-association block.
      get { return extrudedBarTemplateAssociation; }
    }
    /// <summary>
    /// Gets the frozenDocument.
    /// </summary>
    public static UniversalPropertyDefinition FrozenDocument
    {
      // A Boolean visible in PDM and search but not BOM; the display key drops the "Document"
      // suffix and reads "Frozen".
      get { return frozenDocument; }
    }
    /// <summary>
    /// Gets the functionDefinition.
    /// </summary>
    public static UniversalPropertyDefinition FunctionDefinition
    {
      // A Boolean with only the PDM flag set, like SingleProvidingFunction.
      get { return functionDefinition; }
    }
    /// <summary>
    /// Gets the genericDocumentType.
    /// </summary>
    public static UniversalPropertyDefinition GenericDocumentType
    {
      // Text in the General category, visible in PDM only.
      get { return genericDocumentType; }
    }
    /// <summary>
    /// Gets the ghostDocument.
    /// </summary>
    public static UniversalPropertyDefinition GhostDocument
    {
      // A Boolean visible in PDM and search; the display key is "Ghost".
      get { return ghostDocument; }
    }
    /// <summary>
    /// Gets the height.
    /// </summary>
    public static UniversalPropertyDefinition Height
    {
      // A real value in length units in the Dimension category.
      get { return height; }
    }
    /// <summary>
    /// Gets the indexableElements.
    /// </summary>
    public static UniversalPropertyDefinition IndexableElements
    {
      // The element-list definition; it is hidden in PDM, search and BOM.
      get { return indexableElements; }
    }
    /// <summary>
    /// Gets the plasticSprueTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition PlasticSprueTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category, with the resource key "PlasticSprue",
      // written without a space.
      get { return plasticSprueTemplateAssociation; }
    }
    /// <summary>
    /// Gets the insertTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition InsertTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category with the display key "Insert".
      get { return insertTemplateAssociation; }
    }
    /// <summary>
    /// Gets the instanceDocument.
    /// </summary>
    public static UniversalPropertyDefinition InstanceDocument
    {
      // A Boolean visible in PDM and search; the display key is "Instance".
      get { return instanceDocument; }
    }
    /// <summary>
    /// Gets the invalidDocument.
    /// </summary>
    public static UniversalPropertyDefinition InvalidDocument
    {
      // A Boolean visible in PDM and search; the display key is "Invalid".
      get { return invalidDocument; }
    }
    /// <summary>
    /// Gets the isSlave.
    /// </summary>
    public static UniversalPropertyDefinition IsSlave
    {
      // A Boolean visible in PDM and search. Its display string is registered under the key
      // "Slave".
      get { return isSlave; }
    }
    /// <summary>
    /// Gets the isWorkspace.
    /// </summary>
    public static UniversalPropertyDefinition IsWorkspace
    {
      // The three IsWorkspace definitions are Booleans visible in PDM only. Their display keys are
      // "Workspace", "WorkspaceBackground" and "WorkspaceContextAssembly", without spaces.
      get { return isWorkspace; }
    }
    /// <summary>
    /// Gets the isWorkspaceBackground.
    /// </summary>
    public static UniversalPropertyDefinition IsWorkspaceBackground
    {
      get { return isWorkspaceBackground; }
    }
    /// <summary>
    /// Gets the isWorkspaceContextAssembly.
    /// </summary>
    public static UniversalPropertyDefinition IsWorkspaceContextAssembly
    {
      get { return isWorkspaceContextAssembly; }
    }
    /// <summary>
    /// Gets the length.
    /// </summary>
    public static UniversalPropertyDefinition Length
    {
      // A real value in length units, visible in PDM, search and BOM.
      get { return length; }
    }
    /// <summary>
    /// Returns the definition registered as "ProjectVersion" in the Project category, typed as text
    /// and visible in PDM only.
    /// </summary>
    public static UniversalPropertyDefinition LicenseVersion
    {
      get { return licenseVersion; }
    }
    /// <summary>
    /// Text in the General category, registered as "LicenseProvider" and visible in PDM only.
    /// </summary>
    public static UniversalPropertyDefinition LicenseProvider
    {
      get { return licenseProvider; }
    }
    /// <summary>
    /// Returns the definition registered as "PublicKey": text in the General category, visible in
    /// PDM only.
    /// </summary>
    public static UniversalPropertyDefinition LicensePublicKey
    {
      get { return licensePublicKey; }
    }

    /// <summary>
    /// Gets the majorRevision.
    /// </summary>
    public static UniversalPropertyDefinition MajorRevision
    {
      // MajorRevision is visible in PDM, search and BOM, while MinorRevision has only the PDM
      // flag, even though both are Text in General.
      get { return majorRevision; }
    }
    /// <summary>
    /// Gets the manufacturer.
    /// </summary>
    public static UniversalPropertyDefinition Manufacturer
    {
      get { return manufacturer; }
    }
    /// <summary>
    /// Gets the manufacturerPartNumber.
    /// </summary>
    public static UniversalPropertyDefinition ManufacturerPartNumber
    {
      get { return manufacturerPartNumber; }
    }
    /// <summary>
    /// Gets the mass.
    /// </summary>
    public static UniversalPropertyDefinition Mass
    {
      // A real value in mass units in the Dimension category, visible everywhere.
      get { return mass; }
    }
    /// <summary>
    /// Gets the minorRevision.
    /// </summary>
    public static UniversalPropertyDefinition MinorRevision
    {
      // Text with only the PDM flag set; compare MajorRevision, which has all three.
      get { return minorRevision; }
    }
    /// <summary>
    /// Gets the mirrorTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition MirrorTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category with the display key "Mirror".
      get { return mirrorTemplateAssociation; }
    }
    /// <summary>
    /// Gets the modificationDate.
    /// </summary>
    public static UniversalPropertyDefinition ModificationDate
    {
      get { return modificationDate; }
    }
    /// <summary>
    /// Gets the multipleClassifying.
    /// </summary>
    public static UniversalPropertyDefinition MultipleClassifying
    {
      // A Boolean in the General category with only the PDM flag set.
      get { return multipleClassifying; }
    }
    /// <summary>
    /// Gets the name.
    /// </summary>
    public static UniversalPropertyDefinition Name
    {
      // LocalizableText in the General category, visible in PDM, search and BOM.
      get { return name; }
    }
    /// <summary>
    /// Gets the needsRefreshingDocument.
    /// </summary>
    public static UniversalPropertyDefinition NeedsRefreshingDocument
    {
      // A Boolean visible in PDM and search; the display key is "Needs Refreshing".
      get { return needsRefreshingDocument; }
    }
    /// <summary>
    /// Gets the pageCount.
    /// </summary>
    public static UniversalPropertyDefinition PageCount
    {
      // An integer in the Drafting category, visible in PDM and search but not BOM.
      get { return pageCount; }
    }
    /// <summary>
    /// Gets the partCount.
    /// </summary>
    public static UniversalPropertyDefinition PartCount
    {
      // An integer in the General category, visible in all three, unlike PageCount.
      get { return partCount; }
    }
    /// <summary>
    /// Gets the partialPartTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition PartialPartTemplateAssociation
    {
      get { return partialPartTemplateAssociation; }
    }
    /// <summary>
    /// Gets the partNumber.
    /// </summary>
    public static UniversalPropertyDefinition PartNumber
    {
      // Text in the General category with all three flags set.
      get { return partNumber; }
    }
    /// <summary>
    /// Gets the partTypeForBom.
    /// </summary>
    public static UniversalPropertyDefinition PartTypeForBom
    {
      // Typed by the enumeration PropertyType found for Bom.PartTypeForBom, visible in PDM only.
      get { return partTypeForBom; }
    }
    /// <summary>
    /// Gets the pinTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition PinTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category with the display key "Pin".
      get { return pinTemplateAssociation; }
    }
    /// <summary>
    /// Gets the plateTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition PlateTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category with the display key "Plate".
      get { return plateTemplateAssociation; }
    }
    /// <summary>
    /// Gets the projectedArea.
    /// </summary>
    public static UniversalPropertyDefinition ProjectedArea
    {
      // Backed by the definition registered as "projectedArea", lower-case first letter included;
      // it is a real value in area units.
      get { return projectedArea; }
    }
    /// <summary>
    /// Gets the projectAuthor.
    /// </summary>
    public static UniversalPropertyDefinition ProjectAuthor
    {
      // The Project* definitions are in the Project category with all three flags set.
      get { return projectAuthor; }
    }
    /// <summary>
    /// Gets the projectCategory.
    /// </summary>
    public static UniversalPropertyDefinition ProjectCategory
    {
      get { return projectCategory; }
    }
    /// <summary>
    /// Gets the projectCreationDate.
    /// </summary>
    public static UniversalPropertyDefinition ProjectCreationDate
    {
      // A DateTime in the Project category.
      get { return projectCreationDate; }
    }
    /// <summary>
    /// Gets the projectDescription.
    /// </summary>
    public static UniversalPropertyDefinition ProjectDescription
    {
      // LocalizableText in the Project category, whereas CustomerProjectDescription is plain Text.
      get { return projectDescription; }
    }
    /// <summary>
    /// Gets the projectName.
    /// </summary>
    public static UniversalPropertyDefinition ProjectName
    {
      // LocalizableText in the Project category.
      get { return projectName; }
    }
    /// <summary>
    /// Gets the projectPartNumber.
    /// </summary>
    public static UniversalPropertyDefinition ProjectPartNumer
    {
      // The property name ProjectPartNumer differs from both the field projectPartNumber and the
      // registered name "ProjectPartNumber"; callers use the property name as written here.
      get { return projectPartNumber; }
    }
    /// <summary>
    /// Gets the projectType.
    /// </summary>
    public static UniversalPropertyDefinition ProjectType
    {
      // Text in the Project category, visible everywhere.
      get { return projectType; }
    }
    /// <summary>
    /// Gets the projectVerifier.
    /// </summary>
    public static UniversalPropertyDefinition ProjectVerifier
    {
      // Project-category text visible in PDM, search and BOM, whereas Verifier in General is not
      // visible in BOM.
      get { return projectVerifier; }
    }
    /// <summary>
    /// Gets the radius.
    /// </summary>
    public static UniversalPropertyDefinition Radius
    {
      // A real value in length units in the Dimension category.
      get { return radius; }
    }
    /// <summary>
    /// Gets the savingDate.
    /// </summary>
    public static UniversalPropertyDefinition SavingDate
    {
      // Backed by the definition registered as "Saving date"; it is a DateTime visible in PDM
      // only.
      get { return savingDate; }
    }
    /// <summary>
    /// Gets the scaleFactor.
    /// </summary>
    public static UniversalPropertyDefinition ScaleFactor
    {
      // Uses the dedicated PropertyType.ScaleFactor in the Drafting category, visible in PDM and
      // search; its display key is "Scale".
      get { return scaleFactor; }
    }
    /// <summary>
    /// Gets the singleProvidingFunction.
    /// </summary>
    public static UniversalPropertyDefinition SingleProvidingFunction
    {
      // A Boolean with only the PDM flag set.
      get { return singleProvidingFunction; }
    }
    /// <summary>
    /// Gets the slideTemplateAssociation.
    /// </summary>
    public static UniversalPropertyDefinition SlideTemplateAssociation
    {
      // A Boolean in the TemplateAssociation category with the display key "Slide".
      get { return slideTemplateAssociation; }
    }
    /// <summary>
    /// Gets the standard.
    /// </summary>
    public static UniversalPropertyDefinition Standard
    {
      // The type is the enumeration PropertyType found for StandardType's GUID at session start;
      // it is visible in PDM, search and BOM.
      get { return standard; }
    }
    /// <summary>
    /// Gets the surfaceArea.
    /// </summary>
    public static UniversalPropertyDefinition SurfaceArea
    {
      // A real value in area units in the Dimension category.
      get { return surfaceArea; }
    }
    /// <summary>
    /// Gets the text.
    /// </summary>
    public static UniversalPropertyDefinition Text
    {
      // Text in the General category with all visibility flags false.
      get { return text; }
    }
    /// <summary>
    /// Gets the thickness.
    /// </summary>
    public static UniversalPropertyDefinition Thickness
    {
      // A real value in length units; StartSession builds it after the template-association block,
      // not with the other dimensions.
      get { return thickness; }
    }
    /// <summary>
    /// Gets the trueModificationSearch.
    /// </summary>
    public static UniversalPropertyDefinition TrueModificationSearch
    {
      // A Boolean visible in PDM and search.
      get { return trueModificationSearch; }
    }
    /// <summary>
    /// Gets the universalIdentifier.
    /// </summary>
    public static UniversalPropertyDefinition UniversalIdentifier
    {
      // Typed as PropertyType.Gun, the same kind of value that Make builds for every definition's
      // own identifier; visible in PDM only.
      get { return universalIdentifier; }
    }
    /// <summary>
    /// Gets the createNewUniversalIdentifierAtCopy.
    /// </summary>
    public static UniversalPropertyDefinition CreateNewUniversalIdentifierAtCopy
    {
      // A Boolean with all three visibility flags false.
      get { return createNewUniversalIdentifierAtCopy; }
    }
    /// <summary>
    /// Gets the unexportableDocument.
    /// </summary>
    public static UniversalPropertyDefinition UnexportableDocument
    {
      // A Boolean visible in PDM only.
      get { return unexportableDocument; }
    }
    /// <summary>
    /// Gets the unmovableDocument.
    /// </summary>
    public static UniversalPropertyDefinition UnmovableDocument
    {
      // A Boolean visible in PDM only.
      get { return unmovableDocument; }
    }
    /// <summary>
    /// Gets the unsynchronizableDocument.
    /// </summary>
    public static UniversalPropertyDefinition UnsynchronizableDocument
    {
      // A Boolean visible in PDM only.
      get { return unsynchronizableDocument; }
    }
    /// <summary>
    /// Returns the integer definition registered as "LicenseModuleIdentifier", visible in PDM only.
    /// </summary>
    public static UniversalPropertyDefinition UserLicenseModuleIdentifier
    {
      get { return userLicenseModuleIdentifier; }
    }
    /// <summary>
    /// Gets the verifier.
    /// </summary>
    public static UniversalPropertyDefinition Verifier
    {
      // Text in the General category, visible in PDM and search but not BOM.
      get { return verifier; }
    }
    /// <summary>
    /// Gets the virtualDocument.
    /// </summary>
    public static UniversalPropertyDefinition VirtualDocument
    {
      // A Boolean visible in PDM only.
      get { return virtualDocument; }
    }
    /// <summary>
    /// Gets the volume.
    /// </summary>
    public static UniversalPropertyDefinition Volume
    {
      // A real value in volume units in the Dimension category.
      get { return volume; }
    }
    /// <summary>
    /// Gets the width.
    /// </summary>
    public static UniversalPropertyDefinition Width
    {
      // A real value in length units; it is the last definition StartSession builds.
      get { return width; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Initializes the properties.
    /// </summary>
    internal static void StartSession()
    {
      // General.
      angle = Make(UniversalPropertyCategories.Dimension, "Angle", new RealPropertyType(Units.UnitType.Angle), true, true, true);
      // Each definition is stored in its field before being handed to AddDefinition, so the
      // property and the store get the same Make result. Nothing here checks whether StartSession
      // has already run, so each call repeats every Make, AddDefinition and Dictionary.Add step.
      UniversalPropertyDefinitionStore.AddDefinition(angle);
            
      // Element-typed and in the Drafting category, with all visibility flags false.
      annexDocumentProvider = Make(UniversalPropertyCategories.Drafting, "AnnexDocumentProvider", PropertyType.Element, false, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(annexDocumentProvider);

      // The enumeration has to be declared before FindEnumerationType is called on the next line,
      // because the lookup by the enum's GUID is what provides the property type.
      EnumerationPropertyType.DeclareEnumerationType(typeof(Bom.AssemblyTypeForBom), false);
      // The key here is Type.GUID of the enum. The PropertyType found by that key becomes the
      // definition's type on the following line.
      PropertyType assemblyTypeForBomType = EnumerationPropertyType.FindEnumerationType(typeof(Bom.AssemblyTypeForBom).GUID);
      assemblyTypeForBom = Make(UniversalPropertyCategories.General, "AssemblyTypeForBom", assemblyTypeForBomType, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(assemblyTypeForBom);
            
      // General-category text visible in PDM, search and BOM; Code follows the same pattern.
      author = Make(UniversalPropertyCategories.General, "Author", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(author);

      code = Make(UniversalPropertyCategories.General, "Code", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(code);
            
      // Comment uses LocalizableText, not Text, so it is built differently from Author and Code
      // despite sitting in the same category.
      comment = Make(UniversalPropertyCategories.General, "Comment", PropertyType.LocalizableText, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(comment);

      // Integer type with flags (true, false, false), meaning PDM only.
      contributorLicenseModuleIdentifier = Make(UniversalPropertyCategories.General, "ContributorLicenseModuleIdentifier", PropertyType.Integer, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(contributorLicenseModuleIdentifier);

      // The Customer block: eight Project-category Text definitions, each built with all three
      // flags true.
      customer = Make(UniversalPropertyCategories.Project, "Customer", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(customer);

      customerAddress = Make(UniversalPropertyCategories.Project, "CustomerAddress", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(customerAddress);
            
      customerContact = Make(UniversalPropertyCategories.Project, "CustomerContact", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(customerContact);
            
      customerEmailAddress = Make(UniversalPropertyCategories.Project, "CustomerEmailAddress", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(customerEmailAddress);
            
      customerIdentificationNumber = Make(UniversalPropertyCategories.Project, "CustomerIdentificationNumber", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(customerIdentificationNumber);
            
      customerPhoneNumber = Make(UniversalPropertyCategories.Project, "CustomerPhoneNumber", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(customerPhoneNumber);
            
      customerProjectDescription = Make(UniversalPropertyCategories.Project, "CustomerProjectDescription", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(customerProjectDescription);
            
      customerProjectIdentificationNumber = Make(UniversalPropertyCategories.Project, "CustomerProjectIdentificationNumber", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(customerProjectIdentificationNumber);
            
      // The statements run in the order written, which is the order AddDefinition receives the
      // definitions; this order is neither alphabetical by field nor the field declaration order.
      creationDate = Make(UniversalPropertyCategories.General, "CreationDate", PropertyType.DateTime, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(creationDate);
            
      // A DateTime in the Project category with all flags set.
      deliveryDate = Make(UniversalPropertyCategories.Project, "DeliveryDate", PropertyType.DateTime, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(deliveryDate);
            
      // A new RealPropertyType is created for each real-valued definition. The UnitType argument
      // (Length here, Angle, Area, Mass or Volume elsewhere) fixes the unit kind.
      depth = Make(UniversalPropertyCategories.Dimension, "Depth", new RealPropertyType(Units.UnitType.Length), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(depth);
            
      // LocalizableText in the General category, visible everywhere.
      description = Make(UniversalPropertyCategories.General, "Description", PropertyType.LocalizableText, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(description);
            
      // Text with only the PDM flag, registered as "LicenseDatabaseSignature".
      licenseDatabaseSignature = Make(UniversalPropertyCategories.General, "LicenseDatabaseSignature", PropertyType.Text, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(licenseDatabaseSignature);
            
      diameter = Make(UniversalPropertyCategories.Dimension, "Diameter", new RealPropertyType(Units.UnitType.Length), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(diameter);
            
      // A single Text value in the General category, not a real value in the Dimension category.
      dimensions = Make(UniversalPropertyCategories.General, "Dimensions", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(dimensions);
            
      // Flags (true, true, false): visible in PDM and search, hidden from BOM.
      domain = Make(UniversalPropertyCategories.General, "Domain", PropertyType.LocalizableText, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(domain);
            
      // Drafting-category text with the same PDM and search visibility as Domain.
      draftingFormat = Make(UniversalPropertyCategories.Drafting, "DraftingFormat", PropertyType.Text, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(draftingFormat);
            
      // The first of several Booleans built with (true, false, false), meaning PDM only.
      drivingDefinition = Make(UniversalPropertyCategories.General, "DrivingDefinition", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(drivingDefinition);
            
      // The string "ErpPartNumber" forms this definition's identifier, so renaming the field or
      // property does not change it, but editing this string does.
      complementaryPartNumber = Make(UniversalPropertyCategories.General, "ErpPartNumber", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(complementaryPartNumber);
            
      // A Boolean with only the PDM flag set.
      deletableOnlyWithParentDocument = Make(UniversalPropertyCategories.General, "DeletableOnlyWithParentDocument", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(deletableOnlyWithParentDocument);

      // A real value in area units; ProjectedArea and SurfaceArea are built the same way.
      enclosingProjectedArea = Make(UniversalPropertyCategories.Dimension, "EnclosingProjectedArea", new RealPropertyType(Units.UnitType.Area), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(enclosingProjectedArea);
            
      erpClassification = Make(UniversalPropertyCategories.General, "ErpClassification", PropertyType.Text, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(erpClassification);
            
      explicitFamilyDocument = Make(UniversalPropertyCategories.General, "ExplicitFamilyDocument", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(explicitFamilyDocument);
            
      // Frozen, Ghost, Instance, Invalid, IsSlave and NeedsRefreshing are Booleans built with
      // (true, true, false): visible in PDM and search.
      frozenDocument = Make(UniversalPropertyCategories.General, "FrozenDocument", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(frozenDocument);
            
      functionDefinition = Make(UniversalPropertyCategories.General, "FunctionDefinition", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(functionDefinition);
            
      genericDocumentType = Make(UniversalPropertyCategories.General, "GenericDocumentType", PropertyType.Text, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(genericDocumentType);
            
      ghostDocument = Make(UniversalPropertyCategories.General, "GhostDocument", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(ghostDocument);
            
      height = Make(UniversalPropertyCategories.Dimension, "Height", new RealPropertyType(Units.UnitType.Length), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(height);
            
      // The element list type is created inline, and all three flags are false, as for
      // AnnexDocumentProvider.
      indexableElements = Make(UniversalPropertyCategories.Drafting, "IndexableElements", new ElementListPropertyType(), false, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(indexableElements);
            
      instanceDocument = Make(UniversalPropertyCategories.General, "InstanceDocument", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(instanceDocument);
            
      invalidDocument = Make(UniversalPropertyCategories.General, "InvalidDocument", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(invalidDocument);

      isSlave = Make(UniversalPropertyCategories.General, "IsSlave", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(isSlave);

      // The three workspace Booleans are built with (true, false, false), meaning PDM only.
      isWorkspace = Make(UniversalPropertyCategories.General, "IsWorkspace", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(isWorkspace);

      isWorkspaceBackground = Make(UniversalPropertyCategories.General, "IsWorkspaceBackground", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(isWorkspaceBackground);

      isWorkspaceContextAssembly = Make(UniversalPropertyCategories.General, "IsWorkspaceContextAssembly", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(isWorkspaceContextAssembly);

      length = Make(UniversalPropertyCategories.Dimension, "Length", new RealPropertyType(Units.UnitType.Length), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(length);
            
      // The licenseVersion field is filled with a Project-category definition named
      // "ProjectVersion". Changing this string changes the identifier it is stored under.
      licenseVersion = Make(UniversalPropertyCategories.Project, "ProjectVersion", PropertyType.Text, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(licenseVersion);
            
      // Text in the General category with only the PDM flag set.
      licenseProvider = Make(UniversalPropertyCategories.General, "LicenseProvider", PropertyType.Text, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(licenseProvider);
            
      // Registered as "PublicKey", text in the General category, PDM only.
      licensePublicKey = Make(UniversalPropertyCategories.General, "PublicKey", PropertyType.Text, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(licensePublicKey);
            
      // MajorRevision gets all three flags, while MinorRevision a few lines below gets only PDM.
      majorRevision = Make(UniversalPropertyCategories.General, "MajorRevision", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(majorRevision);
            
      manufacturer = Make(UniversalPropertyCategories.General, "Manufacturer", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(manufacturer);
            
      manufacturerPartNumber = Make(UniversalPropertyCategories.General, "ManufacturerPartNumber", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(manufacturerPartNumber);
            
      // A real value in mass units in the Dimension category, visible everywhere.
      mass = Make(UniversalPropertyCategories.Dimension, "Mass", new RealPropertyType(Units.UnitType.Mass), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(mass);
            
      minorRevision = Make(UniversalPropertyCategories.General, "MinorRevision", PropertyType.Text, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(minorRevision);
            
      modificationDate = Make(UniversalPropertyCategories.General, "ModificationDate", PropertyType.DateTime, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(modificationDate);
            
      multipleClassifying = Make(UniversalPropertyCategories.General, "MultipleClassifying", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(multipleClassifying);
            
      name = Make(UniversalPropertyCategories.General, "Name", PropertyType.LocalizableText, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(name);
            
      needsRefreshingDocument = Make(UniversalPropertyCategories.General, "NeedsRefreshingDocument", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(needsRefreshingDocument);
            
      // PageCount is Drafting and hidden from BOM, while PartCount below is General and visible in
      // all three.
      pageCount = Make(UniversalPropertyCategories.Drafting, "PageCount", PropertyType.Integer, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(pageCount);

      partCount = Make(UniversalPropertyCategories.General, "PartCount", PropertyType.Integer, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(partCount);
            
      partNumber = Make(UniversalPropertyCategories.General, "PartNumber", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(partNumber);

      // Same declare-then-find order as for AssemblyTypeForBom; swapping these two lines would run
      // the lookup before the enum is declared.
      EnumerationPropertyType.DeclareEnumerationType(typeof(Bom.PartTypeForBom), false);
      PropertyType partTypeForBomType = EnumerationPropertyType.FindEnumerationType(typeof(Bom.PartTypeForBom).GUID);
      partTypeForBom = Make(UniversalPropertyCategories.General, "PartTypeForBom", partTypeForBomType, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(partTypeForBom);
            
      // The Project block (author, category, creation date, description, name, part number, type,
      // verifier) uses the Project category with all flags true.
      projectAuthor = Make(UniversalPropertyCategories.Project, "ProjectAuthor", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(projectAuthor);
            
      projectCategory = Make(UniversalPropertyCategories.Project, "ProjectCategory", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(projectCategory);
            
      projectCreationDate = Make(UniversalPropertyCategories.Project, "ProjectCreationDate", PropertyType.DateTime, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(projectCreationDate);
            
      projectDescription = Make(UniversalPropertyCategories.Project, "ProjectDescription", PropertyType.LocalizableText, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(projectDescription);
            
      // The registered name begins with a lower-case "p"; the display key used later is "Projected
      // Area".
      projectedArea = Make(UniversalPropertyCategories.Dimension, "projectedArea", new RealPropertyType(Units.UnitType.Area), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(projectedArea);
            
      projectName = Make(UniversalPropertyCategories.Project, "ProjectName", PropertyType.LocalizableText, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(projectName);
            
      projectPartNumber = Make(UniversalPropertyCategories.Project, "ProjectPartNumber", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(projectPartNumber);
            
      projectType = Make(UniversalPropertyCategories.Project, "ProjectType", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(projectType);
            
      projectVerifier = Make(UniversalPropertyCategories.Project, "ProjectVerifier", PropertyType.Text, true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(projectVerifier);
            
      radius = Make(UniversalPropertyCategories.Dimension, "Radius", new RealPropertyType(Units.UnitType.Length), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(radius);
            
      // The registered name "Saving date" includes a space. Because Make builds the identifier
      // from this exact string, any edit to it yields a different identifier.
      savingDate = Make(UniversalPropertyCategories.General, "Saving date", PropertyType.DateTime, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(savingDate);
            
      // Uses PropertyType.ScaleFactor, a dedicated type, in the Drafting category, visible in PDM
      // and search.
      scaleFactor = Make(UniversalPropertyCategories.Drafting, "ScaleFactor", PropertyType.ScaleFactor, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(scaleFactor);
            
      // A Boolean with only the PDM flag set.
      singleProvidingFunction = Make(UniversalPropertyCategories.General, "SingleProvidingFunction", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(singleProvidingFunction);
            
      // Unlike the two Bom enumerations, StandardType is looked up here without a
      // DeclareEnumerationType call in this method.
      standard = Make(UniversalPropertyCategories.General, "Standard", EnumerationPropertyType.FindEnumerationType(typeof(StandardType).GUID), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(standard);
            
      surfaceArea = Make(UniversalPropertyCategories.Dimension, "SurfaceArea", new RealPropertyType(Units.UnitType.Area), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(surfaceArea);

      // Template associations.
      extrudedBarTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "ExtrudedBarTemplateAssociation", PropertyType.Boolean, true, true, false);
      // The template-association block: each entry is a Boolean in the TemplateAssociation
      // category with flags (true, true, false), meaning visible in PDM and search but not BOM.
      UniversalPropertyDefinitionStore.AddDefinition(extrudedBarTemplateAssociation);

      derivationTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "DerivationTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(derivationTemplateAssociation);
            
      mirrorTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "MirrorTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(mirrorTemplateAssociation);
            
      partialPartTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "PartialPartTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(partialPartTemplateAssociation);
            
      baseShapeTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "BaseShapeTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(baseShapeTemplateAssociation);
            
      insertTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "InsertTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(insertTemplateAssociation);
            
      plateTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "PlateTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(plateTemplateAssociation);
            
      anglePinTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "AnglePinTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(anglePinTemplateAssociation);
            
      slideTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "SlideTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(slideTemplateAssociation);
            
      pinTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "PinTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(pinTemplateAssociation);
            
      // This one's registered name, "BaffleLineTemplateAssociation", differs from its field name,
      // and its display key is "Baffle".
      baffleTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "BaffleLineTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(baffleTemplateAssociation);
            
      coreCavityBlockTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "CoreCavityBlockTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(coreCavityBlockTemplateAssociation);
            
      electrodeTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "ElectrodeTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(electrodeTemplateAssociation);
            
      laminateTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "LaminateTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(laminateTemplateAssociation);
            
      plasticSprueTemplateAssociation = Make(UniversalPropertyCategories.TemplateAssociation, "PlasticSprueTemplateAssociation", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(plasticSprueTemplateAssociation);
            
      // The template-association block ends before this line; from here on the definitions return
      // to the General and Dimension categories. Text is built with all flags false.
      text = Make(UniversalPropertyCategories.General, "Text", PropertyType.Text, false, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(text);
            
      // A real value in length units in the Dimension category, built here rather than with Depth
      // and Height.
      thickness = Make(UniversalPropertyCategories.Dimension, "Thickness", new RealPropertyType(Units.UnitType.Length), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(thickness);
            
      // A Boolean visible in PDM and search.
      trueModificationSearch = Make(UniversalPropertyCategories.General, "TrueModificationSearch", PropertyType.Boolean, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(trueModificationSearch);

      unexportableDocument = Make(UniversalPropertyCategories.General, "UnexportableDocument", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(unexportableDocument);

      // Its type is PropertyType.Gun; it is visible in PDM only.
      universalIdentifier = Make(UniversalPropertyCategories.General, "UniversalIdentifier", PropertyType.Gun, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(universalIdentifier);

      // A Boolean with all three flags false, and one of only four definitions with no visibility
      // at all.
      createNewUniversalIdentifierAtCopy = Make(UniversalPropertyCategories.General, "CreateNewUniversalIdentifierAtCopy", PropertyType.Boolean, false, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(createNewUniversalIdentifierAtCopy);

      unmovableDocument = Make(UniversalPropertyCategories.General, "UnmovableDocument", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(unmovableDocument);
            
      unsynchronizableDocument = Make(UniversalPropertyCategories.General, "UnsynchronizableDocument", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(unsynchronizableDocument);
            
      // The field userLicenseModuleIdentifier gets the name "LicenseModuleIdentifier", while
      // ContributorLicenseModuleIdentifier keeps its full name.
      userLicenseModuleIdentifier = Make(UniversalPropertyCategories.General, "LicenseModuleIdentifier", PropertyType.Integer, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(userLicenseModuleIdentifier);
            
      // Verifier is Text with (true, true, false), unlike ProjectVersion's PDM-only flags and
      // ProjectVerifier's full visibility.
      verifier = Make(UniversalPropertyCategories.General, "Verifier", PropertyType.Text, true, true, false);
      UniversalPropertyDefinitionStore.AddDefinition(verifier);
            
      virtualDocument = Make(UniversalPropertyCategories.General, "VirtualDocument", PropertyType.Boolean, true, false, false);
      UniversalPropertyDefinitionStore.AddDefinition(virtualDocument);
            
      volume = Make(UniversalPropertyCategories.Dimension, "Volume", new RealPropertyType(Units.UnitType.Volume), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(volume);
            
      // Width is the last definition built; the display-name registration below reads FullName
      // from these fields, so it must stay after all of them.
      width = Make(UniversalPropertyCategories.Dimension, "Width", new RealPropertyType(Units.UnitType.Length), true, true, true);
      UniversalPropertyDefinitionStore.AddDefinition(width);

      // ResourceManager(Type) looks up resources named after this type in its own assembly.
      // GetString then resolves each key for the current UI culture and returns null for a key
      // that is not present.
      System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(UniversalPropertyDefinitions));

      // Dictionary for the names.
      SX.Globalization.Dictionary.Add(angle.FullName, resourceManager.GetString("Angle"));
      // Each entry maps a definition's FullName to a resource string. The resource keys are
      // human-readable phrases ("Angle Pin"), not the names given to Make, so the key and the
      // registered name change independently.
      SX.Globalization.Dictionary.Add(anglePinTemplateAssociation.FullName, resourceManager.GetString("Angle Pin"));
      SX.Globalization.Dictionary.Add(annexDocumentProvider.FullName, resourceManager.GetString("AnnexDocumentProvider"));
      // The key "Assembly Type for BOM" must match the resource file exactly, including case and
      // spaces, or GetString yields null.
      SX.Globalization.Dictionary.Add(assemblyTypeForBom.FullName, resourceManager.GetString("Assembly Type for BOM"));
      SX.Globalization.Dictionary.Add(author.FullName, resourceManager.GetString("Author"));
      // The display key "Baffle" is paired with the definition registered as
      // "BaffleLineTemplateAssociation".
      SX.Globalization.Dictionary.Add(baffleTemplateAssociation.FullName, resourceManager.GetString("Baffle"));
      SX.Globalization.Dictionary.Add(baseShapeTemplateAssociation.FullName, resourceManager.GetString("Base Shape"));
      SX.Globalization.Dictionary.Add(code.FullName, resourceManager.GetString("Code"));
      SX.Globalization.Dictionary.Add(comment.FullName, resourceManager.GetString("Comment"));
      // Display text for the definition registered as "ErpPartNumber".
      SX.Globalization.Dictionary.Add(complementaryPartNumber.FullName, resourceManager.GetString("Complementary Part Number"));
      SX.Globalization.Dictionary.Add(contributorLicenseModuleIdentifier.FullName, resourceManager.GetString("Contributor License Module Identifier"));
      SX.Globalization.Dictionary.Add(coreCavityBlockTemplateAssociation.FullName, resourceManager.GetString("Core Cavity Block"));
      SX.Globalization.Dictionary.Add(creationDate.FullName, resourceManager.GetString("Creation Date"));
      SX.Globalization.Dictionary.Add(customer.FullName, resourceManager.GetString("Customer"));
      SX.Globalization.Dictionary.Add(customerAddress.FullName, resourceManager.GetString("Customer Address"));
      SX.Globalization.Dictionary.Add(customerContact.FullName, resourceManager.GetString("Customer Contact"));
      SX.Globalization.Dictionary.Add(customerEmailAddress.FullName, resourceManager.GetString("Customer Email Address"));
      SX.Globalization.Dictionary.Add(customerIdentificationNumber.FullName, resourceManager.GetString("Customer Identification Number"));
      SX.Globalization.Dictionary.Add(customerPhoneNumber.FullName, resourceManager.GetString("Customer Phone Number"));
      SX.Globalization.Dictionary.Add(customerProjectDescription.FullName, resourceManager.GetString("Customer Project Description"));
      SX.Globalization.Dictionary.Add(customerProjectIdentificationNumber.FullName, resourceManager.GetString("Customer Project Identification Number"));
      SX.Globalization.Dictionary.Add(deliveryDate.FullName, resourceManager.GetString("Delivery Date"));
      SX.Globalization.Dictionary.Add(depth.FullName, resourceManager.GetString("Depth"));
      SX.Globalization.Dictionary.Add(derivationTemplateAssociation.FullName, resourceManager.GetString("Derivation"));
      SX.Globalization.Dictionary.Add(description.FullName, resourceManager.GetString("Description"));
      // Display text for the PDM-only license signature definition.
      SX.Globalization.Dictionary.Add(licenseDatabaseSignature.FullName, resourceManager.GetString("License Database Signature"));
      SX.Globalization.Dictionary.Add(diameter.FullName, resourceManager.GetString("Diameter"));
      SX.Globalization.Dictionary.Add(dimensions.FullName, resourceManager.GetString("Dimensions"));
      // This key is the FullName of the Domain definition, while the entry a few lines below uses
      // the raw domain string.
      SX.Globalization.Dictionary.Add(domain.FullName, resourceManager.GetString("Domain"));
      SX.Globalization.Dictionary.Add(draftingFormat.FullName, resourceManager.GetString("Drafting Format"));
      SX.Globalization.Dictionary.Add(drivingDefinition.FullName, resourceManager.GetString("Driving Definition"));
      SX.Globalization.Dictionary.Add(electrodeTemplateAssociation.FullName, resourceManager.GetString("Electrode"));
      SX.Globalization.Dictionary.Add(enclosingProjectedArea.FullName, resourceManager.GetString("Enclosing Projected Area"));
      SX.Globalization.Dictionary.Add(erpClassification.FullName, resourceManager.GetString("ERP Classification"));
      SX.Globalization.Dictionary.Add(explicitFamilyDocument.FullName, resourceManager.GetString("Explicit Family"));
      SX.Globalization.Dictionary.Add(extrudedBarTemplateAssociation.FullName, resourceManager.GetString("Extruded Bar"));
      SX.Globalization.Dictionary.Add(frozenDocument.FullName, resourceManager.GetString("Frozen"));
      SX.Globalization.Dictionary.Add(functionDefinition.FullName, resourceManager.GetString("Function Definition"));
      // The raw ZalsaNiaDomain string, not a definition's FullName, is mapped to the "General"
      // resource, giving the shared domain a display name of its own.
      SX.Globalization.Dictionary.Add(ZalsaNiaDomain, resourceManager.GetString("General"));
      SX.Globalization.Dictionary.Add(genericDocumentType.FullName, resourceManager.GetString("Generic Document Type"));
      SX.Globalization.Dictionary.Add(ghostDocument.FullName, resourceManager.GetString("Ghost"));
      SX.Globalization.Dictionary.Add(height.FullName, resourceManager.GetString("Height"));
      SX.Globalization.Dictionary.Add(indexableElements.FullName, resourceManager.GetString("Indexable Elements"));
      SX.Globalization.Dictionary.Add(insertTemplateAssociation.FullName, resourceManager.GetString("Insert"));
      SX.Globalization.Dictionary.Add(instanceDocument.FullName, resourceManager.GetString("Instance"));
      SX.Globalization.Dictionary.Add(invalidDocument.FullName, resourceManager.GetString("Invalid"));
      SX.Globalization.Dictionary.Add(laminateTemplateAssociation.FullName, resourceManager.GetString("Laminate"));
      SX.Globalization.Dictionary.Add(length.FullName, resourceManager.GetString("Length"));
      SX.Globalization.Dictionary.Add(licenseProvider.FullName, resourceManager.GetString("License Provider"));
      // The key "License Version" gives display text for the definition registered as
      // "ProjectVersion".
      SX.Globalization.Dictionary.Add(licenseVersion.FullName, resourceManager.GetString("License Version"));
      // Display text for the definition registered as "PublicKey".
      SX.Globalization.Dictionary.Add(licensePublicKey.FullName, resourceManager.GetString("License Public Key"));
      SX.Globalization.Dictionary.Add(majorRevision.FullName, resourceManager.GetString("Major Revision"));
      SX.Globalization.Dictionary.Add(manufacturer.FullName, resourceManager.GetString("Manufacturer"));
      SX.Globalization.Dictionary.Add(manufacturerPartNumber.FullName, resourceManager.GetString("Manufacturer Part Number"));
      SX.Globalization.Dictionary.Add(mass.FullName, resourceManager.GetString("Mass"));
      SX.Globalization.Dictionary.Add(minorRevision.FullName, resourceManager.GetString("Minor Revision"));
      SX.Globalization.Dictionary.Add(mirrorTemplateAssociation.FullName, resourceManager.GetString("Mirror"));
      SX.Globalization.Dictionary.Add(modificationDate.FullName, resourceManager.GetString("Modification Date"));
      SX.Globalization.Dictionary.Add(multipleClassifying.FullName, resourceManager.GetString("Multiple Classifying"));
      SX.Globalization.Dictionary.Add(name.FullName, resourceManager.GetString("Name"));
      // The display keys for document-state Booleans drop the "Document" suffix: "Needs
      // Refreshing", "Frozen", "Ghost" and so on.
      SX.Globalization.Dictionary.Add(needsRefreshingDocument.FullName, resourceManager.GetString("Needs Refreshing"));
      SX.Globalization.Dictionary.Add(pageCount.FullName, resourceManager.GetString("Page Count"));
      SX.Globalization.Dictionary.Add(partCount.FullName, resourceManager.GetString("Part Count"));
      SX.Globalization.Dictionary.Add(partNumber.FullName, resourceManager.GetString("Part Number"));
      SX.Globalization.Dictionary.Add(pinTemplateAssociation.FullName, resourceManager.GetString("Pin"));
      SX.Globalization.Dictionary.Add(partialPartTemplateAssociation.FullName, resourceManager.GetString("Partial Part"));
      SX.Globalization.Dictionary.Add(partTypeForBom.FullName, resourceManager.GetString("Part Type for BOM"));
      // The key "PlasticSprue" has no space, unlike most multi-word keys here.
      SX.Globalization.Dictionary.Add(plasticSprueTemplateAssociation.FullName, resourceManager.GetString("PlasticSprue"));
      SX.Globalization.Dictionary.Add(plateTemplateAssociation.FullName, resourceManager.GetString("Plate"));
      SX.Globalization.Dictionary.Add(projectAuthor.FullName, resourceManager.GetString("Project Author"));
      SX.Globalization.Dictionary.Add(projectCategory.FullName, resourceManager.GetString("Project Category"));
      SX.Globalization.Dictionary.Add(projectCreationDate.FullName, resourceManager.GetString("Project Creation Date"));
      SX.Globalization.Dictionary.Add(projectDescription.FullName, resourceManager.GetString("Project Description"));
      // "Projected Area" is the display key for the definition registered as "projectedArea".
      SX.Globalization.Dictionary.Add(projectedArea.FullName, resourceManager.GetString("Projected Area"));
      SX.Globalization.Dictionary.Add(projectName.FullName, resourceManager.GetString("Project Name"));
      SX.Globalization.Dictionary.Add(projectPartNumber.FullName, resourceManager.GetString("Project Part Number"));
      SX.Globalization.Dictionary.Add(projectType.FullName, resourceManager.GetString("Project Type"));
      SX.Globalization.Dictionary.Add(projectVerifier.FullName, resourceManager.GetString("Project Verifier"));
      SX.Globalization.Dictionary.Add(radius.FullName, resourceManager.GetString("Radius"));
      // "Saving Date" is the resource key; it differs in case from the registered name "Saving
      // date", and the two do not need to match.
      SX.Globalization.Dictionary.Add(savingDate.FullName, resourceManager.GetString("Saving Date"));
      // ScaleFactor's display key is just "Scale".
      SX.Globalization.Dictionary.Add(scaleFactor.FullName, resourceManager.GetString("Scale"));
      SX.Globalization.Dictionary.Add(singleProvidingFunction.FullName, resourceManager.GetString("Single Providing Function"));
      // IsSlave's display key is "Slave"; the entries here are roughly ordered by display text,
      // not by field name.
      SX.Globalization.Dictionary.Add(isSlave.FullName, resourceManager.GetString("Slave"));
      SX.Globalization.Dictionary.Add(slideTemplateAssociation.FullName, resourceManager.GetString("Slide"));
      SX.Globalization.Dictionary.Add(standard.FullName, resourceManager.GetString("Standard"));
      SX.Globalization.Dictionary.Add(surfaceArea.FullName, resourceManager.GetString("Surface Area"));
      SX.Globalization.Dictionary.Add(text.FullName, resourceManager.GetString("Text"));
      SX.Globalization.Dictionary.Add(thickness.FullName, resourceManager.GetString("Thickness"));
      SX.Globalization.Dictionary.Add(trueModificationSearch.FullName, resourceManager.GetString("True Modification Search"));
      SX.Globalization.Dictionary.Add(unexportableDocument.FullName, resourceManager.GetString("Unexportable"));
      // The "User" prefix appears only in the display key, not in the registered name
      // "LicenseModuleIdentifier".
      SX.Globalization.Dictionary.Add(userLicenseModuleIdentifier.FullName, resourceManager.GetString("User License Module Identifier"));
      SX.Globalization.Dictionary.Add(universalIdentifier.FullName, resourceManager.GetString("Universal Identifier"));
      // This key is written in sentence case, unlike the title-cased keys around it, so the
      // resource entry must use this exact spelling.
      SX.Globalization.Dictionary.Add(createNewUniversalIdentifierAtCopy.FullName, resourceManager.GetString("Create new universal identifier at copy"));
      SX.Globalization.Dictionary.Add(unmovableDocument.FullName, resourceManager.GetString("Unmovable"));
      SX.Globalization.Dictionary.Add(unsynchronizableDocument.FullName, resourceManager.GetString("Unsynchronizable"));
      SX.Globalization.Dictionary.Add(verifier.FullName, resourceManager.GetString("Verifier"));
      SX.Globalization.Dictionary.Add(virtualDocument.FullName, resourceManager.GetString("Virtual"));
      SX.Globalization.Dictionary.Add(volume.FullName, resourceManager.GetString("Volume"));
      SX.Globalization.Dictionary.Add(width.FullName, resourceManager.GetString("Width"));
      // The three workspace entries come last and use keys without spaces: "Workspace",
      // "WorkspaceBackground", "WorkspaceContextAssembly".
      SX.Globalization.Dictionary.Add(isWorkspace.FullName, resourceManager.GetString("Workspace"));
      SX.Globalization.Dictionary.Add(isWorkspaceBackground.FullName, resourceManager.GetString("WorkspaceBackground"));
      SX.Globalization.Dictionary.Add(isWorkspaceContextAssembly.FullName, resourceManager.GetString("WorkspaceContextAssembly"));
    }

    /// <summary>
    /// Builds a "universal property definition".
    /// </summary>
    /// <param name="inCategory"> the category of the universal property
    /// </param>
    /// <param name="inName"> the name of the property
    /// </param>
    /// <param name="inPropertyType"> the universal property's type
    /// </param>
    /// <param name="inIsVisibleInPdm"> the value of the isVisibleInPdm attribute
    /// </param>
    /// <param name="inIsVisibleInSearch"> the value of the isVisibleInSearch attribute
    /// </param>
    /// <param name="inIsVisibleInBom"> the value of the isVisibleInBom attribute
    /// </param>
    /// <returns> a "universal property definition"
    /// </returns>
    static UniversalPropertyDefinition Make(UniversalPropertyCategory inCategory, string inName, PropertyType inPropertyType, bool inIsVisibleInPdm, bool inIsVisibleInSearch, bool inIsVisibleInBom)
    {
      // Every identifier uses the same ZalsaNiaDomain prefix, so inName is the only input that
      // tells definitions apart; two calls with the same name would build identifiers from
      // identical inputs. This local hides the static field universalIdentifier for the rest of
      // Make.
      SX.Gun universalIdentifier = new SX.Gun(ZalsaNiaDomain, inName);

      // The three Booleans are passed in the fixed order PDM, search, BOM. At each call site they
      // are bare positional values, so for example (true, true, false) means PDM and search but
      // not BOM.
      return new UniversalPropertyDefinition(inCategory, universalIdentifier, inPropertyType, inIsVisibleInPdm, inIsVisibleInSearch, inIsVisibleInBom);
    }

    #endregion Methods

    #region Constants

    /// <summary>
    /// The domain identifier.
    /// </summary>
    static string ZalsaNiaDomain = "$ZalsaNia.Kernel.TX.Properties";
        
    #endregion Constants
  }
  
  #endregion
}
