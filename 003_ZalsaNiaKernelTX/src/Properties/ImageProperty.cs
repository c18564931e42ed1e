using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.TX.Properties
{
	/// <summary>
	/// Property referencing a bitmap
	/// </summary>
	[Guid("C9D97847-2BCD-4DB1-AA3B-87B4B47D6D19")]
	public sealed class ImageProperty : Property
	{
		/// <summary>
		/// Creates an image property from a standard bitmap
		/// </summary>
		public static bool TryMakePropertyFromBitmap (System.Drawing.Bitmap inBitmap, out ImageProperty outImageProperty)
		{
			// The out value is cleared first, so a false return always leaves it null.
			outImageProperty = null;
			if ( inBitmap == null )
			{	return false; }
			// The stream over a fixed array cannot grow, so the encoded PNG must fit this bound or
			// the write throws. Example: a 100 x 50 bitmap gets 100*50*4 + 1024 = 21024 bytes.
			int lMaximumByteCount = inBitmap.Width * inBitmap.Height * 4 + 1024 ;
			byte [] lBytes = new byte[lMaximumByteCount] ;
			using ( MemoryStream lWriteStream=new MemoryStream(lBytes, true) )
			{
				ZalsaNia.Kernel.XK.BitmapStreams.PNGBitmapStream.WriteBitmap(inBitmap, lWriteStream) ;
				// Position is the number of bytes the encoder wrote. Only that prefix is kept, so
				// the stored array is no larger than the encoded image.
				int lWrittenByteCount = (int)lWriteStream.Position ;
				byte [] lPixels = new byte[lWrittenByteCount] ;
				System.Array.Copy(lBytes, lPixels, lWrittenByteCount) ;
				outImageProperty = new ImageProperty() ;
				outImageProperty.pixels = lPixels ;
				outImageProperty.bitmapWidth = inBitmap.Width ;
				outImageProperty.bitmapHeight = inBitmap.Height ;
			}
			return true ;
		}

		/// <summary>
		/// Creates an image property from a bitmap file
		/// </summary>
		public static bool TryMakePropertyFromFile (string inPath, out ImageProperty outImageProperty)
		{
			// Any failure, such as a missing file or unreadable data, ends as false with a null
			// result.
			try
			{
				using ( System.Drawing.Bitmap lBitmap=ZalsaNia.Kernel.SX.Drawing.Bitmap.LoadFromFile(inPath) )
				{	return TryMakePropertyFromBitmap(lBitmap, out outImageProperty) ; }
			}
			catch
			{
				outImageProperty = null ;
				return false ;
			}
		}

		/// <summary>
		/// Creates an image property from a bitmap resource
		/// </summary>
		public static bool TryMakePropertyFromResource (Type inType, string inName, out ImageProperty outImageProperty)
		{
			// A missing resource or bad image data ends as false with a null result instead of
			// throwing.
			try
			{
				using ( System.Drawing.Bitmap lBitmap=new System.Drawing.Bitmap(inType, inName) )
				{	return TryMakePropertyFromBitmap(lBitmap, out outImageProperty) ; }
			}
			catch
			{
				outImageProperty = null ;
				return false ;
			}
		}

		/// <summary>
		/// Image property with no pixels
		/// </summary>
		public static ImageProperty Default = new ImageProperty() ;

		/// <summary>
		/// Creates copies of pixels
		/// </summary>
		public static byte [] CopyPixels (byte [] inPixelsToCopy)
		{
			if ( inPixelsToCopy == null )
			{	return null ; }
			byte [] lNewPixels = new byte[inPixelsToCopy.Length] ;
			System.Array.Copy(inPixelsToCopy, lNewPixels, lNewPixels.Length) ;
			return lNewPixels ;
		}

		[DllImport("msvcrt.dll", CallingConvention=CallingConvention.Cdecl)]
		extern private static int memcmp (byte [] b1, byte [] b2, UIntPtr count) ;

		private static bool UnsafeCompare (byte [] a1, byte [] a2)
		{
			// Two null arrays, or the same array, count as equal. A null array against a non-null
			// one never does.
			if ( a1 == a2 )
			{	return true ; }
			if ( a1 == null || a2 == null || a1.Length != a2.Length )
			{	return false ; }
			// The whole length is compared byte by byte through the C runtime.
			if ( memcmp(a1, a2, new UIntPtr((uint)a1.Length)) != 0 )
			{	return false ; }
			return true ;
		}

		byte [] pixels ;
		int bitmapWidth, bitmapHeight ;

		/// <summary>
		/// Creates an image property without pixels
		/// </summary>
		public ImageProperty () : this((byte [])null, 0, 0)
		{}

		private ImageProperty (byte [] inPixels, int inBitmapWidth, int inBitmapHeight)
		{
			pixels = inPixels ;
			bitmapWidth = inBitmapWidth ;
			bitmapHeight = inBitmapHeight ;
		}

		/// <summary>
		/// Creates an image property from a standard bitmap
		/// </summary>
		public ImageProperty (System.Drawing.Bitmap inBitmap)
		{
			if ( inBitmap == null )
			{	throw new ArgumentNullException("inBitmap") ; }
			ImageProperty lNewProperty ;
			if ( ! TryMakePropertyFromBitmap(inBitmap, out lNewProperty) )
			{	throw new ArgumentException() ; }
			// Fields are taken from the temporary property built by the factory.
			pixels = lNewProperty.pixels ;
			bitmapWidth = lNewProperty.bitmapWidth ;
			bitmapHeight = lNewProperty.bitmapHeight ;
		}

		/// <summary>
		/// Reads an image property from a reader
		/// </summary>
		public ImageProperty (IReader inReader) : base(inReader)
		{
			// This must read in the same order Write uses: length, bytes, width, height. A length
			// of 0 means no pixels, so an empty array that is written comes back as null.
			int lByteCount = inReader.ReadInt32() ;
			if ( lByteCount == 0 )
			{	pixels = null ; }
			else
			{	pixels = inReader.ReadBytes(lByteCount) ; }
			bitmapWidth = inReader.ReadInt32() ;
			bitmapHeight = inReader.ReadInt32() ;
		}

		/// <summary>
		/// Makes a copy of an image property
		/// </summary>
		public ImageProperty (ImageProperty inOriginal) : base(inOriginal)
		{
			// The pixels are deep-copied, so a clone never shares its byte array with the
			// original.
			pixels = CopyPixels(inOriginal.pixels) ;
			bitmapWidth = inOriginal.bitmapWidth ;
			bitmapHeight = inOriginal.bitmapHeight ;
		}

		/// <summary>
		/// Id of the type of this property
		/// </summary>
		public override PropertyTypeId TypeId
		{	get { return PropertyTypeId.Image ; } }

		/// <summary>
		/// Tests if this property contains any value
		/// </summary>
		public override bool IsEmpty
		{	get { return pixels == null ; } }

		/// <summary>
		/// Gets a read-only list of the pixels of the image property
		/// </summary>
		public IReadOnlyList<byte> Pixels
		{
			get
			{
				// This is null when the property is empty, so callers must check IsEmpty first.
				if ( pixels == null )
				{	return null ; }
				return new ReadOnlyListAdapter<byte>(pixels) ;
			}
		}

		/// <summary>
		/// Gets the width of the encoded bitmap
		/// </summary>
		public int BitmapWidth
		{	get { return bitmapWidth ; } }

		/// <summary>
		/// Gets the height of the encoded bitmap
		/// </summary>
		public int BitmapHeight
		{	get { return bitmapHeight ; } }

		/// <summary>
		/// Converts this image property in a bitmap
		/// </summary>
		public System.Drawing.Bitmap MakeBitmap ()
		{
			if ( pixels == null )
			{	return null ; }
			// The stream has to stay open while the encoded bitmap exists. The returned bitmap is
			// a copy, so it stays usable after both are disposed.
			using ( MemoryStream lMemoryStream=new MemoryStream(pixels) )
			{
				using ( System.Drawing.Bitmap lEncodedBitmap=new System.Drawing.Bitmap(lMemoryStream) )
				{	return new System.Drawing.Bitmap(lEncodedBitmap) ; }
			}
		}

		/// <summary>
		/// Makes a copy of the pixels included in the image property
		/// </summary>
		public byte [] MakePixelArray ()
		{	return CopyPixels(pixels) ; }

		/// <summary>
		/// Makes a copy of this property
		/// </summary>
		public override object Clone ()
		{
			return new ImageProperty(this) ;
		}

		public override int GetHashCode ()
		{
			// Only the byte count and the size go into the hash. Properties that Equals treats as
			// equal therefore hash alike, even though pixel content is ignored.
			int lHashCode = ( pixels == null ) ? 0 : pixels.Length.GetHashCode() ;
			lHashCode ^= this.bitmapWidth ;
			lHashCode ^= this.bitmapHeight ;
			return lHashCode ;
		}

		/// <summary>
		/// An object that is not an image property becomes null here, which the typed Equals turns
		/// into false.
		/// </summary>
		public override bool Equals (object inObject)
		{	return Equals(inObject as ImageProperty) ; }

		public override string ToString ()
		{
			if ( IsEmpty )
			{	return "Empty Image Property" ; }
			return string.Format("PixelsCount {0} - BitmapWidth {1} - BitmapHeight {2}", pixels.Length, bitmapWidth, bitmapHeight) ;
		}

		public override bool Satisfies (PropertyOperator inOperator, Property inValue)
		{
			ImageProperty lOther = inValue as ImageProperty ;
			if ( lOther == null )
			{	return false ; }
			switch ( inOperator )
			{
				case PropertyOperator.Equals :
					if ( bitmapWidth != lOther.bitmapWidth )
					{	return false ; }
					if ( bitmapHeight != lOther.bitmapHeight )
					{	return false ; }
					if ( ! UnsafeCompare(pixels, lOther.pixels) )
					{	return false ; }
					return true ;
				// This is the exact negation of Equal. Any other operator throws.
				case PropertyOperator.Different :
					if ( bitmapWidth != lOther.bitmapWidth )
					{	return true ; }
					if ( bitmapHeight != lOther.bitmapHeight )
					{	return true ; }
					if ( ! UnsafeCompare(pixels, lOther.pixels) )
					{	return true ; }
					return false ;
				default :
					throw new System.NotImplementedException("Condition can't be evaluated") ;
			}
		}

		public override long FindMemoryUsage()
		{
			long lMemoryUsage = base.FindMemoryUsage() ;
			lMemoryUsage += 2 * sizeof(int) ;
			// Adds the pixel bytes, zero when there are none, to a fixed amount.
			lMemoryUsage += 8 + ( pixels == null ? 0 : pixels.Length ) ;
			return lMemoryUsage ;
		}

		/// <summary>
		/// Writes an image property to a writer
		/// </summary>
		public override void Write (IWriter inWriter)
		{
			base.Write(inWriter) ;
			if ( pixels == null )
			{	inWriter.Write(0) ; }
			else
			{
				inWriter.Write(pixels.Length) ;
				inWriter.Write(pixels) ;
			}
			inWriter.Write(bitmapWidth) ;
			inWriter.Write(bitmapHeight) ;
		}

		/// <summary>
		/// Tells if this image property is higher, lower or equal to another image property
		/// </summary>
		/// <returns>0 if the other property is an image property, -1 otherwise</returns>
		public override int CompareTo (Property inOther)
		{
			// Every image property ranks equal to every other. Null or any other property kind
			// gives -1.
			ImageProperty lImageProperty = inOther as ImageProperty ;
			if ( lImageProperty == null )
			{	return -1 ; }
			return 0 ;
		}

		/// <summary>
		/// Tells if this image property is equal to another image property
		/// </summary>
		public override bool Equals (Property inOther)
		{
			ImageProperty lImageProperty = inOther as ImageProperty ;
			if ( lImageProperty == null )
			{	return false ; }
			if ( bitmapWidth != lImageProperty.bitmapWidth )
			{	return false ; }
			if ( bitmapHeight != lImageProperty.bitmapHeight )
			{	return false ; }
			if ( ! UnsafeCompare(pixels, lImageProperty.pixels) )
			{	return false ; }
			return true ;
		}
	}
}
