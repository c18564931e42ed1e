using System.Windows.Forms;
using ZalsaNia.Kernel.SX.Collections.Generic;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
   /// <summary>Represents a generic value provider associated with a <c>DataGraphNodeConnection</c> that defines a range of value.</summary>
   /// <typeparam name="T">The type of value this connection is supporting.</typeparam>
   public interface IRangeValueProvider<T> : IValueProvider<T>
   {
      /// <summary>Gets the lowest value of the range.</summary>
      T MinimumValue { get; }

      /// <summary>Gets the highest value of the range.</summary>
      T MaximumValue { get; }
   }
}
