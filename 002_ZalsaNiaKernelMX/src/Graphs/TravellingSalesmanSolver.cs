/*
 * Builds an open path through the vertices of an undirected graph, starting at a given vertex,
 * using one of two greedy heuristics picked by the Type enum. Solve dispatches to
 * SolveNearestNeighbor or SolveNearestInsertion, and each one assigns the result path through its
 * out parameter. Weights are looked up by edge id in inEdgeWeights. An edge with no entry there is
 * treated as unusable, so the returned path may leave out some vertices.
 */
using System;
using System.Collections.Generic;

namespace ZalsaNia.Kernel.MX.Graphs
{
    public sealed class TravellingSalesmanSolver
    {
        public TravellingSalesmanSolver(SX.Version inVersion) {
            version = inVersion;
        }
        public SX.Collections.Generic.List<VID> Solve<VID, V, EID, E>(Type inType,
            UndirectedGraph<VID, V, EID, E> inGraph, IDictionary<EID, double> inEdgeWeights, VID inStartingVertexId)
            where VID : IEquatable<VID> where EID : IEquatable<EID>
        {
            // This one-vertex list is returned as is only when inType matches neither case below.
            // Otherwise the helper's out argument replaces it.
            SX.Collections.Generic.List<VID> resultPath = new SX.Collections.Generic.List<VID>(inGraph.VertexCount){inStartingVertexId};

            switch (inType) {
                case Type.NearestNeighbor:
                    SolveNearestNeighbor(inGraph, inEdgeWeights, inStartingVertexId, out resultPath);
                    break;
                case Type.NearestInsertion:
                    SolveNearestInsertion(inGraph, inEdgeWeights, inStartingVertexId, out resultPath);
                    break;
            }

            return resultPath;
        }
        void SolveNearestNeighbor<VID, V, EID, E>(UndirectedGraph<VID, V, EID, E> inGraph, IDictionary<EID, double> inEdgeWeights,
            VID inStartingVertexId, out SX.Collections.Generic.List<VID> outResultPath)
            where VID : IEquatable<VID> where EID : IEquatable<EID>
        {
            // Seeding the set with the start vertex keeps it from being picked again. The loop
            // ends once every vertex has been visited.
            SX.Collections.Generic.Set<VID> visitedVertices = new SX.Collections.Generic.Set<VID>(inGraph.VertexCount){inStartingVertexId};

            outResultPath = new SX.Collections.Generic.List<VID>(inGraph.VertexCount){inStartingVertexId};
            while (visitedVertices.Count < inGraph.VertexCount) {
                VID curVid = outResultPath.GetLast();

                IEnumerable<VID> adjVids = inGraph.GetAdjacentVertices(curVid);

                // Find nearest vertex.
                double nearestVertexEdgeWeight = double.MaxValue;
                VID nearestVertexId = default(VID);
                // Needed because default(VID) may itself be a valid vertex id, so nearestVertexId
                // alone can't show whether a candidate was found.
                bool found = false;
                foreach (VID adjVid in adjVids) {
                    EID e;
                    double w;
                    // Picks the unvisited neighbour of the last path vertex whose connecting edge
                    // has the smallest weight. The strict comparison keeps the first of equal
                    // weights. Example: with neighbours B at 3 and C at 1, C is chosen.
                    if (!visitedVertices.Contains(adjVid) && inGraph.SearchEdge(curVid, adjVid, out e)
                        && inEdgeWeights.TryGetValue(e, out w) && w < nearestVertexEdgeWeight) {
                        nearestVertexEdgeWeight = w;
                        nearestVertexId = adjVid;
                        found = true;
                    }
                }

                // Stop if no unvisited neighbor is reachable.
                if (!found) {
                    // Leaves the path ending at a vertex whose unvisited neighbours, if any, have
                    // no weighted edge to it. Vertices not yet visited never appear in the result.
                    break;
                }

                visitedVertices.Add(nearestVertexId);
                outResultPath.Add(nearestVertexId);
            }
        }
        void SolveNearestInsertion<VID, V, EID, E>(UndirectedGraph<VID, V, EID, E> inGraph, IDictionary<EID, double> inEdgeWeights,
            VID inStartingVertexId, out SX.Collections.Generic.List<VID> outResultPath)
            where VID : IEquatable<VID> where EID : IEquatable<EID>
        {
            // Copy vertices.
            SX.Collections.Generic.Set<VID> remainingVertices = new SX.Collections.Generic.Set<VID>(inGraph.VertexCount);
            remainingVertices.AddRange(inGraph.VertexIds);
            // The start vertex is already on the path, so only the other vertices wait for
            // insertion.
            remainingVertices.Remove(inStartingVertexId);

            // Create path.
            outResultPath = new SX.Collections.Generic.List<VID>(inGraph.VertexCount){inStartingVertexId};

            IEnumerable<VID> startVertexAdjVids = inGraph.GetAdjacentVertices(inStartingVertexId);

            // Find nearest vertex of starting vertex.
            double nearestVertexEdgeWeight = double.MaxValue;
            VID nearestVertexId = default(VID);
            foreach (VID adjVid in startVertexAdjVids) {
                EID e;
                double w;
                // Visited checks are not needed here, since the path holds only the start vertex
                // at this point.
                if (inGraph.SearchEdge(inStartingVertexId, adjVid, out e) && inEdgeWeights.TryGetValue(e, out w) && w < nearestVertexEdgeWeight) {
                    nearestVertexEdgeWeight = w;
                    nearestVertexId = adjVid;
                }
            }

            // The insertion loop below only places vertices between consecutive path entries, so
            // the path must already hold two vertices.
            outResultPath.Add(nearestVertexId);
            remainingVertices.Remove(nearestVertexId);
            while (remainingVertices.Count > 0) {
                // Find vertex with minimum delta from path.
                nearestVertexEdgeWeight = double.MaxValue;
                nearestVertexId = default(VID);
                // Scores each remaining vertex by the sum of its edge weights to every path vertex
                // it has a weighted edge to. The lowest sum wins, and the first one wins on a tie.
                foreach (VID remVid in remainingVertices) {
                    double deltaD = 0;
                    foreach (VID vertexOnPathVid in outResultPath) {
                        EID e;
                        double d;
                        if (inGraph.SearchEdge(remVid, vertexOnPathVid, out e) && inEdgeWeights.TryGetValue(e, out d)) {
                            deltaD += d;
                        }
                    }

                    if (deltaD < nearestVertexEdgeWeight) {
                        nearestVertexEdgeWeight = deltaD;
                        nearestVertexId = remVid;
                    }
                }

                // Stop?
                if (nearestVertexId == null) {
                    break;
                }

                // Find nearest vertex to remVid in path.
                nearestVertexEdgeWeight = double.MaxValue;
                int insertPos = -1;
                // Only gaps between consecutive path vertices are tried, so a vertex is never put
                // before the first entry or after the last one.
                for (int pathVidIdx = 0; pathVidIdx < outResultPath.Count - 1; pathVidIdx++) {
                    VID vid1 = outResultPath[pathVidIdx];
                    VID vid2 = outResultPath[pathVidIdx + 1];

                    EID e1;
                    double w1;
                    if (inGraph.SearchEdge(vid1, vid2, out e1) && inEdgeWeights.TryGetValue(e1, out w1)) {
                        // When the path has more than two vertices, a pair joined by an edge of
                        // weight double.MinValue is skipped as an insertion gap.
                        if (w1 == double.MinValue && outResultPath.Count > 2) {
                            continue;
                        }

                        EID e2;
                        double w2;
                        EID e3;
                        double w3;
                        if (inGraph.SearchEdge(nearestVertexId, vid1, out e2) && inEdgeWeights.TryGetValue(e2, out w2)
                            && inGraph.SearchEdge(nearestVertexId, vid2, out e3) && inEdgeWeights.TryGetValue(e3, out w3)) {
                            // This is the extra length from replacing edge vid1-vid2 with
                            // vid1-new-vid2. Example: w1 = 4, w2 = 3, w3 = 2 gives delta 1.
                            double delta = w2 + w3 - w1;

                            // Check if we need to apply the 'twoOpt' trick:
                            //  1. A vertex is only considered as insertable when its weight between two other adjacent vertices forms a triangle,
                            //     which is optimal since in an undirected graph w(vid1, vid2) <= w(vid1, vid3) + w(vid3, vid2).
                            //  2. In addition, if the update of the tour is better than the best distance found so far (considering the formula above),
                            //     it is only processed when vertices are exact opposite -> gives a twist in the path which is optimal.
                            if (delta < nearestVertexEdgeWeight 
                                || delta == nearestVertexEdgeWeight && w2 != w1 && w3 != w1) {
                                nearestVertexEdgeWeight = delta;
                                insertPos = pathVidIdx + 1;
                            }
                        }
                    }
                }

                // No gap has weighted edges to the chosen vertex on both sides. The loop ends, and
                // the remaining vertices stay off the path.
                if (insertPos < 0) {
                    // No insertion, bail out.
                    break;
                }

                // Insert vertex to path.
                outResultPath.Insert(insertPos, nearestVertexId);
                // Removing the vertex only after it is inserted makes sure each loop pass either
                // shrinks the remaining set or breaks.
                remainingVertices.Remove(nearestVertexId);
            }
        }

        ///////////////////////////////////////////////////////////////////////

        public enum Type
        {
            /// <summary>
            /// Makes Solve call SolveNearestNeighbor, while NearestInsertion calls
            /// SolveNearestInsertion.
            /// </summary>
            NearestNeighbor,
            NearestInsertion,
        }

        ///////////////////////////////////////////////////////////////////////

        SX.Version version;
    }
}
