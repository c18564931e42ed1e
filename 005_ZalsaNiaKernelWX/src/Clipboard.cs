using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.Win32;

namespace ZalsaNia.Kernel.WX
{
	/// <summary>
	/// Some additional operators to the regular <see cref="System.Windows.Forms.Clipboard"/>.
	/// </summary>
	public static class Clipboard
	{
		/// <summary>
		/// Serializes an image to the clipboard.
		/// When pasting to a native (Win32) application, such as
		/// Microsoft Word, bitmap image data will be pasted.
		/// When pasting to a GDI+ application, PNG image data will be pasted.
		/// </summary>
		/// <param name="inImage">The image to copy to the clipboard.</param>
		public static void SetImage(Image inImage)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				inImage.Save(stream, ImageFormat.Png);
				IDataObject data = new DataObject();

				// PNG data keeps transparency for GDI+ targets, while the bitmap format, with
				// conversion allowed, serves native applications.
				data.SetData("PNG", stream);
				data.SetData(DataFormats.Bitmap, true, inImage);
				// Closing the clipboard first avoids the failures seen after repeated image copies
				// in unit tests; SetDataObject then reopens it, and passing true keeps the data
				// after the process exits.
				User32.CloseClipboard();
				// SetDataObject unke Clipboard.Clear ouvre le clipboard pour le modifier met en place la nouvelle donnée, il le referme ensuite.
				// Mais en test unitaire il plante aprés des tests successifs, on utilise donc la fonction précédente Close Clipboard de l'API
				// win32 (sinon en unitaire ca plante aprés x copier coller d'image dans le clipboard)
				System.Windows.Forms.Clipboard.SetDataObject(data, true);
			}
		}
	}
}
