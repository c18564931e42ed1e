using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Properties
{
  /// <summary>
  /// A control to select a property definition.
  /// </summary>
  [ToolboxItem(true)]
  public class PropertyDefinitionTreeView : ZalsaNia.Kernel.WX.Controls.UserControl
  {
    /// <summary>
    /// The text box acting as a placeholder for managing list filtering.
    /// </summary>
    private ZalsaNia.Kernel.WX.Controls.TextBox textBoxSearch;

    /// <summary>
    /// The treeview in charge of displaying the tree of available <see cref="IPropertyDefinition"/>.
    /// </summary>
    private PropertyDefinitionTreeViewBase treeView;

    /// <summary>
    /// Occurs after a node of the inner tree has been selected.
    /// </summary>
    public event TreeViewEventHandler AfterSelect;

    /// <summary>
    /// Occurs when a node of the inner tree is double clicked.
    /// </summary>
    public event TreeNodeMouseClickEventHandler NodeMouseDoubleClick;

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    public PropertyDefinitionTreeView()
    {
      // Layout is suspended while both child controls are added and positioned, then applied once.
      this.SuspendLayout();

      // 
      // textBoxSearch
      // 

      textBoxSearch = new ZalsaNia.Kernel.WX.Controls.TextBox();
      textBoxSearch.ManagesCurrentError = false;
      textBoxSearch.Top = this.Top;
      textBoxSearch.Left = this.Left;
      textBoxSearch.Width = this.Width;
      textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) | System.Windows.Forms.AnchorStyles.Top)));
      textBoxSearch.RequiresValue = false;
      textBoxSearch.ShowClearTextButton = true;
      textBoxSearch.WaterMarkText = ZalsaNia.Kernel.WX.Resources.GetSearch();
      textBoxSearch.WaterMarkTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
      textBoxSearch.TextChanged += TextBoxSearch_TextChanged;
      Controls.Add(textBoxSearch);

      // 
      // treeView
      // 
      this.treeView = new PropertyDefinitionTreeViewBase();
      // The tree starts just below the search box, separated by both controls' margins.
      treeView.Top = textBoxSearch.Bottom + textBoxSearch.Margin.Bottom + treeView.Margin.Top;
      treeView.Left = this.Left;
      treeView.Width = this.Width;
      // The tree fills the remaining height from the initial size; the anchors keep both controls
      // in place on later resizes.
      treeView.Height = this.Height - treeView.Top;
      treeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      treeView.AfterSelect += TreeView_AfterSelect;
      treeView.NodeMouseDoubleClick += TreeView_NodeMouseDoubleClick;
      // Routes each gun property from the inner tree to the overridable AddBomPropertyDefinition.
      treeView.MakeGunNode += AddBomProperty;
      Controls.Add(treeView);

      this.ResumeLayout();
    }

    /// <summary>
    /// The <see cref="TreeView"/> within which are displayed the available <see cref="IPropertyDefinition"/>.
    /// </summary>
    public ZalsaNia.Kernel.WX.Controls.TreeView TreeView
    {
      get
      {
        return treeView;
      }
    }

    /// <summary>
    /// This read only property indicates if this list allows to select more than one value.
    /// </summary>
    public bool AllowsMultipleSelections
    {
      get
      {
        return treeView.AllowsMultipleSelections;
      }
      set
      {
        treeView.AllowsMultipleSelections = value;
      }
    }

    /// <summary>
    /// The currently selected <see cref="IPropertyDefinition"/> in the <see cref="TreeView"/>.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPropertyDefinition SelectedPropertyDefinition
    {
      get
      {
        return treeView.SelectedPropertyDefinition;
      }
      set
      {
        treeView.SelectedPropertyDefinition = value;
      }
    }

    /// <summary>
    /// The currently selected Definition Property identifier in the <see cref="TreeView"/>.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Gun SelectedPropertyDefinitionIdentifier
    {
      get
      {
        return treeView.SelectedPropertyDefinitionIdentifier;
      }
      set
      {
        treeView.SelectedPropertyDefinitionIdentifier = value;
      }
    }

    /// <summary>
    /// The currently selected <see cref="TreeNode"/> of the <see cref="TreeView"/>.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ZalsaNia.Kernel.WX.Controls.TreeNode SelectedNode
    {
      get
      {
        return treeView.SelectedNode;
      }
      set
      {
        treeView.SelectedNode = value;
      }
    }

    /// <summary>
    /// The currently selected <see cref="TreeNode"/> of the <see cref="TreeView"/>.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ZalsaNia.Kernel.WX.Controls.TreeNodeList SelectedNodes
    {
      get
      {
        return treeView.SelectedNodes;
      }
      set
      {
        treeView.SelectedNodes = value;
      }
    }

    /// <summary>
    /// This is the inner tree's own list, so changes to it affect the next time nodes are made.
    /// </summary>
    public List<ValueTuple<Gun, UniversalPropertyCategory, PdmPropertyCategory>> GunProperties
    {
      get
      {
        return treeView.GunProperties;
      }
    }

    public void ClearSelectedNodes()
    {
      treeView.ClearSelectedNodes();
    }

    public ZalsaNia.Kernel.WX.Controls.TreeNode GetNodeAt(System.Drawing.Point inPoint)
    {
      // Returns null when there is no node at the point or it is not of this TreeNode type.
      return treeView.GetNodeAt(inPoint) as ZalsaNia.Kernel.WX.Controls.TreeNode;
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
    }

    /// <summary>
    /// Manages the search filtering.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TextBoxSearch_TextChanged(object sender, EventArgs e)
    {
      // A one-character text leaves SearchString unchanged, while an empty text (cleared) is still
      // passed on and resets the filter.
      if (textBoxSearch.Text.Length == 1)
        return;
      treeView.SearchString = textBoxSearch.Text;

    }

    /// <summary>
    /// Manages the double clicking events as they are not forwarded by <see cref="TreeView"/>.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      // The inner tree's double clicks reach outside subscribers only through this forwarding.
      if (NodeMouseDoubleClick != null)
        NodeMouseDoubleClick(sender, e);
    }

    /// <summary>
    /// Manages the selection events as they are not forwarded by <see cref="TreeView"/>.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      if (AfterSelect != null)
        AfterSelect(sender, e);
    }

    /// <summary>
    /// Fills the inner tree with the specified gun property.
    /// </summary>
    /// <param name="inDefinition">The gun property to add.</param>
    public void SetAvailableGunProperty(ValueTuple<Gun, UniversalPropertyCategory, PdmPropertyCategory> inDefinition)
    {
      treeView.SetAvailableGunProperty(inDefinition);
    }

    /// <summary>
    /// Fills the inner tree with the specified list of <see cref="IPropertyDefinition"/>.
    /// </summary>
    /// <param name="inDefinitions">The list of <see cref="IPropertyDefinition"/> to add.</param>
    public void SetAvailablePropertyDefinitions(List<IPropertyDefinition> inDefinitions)
    {
      treeView.SetAvailablePropertyDefinitions(inDefinitions);
    }

    protected int GetNodeIndex(ZalsaNia.Kernel.WX.Controls.TreeNode inNode, TreeNodeCollection inNodes)
    {
      return treeView.GetNodeIndex(inNode, inNodes);
    }

    protected ZalsaNia.Kernel.WX.Controls.TreeNode GetOrCreatePdmCategoryNode(PdmPropertyCategory? inCategory)
    {
      return treeView.GetOrCreatePdmCategoryNode(inCategory);
    }

    protected ZalsaNia.Kernel.WX.Controls.TreeNode GetOrCreatePathNode(List<string> inPath, PdmPropertyCategory? inCategory)
    {
      return treeView.GetOrCreatePathNode(inPath, inCategory);
    }

    private void AddBomProperty(object sender, GunEventArgs inEventArgs)
    {
      AddBomPropertyDefinition(inEventArgs.Gun.Item1, inEventArgs.Gun.Item2, inEventArgs.Gun.Item3);
    }

    public virtual void AddBomPropertyDefinition(Gun inIdentifier, UniversalPropertyCategory inUniversalPropertyCategory, PdmPropertyCategory inPdmPropertyCategory = PdmPropertyCategory.UniversalProperty)
    {
      treeView.AddBomProperty(inIdentifier, inUniversalPropertyCategory, inPdmPropertyCategory);
    }

    /// <summary>
    /// The arguments of the event raised when a gun property node has to be made.
    /// </summary>
    private class GunEventArgs : EventArgs
    {
      /// <summary>
      /// The gun property to make a node for.
      /// </summary>
      public ValueTuple<Gun, UniversalPropertyCategory, PdmPropertyCategory> Gun;
    }

    /// <summary>
    /// The implementation of the <see cref="PropertyDefinitionTreeView"/>.
    /// </summary>
    private class PropertyDefinitionTreeViewBase : ZalsaNia.Kernel.WX.Controls.TreeView
    {
      /// <summary>
      /// Indicates if the tree has been filled, i.e. if <see cref="FillTree"/> has been successfully called.
      /// </summary>
      private bool hasFilled;

      /// <summary>
      /// The available property definitions.
      /// </summary>
      private List<IPropertyDefinition> propertyDefinitions;

      /// <summary>
      /// The added gun properties.
      /// </summary>
      private List<ValueTuple<Gun, UniversalPropertyCategory, PdmPropertyCategory>> gunProperties;

      /// <summary>
      /// The tree node to expand when <see cref="MakeNodes"/> is processed.
      /// </summary>
      private ZalsaNia.Kernel.WX.Controls.TreeNode treeNodeToExpand;

      /// <summary>
      /// Occurs when a node has to be made for a gun property.
      /// </summary>
      public event EventHandler<GunEventArgs> MakeGunNode;

      /// <summary>
      /// Creates a new instance of this class.
      /// </summary>
      public PropertyDefinitionTreeViewBase()
      {
        this.HideSelection = false;
        this.DrawMode = TreeViewDrawMode.OwnerDrawAll;

        this.AllowsMultipleSelections = false;
        this.CheckBoxes = false;

        this.propertyDefinitions = null;
        this.gunProperties = new List<ValueTuple<Gun, UniversalPropertyCategory, PdmPropertyCategory>>();
      }

      /// <summary>
      /// The available property definitions.
      /// </summary>
      public List<IPropertyDefinition> PropertyDefinitions
      {
        get { return this.propertyDefinitions; }
      }

      /// <summary>
      /// The added gun properties.
      /// </summary>
      public List<ValueTuple<Gun, UniversalPropertyCategory, PdmPropertyCategory>> GunProperties
      {
        get { return this.gunProperties; }
      }

      /// <summary>
      /// The currently selected property definition.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public IPropertyDefinition SelectedPropertyDefinition
      {
        get
        {
          if (this.SelectedNode == null)
            return null;
          return this.SelectedNode.Tag as IPropertyDefinition;
        }
        set
        {
          // Assigning null is ignored and does not clear the current selection.
          if (value == null)
            return;

          if (SelectedPropertyDefinition == value)
            return;

          // The tree is built before the lookup so existing nodes are reused and not created a
          // second time.
          if (!hasFilled)
            FillTree();

          TreeNodeList nodes = GetOrCreateDefinitionNodes(value);
          // A definition listed under several paths has one node per path, and the first one is
          // selected.
          SelectedNode = nodes.GetFirst();
        }
      }

      /// <summary>
      /// The identifier of the currently selected property definition.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Gun SelectedPropertyDefinitionIdentifier
      {
        get
        {
          // A Gun tag is checked before a definition tag. Category and path nodes, or no
          // selection, give Gun.Empty.
          if (this.SelectedNode?.Tag is Gun gunTag)
            return gunTag;

          if (this.SelectedNode?.Tag is IPropertyDefinition definitionTag)
            return definitionTag.Id;

          return Gun.Empty;
        }
        set
        {
          if (this.SelectedPropertyDefinitionIdentifier == value)
            return;

          if (!hasFilled)
            FillTree();

          ZalsaNia.Kernel.WX.Controls.TreeNode selection = null;

          // An empty identifier leaves selection null, which clears the selection.
          if (!value.IsEmpty)
          {
            TreeNodeList allNodes = new TreeNodeList();
            // The whole tree is flattened and the first node in that order whose Gun or definition
            // Id matches wins.
            GetAllNodes(this.Nodes, allNodes);

            for (int inode = 0; inode < allNodes.Count; inode++)
            {
              if (allNodes[inode].Tag is Gun gun)
              {
                if (gun == value)
                {
                  selection = allNodes[inode];
                  break;
                }
              }

              if (allNodes[inode].Tag is IPropertyDefinition definition)
              {
                if (definition.Id == value)
                {
                  selection = allNodes[inode];
                  break;
                }
              }
            }
          }

          this.SelectedNode = selection;
        }
      }

      /// <summary>
      /// The currently selected property definitions.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public PdmPropertyDefinitionList SelectedPropertyDefinitions
      {
        get
        {
          PdmPropertyDefinitionList selection = new PdmPropertyDefinitionList();

          // Nodes whose tag is not an IPdmPropertyDefinition, such as categories, paths, guns and
          // plain definitions, are left out.
          foreach (System.Windows.Forms.TreeNode node in this.SelectedNodes)
          {
            IPdmPropertyDefinition definition = node.Tag as IPdmPropertyDefinition;
            if (definition != null)
              selection.Add(definition);
          }

          return selection;
        }
        set
        {
          if (value == null)
            return;

          if (!hasFilled)
            FillTree();

          TreeNodeList selections = new TreeNodeList();
          // Each definition contributes only the first of its nodes to the multi-selection.
          foreach (IPdmPropertyDefinition definition in value)
          {
            TreeNodeList nodes = GetOrCreateDefinitionNodes(definition);
            selections.Add(nodes.GetFirst());
          }
          this.SelectedNodes = selections;
        }
      }

      /// <summary>
      /// Checks if 2 instances are equal or not.
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="inX"></param>
      /// <param name="inY"></param>
      private static bool AreEquals<T>(T inX, T inY)
      {
        System.Collections.Generic.IEqualityComparer<T> comparer = System.Collections.Generic.EqualityComparer<T>.Default;
        // Hashes are compared first so unequal hashes end the check without calling Equals; the
        // result matches Equals when the definitions' Equals and GetHashCode agree.
        return comparer.GetHashCode(inX) == comparer.GetHashCode(inY) && comparer.Equals(inX, inY);
      }

      /// <summary>
      /// Sets the available property definitions.
      /// </summary>
      /// <param name="inDefinitions"></param>
      public void SetAvailablePropertyDefinitions(List<IPropertyDefinition> inDefinitions)
      {
        // Once the tree is filled, a newly passed list is stored but no nodes are built for it,
        // because hasFilled stays true.
        this.propertyDefinitions = inDefinitions;

        if (!hasFilled)
          FillTree();
      }

      /// <summary>
      /// Sets the available gun property.
      /// </summary>
      /// <param name="inGun"></param>
      public void SetAvailableGunProperty(ValueTuple<Gun, UniversalPropertyCategory, PdmPropertyCategory> inGun)
      {
        // Gun properties are read only in MakeNodes, so one added after the tree is filled gets no
        // node until nodes are made again.
        this.gunProperties.AddIfNew(inGun);
      }

      /// <summary>
      /// Fills the tree.
      /// </summary>
      public void FillTree()
      {
        using (new WaitCursor())
        {
          // Without a definitions list nothing is built and hasFilled stays false, so the
          // selection setters and OnCreateControl try again later.
          if (propertyDefinitions == null)
            return;

          this.BeginUpdate();

          MakeNodes();

          this.EndUpdate();

          // Set only after a real build; it gates every later FillTree call.
          hasFilled = true;
        }
      }

      /// <summary>
      /// Makes the nodes for this tree.
      /// </summary>
      protected override void MakeNodes()
      {
        base.MakeNodes();

        if (gunProperties != null)
        {
          foreach (ValueTuple<Gun, UniversalPropertyCategory, PdmPropertyCategory> gun in gunProperties)
          {
            // Gun properties get nodes only through this event. With no subscriber none are made;
            // here it reaches AddBomPropertyDefinition, which a subclass can override.
            MakeGunNode?.Invoke(this, new GunEventArgs() { Gun = new ValueTuple<Gun, UniversalPropertyCategory, PdmPropertyCategory>(gun.Item1, gun.Item2, gun.Item3) });
          }
        }

        if (propertyDefinitions != null)
        {
          foreach (IPropertyDefinition definition in propertyDefinitions)
          {
            GetOrCreateDefinitionNodes(definition);
          }
        }

        // Sort once after all nodes exist, then switch Sorted off so later Insert calls keep the
        // positions GetNodeIndex picks instead of being re-sorted.
        Sort();
        Sorted = false;

        // Set by GetOrCreatePdmCategoryNode only when the universal-property category node is
        // created; it is expanded after sorting.
        if (treeNodeToExpand != null)
          treeNodeToExpand.Expand();
      }

      /// <summary>
      /// Finds where to add the specified node, inside the specified collection of nodes.
      /// </summary>
      /// <param name="inNode">The node to add.</param>
      /// <param name="inNodes">The collection where to add the node.</param>
      internal int GetNodeIndex(ZalsaNia.Kernel.WX.Controls.TreeNode inNode, TreeNodeCollection inNodes)
      {
        // Tags that are neither a UniversalPropertyCategory nor a path list, such as definitions
        // and PdmPropertyCategory values, skip both branches and return 0, so those nodes go first
        // until Sort runs.
        int index = 0;

        // If we're dealing with a universal category.
        if (inNode.Tag is UniversalPropertyCategory)
        {
          UniversalPropertyCategory traits = (UniversalPropertyCategory)inNode.Tag;

          // Only the leading run of category nodes is scanned; the first node without a category
          // tag ends the search. Example: existing "Geometry", "Material" and new "mass" give 1,
          // since the case-insensitive compare puts "mass" before "Material".
          for (; index < inNodes.Count; index++)
          {
            ZalsaNia.Kernel.WX.Controls.TreeNode node = (ZalsaNia.Kernel.WX.Controls.TreeNode)inNodes[index];
            UniversalPropertyCategory categoryTraits = node.Tag as UniversalPropertyCategory;
            if (categoryTraits == null)
              break;
            // The same category instance is matched by reference, and its current index is
            // returned.
            if ((object)categoryTraits == (object)traits)
              return index;
            if (string.Compare(traits.LocalizedName, categoryTraits.LocalizedName, true) < 0)
              break;
          }
        }
        // If we're dealing with a path.
        else
        {
          List<string> nodePath = inNode.Tag as List<string>;
          if (nodePath != null)
          {
            // Non-path siblings are stepped over, so the new path is inserted before the first
            // path whose content compares greater, or at the end.
            for (; index < inNodes.Count; index++)
            {
              ZalsaNia.Kernel.WX.Controls.TreeNode node = (ZalsaNia.Kernel.WX.Controls.TreeNode)inNodes[index];
              List<string> presentPath = node.Tag as List<string>;
              if (presentPath != null)
              {
                if (ListEditor.CompareContent<string>(nodePath, presentPath) < 0)
                  break;
              }
            }
          }
        }

        return index;
      }

      /// <summary>
      /// Gets or creates the nodes for the definition of the specified property.
      /// </summary>
      /// <param name="inDefinition">The property definition from which to get the path</param>
      /// <returns></returns>
      private TreeNodeList GetOrCreateDefinitionNodes(IPropertyDefinition inDefinition)
      {
        TreeNodeList selection = new TreeNodeList();

        List<StringList> paths = inDefinition.GetPaths();
        string definitionName = inDefinition.LocalizedName;

        // Callers get null, not an empty list, when the definition has no paths.
        if (paths == null)
          return null;
        if (paths.IsEmpty)
          return null;

        foreach (List<string> path in paths)
        {
          // Don't add empty paths.
          if (path.IsEmpty)
            continue;

          // Only IPdmPropertyDefinition carries a category. Other definitions pass null and are
          // rooted at the top level of the tree.
          ZalsaNia.Kernel.WX.Controls.TreeNode pathNode = GetOrCreatePathNode(path, (inDefinition as IPdmPropertyDefinition)?.Category);

          bool isNew = false;

          // If it's not a new definition that should be created, use current ones.
          foreach (ZalsaNia.Kernel.WX.Controls.TreeNode node in pathNode.Nodes)
          {
            // The Tag of a path node is not an IPropertyDefinition and yields null here, so only
            // definition nodes can match.
            if (AreEquals(node.Tag as IPropertyDefinition, inDefinition))
            {
              selection.Add(node);
              // Set once an equal definition already sits under this path; then no node is created
              // for it.
              isNew = true;
              break;
            }
          }

          // Add new definition at an alphabetical ordered position.
          if (!isNew)
          {
            ZalsaNia.Kernel.WX.Controls.TreeNode node = new ZalsaNia.Kernel.WX.Controls.TreeNode();
            // The key is the identifier's full name, so a definition listed under several paths
            // gets the same key in each.
            node.Key = inDefinition.Id.FullName;
            node.Text = inDefinition.LocalizedName;
            node.Tag = inDefinition;
            int index = GetNodeIndex(node, pathNode.Nodes);
            pathNode.Nodes.Insert(index, node);
            selection.Add(node);
          }
        }

        return selection;
      }

      /// <summary>
      /// Additional node creation.
      /// </summary>
      /// <param name="inIdentifier"></param>
      /// <param name="inUniversalPropertyCategory"></param>
      /// <param name="inPdmPropertyCategory"></param>
      public virtual void AddBomProperty(Gun inIdentifier, UniversalPropertyCategory inUniversalPropertyCategory, PdmPropertyCategory inPdmPropertyCategory = PdmPropertyCategory.UniversalProperty)
      {
      }

      /// <summary>
      /// Gets or creates the node at the specified path.
      /// </summary>
      /// <param name="inPath"></param>
      /// <param name="inCategory"></param>
      /// <returns></returns>
      internal ZalsaNia.Kernel.WX.Controls.TreeNode GetOrCreatePathNode(List<string> inPath, PdmPropertyCategory? inCategory)
      {
        if (inPath.IsEmpty)
          return null;

        TreeNodeCollection parentNodes = null;

        // The path minus its last segment names the parent. Ancestors are built first by
        // recursion: ["A","B","C"] under Function resolves ["A","B"], then ["A"], then the
        // Function category node.
        List<string> path = new List<string>(inPath, true);
        string pathLast = path.ExtractLast();

        if (inCategory != null)
        {
          if (path.IsEmpty)
          {
            ZalsaNia.Kernel.WX.Controls.TreeNode pdmCategoryNode = GetOrCreatePdmCategoryNode(inCategory);
            parentNodes = pdmCategoryNode.Nodes;
          }
          else
          {
            ZalsaNia.Kernel.WX.Controls.TreeNode parentNode = GetOrCreatePathNode(path, inCategory);
            parentNodes = parentNode.Nodes;
          }
        }
        else
        {
          // Without a category, a single-segment path is placed at the root; longer ones recurse
          // toward it.
          if (path.Count >= 1)
          {
            ZalsaNia.Kernel.WX.Controls.TreeNode parentNode = GetOrCreatePathNode(path, inCategory);
            parentNodes = parentNode.Nodes;
          }
          // If no category specified or no defined path, start from root level.
          else
          {
            parentNodes = this.Nodes;
          }
        }

        // An existing branch is matched on the content of the full path, so a second definition on
        // the same path reuses it.
        foreach (ZalsaNia.Kernel.WX.Controls.TreeNode node in parentNodes)
        {
          if (node.Tag is List<string> && ((List<string>)node.Tag).HasSameContent(inPath))
            return node;
        }

        ZalsaNia.Kernel.WX.Controls.TreeNode branch = new ZalsaNia.Kernel.WX.Controls.TreeNode();
        // Example: path ["A","B"] under Function gives key "$Function|A/B"; without category it
        // gives "$A/B". The text is the last segment, "B".
        branch.Key = "$";
        if (inCategory != null)
          branch.Key += Enum.GetName(typeof(PdmPropertyCategory), (object)inCategory) + "|";
        branch.Key += string.Join("/", inPath);
        branch.Text = pathLast;
        branch.Tag = inPath;
        int separatorIndex = GetNodeIndex(branch, parentNodes);
        parentNodes.Insert(separatorIndex, branch);
        return branch;
      }

      /// <summary>
      /// Gets or creates the node at a PDM category.
      /// </summary>
      /// <param name="inCategory"></param>
      /// <returns></returns>
      internal ZalsaNia.Kernel.WX.Controls.TreeNode GetOrCreatePdmCategoryNode(PdmPropertyCategory? inCategory)
      {
        if (inCategory == null)
          return null;

        TreeNodeCollection nodes = this.Nodes;
        foreach (ZalsaNia.Kernel.WX.Controls.TreeNode node in nodes)
        {
          // Category nodes exist only at the root and are found by their boxed enum tag.
          if (node.Tag is PdmPropertyCategory && (PdmPropertyCategory)node.Tag == (PdmPropertyCategory)inCategory)
            return node;
        }

        ResourceManager resources = new ResourceManager(typeof(PdmPropertyCategory));

        string pdmCategoryName;

        switch ((PdmPropertyCategory)inCategory)
        {
          case PdmPropertyCategory.FunctionParameter:
            pdmCategoryName = resources.GetString("$FunctionParameter");
            break;

          case PdmPropertyCategory.Classification:
            pdmCategoryName = resources.GetString("$Classification");
            break;

          case PdmPropertyCategory.UniversalProperty:
            pdmCategoryName = resources.GetString("$UniversalProperty");
            break;

          case PdmPropertyCategory.UserProperty:
            pdmCategoryName = resources.GetString("$UserProperty");
            break;

          // Any other category is labelled with the universal-property name, but its key and tag
          // keep its own enum name.
          default:
            pdmCategoryName = resources.GetString("$UniversalProperty");
            break;
        }

        ZalsaNia.Kernel.WX.Controls.TreeNode pdmCategoryNode = new ZalsaNia.Kernel.WX.Controls.TreeNode();
        pdmCategoryNode.Key = "$" + Enum.GetName(typeof(PdmPropertyCategory), (object)inCategory);
        pdmCategoryNode.Text = pdmCategoryName;
        pdmCategoryNode.Tag = (object)inCategory;
        int separatorIndex = GetNodeIndex(pdmCategoryNode, nodes);
        nodes.Insert(separatorIndex, pdmCategoryNode);

        // Only the universal-property category is remembered for expansion after MakeNodes.
        if (inCategory == PdmPropertyCategory.UniversalProperty)
          this.treeNodeToExpand = pdmCategoryNode;

        return pdmCategoryNode;
      }

      /// <summary>
      /// Fills the tree when created.
      /// </summary>
      protected override void OnCreateControl()
      {
        base.OnCreateControl();

        // Fills on handle creation when definitions were given before the control was shown.
        if (!hasFilled)
          FillTree();
      }

      protected override System.Drawing.Point GetPlusMinusIconLocation(DrawTreeNodeEventArgs e)
      {
        // The expand glyph sits 14 pixels left of the node and 2 pixels down, scaled for DPI; at
        // 150% that is 21 and 3.
        return new System.Drawing.Point(e.Node.Bounds.Location.X - DpiHelper.MultiplyByScaleFactor(14), e.Node.Bounds.Location.Y + DpiHelper.MultiplyByScaleFactor(2));
      }
    }
  }
}
