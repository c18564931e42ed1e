/*
 * Keeps one template instance per node type, keyed by the type's string name and built through its
 * parameterless constructor. DataGraphView reads these templates for its context menu and startup
 * node. CreateNewInstance builds the nodes actually placed on a view, trying the (view, point,
 * owner) constructor before the (view, point) one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
    /// <summary>
    /// Represents a node store containing all descendants of <see cref="DataGraphNode"/>.
    /// </summary>
    public class DataGraphNodeStore
    {
        /// <summary>
        /// Key is inType.ToString(), so AddNode and RemoveNode must get the same Type to match.
        /// </summary>
        private Dictionary<string, DataGraphNode> nodes;

        /// <summary>
        /// Defaults constructor.
        /// </summary>
        public DataGraphNodeStore()
        {
            nodes = new Dictionary<string, DataGraphNode>();
        }

        /// <summary>
        /// Gets all descendants of <see cref="DataGraphNode"/>.
        /// </summary>
        public IEnumerable<DataGraphNode> DataGraphNodes
        {
            get { return nodes.Values; }
        }

        /// <summary>
        /// Adds a node.
        /// </summary>
        /// <param name="inType">Descendant of <see cref="DataGraphNode"/>.</param>
        public void AddNode(Type inType)
        {

            // A type without a public parameterless constructor is skipped with no error.
            var constructor = inType.GetConstructor(Type.EmptyTypes);
            if (constructor == null)
                return;

            if (!constructor.IsPublic)
                return;
            
            var instance = constructor.Invoke(null);
            if (instance == null)
                return;

            // A type that constructs but is not a DataGraphNode is dropped.
            if (!(instance is DataGraphNode))
                return;

            // Dictionary.Add throws ArgumentException if the same type is added twice.
            nodes.Add(inType.ToString(), (DataGraphNode)instance);
        }

        /// <summary>
        /// Removes a node.
        /// </summary>
        /// <param name="inType">Descendant of <see cref="DataGraphNode"/>.</param>
        public void RemoveNode(Type inType)
        {
            // Has no effect if the type was never added.
            nodes.Remove(inType.ToString());
        }

        /// <summary>
        /// Removes all nodes.
        /// </summary>
        public void Clear()
        {
            nodes.Clear();
        }

        /// <summary>
        /// Returns null when neither constructor exists or the result is not a DataGraphNode, and
        /// DataGraphView.AddNode then returns null too.
        /// </summary>
        internal object CreateNewInstance(Type inType, DataGraphView inDataGraphView, Point inPt, object inOwner)
        {
            // The three-argument form is tried first, and inOwner is passed through unchanged.
            var constructor = inType.GetConstructor(new Type[] { typeof(DataGraphView), typeof(Point), typeof(object) });
            if (constructor != null && constructor.IsPublic)
            {
                var instance = constructor.Invoke(new object[] { inDataGraphView, inPt, inOwner });
                if (instance == null)
                    return null;
                else if (!(instance is DataGraphNode))
                    return null;
                else
                    return instance;
            }

            // Fallback for types without an owner parameter, where inOwner is dropped.
            constructor = inType.GetConstructor(new Type[] { typeof(DataGraphView), typeof(Point) });
            if (constructor != null && constructor.IsPublic)
            {
                var instance = constructor.Invoke(new object[] { inDataGraphView, inPt });
                if (instance == null)
                    return null;
                else if (!(instance is DataGraphNode))
                    return null;
                else
                    return instance;
            }

            // Reached only when neither constructor is found.
            return null;
        }
    }
}
