/*
 * Puts WX controls on a real 800×600 form and drives them as a user would. The hierarchical
 * browser is filtered from a column header and grouped by a column. A tree view keeps several
 * selected nodes and filters on typed text. An integer edit box reports its error state. A data
 * graph passes a value along a link from one node to another. Each test instance owns one form,
 * disposed afterwards. Show docks a control to fill the form, and Pump runs the message loop and
 * raises Idle so the controls finish their delayed work. Private members are reached by reflection
 * where a test must act as the user.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.Controls.Graphs;
using ZalsaNia.Kernel.WX.EnhancedContainers;

using Application = ZalsaNia.Kernel.WX.Application;
using Form = System.Windows.Forms.Form;
using TreeNode = ZalsaNia.Kernel.WX.Controls.TreeNode;
using TreeView = ZalsaNia.Kernel.WX.Controls.TreeView;

namespace ZalsaNia.Kernel.WX.Tests
{
	/// <summary>
	/// The controls a form gets, each on a real form under Xvfb: the grid filter header, the hierarchical browser, the
	/// tree view, an edit box and the data-graph view.
	/// </summary>
	public class ControlsTests : IDisposable
	{
		private readonly Form form;

		public ControlsTests()
		{
			Kernel.Start();
			form = new Form { Size = new Size(800, 600) };
		}

		public void Dispose()
		{
			form.Dispose();
		}

		/// <summary>
		/// Returns its argument, so a control can be made, shown and kept in a single expression.
		/// </summary>
		private T Show<T>(T inControl) where T : Control
		{
			inControl.Dock = DockStyle.Fill;
			form.Controls.Add(inControl);
			form.Show();
			Pump();
			return inControl;
		}

		private static void Pump()
		{
			// Mono's DoEvents raises no Idle event, on which the controls do their delayed work.
			for (int i = 0; i < 5; i++)
			{
				// Pumping and raising Idle several times over gives work queued during one round a
				// chance to run in a later round.
				System.Windows.Forms.Application.DoEvents();
				System.Windows.Forms.Application.RaiseIdle(EventArgs.Empty);
			}
		}

		#region Hierarchical control

		/// <summary>A browser with the columns Name and Material and the given (name, material) nodes.</summary>
		private HierarchicalControl Browser(HierarchicalView inView, params string[] inNamesAndMaterials)
		{
			// Columns declared before the control is parented, and not saved: no grouping of another test is read back.
			HierarchicalControl lControl = new HierarchicalControl { DisableAutomaticColumnsConfigSaving = true };
			// The two column keys used by the tests are Name at index 0 and Material at index 1.
			lControl.DeclareColumns(new HierarchicalColumnDefinitionList { new HierarchicalColumnDefinition("Name", "Name", "Name"), new HierarchicalColumnDefinition("Material", "Material", "Material") }, false);
			Show(lControl);
			// The view is set only after the control is shown on the form.
			lControl.View = inView;
			// Each pair at i and i + 1 becomes one node, keyed by its name, with values in column
			// order. For example, "Bolt", "Steel" gives a Name of Bolt and a Material of Steel.
			for (int i = 0; i < inNamesAndMaterials.Length; i += 2)
				lControl.Nodes.Add(new HierarchicalNode(inNamesAndMaterials[i], new SX.Collections.Generic.List<object> { inNamesAndMaterials[i], inNamesAndMaterials[i + 1] }, -1));
			lControl.UpdateContent();
			Pump();
			return lControl;
		}

		/// <summary>The texts of the rows, depth-first, children indented by two spaces.</summary>
		private static string ShownRows(DataGridTreeNodeCollection inNodes, string inIndent = "")
		{
			string lText = string.Empty;
			// For example, a Steel group holding Bolt and Washer gives "Steel;  Bolt;  Washer;".
			foreach (DataGridTreeNode lNode in inNodes)
				lText += inIndent + lNode.Text + ";" + ShownRows(lNode.Nodes, inIndent + "  ");
			return lText;
		}

		[Fact]
		public void TextTypedInTheFilterHeaderOfAColumnHidesTheRowsNotContainingIt()
		{
			HierarchicalControl lControl = Browser(HierarchicalView.TreeView, "Bolt", "Steel", "Nut", "Brass", "Washer", "Stainless steel");
			Assert.Equal("Bolt;Nut;Washer;", ShownRows(lControl.DataGridTreeView.Nodes));

			DataGridViewFilterColumnHeaderCell lHeader = (DataGridViewFilterColumnHeaderCell)lControl.DataGridView.Columns[1].HeaderCell;
			// The quick filter goes on the Material column. "steel" matches both Steel and
			// Stainless steel regardless of case, so only Nut is hidden.
			lHeader.QuickFilteringText = "steel";
			Pump();

			Assert.Equal("Bolt;Washer;", ShownRows(lControl.DataGridTreeView.Nodes));
			// The quick filter shows up as one Contains filter.
			Assert.Equal(DataGridViewFilterCondition.Contains, Assert.Single(lControl.DataGridView.GetCurrentFilters()).CurrentCondition);

			// Empty text clears the filter, and all three rows come back.
			lHeader.QuickFilteringText = string.Empty;
			Pump();
			Assert.Equal("Bolt;Nut;Washer;", ShownRows(lControl.DataGridTreeView.Nodes));
		}

		[Fact]
		public void NodesGivenByTheFilterEventAreGroupedByTheGroupingColumn()
		{
			HierarchicalControl lControl = Browser(HierarchicalView.TreeView, "Bolt", "Steel", "Nut", "Brass", "Washer", "Steel");
			// The owner answers a filter change with the nodes it finds, as a search on a server does.
			lControl.FilterChanged += (sender, e) =>
			{
				// ToArray takes a copy, so nodes can be removed while looping over it. The handler
				// matches on the Name value and ignores case.
				foreach (HierarchicalNode lNode in lControl.Nodes.ToArray())
					if (lNode.Values[0].ToString().IndexOf(e.SearchedText, StringComparison.OrdinalIgnoreCase) < 0)
						lControl.Nodes.Remove(lNode);
			};
			// With Material as the grouping column, each material becomes a parent row holding its
			// parts.
			lControl.GroupingColumns.Add(lControl.DataGridView.Columns[1]);
			lControl.UpdateContent();
			Pump();
			Assert.Equal("Steel;  Bolt;  Washer;Brass;  Nut;", ShownRows(lControl.DataGridTreeView.Nodes));

			// The search box is private, so the test sets its text and invokes OnValidated on it
			// by reflection, as leaving the box would.
			Control lSearch = (Control)typeof(HierarchicalControl).GetField("textBoxSearch", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(lControl);
			lSearch.Text = "o";
			typeof(Control).GetMethod("OnValidated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lSearch, new object[] { EventArgs.Empty });
			Pump();

			// "o" is found in Bolt but not in Nut or Washer. Nut and Washer are removed, the Brass
			// group is left empty and disappears, and only Steel with Bolt remains.
			Assert.Equal("Steel;  Bolt;", ShownRows(lControl.DataGridTreeView.Nodes));
		}

		#endregion

		#region Tree view

		/// <summary>A tree view whose nodes are made on each update, as the program's trees make theirs.</summary>
		private sealed class PartsTreeView : TreeView
		{
			/// <summary>
			/// Nodes are made anew on each update, and the tree keeps only those that match
			/// SearchString.
			/// </summary>
			protected override void MakeNodes()
			{
				foreach (string lName in new[] { "Bolt", "Nut", "Washer", "Wing nut" })
					Nodes.Add(new TreeNode(lName));
			}
		}

		[Fact]
		public void TreeViewKeepsSeveralSelectedNodesAndFindsNodesByTypedText()
		{
			PartsTreeView lTree = Show(new PartsTreeView { AllowsMultipleSelections = true });
			// "*" keeps all four nodes.
			lTree.SearchString = "*";
			Pump();
			Assert.Equal(4, lTree.Nodes.Count);

			int lChanges = 0;
			lTree.SelectedNodesChanged += (sender, e) => lChanges++;
			// Assigning a list selects both nodes in its order and raises SelectedNodesChanged at
			// least once.
			lTree.SelectedNodes = new TreeNodeList { (TreeNode)lTree.Nodes[0], (TreeNode)lTree.Nodes[2] };
			Assert.Equal(new[] { "Bolt", "Washer" }, lTree.SelectedNodes.Select(n => n.Text));
			Assert.True(lChanges > 0);

			lTree.SearchString = "nut";
			Pump();
			// Matching ignores case and finds the text anywhere in a name, so "nut" keeps Nut and
			// Wing nut.
			Assert.Equal(new[] { "Nut", "Wing nut" }, lTree.Nodes.Cast<TreeNode>().Select(n => n.Text));
		}

		#endregion

		#region Edit box

		[Fact]
		public void IntegerEditReportsARequiredValueThenAnErrorThenNone()
		{
			// With RequiresValue set, an empty box reports the required-value message.
			IntegerEdit lEdit = new IntegerEdit { RequiresValue = true, Dock = DockStyle.Top };
			form.Controls.Add(lEdit);
			form.Show();
			Pump();
			Assert.Equal(CurrentErrorControlManager.RequiredValueMessage, lEdit.CurrentError);

			lEdit.Text = "twelve";
			// The error is recomputed by this call, so the assertion does not rely on the Text
			// change alone.
			lEdit.UpdateCurrentError();
			Assert.NotNull(lEdit.CurrentError);
			Assert.NotEqual(CurrentErrorControlManager.RequiredValueMessage, lEdit.CurrentError);

			lEdit.Text = "12";
			lEdit.UpdateCurrentError();
			// A valid integer leaves no error at all, so CurrentError is null.
			Assert.Null(lEdit.CurrentError);
		}

		#endregion

		#region Data graph

		/// <summary>A node giving a number; its property names are localized from GraphNodes.resx, as a node's are.</summary>
		[LocalizedObject("ZalsaNia.Kernel.WX.Tests.GraphNodes")]
		public sealed class NumberNode : DataGraphNode
		{
			public NumberNode() { }
			/// <summary>
			/// The positioned constructor gives the node its single output, named Value.
			/// </summary>
			public NumberNode(DataGraphView inView, Point inPt) : base(inView, inPt) { AddOutput(new OutputConnection("Value")); }
			public override string Title => "Number";
			public override string Description => "A number";
			public override DataGraphNodeCategoryType CategoryType => DataGraphNodeCategoryType.Input;
			public override string Category => "Inputs";
			public override int CategoryPriority => 0;
			public override void Resolve() { }
		}

		/// <summary>A node doubling its input.</summary>
		[LocalizedObject("ZalsaNia.Kernel.WX.Tests.GraphNodes")]
		public sealed class DoubleNode : DataGraphNode
		{
			public DoubleNode() { }
			public DoubleNode(DataGraphView inView, Point inPt) : base(inView, inPt) { AddInput(new InputConnection("In")); AddOutput(new OutputConnection("Out")); }
			public override string Title => "Double";
			public override string Description => "Twice its input";
			public override DataGraphNodeCategoryType CategoryType => DataGraphNodeCategoryType.Operator;
			public override string Category => "Operators";
			public override int CategoryPriority => 0;
			/// <summary>
			/// A missing input value counts as 0.0, so an unlinked node gives 0.
			/// </summary>
			public override void Resolve() { SetValue(Convert.ToDouble(GetInput(0).GetValue() ?? 0.0) * 2); }
		}

		[Fact]
		public void LinkingTwoNodesOfTheGraphPassesTheValueAlong()
		{
			DataGraphNodeStore lStore = new DataGraphNodeStore();
			// Node types are registered by type, and the store holds one node of each.
			lStore.AddNode(typeof(NumberNode));
			lStore.AddNode(typeof(DoubleNode));
			// The graph draws with the fonts of the application window.
			using ApplicationWindow lWindow = new ApplicationWindow();
			Application.Window = lWindow;
			DataGraphView lView = Show(new DataGraphView(lStore));
			// AddNode takes the store's node of the wanted type and a position in the view.
			DataGraphNode lNumber = lView.AddNode(lStore.DataGraphNodes.OfType<NumberNode>().Single(), new Point(10, 10));
			DataGraphNode lDouble = lView.AddNode(lStore.DataGraphNodes.OfType<DoubleNode>().Single(), new Point(200, 10));
			// 21 is set on the number node. Once the link is made, the double node resolves to 21
			// × 2 = 42.
			lNumber.SetValue(21.0);

			lView.AddLink(lNumber.GetOutput(0), lDouble.GetInput(0));
			Pump();

			DataGraphLink lLink = Assert.Single(lView.Links);
			Assert.Same(lNumber, lLink.Output.DataGraphNode);
			Assert.Same(lLink, lDouble.GetInput(0).Link);
			Assert.Equal(42.0, lDouble.GetValue());
		}

		#endregion
	}
}
