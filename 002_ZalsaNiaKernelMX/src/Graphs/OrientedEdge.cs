namespace ZalsaNia.Kernel.MX.Graphs
{
	/// <summary>
	/// An edge from a start vertex to an end vertex, both given by index.
	/// </summary>
	public struct OrientedEdge
	{
		/// <summary>
		/// The start vertex.
		/// </summary>
		public readonly int Start;

		/// <summary>
		/// The end vertex.
		/// </summary>
		public readonly int End;

		public OrientedEdge( int inStart, int inEnd )
		{
			this.Start = inStart;
			this.End = inEnd;
		}
	}
}
