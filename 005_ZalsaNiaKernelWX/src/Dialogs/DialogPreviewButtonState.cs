namespace ZalsaNia.Kernel.WX.Dialogs
{
   /// <summary>Enumerates the possible states of the "preview" button in a <see cref="Dialog"/> box.</summary>
   public enum DialogPreviewButtonState : byte
   {
      /// <summary>Indicates that no button has to be shown.</summary>
      None = 0,

      /// <summary>Indicates the checked state of the "preview" button.</summary>
      Checked = 1,

      /// <summary>Indicates the not checked state of the "preview" button.</summary>
      Unchecked = 2,

      /// <summary>
      /// The same as <see cref="None"/>: the dialog has no preview button.
      /// </summary>
      Undefined = None
   }
}
