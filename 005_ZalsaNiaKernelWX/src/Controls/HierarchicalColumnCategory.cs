/*
 * A named node in a tree of column categories, holding subcategories and column definitions.
 * GetHierarchicalCategories builds these trees from the current PDM client's search property
 * definitions. Each visible definition is placed under one of four top-level categories chosen by
 * its Category. For each of its paths, a chain of subcategories is found or created by name, and a
 * column is added at the end of the chain. FillContextMenuStrip turns a tree into nested menu
 * items, and ReplaceColumnsIfExist swaps columns by Id with supplied definitions, using up each
 * replacement it applies.
 */
using System;
using System.Resources;

using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Collections.Generic;
using ZalsaNia.Kernel.SX.UI;
using ZalsaNia.Kernel.WX.ToolStrips;
using ZalsaNia.Kernel.WX.Cursors;
using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.TX.Properties.Conditions;
using WaitCursor = ZalsaNia.Kernel.WX.Cursors.WaitCursor;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Represent a category containing HierarchicalColumnDefinitions.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Name = {Name}")]
	public sealed class HierarchicalColumnCategory
	{
		private string name;
		/// <summary>
		/// Both lists start empty and are exposed only through getters, so callers fill them in
		/// place.
		/// </summary>
		private HierarchicalColumnCategoryList categories = new HierarchicalColumnCategoryList();
		private HierarchicalColumnDefinitionList columns = new HierarchicalColumnDefinitionList();

		/// <summary>
		/// Instantiates a HierarchicalColumnCategory.
		/// </summary>
		/// <param name="inName"></param>
		public HierarchicalColumnCategory(string inName)
		{
			this.name = inName;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}

		/// <summary>
		/// Gets the categories contained in this category.
		/// </summary>
		public HierarchicalColumnCategoryList Categories
		{
			get
			{
				return this.categories;
			}
		}

		/// <summary>
		/// Gets the columns contained in this category.
		/// </summary>
		public HierarchicalColumnDefinitionList Columns
		{
			get
			{
				return this.columns;
			}
		}

		/// <summary>
		/// Only column items receive the click handler; the category item just opens its drop-down,
		/// which lists subcategories before columns.
		/// </summary>
		internal void FillContextMenuStrip(System.Windows.Forms.ToolStripItemCollection ioItems, EventHandler inItemClick)
		{
			ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(this.Name);
			toolStripMenuItem.Tag = (object)this;
			ioItems.Add((System.Windows.Forms.ToolStripItem)toolStripMenuItem);
			foreach (HierarchicalColumnCategory category in this.Categories)
				category.FillContextMenuStrip(toolStripMenuItem.DropDownItems, inItemClick);
			foreach (HierarchicalColumnDefinition column in this.Columns)
				column.FillContextMenuStrip(toolStripMenuItem.DropDownItems, inItemClick);
		}

		internal void ReplaceColumnsIfExist(HierarchicalColumnDefinitionList ioNewColumns)
		{
			// An empty list stops the recursion early.
			if (ioNewColumns.Count == 0)
				return;
			for (int columnIndex = 0; columnIndex < this.Columns.Count; ++columnIndex)
			{
				HierarchicalColumnDefinition column = this.Columns[columnIndex];
				// Walks the new columns backwards so that RemoveAt does not shift entries not yet
				// visited.
				for (int newColumnIndex = ioNewColumns.Count - 1; newColumnIndex >= 0; --newColumnIndex)
				{
					HierarchicalColumnDefinition ioNewColumn = ioNewColumns[newColumnIndex];
					if (column.Id == ioNewColumn.Id)
					{
						this.Columns[columnIndex] = ioNewColumn;
						// Each applied replacement is removed, so a later column with the same Id,
						// here or in a subcategory, keeps its old definition; entries left over at
						// the end had no match.
						ioNewColumns.RemoveAt(newColumnIndex);
					}
				}
			}
			// Own columns are handled before recursing into subcategories, so a match in this
			// category takes precedence over one in a subcategory.
			foreach (HierarchicalColumnCategory category in this.Categories)
				category.ReplaceColumnsIfExist(ioNewColumns);
		}

		/// <summary>
		/// Retrieve the list of all properties having a name and a path, returned as HierarchicalColumnCategories.
		/// </summary>
		public static HierarchicalColumnCategoryList GetHierarchicalCategories()
		{
			// The wait cursor stays for the whole build, including the calls to the PDM client.
			using (new WaitCursor())
			{
				HierarchicalColumnCategoryList hierarchicalCategories = new HierarchicalColumnCategoryList();
				// The four top-level categories are created only when a property first needs them,
				// so empty ones are never returned.
				HierarchicalColumnCategory functionParameterCategory = (HierarchicalColumnCategory)null;
				HierarchicalColumnCategory userPropertyCategory = (HierarchicalColumnCategory)null;
				HierarchicalColumnCategory classificationCategory = (HierarchicalColumnCategory)null;
				HierarchicalColumnCategory universalPropertyCategory = (HierarchicalColumnCategory)null;
				ProgressDisplayer.Open(((ResourceManager)Resources.Manager).GetString("Retrieving columns..."), 0, 100, 0);
				try
				{
					PdmPropertyDefinitionList propertyDefinitions = PdmClientStore.CurrentPdmClient.GetPropertyDefinitions(PdmPropertyDefinitionVisibility.Search);
					ProgressDisplayer.Value = 10;
					ResourceManager uniqueResourceManager = new ResourceManager(typeof(PdmPropertyCategory));
					for (int index = 0; index < propertyDefinitions.Count; ++index)
					{
						// Integer math multiplies before dividing, e.g. 4 definitions at index 2
						// give 10 + 180 / 4 = 55; with 0 definitions the loop does not run, so
						// there is no division by zero.
						ProgressDisplayer.Value = 10 + 90 * index / propertyDefinitions.Count;
						IPdmPropertyDefinition propertyDefinition = propertyDefinitions[index];
						if (propertyDefinition.IsVisibleInSearch)
						{
							HierarchicalColumnCategory propertyCategory = (HierarchicalColumnCategory)null;
							switch (propertyDefinition.Category)
							{
								case PdmPropertyCategory.FunctionParameter:
									if (functionParameterCategory == null)
										functionParameterCategory = new HierarchicalColumnCategory(uniqueResourceManager.GetString("$FunctionParameter"));
									propertyCategory = functionParameterCategory;
									break;
								case PdmPropertyCategory.Classification:
									if (classificationCategory == null)
										classificationCategory = new HierarchicalColumnCategory(uniqueResourceManager.GetString("$Classification"));
									propertyCategory = classificationCategory;
									break;
								case PdmPropertyCategory.UniversalProperty:
									if (universalPropertyCategory == null)
										universalPropertyCategory = new HierarchicalColumnCategory(uniqueResourceManager.GetString("$UniversalProperty"));
									propertyCategory = universalPropertyCategory;
									break;
								case PdmPropertyCategory.UserProperty:
									if (userPropertyCategory == null)
										userPropertyCategory = new HierarchicalColumnCategory(uniqueResourceManager.GetString("$UserProperty"));
									propertyCategory = userPropertyCategory;
									break;
								// Any other category value falls back to the universal property
								// category, creating it if needed.
								default:
									if (universalPropertyCategory == null)
										universalPropertyCategory = new HierarchicalColumnCategory(uniqueResourceManager.GetString("$UniversalProperty"));
									propertyCategory = universalPropertyCategory;
									break;
							}
							// A definition with several paths gets a separate column object under
							// each path; one with no paths adds no column.
							foreach (StringList path in propertyDefinition.GetPaths())
							{
								HierarchicalColumnCategory parentCategory = propertyCategory;
								foreach (string pathItem in (List<string>)path)
								{
									HierarchicalColumnCategory subCategory = (HierarchicalColumnCategory)null;
									// Subcategory names are compared with exact, case-sensitive
									// string equality, and the first match is used.
									foreach (HierarchicalColumnCategory category in parentCategory.Categories)
									{
										if (category.Name == pathItem)
										{
											subCategory = category;
											break;
										}
									}
									if (subCategory == null)
									{
										subCategory = new HierarchicalColumnCategory(pathItem);
										parentCategory.Categories.Add(subCategory);
									}
									parentCategory = subCategory;
								}
								parentCategory.Columns.Add((HierarchicalColumnDefinition)new PdmHierarchicalColumnDefinition(propertyDefinition));
							}
						}
					}
				}
				finally
				{
					// The progress display is closed even if retrieval throws; the exception still
					// propagates.
					ProgressDisplayer.Close();
				}
				// The returned order is fixed (universal, classification, function parameter,
				// user), whatever order the properties arrive in.
				if (universalPropertyCategory != null)
					hierarchicalCategories.Add(universalPropertyCategory);
				if (classificationCategory != null)
					hierarchicalCategories.Add(classificationCategory);
				if (functionParameterCategory != null)
					hierarchicalCategories.Add(functionParameterCategory);
				if (userPropertyCategory != null)
					hierarchicalCategories.Add(userPropertyCategory);
				return hierarchicalCategories;
			}
		}
	}
}
