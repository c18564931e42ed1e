using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZalsaNia.Kernel.MX.Graphs;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.WX.Controls.Graphs;
using ZalsaNia.Kernel.WX.ToolStrips;
using ToolStripMenuItem = ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;

namespace ZalsaNia.Kernel.WX.Controls.Graphs
{
    /// <summary>
    /// Represents a data graph view that contains a <see cref="DataGraphControl"/>
    /// and a <see cref="DataGraphPropertyControl"/>
    /// </summary>
    public class DataGraphView : UserControl
    {
        private SplitContainer splitContainer;
        private DataGraphControl dataGraphControl;
        private DataGraphPropertyControl dataGraphPropertyControl;
        private DataGraphNodeStore nodeStore;
        /// <summary>
        /// Vertices are connections, not nodes, so ordering is computed per connection and folded
        /// back to nodes.
        /// </summary>
        private DirectedGraph<ConnectionBase, ConnectionBase, DataGraphLink, DataGraphLink> graph;
        private List<DataGraphNode> nodes = new List<DataGraphNode>();
        private List<DataGraphLink> links = new List<DataGraphLink>();
        private List<DataGraphNode> selectedNodes = new List<DataGraphNode>();
        /// <summary>
        /// Reentrancy guard: resolving a node can raise property changes that would otherwise start
        /// another resolve.
        /// </summary>
        private bool isResolving;

        /// <summary>
        /// Occurs after a <see cref="DataGraphNode"/> has been created.
        /// </summary>
        public event EventHandler<NodeEventArgs> NodeAdded;

        /// <summary>
        /// Occurs before a <see cref="DataGraphNode"/> will be removed.
        /// </summary>
        public event EventHandler<NodeEventArgs> NodeRemoving;

        /// <summary>
        /// Occurs after a <see cref="DataGraphNode"/> has been removed.
        /// </summary>
        public event EventHandler<NodeEventArgs> NodeRemoved;

        /// <summary>
        /// Occurs after a <see cref="DataGraphLink"/> has been created.
        /// </summary>
        public event EventHandler<LinkEventArgs> LinkAdded;

        /// <summary>
        /// Occurs before a <see cref="DataGraphLink"/> will be removed.
        /// </summary>
        public event EventHandler<LinkEventArgs> LinkRemoving;

        /// <summary>
        /// Occurs after a <see cref="DataGraphLink"/> has been removed.
        /// </summary>
        public event EventHandler<LinkEventArgs> LinkRemoved;

        /// <summary>
        /// Creates a new instance of DataGraphView.
        /// </summary>
        /// <param name="inNodeStore">> The <see cref="DataGraphNodeStore"/>which contains nodes used by this DataGraphView.</param>
        public DataGraphView(DataGraphNodeStore inNodeStore)
        {
            if (inNodeStore == null)
                throw new ArgumentNullException("inNodeStore");

            nodeStore = inNodeStore;
            graph = new DirectedGraph<ConnectionBase, ConnectionBase, DataGraphLink, DataGraphLink>();

            this.DoubleBuffered = true;
            this.SuspendLayout();

            dataGraphControl = new DataGraphControl(this);
            dataGraphControl.Dock = DockStyle.Fill;

            dataGraphPropertyControl = new DataGraphPropertyControl(this);
            dataGraphPropertyControl.Dock = DockStyle.Fill;
            dataGraphPropertyControl.PropertyValueChanged += DataGraphPropertyControl_PropertyValueChanged;

            splitContainer = new SplitContainer();
            splitContainer.Orientation = Orientation.Vertical;
            splitContainer.Panel1.Controls.Add(dataGraphControl);
            splitContainer.Panel2.Controls.Add(dataGraphPropertyControl);
            splitContainer.Dock = DockStyle.Fill;
            this.Controls.Add(splitContainer);

            // Gives the graph three quarters of the width, e.g. 800 wide gives a splitter at 600.
            // The width is read before layout, so the split uses the container's initial size.
            splitContainer.SplitterDistance = 3 * (splitContainer.Width / 4);

            this.ResumeLayout();
        }

        /// <summary>
        /// Gets all <see cref="DataGraphNode"/> that comes from a descendant of <see cref="DataGraphView"/>.
        /// </summary>
        public List<DataGraphNode> Nodes
        {
            get { return nodes; }
        }

        /// <summary>
        /// Gets all <see cref="DataGraphLink"/>.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DataGraphLink> Links
        {
            // Hides the internal input-to-output links AddNode creates inside each node; callers
            // see only user links.
            get { return this.links.FindAll(link => { return !link.isGraphInternal; }); }
        }

        /// <summary>
        /// Gets a readonly collection of <see cref="DataGraphNode"/> used to populate context menu when user
        /// double clicked the <see cref="DataGraphControl"/>.
        /// </summary>
        public System.Collections.Generic.IEnumerable<DataGraphNode> NodeTemplates
        {
            get
            {
                // Sorted by category priority, then by title.
                return (from node in this.nodeStore.DataGraphNodes
                        orderby node.CategoryPriority, node.Title
                        select node);
            }
        }

        /// <summary>
        /// Returns the <see cref="DataGraphControl"/> to which this graph view belongs.
        /// </summary>
        public DataGraphControl DataGraphControl
        {
            get
            {
                return this.dataGraphControl;
            }
        }

        /// <summary>
        /// Gets a collection of all <see cref="DataGraphNode"/> selected.
        /// </summary>
        public List<DataGraphNode> SelectedNodes { get { return this.selectedNodes; } }

        /// <summary>
        /// Gets the first <see cref="DataGraphNode"/> selected by user on this control.
        /// Gets <see cref="null"/> if <see cref="SelectedNodes"/> is empty.
        /// </summary>
        public DataGraphNode SelectedNode
        {
            get { return selectedNodes.Count > 0 ? selectedNodes[0] : null; }
            // Replaces the whole selection with a single node, or empties it for null, then
            // refreshes the property grid and redraws.
            set
            {
                selectedNodes.Clear(); if (value != null) selectedNodes.Add(value);
                dataGraphPropertyControl.RefreshProperties(); dataGraphControl.Invalidate();
            }
        }

        /// <summary>
        /// Override this property and returns a value indicating whether we allow 
        /// multi output nodes on this graph view or not.
        /// </summary>
        public virtual bool SupportsMultiOutputs { get { return false; } }

        /// <summary>
        /// Override this property and returns a value indicating the graph view behavior 
        /// when first created. If the value is false, the user will have to add at least one node,
        /// else value is true, and graph view will automatically add a node corresponding to 
        /// NodeAtStartupType, or if it's null, the first output node found.
        /// </summary>
        public virtual bool AddsOutputAtStartup { get { return true; } }

        /// <summary>
        /// Override this property and returns the type of node to add when graph view is initially loaded,
        /// when AddsOutputAtStartup is true.
        /// </summary>
        public virtual Type NodeAtStartupType { get { return null; } }

        /// <summary>
        /// Returns a collection of categories to build context menu upon double click on the 
        /// <see cref="DataGraphControl"/>.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, ToolStripMenuItem> CategoriesForContextMenu
        {
            get
            {
                bool containsOutputNode = ContainsOutputNode();
                // True when only one output is allowed and one already exists; output categories
                // are then left out of the menu.
                bool graphSupportsOutput = !SupportsMultiOutputs & containsOutputNode;

                var result = new SortedDictionary<string, ToolStripMenuItem>();
                (string, ToolStripMenuItem)? inputCategory = null;
                (string, ToolStripMenuItem)? outputCategory = null;

                foreach (var node in NodeTemplates)
                {
                    // Only the first node of each category decides its menu item; later nodes with
                    // the same category are skipped.
                    if (!result.ContainsKey(node.Category))
                    {
                        if (node.CategoryType == DataGraphNodeCategoryType.Output && graphSupportsOutput)
                            continue;

                        var item = new ToolStripMenuItem(node.Category);

                        if (node.CategoryType == DataGraphNodeCategoryType.Input)
                        {
                            // Only the first input and first output category are kept, and they
                            // are placed ahead of the others.
                            if (!inputCategory.HasValue)
                                inputCategory = (node.Category, item);
                        }
                        else if(node.CategoryType == DataGraphNodeCategoryType.Output)
                        {
                            if (!outputCategory.HasValue)
                                outputCategory = (node.Category, item);
                        }
                        else
                        {
                            result.Add(node.Category, item);
                        }
                    }                        
                }

                var orderedResult = new System.Collections.Generic.Dictionary<string, ToolStripMenuItem>();

                if (inputCategory.HasValue)
                    orderedResult.Add(inputCategory.Value.Item1, inputCategory.Value.Item2);

                if (outputCategory.HasValue)
                    orderedResult.Add(outputCategory.Value.Item1, outputCategory.Value.Item2);

                // Adds separator
                orderedResult.Add("-", null);

                // The remaining categories come in alphabetical order from the SortedDictionary,
                // after the separator entry with a null item.
                foreach (var item in result)
                    orderedResult.Add(item.Key, item.Value);

                return orderedResult;
            }
        }

        /// <summary>
        /// Override method to add a node when graph view is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Runs only when the view is empty, so a graph loaded before creation does not get an
            // extra node.
            if (this.AddsOutputAtStartup && this.nodes.IsEmpty)
            {
                DataGraphNode nodeFromType = null;
                if (this.NodeAtStartupType == null) // First Output
                {
                    nodeFromType = this.nodeStore.DataGraphNodes.Where((n) => { return n.CategoryType == DataGraphNodeCategoryType.Output; }).FirstOrDefault();
                }
                else
                {
                    nodeFromType = this.nodeStore.DataGraphNodes.Where((n) => { return n.GetType() == NodeAtStartupType; }).FirstOrDefault();
                }

                if (nodeFromType == null)
                    return;

                // Places the startup node at the centre of the drawing area, e.g. 600 by 400 gives
                // (300, 200).
                this.AddNode(nodeFromType, new Point((int)(this.dataGraphControl.DisplayRectangle.Width / 2),
                    (int)(this.dataGraphControl.DisplayRectangle.Height / 2)));
            }
        }

        private bool ContainsOutputNode()
        {
            foreach (var node in this.Nodes)
                if (node.CategoryType == DataGraphNodeCategoryType.Output)
                    return true;

            return false;
        }

        /// <summary>
        /// Resolves this graph view by the selected node, respecting hierarchy.
        /// </summary>
        public void ResolveFromSelectedNode()
        {
            // Skips edits made during a resolve so a node's own updates cannot trigger a nested
            // pass.
            if (this.isResolving)
                return;

            if (this.SelectedNode == null)
                return;

            Resolve(this.SelectedNode);
            this.DataGraphControl.Invalidate();
        }

        private void DataGraphPropertyControl_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            ResolveFromSelectedNode();
        }

        /// <summary>
        /// Gets a flat list of nodes respecting hierarchy from a given node. Returns null if there is 
        /// no edge between those nodes. It means those nodes do not concern this node, they have no affect
        /// on it. 
        /// </summary>
        /// <param name="inNode">The <see cref="DataGraphNode"/> to inspect through the graph.</param>
        /// <returns>A topological sorted list of nodes respecting hierarchy from <paramref name="inNode"/>.</returns>
        public List<DataGraphNode> GetFlatSubGraphFromNode(DataGraphNode inNode)
        {
            // Only the node's first input is used as the start vertex, so a node must have at
            // least one input for this call to work.
            var inNodeInputsToList = new List<ConnectionBase>(inNode.Inputs, false);
            var subGraph = graph.GetStronglyConnectedSubGraphFromVertex(inNodeInputsToList.GetFirst());
            var sortedConnections = new List<ConnectionBase>(subGraph.VertexCount);
            subGraph.TopologicalSort(sortedConnections);

            var result = new List<DataGraphNode>();
            var nodeVisited = new Set<DataGraphNode>();
            foreach (var connection in sortedConnections)
            {
                // Internal connections are skipped and each node is listed once, at the position
                // of its first connection in topological order.
                if (!nodeVisited.Contains(connection.DataGraphNode) && !connection.isGraphInternal)
                {
                    nodeVisited.Add(connection.DataGraphNode);
                    result.Add(connection.DataGraphNode);
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves this graphview from the last node added to the current graph, respecting hierarchy.
        /// </summary>
        protected virtual void Resolve()
        {
            var sortedConnections = new List<ConnectionBase>(graph.VertexCount);
            var sortedNodes = new List<DataGraphNode>();
            var nodeVisited = new Set<DataGraphNode>();
            sortedConnections.AddRange(graph.VertexIds);
            graph.TopologicalSort(sortedConnections);
            foreach (var connection in sortedConnections)
            {
                if (!nodeVisited.Contains(connection.DataGraphNode) && !connection.isGraphInternal)
                {
                    nodeVisited.Add(connection.DataGraphNode);
                    sortedNodes.Add(connection.DataGraphNode);
                }
            }

            // Nothing is resolved when the graph holds no user connections.
            if (sortedNodes.IsEmpty)
                return;

            Resolve(sortedNodes);
        }

        /// <summary>
        /// Resolves this graphview from a given node, respecting hierarchy.
        /// </summary>
        /// <param name="inNode">The <see cref="DataGraphNode"/> to resolve.</param>
        protected virtual void Resolve(DataGraphNode inNode)
        {
            var sortedNodes = GetFlatSubGraphFromNode(inNode);
            if (sortedNodes.IsEmpty)
                return;

            Resolve(sortedNodes);
        }

        private void Resolve(List<DataGraphNode> inNodes)
        {
            if (this.isResolving)
                return;

            // No try/finally: if a node's Resolve throws, the flag stays set and every later
            // resolve is ignored.
            this.isResolving = true;
            foreach (var node in inNodes)
            {
                node.Resolve();
            }
            this.isResolving = false;
        }

        /// <summary>
        /// Adds a node to the current graph.
        /// </summary>
        /// <param name="inNode">Node to add.</param>
        /// <param name="inPt">Location on screen in display coordinates relative to control to which the node is added.</param>
        /// <returns>The <see cref="DataGraphNode"/> added..</returns>
        public DataGraphNode AddNode(DataGraphNode inNode, Point inPt)
        {
            var pos = DataGraphControl.ConvertLocationByView(inPt);
            // The given node is only a template; a fresh instance of its type is created for the
            // view.
            var node = this.nodeStore.CreateNewInstance(inNode.GetType(), this, pos, null) as DataGraphNode;
            
            if (node == null)
                return null;

            // Initialize must run before connections are read so that they exist when registered
            // as vertices.
            node.Initialize();
            this.nodes.Add(node);

            foreach (var connection in node.Connections)
            {
                graph.AddVertex(connection, connection);
            }

            foreach (var input in node.Inputs)
            {
                foreach (var output in node.Outputs)
                {
                    // Internal edges from each input to each output give topological sorting a
                    // path through the node; they are flagged internal and hidden from Links.
                    var link = new DataGraphLink(output, input, true);
                    this.links.Add(link);
                    graph.AddEdge(link, input, output, link);
                }
            }

            OnNodeAdded(new NodeEventArgs(node));
            // Selecting the new node also loads it into the property grid.
            SelectedNode = node;
            this.dataGraphControl.Invalidate();
            return node;
        }

        /// <summary>
        /// Raises the NodeAdded event.
        /// </summary>
        /// <param name="inEventArgs">An <see cref="NodeEventArgs"/> that contains the event data.</param>
        protected virtual void OnNodeAdded(NodeEventArgs inEventArgs)
        {
            if (NodeAdded != null)
                NodeAdded(this, inEventArgs);
        }

        /// <summary>
        /// Removes a node from the current graph.
        /// </summary>
        /// <param name="inNode">Node to remove.</param>
        public void RemoveNode(DataGraphNode inNode)
        {
            if (inNode == null)
                return;

            var eventArgs = new NodeEventArgs(inNode);
            OnNodeRemoving(eventArgs);

            // Affected nodes are collected before the edges go, since the subgraph can no longer
            // be found afterwards; the removed node itself is excluded from the later resolve.
            var nodeConnectedToNodeToBeRemoved = GetFlatSubGraphFromNode(inNode);
            nodeConnectedToNodeToBeRemoved.Remove(inNode);

            this.nodes.Remove(inNode);
            for (int i = 0; i < this.links.Count; i++)
            {
                var link = this.links[i];
                if (link.Input.DataGraphNode == inNode || link.Output.DataGraphNode == inNode)
                {
                    // i is stepped back because RemoveAt shifts the next link into the current
                    // slot.
                    this.links.RemoveAt(i);
                    link.Input.Link = null;
                    link.Output.RemoveLink(link);
                    this.graph.RemoveEdge(link);
                    i--;
                }
            }

            // Vertices are removed only after all their edges are gone.
            foreach (var connection in inNode.Connections)
            {
                graph.RemoveVertex(connection);
            }

            OnNodeRemoved(eventArgs);
            Resolve(nodeConnectedToNodeToBeRemoved);
        }

        /// <summary>
        /// Raises the NodeRemoving event.
        /// </summary>
        /// <param name="inEventArgs">An <see cref="NodeEventArgs"/> that contains the event data.</param>
        protected virtual void OnNodeRemoving(NodeEventArgs inEventArgs)
        {
            if (NodeRemoving != null)
                NodeRemoving(this, inEventArgs);
        }

        /// <summary>
        /// Raises the NodeRemoved event.
        /// </summary>
        /// <param name="inEventArgs">An <see cref="NodeEventArgs"/> that contains the event data.</param>
        protected virtual void OnNodeRemoved(NodeEventArgs inEventArgs)
        {
            if (NodeRemoved != null)
                NodeRemoved(this, inEventArgs);
        }

        /// <summary>
        /// Determines whether the specified node is on at least another node.
        /// </summary>
        /// <param name="inNode">The <see cref="DataGraphNode"/> to test.</param>
        /// <returns>true if it intersects at least one node; otherwise, false.</returns>
        public bool IsOnNode(DataGraphNode inNode)
        {
            foreach (DataGraphNode node in nodes)
            {
                // Skips the node itself so it does not count as overlapping its own extent.
                if (node != inNode && inNode.IsExtentOnNode(node.Extent))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds a link between two nodes.
        /// </summary>
        /// <param name="inOutputConnection">Output <see cref="ConnectionBase"/> to link from.</param>
        /// <param name="inInputConnection">Input <see cref="ConnectionBase"/> to link to.</param>
        public void AddLink(OutputConnection inOutputConnection, InputConnection inInputConnection)
        {
            if (inOutputConnection == null || inInputConnection == null)
                return;

            // A node cannot be linked to itself.
            if (inOutputConnection.DataGraphNode == inInputConnection.DataGraphNode)
                return;

            DataGraphLink linkToRemove = null;
            foreach (DataGraphLink link in this.Links)
            {
                // An input accepts one link only, so an existing link to it is removed first.
                if (link.Input == inInputConnection)
                {
                    linkToRemove = link;
                    break;
                }
            }
            if (linkToRemove != null)
            {
                RemoveLink(linkToRemove);
            }

            var dataGraphLink = new DataGraphLink(inOutputConnection, inInputConnection, false);
            this.links.Add(dataGraphLink);
            graph.AddEdge(dataGraphLink, inOutputConnection, inInputConnection, dataGraphLink);
            OnLinkAdded(new LinkEventArgs(inOutputConnection, inInputConnection));
            // Resolves from the source node so the new link's target is recomputed in order.
            Resolve(inOutputConnection.DataGraphNode);
        }

        /// <summary>
        /// Raises the LinkAdded event.
        /// </summary>
        /// <param name="inEventArgs">An <see cref="LinkEventArgs"/> that contains the event data.</param>
        protected virtual void OnLinkAdded(LinkEventArgs inEventArgs)
        {
            if (LinkAdded != null)
                LinkAdded(this, inEventArgs);
        }

        /// <summary>
        /// Removes a link between two nodes.
        /// </summary>
        /// <param name="inLink">Link to remove.</param>
        public void RemoveLink(DataGraphLink inLink)
        {
            if (inLink == null)
                return;

            var eventArgs = new LinkEventArgs(inLink.Output, inLink.Input);
            OnLinkRemoving(eventArgs);
            // Clears both ends and the graph edge, then resolves the former target so it
            // recomputes without the input.
            this.links.Remove(inLink);
            inLink.Input.Link = null;
            inLink.Output.RemoveLink(inLink);
            this.graph.RemoveEdge(inLink);
            OnLinkRemoved(eventArgs);
            Resolve(inLink.Input.DataGraphNode);
        }

        /// <summary>
        /// Raises the LinkRemoving event.
        /// </summary>
        /// <param name="inEventArgs">An <see cref="LinkEventArgs"/> that contains the event data.</param>
        protected virtual void OnLinkRemoving(LinkEventArgs inEventArgs)
        {
            if (LinkRemoving != null)
                LinkRemoving(this, inEventArgs);
        }

        /// <summary>
        /// Raises the LinkRemoved event.
        /// </summary>
        /// <param name="inEventArgs">An <see cref="LinkEventArgs"/> that contains the event data.</param>
        protected virtual void OnLinkRemoved(LinkEventArgs inEventArgs)
        {
            if (LinkRemoved != null)
                LinkRemoved(this, inEventArgs);
        }

        /// <summary>
        /// Returns the <see cref="DataGraphLink"/> that relies <see cref="InputConnection"/>
        /// or <see cref="OutputConnection"/> to any <see cref="OutputConnection"/> or
        /// <see cref="InputConnection"/>.
        /// </summary>
        /// <param name="inConnection">The <see cref="ConnectionBase"/> to test.</param>
        /// <returns>A <see cref="DataGraphLink"/>if it exists, otherwise <see cref="null"/>.</returns>
        public DataGraphLink HasLink(ConnectionBase inConnection)
        {
            if (inConnection == null)
                return null;

            foreach (var link in this.Links)
                if (link.Input == inConnection || link.Output == inConnection)
                    return link;

            return null;
        }

        /// <summary>
        /// Clears everything from the current graph.
        /// </summary>
        public virtual void ClearGraph()
        {
            // Goes through the SelectedNode setter so the property grid is emptied too. No removal
            // events are raised.
            this.SelectedNode = null;
            this.nodes.Clear();
            this.links.Clear();
            this.graph.Clear();
        }
    }

    /// <summary>
    /// Represents the base of the graph controls drawn in a <see cref="DataGraphControl"/>.
    /// </summary>
    public abstract class GraphControlBase : IEquatable<GraphControlBase>
    {
        /// <summary>
        /// A user defined object.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public object Tag;

        protected Guid identifier;
        protected internal bool isGraphInternal;
        protected Rectangle clientRectangle;
        protected bool isMouseEntered;
        protected bool isDragging;

        /// <summary>
        /// Gets the extent of this control in display coordinates.
        /// Leaf implementation must return the bounding box of its visible element.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public abstract Rectangle Extent { get; }

        [System.ComponentModel.Browsable(false)]
        public bool IsMouseEntered { get { return this.isMouseEntered; } }

        /// <summary>
        /// Each control gets a new Guid, which alone defines equality and hashing, so two distinct
        /// controls never compare equal.
        /// </summary>
        public GraphControlBase(bool inIsGraphInternal)
        {
            this.isGraphInternal = inIsGraphInternal;
            this.identifier = Guid.NewGuid();
        }

        /// <summary>
        /// Initialize element
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Sets the location of this control. Top left edge abscissa and ordinate
        /// are in display coordinates relative to its owner.
        /// </summary>
        /// <param name="inPt">Point in screen coordinates.</param>
        public void SetLocation(Point inPt)
        {
            this.clientRectangle.Location = inPt;
        }

        /// <summary>
        /// Gets the location of this control as a <see cref="System.Drawing.Point"/>.
        /// </summary>
        /// <returns>The location of this control.</returns>
        public Point GetLocation()
        {
            return this.clientRectangle.Location;
        }

        /// <summary>
        /// Returns the size in bounding box of string if using the specified font.
        /// </summary>
        /// <param name="inText">The text to measure.</param>
        /// <param name="inFont">Font to use for the string measurement.</param>
        /// <returns>Size of the string.</returns>
        public SizeF MeasureString(string inText, Font inFont)
        {
            // A temporary control supplies a Graphics for measuring; both are disposed on every
            // call.
            using (Control control = new Control())
            {
                using (var graphics = control.CreateGraphics())
                {
                    return graphics.MeasureString(inText, inFont);
                }
            }
        }

        public virtual void Paint(Graphics g)
        { }

        /// <summary>
        /// Raises the MouseMove event of DataGraphControl.
        /// </summary>
        /// <param name="e">An <see cref="System.Windows.Forms.MouseEventArgs"/>containing event datas.</param>
        /// <returns>True if the method handled action, otherwise false.</returns>
        public virtual bool MouseMove(MouseEventArgs e)
        { return false; }

        /// <summary>
        /// Raises the MouseEnter event of DataGraphControl.
        /// </summary>
        /// <param name="e">An <see cref="System.Windows.Forms.MouseEventArgs"/>containing event datas.</param>
        /// <returns>True if the method handled action, otherwise false.</returns>
        public virtual bool MouseEnter(MouseEventArgs e)
        { return false; }

        /// <summary>
        /// Raises the MouseLeave event of DataGraphControl.
        /// </summary>
        /// <param name="e">An <see cref="System.Windows.Forms.MouseEventArgs"/>containing event datas.</param>
        /// <returns>True if the method handled action, otherwise false.</returns>
        public virtual bool MouseLeave(MouseEventArgs e)
        { return false; }

        /// <summary>
        /// Raises the MouseDown event of DataGraphControl.
        /// </summary>
        /// <param name="e">An <see cref="System.Windows.Forms.MouseEventArgs"/>containing event datas.</param>
        /// <returns>True if the method handled action, otherwise false.</returns>
        public virtual bool MouseDown(MouseEventArgs e)
        { return false; }

        /// <summary>
        /// Raises the MouseUp event of DataGraphControl.
        /// </summary>
        /// <param name="e">An <see cref="System.Windows.Forms.MouseEventArgs"/>containing event datas.</param>
        /// <returns>True if the method handled action, otherwise false.</returns>
        public virtual bool MouseUp(MouseEventArgs e)
        { return false; }

        /// <summary>
        /// Raises the MouseClick event of DataGraphControl.
        /// </summary>
        /// <param name="e">An <see cref="System.Windows.Forms.MouseEventArgs"/>containing event datas.</param>
        public virtual void MouseClick(MouseEventArgs e)
        { }

        /// <summary>
        /// Receives data from a source.
        /// Accepting an object of a specific type.
        /// </summary>
        /// <param name="e">An <see cref="System.Windows.Forms.MouseEventArgs"/>containing event datas.</param>
        /// <returns>True if the method handled action, otherwise false.</returns>
        public virtual bool DragEnter(MouseEventArgs e)
        { return false; }

        /// <summary>
        /// Implements drag operations after a DragEnter event has occured.
        /// </summary>
        /// <param name="e">An <see cref="System.Windows.Forms.MouseEventArgs"/>containing event datas.</param>
        public virtual void DragOver(MouseEventArgs e)
        { }

        /// <summary>
        /// Raised after a DragEnter event if the left mouse button is released while dragging this control.
        /// </summary>
        /// <param name="e">An <see cref="System.Windows.Forms.MouseEventArgs"/>containing event datas.</param>
        public virtual void DragLeave(MouseEventArgs e)
        { }

        public override int GetHashCode()
        {
            return this.identifier.GetHashCode();
        }

        public bool Equals(GraphControlBase other)
        {
            // Throws NullReferenceException when other is null.
            return this.identifier.Equals(other.identifier);
        }
    }
}
