using System;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Attributes;
using ZalsaNia.Kernel.SX.Data;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Bom;

namespace ZalsaNia.Kernel.TX.DataExtraction
{
  /// <summary>
  /// Holds one snapshot of command, user, document and selection data, taken before a command is
  /// invoked.
  /// </summary>
  public sealed class PreInvokeCommandData
  {

    #region Constructors

    public PreInvokeCommandData()
    {
      // The license lists start empty rather than null, so they can be filled without a null
      // check.
      ActiveLicenseModules = new List<int>();
      ActiveLicenseGroups = new List<int>();
    }

    #endregion

    #region Public Fields

    // Command data
    public string CommandTypeFullName;
    public int MenuContextGroup;
    public string Uuid;

    // Who ??
    public string PdmUserName;
    public string WindowsUserName;
    public string Language;

    // Where ??
    public int DocumentId;
    public bool IsDocumentInvalid;
    public string DocumentFullPath;
    public string DocumentExtension;
    public string DocumentWorkingStageName;
    public int DocumentCurrentPage;

    // Current selection : only the most important one
    public int SelectedCurve2DGeometryType;
    public int SelectedCurve3DGeometryType;
    public int SelectedSurfaceGeometryType;
    public bool IsReversedSelectedGeometry;
    public bool IsMultipleSelection;

    // Current edited entity
    public EditedEntityType EditedEntity;

    // When ??
    public DateTime UTCTime;
    public DateTime LocalTime;

    //Activated license and license module used
    public List<int> ActiveLicenseModules;
    public List<int> ActiveLicenseGroups;

    #region For Part document

    // Shape in the part document
    public int PartDocumentShapeCount;
    public bool PartDocumentIsSurfaceShape;
    public bool PartDocumentIsSheetMetalShape;
    public string PartDocumentMaterialId;

    #endregion For Part document

    #region For assembly document

    // Parts in the assembly document
    public int AssemblyDocumentPartCount;

    #endregion For assembly document

    #region For drafting document

    // drawing format
    public string DraftingDocumentFormatId;

    // Number of projection set
    public int DraftingDocumentProjectionSetCount;
    // Number of view 
    public int DraftingDocumentViewCount;

    //Number of type of view 
    public int DraftingDocumentMainViewCount;
    public int DraftingDocumentAuxiliaryViewCount;
    public int DraftingDocumentDetailViewCount;
    public int DraftingDocumentCrossSectionViewCount;

    // Number of bom
    public int DraftingDocumentBomCount;

    // Number of pages
    public int DraftingDocumentPageCount;

    #endregion For drafting document

    #endregion
  }
}
