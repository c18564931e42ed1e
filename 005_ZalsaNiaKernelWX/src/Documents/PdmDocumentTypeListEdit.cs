/*
 * A drop-down, multi-select list of the document types known to the current PDM client. The list
 * is built lazily on first access to Items or ItemCount, and rebuilt whenever
 * ShowsProjectAndExternalDocuments changes. GetItemInfo then gives each type a category, a sort
 * index and an icon. The selection can be saved and restored as a semicolon-separated string of
 * file extensions through the IPresettableControl members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;
using Bitmap = System.Drawing.Bitmap;
using Color = System.Drawing.Color;

namespace ZalsaNia.Kernel.WX.Documents
{
	[ToolboxItem (true)]
	public sealed class PdmDocumentTypeListEdit : DropDownListComboBox <IDocumentType>, IPresettableControl
	{
		/// <summary>
		/// Null until first built, and it stays null if no PDM client was available at that time.
		/// </summary>
		private DocumentTypeList documentTypes;
		private bool showsProjectAndExternalDocuments;
		private bool presetsValue = true;
		
		public PdmDocumentTypeListEdit ()
			: base ()
		{
		}
		
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}
		
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
		
		public override IEnumerable <IDocumentType> Items
		{	
			get
			{
				// Built on demand, so the PDM client is queried only when the list is first
				// needed.
				if (documentTypes == null)
					FillDocumentTypes ();
				
				return documentTypes;
			}
		}
		
		public override int ItemCount
		{	
			get
			{
				if (documentTypes == null)
					FillDocumentTypes ();
				
				return documentTypes.Count;
			}
		}
		
		[Category("ZalsaNia"),
		Description("Tells or sets whether to show the project document type and the external document types."),
		DefaultValue(false)]
		public bool ShowsProjectAndExternalDocuments
		{
			get { return showsProjectAndExternalDocuments; }
			set
			{
				if (showsProjectAndExternalDocuments == value)
					return;

				showsProjectAndExternalDocuments = value;
			
				// Rebuilds the list at once; the current selection is not adjusted here.
				FillDocumentTypes ();
			}
		}
		
		/// <summary>
		/// Builds documentTypes in the order of the registered window factories, then appends the
		/// remaining external types.
		/// </summary>
		private void FillDocumentTypes ()
		{
			IPdmClient pdmClient = PdmClientStore.CurrentPdmClient;
			
			// Without a current client, the existing list (possibly null) is left as it was.
			if (pdmClient == null)
				return;
			
			DocumentTypeList tempDocumentTypeList = pdmClient.GetDocumentTypes ();
			
			documentTypes = new DocumentTypeList ();
			
			foreach (DocumentWindowFactory wFactory in DocumentWindowFactoryStore.Factories)
			{
				IDocumentType documentType = null;
				
				foreach (IDocumentType currentDocumentType in tempDocumentTypeList)
				{
					// Takes the first PDM type whose extension equals the factory's exactly,
					// letter case included.
					if (currentDocumentType.FileExtension == wFactory.DocumentFactory.FileExtension)
					{
						documentType = currentDocumentType;
						break;
					}
				}
				
				if (documentType != null)
				{
					// Removing the claimed type keeps it out of the external pass below, even when
					// it is skipped here.
					tempDocumentTypeList.Remove (documentType);
					
					// The project type appears only in the extended view, and a type claimed by a
					// Ghost factory never appears. For example, PDM types for the project, a
					// Common factory and a Ghost factory yield only the Common type when the flag
					// is off, and the project and Common types when it is on.
					if (documentType.FileExtension == ".TopPrj")
					{
						if (!ShowsProjectAndExternalDocuments)
							continue;
					}
					else if ((wFactory != null) && (wFactory.Use == DocumentUse.Ghost))
						continue;
					
					documentTypes.Add (documentType);
				}
			}
			
			if (ShowsProjectAndExternalDocuments)
			{
				foreach (IDocumentType currentDocumentType in tempDocumentTypeList)
				{
					// Unclaimed ZalsaNia types are never listed; only non-ZalsaNia ones appear as
					// external.
					if (!currentDocumentType.IsZalsaNia)
						documentTypes.Add (currentDocumentType);
				}
			}
		}
		
		/// <summary>
		/// Category indices are 0 Common, 1 Advanced, 2 Special (also used for any other use) and 3
		/// External. A type is External when it has no window factory or is not a ZalsaNia type.
		/// </summary>
		protected override void GetItemInfo (
			IDocumentType inItem,
			out string outCategory,
			out int outCategoryIdx,
			out string outText,
			out Bitmap outBitmap)
		{
			outBitmap = null;
			
			DocumentWindowFactory documentWFactory = DocumentWindowFactoryStore.SearchFactory (inItem.FileExtension);
			
			// This is a ZalsaNia document type
			if ((documentWFactory != null) && inItem.IsZalsaNia)
			{
				// Project and family types are always grouped as Common, whatever use their window
				// factory declares.
				DocumentUse documentUse =	(inItem.FileExtension == ".TopPrj") || (inItem.FileExtension == ".TopFam")
						? DocumentUse.Common
						: documentWFactory.Use;
				
				// The category text is looked up under the use's enum name prefixed with "$".
				outCategory = ResourceDictionary.GetString (typeof (DocumentUse), "$" + documentUse.ToString ());
				outText = inItem.LocalizedName;
				
				outCategoryIdx = 2;
				
				switch (documentUse)
				{
					case DocumentUse.Common:
						outCategoryIdx = 0;
						break;
					
					case DocumentUse.Advanced:
						outCategoryIdx = 1;
						break;
					
					case DocumentUse.Special:
						outCategoryIdx = 2;
						break;
				}
			}
			else
			{
				outCategory = Resources.Manager.GetString ("External");
				outText = inItem.LocalizedName;
				
				outCategoryIdx = 3;
			}
			
			IDocumentFactory factory = DocumentFactoryStore.SearchFactory (inItem.FileExtension);
			
			// ZalsaNia types use their document factory's icon at 16×16, scaled for the display
			// DPI; all other types fall back to the icon associated with the extension.
			if (factory != null && inItem.IsZalsaNia)
			{
				using (System.Drawing.Icon icon = factory.GetIcon (DpiHelper.MultiplyByScaleFactor (new Size (16, 16))))
				{
					// With no icon, the out bitmap stays null; the using block disposes the icon
					// once it has been copied to a bitmap.
					if (icon == null)
						return;
					
					outBitmap = icon.ToBitmap ();
				}
			}
			else
			{
				using (System.Drawing.Icon icon = ZalsaNia.Kernel.SX.Drawing.Icon.GetIconFromFileExtension (inItem.FileExtension, false))
				{
					if (icon == null)
						return;
					
					outBitmap = icon.ToBitmap ();
				}
			}
			
		}
		
		protected override bool IsHighlighted (IDocumentType inItem)
		{
			DocumentWindowFactory documentWFactory = DocumentWindowFactoryStore.SearchFactory (inItem.FileExtension);
			
			// Only types whose window factory has Common use are highlighted.
			return (documentWFactory != null) && (documentWFactory.Use == DocumentUse.Common);
		}
		
		protected override string GetAllSelectionsText ()
		{
			return Resources.GetAllTypesString ();
		}
		
		protected override string GetNoSelectionText ()
		{
			return Resources.Manager.GetString ("No type");
		}
		
		protected override string GetSeveralSelectionsText ()
		{
			return Resources.Manager.GetString ("types:");
		}
		
		#region | INTERFACE "IPresettableControl" |
		
		[Category("ZalsaNia"),
		Description("Tells or sets whether to preset value"),
		DefaultValue(true)]
		public bool PresetsValue
		{
			get { return presetsValue; }
			set { presetsValue = value; }
		}
		
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public Type PresetValueType
		{
			get { return typeof (string); }
		}
		
		public object GetPresetValue ()
		{
			// Each selected extension is followed by a semicolon, so selecting only the project
			// type yields ".TopPrj;" and an empty selection yields an empty string.
			StringBuilder sb = new StringBuilder ();
			
			foreach (IDocumentType documentType in SelectedItems)
			{
				sb.Append (documentType.FileExtension);
				sb.Append (";");
			}
			
			return sb.ToString ();
		}
		
		public bool SetPresetValue (object inValue)
		{
			string value = inValue as string;
			
			// A value that is not a string returns false and leaves the selection unchanged.
			if (value == null)
				return false;
			
			// Empty entries are dropped, so the trailing semicolon written by GetPresetValue
			// produces no blank extension.
			string[] extensionStrings = value.Split (new char [] {';'}, StringSplitOptions.RemoveEmptyEntries);
			
			// The counter suppresses selection-change notifications while the selection is cleared
			// and refilled; a single notification is raised afterwards.
			++suspendsSelectedItemsModified;
			
			SelectedItems.Clear ();
			
			foreach (string extension in extensionStrings)
			{
				// Matches against the already built documentTypes field rather than Items, and an
				// extension with no listed type is silently skipped.
				foreach (IDocumentType documentType in documentTypes)
				{
					if (documentType.FileExtension == extension)
					{
						SelectedItems.Add (documentType);
						break;
					}
				}
			}
			
			--suspendsSelectedItemsModified;
			
			OnSelectedItemsModified (EventArgs.Empty);
			
			return true;
		}
		
		#endregion
	}
}
