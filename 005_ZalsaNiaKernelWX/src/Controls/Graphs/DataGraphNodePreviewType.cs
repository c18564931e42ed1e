namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
   /// <summary>Enumerates the possible types of a preview that can be stored into the preview area of a data graph node.</summary>
   public enum DataGraphNodePreviewType
   {
      /// <summary>The preview contains a text.</summary>
      Text,

      /// <summary>The preview contains a bitmap.</summary>
      Bitmap
   }
}
