using System;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
   /// <summary>Represents a generic value provider associated with a <c>DataGraphNodeConnection</c>.</summary>
   /// <typeparam name="T">The type of value this connection is supporting.</typeparam>
   public interface IValueProvider<T>
   {
      /// <summary>Gets the type of the value provided by this provider.</summary>
      /// <value>A <c>Type</c> instance corresponding to the type of the value this provider is managing.</value>
      Type ValueType { get; }

      /// <summary>Gets or sets the value provided by this provider.</summary>
      /// <value>The value this provider is managing.</value>
      T Value { get; set; }
   }
}
