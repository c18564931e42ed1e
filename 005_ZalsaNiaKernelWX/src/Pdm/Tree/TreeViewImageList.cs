using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Documents;
using String = System.String;

namespace ZalsaNia.Kernel.WX.Pdm.Tree
{
	/// <summary>
	/// Provides an <see cref="ImageList"/> and methods to get and manage its icons.
	/// </summary>
	public static class TreeViewImageList
	{
		/// <summary>
		/// Gets the image list containing tree node images.
		/// </summary>
		static private readonly ImageList imageList;
		static public ImageList ImageList
		{
			get { return TreeViewImageList.imageList; }
		}

		/// <summary>
		/// Keeps the index of the icon of each file extension.
		/// </summary>
		static private readonly Dictionary<String, Int32> iconIndexesByExtension;

		/// <summary>
		/// <see langword="static"/> constructor to instantiate members.
		/// </summary>
		static TreeViewImageList()
		{
			// Both fields are assigned here because static readonly fields can only be set in the
			// static constructor.
			TreeViewImageList.imageList = null;		
			TreeViewImageList.iconIndexesByExtension = new Dictionary<String, Int32>();

			TreeViewImageList.imageList = new ImageList();
			TreeViewImageList.imageList.ImageSize = WX.Controls.TreeNode.DefaultImageSize;
			TreeViewImageList.imageList.ColorDepth = ColorDepth.Depth32Bit;
		}

		/// <summary>
		/// Adds an icon to the image list.
		/// </summary>
		static public Int32 AddImage( Icon inIcon, Boolean inAddReadOnlyImage )
		{
			Bitmap bitmap = inIcon.ToBitmap();
		
			TreeViewImageList.imageList.Images.Add( bitmap );
			// The returned index points at the normal image; the disabled image follows at +1, and
			// the read-only image at +2 only when requested.
			int iconIndex = TreeViewImageList.imageList.Images.Count - 1;

			// Disabled.
			Bitmap bitmapDisabled = new Bitmap( inIcon.Width, inIcon.Height );
			using( Graphics g = Graphics.FromImage( bitmapDisabled ) )
			{
				// Disabled variants are drawn from the normal bitmap, so the two always match.
				ControlPaint.DrawImageDisabled( g, bitmap, 0, 0, SX.Drawing.Color.ImageTransparentColor );
			}
			TreeViewImageList.imageList.Images.Add( bitmapDisabled );

			if( inAddReadOnlyImage )
				TreeViewImageList.imageList.Images.Add( TreeView.CreateReadOnlyBitmap(bitmap) );
				
			return iconIndex;
		}

		/// <summary>
		/// Fills an image list with the tree view icons.
		/// </summary>
		static public void InitializeWithDefaultIcons( ImageList ioImages )
		{
			ioImages.ImageSize = WX.Controls.TreeNode.DefaultImageSize;
			ioImages.ColorDepth = ColorDepth.Depth32Bit;

			// Copies every image already built, so indexes in the copy equal the shared indexes at
			// that moment.
			foreach( Image image in TreeViewImageList.ImageList.Images )
			{
				ioImages.Images.Add( image );
			}
		}

		/// <summary>
		/// Gets the index of the icon of an external file in the image list.
		/// </summary>
		/// <param name="inFileExtension">File extension without dot.</param>
		/// <param name="ioImageList">Image list of the tree view.</param>
		/// <returns></returns>
		static public Int32 GetIconIndex( String inFileExtension, ImageList ioImageList )
		{
			return TreeViewImageList.GetIconIndex( inFileExtension, false, ioImageList );
		}

		static public Int32 GetIconIndex( String inFileExtension, Boolean inExternal, ImageList ioImageList )
		{
			if( ioImageList == null )
				throw new ArgumentNullException( "ioImageList" );

			Int32 iconIndex = TreeViewImageList.GetFileIconIndex( inFileExtension, inExternal );

			// Appends only the images the caller's list lacks. This only works if that list is
			// always an in-order copy of the shared list and is never given other images.
			for( int i = ioImageList.Images.Count; i < TreeViewImageList.ImageList.Images.Count; ++i )
			{
				ioImageList.Images.Add( TreeViewImageList.ImageList.Images[i] );
			}

			return iconIndex;
		}

		/// <summary>
		/// Gets the index of the icon of a <see cref="IPdmAbstractObject"/> in the image list.
		/// </summary>
		/// <param name="inPdmObject">A PDM object.</param>
		/// <param name="ioImageList">Image list of the tree view.</param>
		/// <returns></returns>
		static public Int32 GetIconIndex( IPdmAbstractObject inPdmObject, ImageList ioImageList )
		{
			if( ioImageList == null )
				throw new ArgumentNullException( "ioImageList" );

			IDocumentItem document = inPdmObject as IDocumentItem;
			IShortcut shortcut = inPdmObject as IShortcut;
			string extension = null;
			if( document != null )
				extension = document.FileExtension;
			else if( shortcut != null && shortcut.IsShortcutOnProject )
				extension = ".TopPrj";

			if( extension != null )
			{
				int iconIndex = TreeViewImageList.GetFileIconIndex( extension, document != null && document.IsExternal );

				// Same catch-up as above, done in one AddRange; a null image throws rather than
				// shifting every later index.
				int count = TreeViewImageList.ImageList.Images.Count - ioImageList.Images.Count;
				if( count > 0 )
				{
					var imageArray = new Image[count];
					for( int i = ioImageList.Images.Count; i < TreeViewImageList.ImageList.Images.Count; ++i )
					{
						var image = TreeViewImageList.ImageList.Images[i];
						if( image != null )
							imageArray[i - ioImageList.Images.Count] = image;
						else
							throw new Exception( "Image is null: " + i );
					}
					ioImageList.Images.AddRange( imageArray );
				}

				return iconIndex;
			}

			// Anything that is neither a document nor a project shortcut gets its index from the
			// client, not this cache.
			return PdmClientStore.CurrentPdmClient.GetNotDocumentObjectIconIndex( inPdmObject );
		}

		/// <summary>
		/// Gets index of file icon in the image list depending on given extension and if it's internal or external.
		/// </summary>
		/// <param name="inExtension">File extension.</param>
		/// <param name="inExternal">True if file is external, false otherwise.</param>
		/// <returns>Index of file icon.</returns>
		static private Int32 GetFileIconIndex( String inExtension, Boolean inExternal )
		{
			Int32 iconIndex;
			// The cache is keyed by extension only, so the first caller's internal or external
			// flag decides the icon for everyone.
			if( TreeViewImageList.iconIndexesByExtension.TryGetValue( inExtension, out iconIndex ) )
				return iconIndex;

			Icon icon;
			// Internal files prefer their document factory's icon; external files and unknown
			// extensions use the system icon for the extension.
			if( !inExternal )
			{
				IDocumentFactory factory = DocumentFactoryStore.SearchFactory( inExtension );

				if (factory != null)
					icon = factory.GetIcon(WX.Controls.TreeNode.DefaultImageSize);
				else
					icon = SX.Drawing.Icon.GetIconFromFileExtension( inExtension, true );
			}
			else
				icon = SX.Drawing.Icon.GetIconFromFileExtension( inExtension, true );

			if( icon == null )
				throw new Exception( "File extension has no icon: " + inExtension );

			Bitmap bitmap = icon.ToBitmap();

			// Each extension adds a block of 13 images: normal, disabled, read-only, open, open
			// disabled, then four status images, then the same four with a synchronization
			// overlay. For a block starting at 20, read-only is 22 and the last image is 32. Node
			// index offsets depend on this order.
			TreeViewImageList.imageList.Images.Add( bitmap );
			iconIndex = TreeViewImageList.imageList.Images.Count - 1;

			// Disabled.
			Bitmap bitmapDisabled = new Bitmap( icon.Width, icon.Height );
			Graphics g = Graphics.FromImage( bitmapDisabled );
			ControlPaint.DrawImageDisabled( g, bitmap, 0, 0, SX.Drawing.Color.ImageTransparentColor );
			TreeViewImageList.imageList.Images.Add( bitmapDisabled );

			// Read only.
			TreeViewImageList.imageList.Images.Add( TreeView.CreateReadOnlyBitmap( bitmap ) );

			// Open.
			TreeViewImageList.imageList.Images.Add( WX.Controls.TreeNode.CreateShortcutBitmap( bitmap ) );

			// Open Disabled.
			TreeViewImageList.imageList.Images.Add( WX.Controls.TreeNode.CreateShortcutBitmap( bitmapDisabled ) );

			TreeViewImageList.imageList.Images.Add( TreeView.CreateNeededRedirectionBitmap( bitmap ) );

			TreeViewImageList.imageList.Images.Add( TreeView.CreateNeededTrueModificationRedirectionBitmap( bitmap ) );

			TreeViewImageList.imageList.Images.Add( TreeView.CreatePendingApprovalBitmap( bitmap ) );

			TreeViewImageList.imageList.Images.Add( TreeView.CreateSynchronizationsBitmap( bitmap ) );

			TreeViewImageList.imageList.Images.Add( TreeView.CreateSynchronizationsBitmap( TreeView.CreateNeededRedirectionBitmap( bitmap ) ) );

			TreeViewImageList.imageList.Images.Add( TreeView.CreateSynchronizationsBitmap( TreeView.CreateNeededTrueModificationRedirectionBitmap( bitmap ) ) );

			TreeViewImageList.imageList.Images.Add( TreeView.CreateSynchronizationsBitmap( TreeView.CreatePendingApprovalBitmap( bitmap ) ) );

			// The extension is cached only after the whole block is added, so a failure partway
			// leaves no cached index.
			TreeViewImageList.iconIndexesByExtension.Add( inExtension, iconIndex );

			icon.Dispose();

			return iconIndex;
		}
	}
}
