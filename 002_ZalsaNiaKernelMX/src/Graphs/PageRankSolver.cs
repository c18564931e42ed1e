using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.MX.Graphs
{
    /// <summary>
    /// Ranks vertices with damped power iteration and scores vertex pairs with SimRank; the damping
    /// factor also serves as the SimRank decay constant C.
    /// </summary>
    public sealed class PageRankSolver
    {
        ///////////////////////////////////////////////////////////////////////

        public PageRankSolver(SX.Version inVersion)
        {
            version = inVersion;
            // With d = 0.85 each step keeps 85% of the rank mass along links and spreads the other
            // 15% through the jump vector.
            dampingFactor = 0.85;
            // Iteration stops once no entry changes by more than this between two sweeps; it is
            // shared by PageRank and both SimRank variants.
            precision = 1E-4;
        }
        public SX.Version Version { get { return version; } }
        public double DampingFactor { get { return dampingFactor; } set { dampingFactor = value; } }

        public void ComputePageRank<VID, V, EID, E>(DirectedGraph<VID, V, EID, E> inGraph,
            IDictionary<VID, double> outRankings)
            where VID : IEquatable<VID> where EID : IEquatable<EID> 
        {
            // Index i in the returned vector corresponds to idxToVidMap[i], so results are written
            // back by id rather than by position.
            int n = inGraph.VertexCount;
            Algebra.SparseMatrix transitionMatrix;
            Dictionary<VID, int> vidToIdxMap = new Dictionary<VID, int>(n, inGraph.VertexComparer);
            VID[] idxToVidMap = new VID[n];

            // Clear output.
            outRankings.Clear();

            // Compute vertex ids to idx maps to make sure we deal with a vertex collection that is free of holes.
            ComputeVertexIdMaps(inGraph.VertexIds, vidToIdxMap, idxToVidMap);

            // Compute jump vector.
            Algebra.Vector jumpVector = ComputeJumpVector(null, vidToIdxMap);

            // Compute transition matrix of graph.
            transitionMatrix = ComputeTransitionMatrix(inGraph, vidToIdxMap, idxToVidMap);

            // Compute page rank.
            Algebra.Vector pageRank = ComputePower(transitionMatrix, jumpVector);

            for (int i = 0; i < n; i++) {
                outRankings[idxToVidMap[i]] = pageRank[i];
            }

            // Cleanup.
            transitionMatrix.Dispose();
        }
        /// <summary>
        /// An undirected edge counts as a link both ways, so each row spreads its rank over all
        /// neighbours by total degree.
        /// </summary>
        public void ComputePageRank<VID, V, EID, E>(UndirectedGraph<VID, V, EID, E> inGraph,
            IDictionary<VID, double> outRankings)
            where VID : IEquatable<VID> where EID : IEquatable<EID>
        {
            int n = inGraph.VertexCount;
            Algebra.SparseMatrix transitionMatrix;
            Dictionary<VID, int> vidToIdxMap = new Dictionary<VID, int>(n, inGraph.VertexComparer);
            VID[] idxToVidMap = new VID[n];

            // Clear output.
            outRankings.Clear();

            // Compute vertex ids to idx maps to make sure we deal with a vertex collection that is free of holes.
            ComputeVertexIdMaps(inGraph.VertexIds, vidToIdxMap, idxToVidMap);

            // Compute jump vector.
            Algebra.Vector jumpVector = ComputeJumpVector(null, vidToIdxMap);

            // Compute transition matrix of graph.
            transitionMatrix = ComputeTransitionMatrix(inGraph, vidToIdxMap, idxToVidMap);

            // Compute page rank.
            Algebra.Vector pageRank = ComputePower(transitionMatrix, jumpVector);

            for (int i = 0; i < n; i++) {
                outRankings[idxToVidMap[i]] = pageRank[i];
            }

            // Cleanup.
            transitionMatrix.Dispose();
        }

        /// <summary>
        /// The random jump lands only on the sample vertices, so rank concentrates around them; a
        /// null or empty sample gives plain PageRank.
        /// </summary>
        public void ComputePersonalizedPageRank<VID, V, EID, E>(DirectedGraph<VID, V, EID, E> inGraph,
            ICollection<VID> inSampleVertices, IDictionary<VID, double> outRankings)
            where VID : IEquatable<VID> where EID : IEquatable<EID>
        {
            int n = inGraph.VertexCount;
            Algebra.SparseMatrix transitionMatrix;
            Dictionary<VID, int> vidToIdxMap = new Dictionary<VID, int>(n, inGraph.VertexComparer);
            VID[] idxToVidMap = new VID[n];

            // Clear output.
            outRankings.Clear();

            // Compute vertex ids to idx maps to make sure we deal with a vertex collection that is free of holes.
            ComputeVertexIdMaps(inGraph.VertexIds, vidToIdxMap, idxToVidMap);

            // Compute jump vector.
            Algebra.Vector jumpVector = ComputeJumpVector(inSampleVertices, vidToIdxMap);

            // Compute transition matrix of graph.
            transitionMatrix = ComputeTransitionMatrix(inGraph, vidToIdxMap, idxToVidMap);

            // Compute page rank.
            Algebra.Vector pageRank = ComputePower(transitionMatrix, jumpVector);

            for (int i = 0; i < n; i++) {
                outRankings[idxToVidMap[i]] = pageRank[i];
            }

            // Cleanup.
            transitionMatrix.Dispose();
        }
        public void ComputePersonalizedPageRank<VID, V, EID, E>(UndirectedGraph<VID, V, EID, E> inGraph,
            ICollection<VID> inSampleVertices, IDictionary<VID, double> outRankings)
            where VID : IEquatable<VID> where EID : IEquatable<EID>
        {
            int n = inGraph.VertexCount;
            Algebra.SparseMatrix transitionMatrix;
            Dictionary<VID, int> vidToIdxMap = new Dictionary<VID, int>(n, inGraph.VertexComparer);
            VID[] idxToVidMap = new VID[n];

            // Clear output.
            outRankings.Clear();

            // Compute vertex ids to idx maps to make sure we deal with a vertex collection that is free of holes.
            ComputeVertexIdMaps(inGraph.VertexIds, vidToIdxMap, idxToVidMap);

            // Compute jump vector.
            Algebra.Vector jumpVector = ComputeJumpVector(inSampleVertices, vidToIdxMap);

            // Compute transition matrix of graph.
            transitionMatrix = ComputeTransitionMatrix(inGraph, vidToIdxMap, idxToVidMap);

            // Compute page rank.
            Algebra.Vector pageRank = ComputePower(transitionMatrix, jumpVector);

            for (int i = 0; i < n; i++) {
                outRankings[idxToVidMap[i]] = pageRank[i];
            }

            // Cleanup.
            transitionMatrix.Dispose();
        }

        /// <summary>
        /// Returns an n x n matrix indexed through outVidToIdxMap; it is symmetric with a unit
        /// diagonal and off-diagonal scores of at most dampingFactor.
        /// </summary>
        public Algebra.Matrix ComputeSimRank<VID, V, EID, E>(UndirectedGraph<VID, V, EID, E> inGraph,
            IDictionary<VID, int> outVidToIdxMap, out VID[] outIdxToVidMap)
            where VID : IEquatable<VID> where EID : IEquatable<EID>
        {
            int n = inGraph.VertexCount;
            Algebra.Matrix l0 = new Algebra.Matrix(n, n);
            Algebra.Matrix l1 = new Algebra.Matrix(n, n);

            // Clear output.
            outVidToIdxMap.Clear();

            // Compute vertex ids to idx maps to make sure we deal with a vertex collection that is free of holes.
            outIdxToVidMap = new VID[n];
            ComputeVertexIdMaps(inGraph.VertexIds, outVidToIdxMap, outIdxToVidMap);

            // Initialize scores to identity matrix since we know for a fact that each node is related to itself.

            // Assume that s(a, a) = 1.
            // s(a, b) = C / (|I(a)||I(b)|) Σos(i, k).
            for (int i = 0; i < n; i++)
            {
                l0[i, i] = 1;
                l1[i, i] = 1;
            }

            // Each sweep reads only l0 and writes l1, so every new score depends solely on the
            // previous sweep's scores.
            double maxDifference;
            do
            {
                // Compute new scores based on old / previous scores.
                foreach (VID vid in inGraph.VertexIds)
                {
                    foreach (VID otherVid in inGraph.VertexIds)
                    {
                        // The diagonal is never rewritten and stays at 1 in both buffers, which
                        // keeps the swap from losing it.
                        if (!vid.Equals(otherVid))
                        {
                            // Compute sum of all scores of each vertex adjacent to vid with each vertex 
                            // adjacent to other vid.
                            double sum = 0;
                            foreach (VID adjVid1 in inGraph.GetAdjacentVertices(vid)) {
                                foreach (VID adjVid2 in inGraph.GetAdjacentVertices(otherVid)) {
                                    sum += l0[outVidToIdxMap[adjVid1], outVidToIdxMap[adjVid2]];
                                }
                            }
                            // A vertex with degree 0 makes this 0/0, and the score becomes NaN.
                            l1[outVidToIdxMap[vid], outVidToIdxMap[otherVid]] = dampingFactor * sum
                                / (inGraph.GetVertexDegree(vid) * inGraph.GetVertexDegree(otherVid));
                        }
                    }
                }

                // Compute max difference between new and old scores.
                maxDifference = 0;
                for (int i = 0; i < n; i++) {
                    for (int j = 0; j < n; j++) {
                        double difference = Math.Abs(l1[i, j] - l0[i, j]);
                        if (difference > maxDifference) {
                            maxDifference = difference;
                        }
                    }
                }

                // Swap scores.
                SX.Object.Swap(ref l0, ref l1);
            }
            while (maxDifference > precision);

            // After the final swap l0 holds the newest scores.
            return l0;
        }
        /// <summary>
        /// SimRank run on a graph that has one extra node per edge, joined to both of its
        /// endpoints; original vertices link only to edge nodes, and edge nodes link only to
        /// vertices.
        /// </summary>
        public Algebra.Matrix ComputeSplitSimRank<VID, V, EID, E>(UndirectedGraph<VID, V, EID, E> inGraph,
            IDictionary<VID, int> outVidToIdxMap, out VID[] outIdxToVidMap)
            where VID : IEquatable<VID> where EID : IEquatable<EID> 
        {
            int n = inGraph.VertexCount;
            int splitN;

            var splitGraph = new UndirectedGraph<SplitNode, int, int, int>();

            Algebra.Matrix l0, l1;

            double maxDifference;

            // Maps split nodes to consecutive node indexes.
            Dictionary<SplitNode, int> splitNodeToIdxMap = new Dictionary<SplitNode, int>();

            // Resulting scores.
            Algebra.Matrix resultScores = new Algebra.Matrix(n, n);

            // Clear output.
            outVidToIdxMap.Clear();

            // Compute vertex ids to idx maps to make sure we deal with a vertex collection that is free of holes.
            outIdxToVidMap = new VID[n];
            ComputeVertexIdMaps(inGraph.VertexIds, outVidToIdxMap, outIdxToVidMap);

            // Construct split graph.
            for (int i = 0; i < n; i++) {
                // Single-index split nodes stand for the original vertices, and their indices
                // equal the outVidToIdxMap indices so they can be looked up in the final loop.
                splitGraph.AddVertex(new SplitNode(i));
            }
            foreach (EID edgeId in inGraph.EdgeIds) {
                VID vid1, vid2;
                inGraph.GetEdgeVertices(edgeId, out vid1, out vid2);
                int idx1 = outVidToIdxMap[vid1];
                int idx2 = outVidToIdxMap[vid2];
                // Both endpoints are sorted, so edges (a,b) and (b,a) map to the same split node
                // and AddVertex sees a duplicate.
                SplitNode splitNode = new SplitNode(idx1, idx2);
                splitGraph.AddVertex(splitNode);
                // EdgeCount is taken before each add, so edge ids run 0, 1, 2, ... without
                // repeats.
                splitGraph.AddEdge(splitGraph.EdgeCount, new SplitNode(idx1), splitNode);
                splitGraph.AddEdge(splitGraph.EdgeCount, new SplitNode(idx2), splitNode);
            }

            // Compute the mapping between the SplitNode and the idx.
            splitN = 0;
            // Split-node indices come from enumeration order and need not match the vertex
            // indices; lookups always go through splitNodeToIdxMap.
            foreach (SplitNode splitNode in splitGraph.VertexIds) {
                splitNodeToIdxMap[splitNode] = splitN++;
            }

            // Get split vertex count.
            int splitCount = splitGraph.VertexCount;

            // Compute sim rank on split graph.

            // Clear scores.
            l0 = new Algebra.Matrix(splitCount, splitCount);
            l1 = new Algebra.Matrix(splitCount, splitCount);
            
            // Initialize scores to identity matrix since we know for a fact that each node is related to itself.

            // Assume that s(a, a) = 1.
            // s(a, b) = C / (|I(a)||I(b)|) Σos(i, k).
            for (int i = 0; i < splitCount; i++) {
                l0[i, i] = 1;
                l1[i, i] = 1;
            }

            do
            {
                // Compute new scores based on old / previous scores.
                foreach (SplitNode splitNode1 in splitGraph.VertexIds) {
                    foreach (SplitNode splitNode2 in splitGraph.VertexIds) {
                        if (!splitNode1.Equals(splitNode2)) {
                            // Compute sum of all scores of each vertex adjacent to splitNode1 with each vertex 
                            // adjacent to splitNode2.
                            double sum = 0;
                            foreach (SplitNode adjSplitNode1 in splitGraph.GetAdjacentVertices(splitNode1)) {
                                foreach (SplitNode adjSplitNode2 in splitGraph.GetAdjacentVertices(splitNode2)) {
                                    sum += l0[splitNodeToIdxMap[adjSplitNode1], splitNodeToIdxMap[adjSplitNode2]];
                                }
                            }
                            l1[splitNodeToIdxMap[splitNode1], splitNodeToIdxMap[splitNode2]] = dampingFactor * sum
                                / (splitGraph.GetVertexDegree(splitNode1) * splitGraph.GetVertexDegree(splitNode2));
                        }
                    }
                }

                // Compute max difference between new and old scores.
                maxDifference = 0;
                for (int i = 0; i < splitCount; i++) {
                    for (int j = 0; j < splitCount; j++) {
                        double difference = Math.Abs(l1[i, j] - l0[i, j]);
                        if (difference > maxDifference) {
                            maxDifference = difference;
                        }
                    }
                }

                // Swap scores.
                SX.Object.Swap(ref l0, ref l1);
            }
            while (maxDifference > precision);

            // Construct result.
            for (int i = 0; i < n; i++) {
                for (int j = 0; j < n; j++) {
                    // Only the scores between original-vertex split nodes are copied out; scores
                    // involving edge nodes are dropped.
                    resultScores[i, j] = l0[splitNodeToIdxMap[new SplitNode(i)], splitNodeToIdxMap[new SplitNode(j)]];
                }
            }

            return resultScores;
        }

        ///////////////////////////////////////////////////////////////////////

        void ComputeVertexIdMaps<VID>(IEnumerable<VID> inVertices,
            IDictionary<VID, int> vidToIdxMap, VID[] idxToVidMap)
        {
            int idx = 0;
            // Indices are dense 0..count-1 in enumeration order, and the arrays must be sized to
            // the vertex count.
            foreach (VID vid in inVertices) {
                vidToIdxMap[vid] = idx;
                idxToVidMap[idx] = vid;
                idx++;
            }
        }
        Algebra.SparseMatrix ComputeTransitionMatrix<VID, V, EID, E>(DirectedGraph<VID, V, EID, E> inGraph,
            Dictionary<VID, int> vidToIdxMap, VID[] idxToVidMap)
            where VID : IEquatable<VID> where EID : IEquatable<EID>
        {
            int n = inGraph.VertexCount;
            Algebra.SparseMatrix result = new Algebra.SparseMatrix();

            // Row r holds the outgoing weights of vertex r, so the product in ComputePower has to
            // use the transpose.
            result.FillRows(n, n, Algebra.SparseType.General, Algebra.SparseFillMode.Full, Algebra.SparseDiagonalMode.NonUnit,
                (int row, IList<int> idx, IList<double> vals) =>
                {
                    VID thisVid = idxToVidMap[row];
                    int degree = inGraph.GetVertexOutDegree(thisVid);
                    // A vertex with no out-links gets an empty row, and its rank mass is not
                    // passed on; the final normalization makes up for the lost mass.
                    if (degree > 0) {
                        // The damping factor is built into the matrix, so ComputePower adds the
                        // jump vector without scaling it.
                        double val = dampingFactor / degree;
                        foreach (VID otherVid in inGraph.GetAdjacentOutVertices(thisVid)) {
                            idx.Add(vidToIdxMap[otherVid]);
                            vals.Add(val);
                        }
                    }
                });

            return result;
        }
        Algebra.SparseMatrix ComputeTransitionMatrix<VID, V, EID, E>(UndirectedGraph<VID, V, EID, E> inGraph,
            Dictionary<VID, int> vidToIdxMap, VID[] idxToVidMap)
            where VID : IEquatable<VID> where EID : IEquatable<EID>
        {
            int n = inGraph.VertexCount;
            Algebra.SparseMatrix result = new Algebra.SparseMatrix();

            result.FillRows(n, n, Algebra.SparseType.General, Algebra.SparseFillMode.Full, Algebra.SparseDiagonalMode.NonUnit,
                (int row, IList<int> idx, IList<double> vals) =>
                {
                    VID thisVid = idxToVidMap[row];
                    int degree = inGraph.GetVertexDegree(thisVid);
                    if (degree > 0) {
                        // Example: with d = 0.85 and a degree of 4, each neighbour receives 0.2125
                        // of this vertex's rank.
                        double val = dampingFactor / degree;
                        foreach (VID otherVid in inGraph.GetAdjacentVertices(thisVid)) {
                            idx.Add(vidToIdxMap[otherVid]);
                            vals.Add(val);
                        }
                    }
                });

            return result;
        }
        /// <summary>
        /// Every entry already carries (1 - d), so the total mass of the jump vector is 1 - d.
        /// </summary>
        Algebra.Vector ComputeJumpVector<VID>(ICollection<VID> inSampleVertices,
            IDictionary<VID, int> vidToIdxMap)
        {
            int vidCount = vidToIdxMap.Count;
            Algebra.Vector jumpVector = new Algebra.Vector(vidCount);
            if (inSampleVertices == null || inSampleVertices.Count == 0) {
                double jumpValue = (1.0 - dampingFactor) / vidCount;
                for (int i = 0; i < vidCount; i++) {
                    jumpVector[i] = jumpValue;
                }
            }
            else {
                // Example: with 4 samples and d = 0.85 each entry is 0.0375; a repeated sample is
                // written twice but still counted twice in Count, which lowers the total.
                double jumpValue = (1.0 - dampingFactor) / inSampleVertices.Count;
                foreach (VID vid in inSampleVertices) {
                    // A sample id that is not in the graph throws here.
                    jumpVector[vidToIdxMap[vid]] = jumpValue;
                }
            }

            return jumpVector;
        }

        /// <summary>
        /// Computes x = A^T x + c, starting from the uniform vector, until the largest change falls
        /// within precision.
        /// </summary>
        Algebra.Vector ComputePower(Algebra.SparseMatrix inA, Algebra.Vector inC)
        {
            int n = inA.RowCount;
            Algebra.Vector l0 = new Algebra.Vector(n);
            Algebra.Vector l1 = new Algebra.Vector(n);
            Algebra.Vector l2 = new Algebra.Vector(n);
            double difference;

            // Init l0 to 1 / N.
            double val = 1.0 / n;
            for (int i = 0; i < n; i++) {
                l0[i] = val;
            }

            do
            {
                // The transposed product makes each vertex collect rank from the vertices that
                // link to it.
                l1.SetProduct(1, inA, true, l0);
                l1.Add(inC);
                l2.SetSubtraction(l1, l0);
                difference = l2.FindMaxValueAbs();

                // Swap l1 <=>  l0.
                SX.Object.Swap(ref l0, ref l1);
            }
            while (difference > precision);

            // Normalize result if necessary.
            double norm = l0.AbsoluteNorm;
            // Rescales to sum 1 so dangling vertices do not shrink the scores; an all-zero vector
            // is left as it is.
            if (norm != 0 && norm != 1) {
                l0.Multiply(1 / norm);
            }

            return l0;
        }

        struct SplitNode : IEquatable<SplitNode>
        {
            public readonly int Vertex;
            public readonly int OtherVertex;

            public SplitNode(int inVertex)
            {
                this.Vertex = inVertex;
                // -1 marks an original vertex; the two-index form always holds two real indices.
                this.OtherVertex = -1;
            }
            public SplitNode(int inStartVertex, int inEndVertex)
            {
                this.Vertex = inStartVertex;
                this.OtherVertex = inEndVertex;
                // Sorting the endpoints makes the node independent of edge direction.
                SX.Math.Sort(ref this.Vertex, ref this.OtherVertex);
            }

            public bool IsSplitted { get { return this.OtherVertex != -1; } }

            public bool Equals(SplitNode inOther)
            {
                return this.Vertex == inOther.Vertex && this.OtherVertex == inOther.OtherVertex;
            }
            public override int GetHashCode()
            {
                return SX.HashHelper.GetOrderedHashCode(this.Vertex, this.OtherVertex);
            }
        }

        SX.Version version;
        double dampingFactor;
        double precision;
    }
}
