using ZalsaNia.Kernel.TX.Properties;

namespace ZalsaNia.Kernel.WX.Dialogs
{
   /// <summary>Represents a dialog that can set the value of one or more properties.</summary>
   /// <remarks>
   /// This interface is intended to be used by the <c>UpdatePanel</c>.
   /// This interface is typically implemented by <see cref="ModifyForm"/>, and is aimed to be used to call setter methods on properties before the dialog.
   /// </remarks>
   public interface IPropertyProviderDialog
   {
      /// <summary>Sets the passed properties to the new values selected by the user of this dialog box.</summary>
      /// <param name="outProperties">The list of properties to fill.</param>
      void GetProperties(UniversalPropertyList outProperties);
   }
}
