namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
   /// <summary>Represents the methods handling the events of the <see cref="DataGraph"/> strictly related to its nodes.</summary>
   /// <param name="sender">The source calling the method.</param>
   /// <param name="e">A <c>DataGraphNodeEventArgs</c> containing the event data.</param>
   public delegate void DataGraphNodeEventHandler(object sender, DataGraphNodeEventArgs e);
}
