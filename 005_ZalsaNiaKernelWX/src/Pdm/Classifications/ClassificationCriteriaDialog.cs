/*
 * Lets the user build a list of classification criteria, each pairing a classification document
 * revision with one class of that classification. The constructor fills the classification picker
 * from a PDM search. Choosing a classification rebuilds the class tree, and adding a class from
 * the tree appends a criterion to a private list that the list box mirrors index for index.
 * ClassificationCriteria copies criteria in, so the caller's list is untouched until it reads the
 * result back. Handlers are attached in OnLoad, after the tree columns exist, and detached when
 * the dialog is accepted.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.TX.Classifications;
using ZalsaNia.Kernel.TX.Properties;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Commands;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Dialogs;
using ZalsaNia.Kernel.WX.Documents;
using ZalsaNia.Kernel.WX.Pdm.Controls;
using Label = ZalsaNia.Kernel.WX.Controls.Label;
using Button = ZalsaNia.Kernel.WX.Controls.Button;
using TreeNode = ZalsaNia.Kernel.WX.Controls.TreeNode;

namespace ZalsaNia.Kernel.WX.Pdm.Classifications
{
  [global::System.Reflection.Obfuscation(Exclude = true), System.ComponentModel.ToolboxItem(false)]
  public class ClassificationCriteriaDialog : DialogBox
  {
    /// <summary>
    /// Working copy of the criteria, where null and empty both mean none. Its order matches the
    /// rows of criteriaListBox, so the same index addresses both.
    /// </summary>
    private List<ClassificationCriterionHandle> classificationCriteria;
    /// <summary>
    /// Classification revision whose classes the tree currently shows. The ValueChanged handler
    /// compares against it to skip rebuilding the tree when the picker reports the same selection.
    /// </summary>
    private MinorRevisionId currentClassificationKey;
    private Label classificationLabel;
    private SortedPdmDocumentEdit classificationDocumentEdit;
    private Label classesLabel;
    private DataGridTreeView classesTreeView;
    private Label criteriaLabel;
    private ZalsaNia.Kernel.WX.Controls.ListBox criteriaListBox;
    private Button addClassButton;
    private Button removeCriterionButton;

    public ClassificationCriteriaDialog (Command inCommand) : base (inCommand)
    {
      InitializeComponent ();

      // The single class bitmap sits at index 0, which FillClasses gives to every node through
      // SetAllImageIndex (0).
      ImageList treeImageList = new ImageList ()
      {
        ImageSize = TreeNode.DefaultImageSize,
        ColorDepth = ColorDepth.Depth32Bit,
      };
      treeImageList.Images.Add (ResourceDictionary.GetResourceBitmap (typeof (ClassificationCriteriaDialog), "Class", TreeNode.DefaultImageSize));
      classesTreeView.ImageList = treeImageList;

      // Only loads the choice of classifications; the class tree is filled later, once a
      // classification is selected in the picker.
      FillClassifications ();
    }

    internal List<ClassificationCriterionHandle> ClassificationCriteria
    {
      get
      {
        // Returns null rather than an empty list, so callers get one value meaning no criteria.
        if (classificationCriteria != null && classificationCriteria.Count == 0)
          return null;
        return classificationCriteria;
      }
      set
      {
        // Builds new handle objects through the copy constructor, so adding or removing criteria
        // in the dialog leaves the list passed in unchanged; null or empty input leaves the dialog
        // with no criteria.
        if (value != null && value.Count != 0)
        {
          classificationCriteria = new List<ClassificationCriterionHandle> (value.Count);
          foreach (var criterion in value)
            classificationCriteria.Add (new ClassificationCriterionHandle (criterion));
        }
        else
          classificationCriteria = null;
      }
    }

    /// <summary>
    /// Asks the current PDM client for classification documents only, at their last major revision
    /// that is not obsolete, with the document type property as the only condition and no file
    /// name, project or criteria filter. The found revision ids become the picker's documents.
    /// </summary>
    private void FillClassifications ()
    {
      MinorRevisionIdList classificationMinorRevisionIds = new MinorRevisionIdList ();

      //we want to retrieve all classifications (thus no condition or filter on name)
      PropertyList propertyConditions = new PropertyList (1);
      Property documentTypeProperty = PdmClientStore.CurrentPdmClient.GetDocumentTypeProperty (".TopCla", true);
      propertyConditions.Add (documentTypeProperty);

      PdmPropertyDefinitionList propertyDefinitions = new PdmPropertyDefinitionList ();

      List<IData> data;
      PdmClientStore.CurrentPdmClient.SearchRevisionWithProperties (null,          //no FileNameCondition
                                                                    propertyDefinitions, //no PropertyDefinition
                                                                    null, //no IProject
                                                                    false, //no PrimaryRevisionsOnly,
                                                                    propertyConditions,
                                                                    true, //we want classifications only
                                                                    null, //no classificationCriteria,
                                                                    RevisionFilter.LastNotObsoleteMajorRevision,
                                                                    System.Globalization.CultureInfo.CurrentCulture,
                                                                    -1,
                                                                    out classificationMinorRevisionIds,
                                                                    out data);

      classificationDocumentEdit.SetDocuments (classificationMinorRevisionIds);
    }

    /// <summary>
    /// Rebuilds the class tree for currentClassificationKey; a null or empty key, or a null class
    /// list, leaves the tree empty.
    /// </summary>
    private void FillClasses ()
    {
      this.classesTreeView.Nodes.Clear ();
      if (this.currentClassificationKey == null || this.currentClassificationKey.IsEmpty)
        return;

      IPdmClient client = PdmClientStore.CurrentPdmClient;

      ClassificationClassList classificationClasses = client.GetLocalizedClassificationClasses (this.currentClassificationKey);
      if (classificationClasses == null)
        return;

      // lastTreeNodes keeps the latest node seen at each depth, so a node at level n becomes a
      // child of the latest node at level n - 1. The flat class list must therefore give each
      // class after its parent. Example: levels 0, 1, 1, 0, 1 for A, B, C, D, E give A with
      // children B and C, then D with child E, since D replaces A at index 0 before E is read.
      List<ClassTreeNode> lastTreeNodes = new List<ClassTreeNode> ();
      foreach (ClassificationClass classificationClass in classificationClasses)
      {
        ClassTreeNode newTreeNode = new ClassTreeNode (classificationClass, this.classesTreeView);
        newTreeNode.SetAllImageIndex (0);

        int levelIx = newTreeNode.LevelIx;
        if (levelIx >= lastTreeNodes.Count)
          lastTreeNodes.Add (newTreeNode);
        else
          lastTreeNodes.ReplaceAt (levelIx, newTreeNode);

        if (levelIx == 0)
          this.classesTreeView.Nodes.Add (newTreeNode);
        else
        {
          ClassTreeNode lastTwoRowsBefore = lastTreeNodes [levelIx - 1];
          lastTwoRowsBefore.Nodes.Add (newTreeNode);
        }
      }
      // Sizes the columns to fit every cell once all nodes are in place.
      this.classesTreeView.AutoResizeColumns (DataGridViewAutoSizeColumnMode.AllCells);
    }

    /// <summary>
    /// Refills the list box in list order, so row i shows criterion i through its ToString, that is
    /// its Description.
    /// </summary>
    private void FillCriteria ()
    {
      criteriaListBox.Items.Clear ();
      if (classificationCriteria == null || classificationCriteria.IsEmpty)
        return;

      foreach (var classificationCriterion in classificationCriteria)
        criteriaListBox.Items.Add (classificationCriterion);
    }

    /// <summary>
    /// Resets the view: clears the tree, puts the first criterion's classification, if any, in the
    /// picker, and refills the list box.
    /// </summary>
    private void UpdateContent ()
    {
      classesTreeView.Nodes.Clear ();
      // Cleared first so that with no criteria the picker shows no classification.
      classificationDocumentEdit.MinorRevisionId = null;
      if (classificationCriteria != null && classificationCriteria.Count != 0)
      {
        ClassificationCriterionHandle firstCriterion = classificationCriteria [0];
        classificationDocumentEdit.MinorRevisionId = firstCriterion.ClassificationMinorRevisionId;
      }
      FillCriteria ();
    }

    protected override void OnLoad (EventArgs e)
    {
      base.OnLoad (e);

      // Columns are added here, before the handlers are attached and UpdateContent runs, so class
      // rows built after a picker change find their Code and Notes columns next to the
      // description.
      classesTreeView.AddColumn (ResourceDictionary.GetString (typeof (ClassificationCriteriaDialog), "Code"));
      classesTreeView.AddColumn (ResourceDictionary.GetString (typeof (ClassificationCriteriaDialog), "Notes"));

      AddEventSubscriptions ();

      // Runs after AddEventSubscriptions so that a ValueChanged raised by setting the picker
      // reaches the handler that fills the tree.
      UpdateContent ();
    }

    protected override void OnResize (EventArgs e)
    {
      base.OnResize (e);
    }

    protected override void OnAccepted (EventArgs e)
    {
      base.OnAccepted (e);
      // Detaches the handlers attached in OnLoad once the dialog is accepted.
      RemoveEventSubscriptions ();
    }

    private void AddEventSubscriptions ()
    {
      classificationDocumentEdit.ValueChanged += new EventHandler (classificationDocumentEdit_ValueChanged);
      addClassButton.Click += new EventHandler (addClassButton_Click);
      removeCriterionButton.Click += new EventHandler (removeCriterionButton_Click);
      // Both double-click events of the tree run the same handler as the add button, so a
      // double-click on a class row adds it as a criterion.
      classesTreeView.DataGridViewCellMouseDoubleClick += new DataGridViewCellMouseEventHandler (classesTreeView_DoubleClick);
      classesTreeView.TreeViewMouseDoubleClick += new DataGridViewCellMouseEventHandler (classesTreeView_DoubleClick);
      criteriaListBox.DoubleClick += criteriaListBox_DoubleClick;
    }

    /// <summary>
    /// Each removal builds a new delegate for the same handler and target, which equals the one
    /// attached, so the handlers added in AddEventSubscriptions are the ones removed.
    /// </summary>
    private void RemoveEventSubscriptions ()
    {
      classificationDocumentEdit.ValueChanged -= new EventHandler (classificationDocumentEdit_ValueChanged);
      addClassButton.Click -= new EventHandler (addClassButton_Click);
      removeCriterionButton.Click -= new EventHandler (removeCriterionButton_Click);
      classesTreeView.DataGridViewCellMouseDoubleClick -= new DataGridViewCellMouseEventHandler (classesTreeView_DoubleClick);
      classesTreeView.TreeViewMouseDoubleClick -= new DataGridViewCellMouseEventHandler (classesTreeView_DoubleClick);
      criteriaListBox.DoubleClick -= criteriaListBox_DoubleClick;
    }

    private void classificationDocumentEdit_ValueChanged (object sender, EventArgs e)
    {
      // Rebuilds the class tree only when the picker's revision differs from the one already
      // shown.
      if (this.classificationDocumentEdit.MinorRevisionId == this.currentClassificationKey)
        return;

      this.currentClassificationKey = this.classificationDocumentEdit.MinorRevisionId;
      FillClasses ();
    }

    private void addClassButton_Click (object sender, EventArgs e)
    {
      AddNewCriterion ();
    }

    private void classesTreeView_DoubleClick (object sender, EventArgs e)
    {
      AddNewCriterion ();
    }

    /// <summary>
    /// Adds a criterion for the class selected in the tree, under the classification currently in
    /// the picker. Nothing happens without a selected class node, and a pair of classification
    /// revision and class id already in the list is not added again. Example: adding class 12 of
    /// revision R twice leaves one criterion, while class 12 of another revision adds a second one.
    /// </summary>
    private void AddNewCriterion ()
    {
      ClassTreeNode node = classesTreeView.SelectedNode as ClassTreeNode;
      if (node == null)
        return;

      MinorRevisionId classificationMinorRevisionId = classificationDocumentEdit.MinorRevisionId;
      int classId = node.ClassId;

      // If criteria are null, create one
      if (classificationCriteria == null)
        classificationCriteria = new List<ClassificationCriterionHandle> ();

      // Check that a criterion for this class does not already exist
      foreach (var classificationCriterion in classificationCriteria)
      {
        if (classificationCriterion.ClassificationMinorRevisionId.Equals (classificationMinorRevisionId) &&
            classificationCriterion.Criterion.ClassId == classId)
          return;
      }

      // The document reference id passed is 0. FillCriteria then rebuilds the list box so its rows
      // stay aligned with the list.
      classificationCriteria.Add (new ClassificationCriterionHandle (classificationMinorRevisionId, classId, 0));
      FillCriteria ();
    }

    private void removeCriterionButton_Click (object sender, EventArgs e)
    {
      // Selected indices are gathered sorted and without duplicates, then removed from the highest
      // down so that each removal leaves the lower indices valid. With rows 1 and 3 selected, row
      // 3 goes first, then row 1. Each index is removed from both the list box and
      // classificationCriteria to keep them parallel.
      IntList selectedIndexes = new IntList ();
      foreach (int selectedIx in criteriaListBox.SelectedIndices)
        selectedIndexes.InsertSortedIfNew (selectedIx);

      foreach (int selectedIx in selectedIndexes.ReversedItems)
      {
        criteriaListBox.Items.RemoveAt (selectedIx);
        classificationCriteria.RemoveAt (selectedIx);
      }
    }

    /// <summary>
    /// Shows the first selected criterion in the editors: it puts that criterion's classification
    /// in the picker, then looks for its class in the tree and reveals and selects the node when
    /// found. No selection, or an index outside the list, stops it.
    /// </summary>
    private void criteriaListBox_DoubleClick (object sender, EventArgs e)
    {
      int selectedIx = -1;
      foreach (int ix in criteriaListBox.SelectedIndices)
      {
        selectedIx = ix;
        break;
      }
      if (selectedIx < 0 || selectedIx >= classificationCriteria.Count)
        return;
      ClassificationCriterionHandle criterion = classificationCriteria [selectedIx];
      classificationDocumentEdit.MinorRevisionId = criterion.ClassificationMinorRevisionId;
      // Searches the tree as it stands after the picker was set, so the class is found only if the
      // tree already holds that classification's classes.
      ClassTreeNode node = this.SearchClass (classesTreeView.Nodes, criterion.Criterion.ClassId);
      if (node == null)
        return;

      node.EnsureVisible ();
      classesTreeView.SelectedNode = node;
    }

    /// <summary>
    /// Depth-first search that returns the first class node with the given id, checking a node
    /// before its children. Nodes that are not ClassTreeNode are skipped together with their
    /// subtrees. Returns null when nothing matches.
    /// </summary>
    private ClassTreeNode SearchClass (DataGridTreeNodeCollection inTreeNodes, int inClassId)
    {
      foreach (TreeNode treeNode in inTreeNodes)
      {
        ClassTreeNode classTreeNode = treeNode as ClassTreeNode;
        if (classTreeNode != null)
        {
          if (classTreeNode.ClassId == inClassId)
            return classTreeNode;
          ClassTreeNode search = this.SearchClass (treeNode.Nodes, inClassId);
          if (search != null)
            return search;
        }
      }

      return null;
    }

    /// <summary>
    /// Same search over a TreeNodeCollection; a recursive call picks its overload by the static
    /// type of treeNode.Nodes.
    /// </summary>
    private ClassTreeNode SearchClass (TreeNodeCollection inTreeNodes, int inClassId)
    {
      foreach (TreeNode treeNode in inTreeNodes)
      {
        ClassTreeNode classTreeNode = treeNode as ClassTreeNode;
        if (classTreeNode != null)
        {
          if (classTreeNode.ClassId == inClassId)
            return classTreeNode;
          ClassTreeNode search = this.SearchClass (treeNode.Nodes, inClassId);
          if (search != null)
            return search;
        }
      }

      return null;
    }

    #region Component Designer generated code

    /// <summary>
    /// Creates the controls and sets their fixed properties. Sizes, positions and texts come from
    /// the dialog's resources through ApplyResources, and layout stays suspended until all controls
    /// are added.
    /// </summary>
    private void InitializeComponent ()
    {
      global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager (typeof (ClassificationCriteriaDialog));
      this.classificationLabel = new Label ();
      this.classificationDocumentEdit = new SortedPdmDocumentEdit ();
      this.classesLabel = new Label ();
      this.classesTreeView = new DataGridTreeView ();
      this.criteriaLabel = new Label ();
      this.criteriaListBox = new ZalsaNia.Kernel.WX.Controls.ListBox ();
      this.addClassButton = new Button ();
      this.removeCriterionButton = new Button ();
      this.SuspendLayout ();
      // 
      // classificationLabel
      // 
      resources.ApplyResources (this.classificationLabel, "classificationLabel");
      this.classificationLabel.Name = "classificationLabel";
      this.classificationLabel.TabIndex = 0;
      // 
      // classificationDocumentEdit
      // 
      this.classificationDocumentEdit.AllowsUnreferenceableDocuments = true;
      // The picker's list of documents is set by FillClassifications through SetDocuments.
      this.classificationDocumentEdit.FillMode = DocumentEditFillMode.Custom;
      resources.ApplyResources (this.classificationDocumentEdit, "classificationDocumentEdit");
      this.classificationDocumentEdit.MinorRevisionId = null;
      this.classificationDocumentEdit.Name = "classificationDocumentEdit";
      this.classificationDocumentEdit.SelectedIndex = -1;
      this.classificationDocumentEdit.TabIndex = 2;
      // 
      // classesLabel
      // 
      resources.ApplyResources (this.classesLabel, "classesLabel");
      this.classesLabel.Name = "classesLabel";
      this.classesLabel.TabIndex = 0;
      // 
      // classesTreeView
      // 
      this.classesTreeView.Anchor = (global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right);
      resources.ApplyResources (this.classesTreeView, "classesTreeView");
      this.classesTreeView.Name = "classesTreeView";
      this.classesTreeView.ShowLines = true;
      this.classesTreeView.ShowRootLines = true;
      this.classesTreeView.ShowsAlternatedRows = true;
      this.classesTreeView.TabIndex = 1;
      // 
      // criteriaLabel
      // 
      this.criteriaLabel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
      resources.ApplyResources (this.criteriaLabel, "criteriaLabel");
      this.criteriaLabel.Name = "criteriaLabel";
      this.criteriaLabel.TabIndex = 0;
      // 
      // criteriaListBox
      // 
      this.criteriaListBox.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
      resources.ApplyResources (this.criteriaListBox, "criteriaListBox");
      this.criteriaListBox.Name = "criteriaListBox";
      this.criteriaListBox.TabIndex = 3;
      // 
      // addClassButton
      // 
      this.addClassButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
      resources.ApplyResources (this.addClassButton, "addClassButton");
      this.addClassButton.Name = "addClassButton";
      this.addClassButton.TabIndex = 4;
      // 
      // removeCriterionButton
      // 
      this.removeCriterionButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
      resources.ApplyResources (this.removeCriterionButton, "removeCriterionButton");
      this.removeCriterionButton.Name = "removeCriterionButton";
      this.removeCriterionButton.TabIndex = 4;
      // 
      // ClassificationCriteriaDialog
      // 
      this.Controls.Add (this.removeCriterionButton);
      this.Controls.Add (this.addClassButton);
      this.Controls.Add (this.criteriaListBox);
      this.Controls.Add (this.classificationDocumentEdit);
      this.Controls.Add (this.criteriaLabel);
      this.Controls.Add (this.classesLabel);
      this.Controls.Add (this.classificationLabel);
      this.Controls.Add (this.classesTreeView);
      this.Name = "ClassificationCriteriaDialog";
      resources.ApplyResources (this, "$this");
      this.ResumeLayout (false);
    }
    #endregion

    /// <summary>
    /// Pairs a ClassificationCriterion with the full revision id of its classification, which the
    /// criterion receives only as an object id, and caches the text the list box shows.
    /// </summary>
    internal class ClassificationCriterionHandle
    {
      public ClassificationCriterion Criterion;
      public MinorRevisionId ClassificationMinorRevisionId;
      private string description;

      public ClassificationCriterionHandle (MinorRevisionId inClassificationMinorRevisionId, int inClassId, int inDocRefId)
      {
        Criterion = new ClassificationCriterion (inClassificationMinorRevisionId.ObjectId, inClassId, inDocRefId);
        this.ClassificationMinorRevisionId = inClassificationMinorRevisionId;
        this.description = null;
      }

      /// <summary>
      /// Copy constructor used by the ClassificationCriteria setter. The new handle refers to the
      /// same Criterion and revision id objects as the original and keeps its cached description.
      /// </summary>
      public ClassificationCriterionHandle (ClassificationCriterionHandle inOriginal)
      {
        Criterion = inOriginal.Criterion;
        this.ClassificationMinorRevisionId = inOriginal.ClassificationMinorRevisionId;
        this.description = inOriginal.description;
      }

      public string Description
      {
        // Built on first read and cached, so the client is queried once per handle. The text is
        // the classification's localized name, or "Classification" when the revision isn't found,
        // then a dot and the localized class description. Example: a classification named Parts
        // and a class described as Bolts give Parts.Bolts.
        get
        {
          if (description == null)
          {
            IPdmClient client = PdmClientStore.CurrentPdmClient;
            string classificationName = "Classification";
            IDocumentMinorRevision documentMinorRevision = client.SearchDocumentMinorRevision (ClassificationMinorRevisionId);
            if (documentMinorRevision != null)
              classificationName = ((IPdmAbstractObject)documentMinorRevision).GetLocalizedName();
            string classDescription = client.GetClassificationClassLocalizedDescription (this.ClassificationMinorRevisionId, Criterion.ClassId);
            this.description = classificationName + "." + classDescription;
          }

          return description;
        }
      }

      /// <summary>
      /// The list box displays each criterion through this text.
      /// </summary>
      public override string ToString()
      {
        return this.Description;
      }
    }

    /// <summary>
    /// Tree row for one classification class, keeping the class so FillClasses and SearchClass can
    /// read its id and level.
    /// </summary>
    private class ClassTreeNode : DataGridTreeNode
    {
      public ClassificationClass classificationClass;

      public ClassTreeNode (ClassificationClass inClassificationClass, DataGridTreeView inDataGridTreeView) : base (inDataGridTreeView, new DataGridTreeRow ())
      {
        this.classificationClass = inClassificationClass;
        // Row values in column order: description, code, notes.
        List<object> values = new List<object> (3);
        values.Add (classificationClass.Description);
        values.Add (classificationClass.Code);
        values.Add (classificationClass.Notes);

        this.SetValues (values);
        // A double-click on a row doesn't expand it, because the dialog uses double-click to add
        // the class as a criterion.
        this.DoesDoubleClickExpand = false;
      }

      public int ClassId
      {
        get
        {
          return this.classificationClass.ClassId;
        }
      }

      /// <summary>
      /// Depth of the class in its classification; 0 places the node at the tree root in
      /// FillClasses.
      /// </summary>
      public int LevelIx
      {
        get
        {
          return this.classificationClass.LevelIx;
        }
      }
    }
  }
}
