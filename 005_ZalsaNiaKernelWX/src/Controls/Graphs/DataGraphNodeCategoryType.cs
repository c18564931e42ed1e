namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
   /// <summary>Enumerates the possible types of a category: <c>Input</c>, <c>Output</c>, or <c>Operator</c>.</summary>
   public enum DataGraphNodeCategoryType
   {
      /// <summary>The node category is an input category.</summary>
      Input,

      /// <summary>The node category is an output category.</summary>
      Output,

      /// <summary>The node category is an operator category.</summary>
      Operator
   }
}
