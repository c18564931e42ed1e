/*
 * Search marks for a graph vertex: initial, not yet visited, or visited.
 */
namespace ZalsaNia.Kernel.MX.Graphs
{
	public enum SearchVertexState
	{
		InitialVertex,

		UnvisitedVertex,

		VisitedVertex,
	}
}
