using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Drawing.Drawing2D;

using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Pdm;
using ZalsaNia.Kernel.WX.Controls;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Class used for personnalised list item properties dialog
	/// </summary>
	public sealed class HierarchicalNodePropertiesEventArgs : EventArgs
	{
		private HierarchicalNode node = null;
		/// <summary>
		/// Stays null until a handler sets it.
		/// </summary>
		private MinorRevisionId minorRevisionId = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public HierarchicalNodePropertiesEventArgs(HierarchicalNode inNode)
		{
			node = inNode;
		}
		/// <summary>
		/// Returns corresponding node.
		/// </summary>
		public HierarchicalNode Node
		{
			get
			{
				return node;
			}
		}
		public MinorRevisionId MinorRevisionId
		{ 
			get
			{
				return minorRevisionId;
			}
			set
			{
				minorRevisionId = value;
			}
		}
	}

	public sealed class ClosingTabEventArgs : EventArgs
	{
		/// <summary>
		/// A public field, so handlers can replace the page being closed.
		/// </summary>
		public TabPage TabPage;
		public ClosingTabEventArgs(TabPage inTabPage)
		{
			this.TabPage = inTabPage;
		}
	}


	#region Attribute that allows the developer decorate properties with a resource file
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class LocalizedPropertyAttribute : Attribute
	{
		private string resourceName = "";
		private string resourceDescription = "";
		private string resourceTable = "";

		/// <summary>
		/// The argument is the resource key for the display name, not the text that is shown. An
		/// empty key means the property's display name is used as the key.
		/// </summary>
		public LocalizedPropertyAttribute(string name)
		{
			resourceName = name;
		}
		/// <summary>
		/// Resource name for the localized property. This name gets looked up 
		/// in the defined ResourceTable.
		/// </summary>
		public string Name
		{
			get 
			{
				return resourceName;
			}

			set 
			{
				resourceName = value;
			}
		}
		/// <summary>
		/// Resource name for the property description. This name gets looked up 
		/// in the defined ResourceTable.
		/// </summary>
		public string Description
		{
			get 
			{
				return resourceDescription;
			}

			set 
			{
				resourceDescription = value;
			}
		}
		/// <summary>
		/// Gets or sets the table to look for the resource name in.
		/// </summary>
		public string Table
		{
			get 
			{
				return resourceTable;
			}

			set 
			{
				resourceTable = value;
			}
		}
	}
	#endregion
	#region Attribute that allows the developer decorate classes with a resource file
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class LocalizedObjectAttribute : Attribute
	{
		private string resourceTable = "";

		/// <summary>
		/// The argument is the resource table name. It is used for properties whose
		/// LocalizedPropertyAttribute gives no Table.
		/// </summary>
		public LocalizedObjectAttribute(string name)
		{
			resourceTable = name;
		}
		/// <summary>
		/// Gets the table to look for the resource name in.
		/// </summary>
		public string Table
		{
			get 
			{
				return resourceTable;
			}
		}
	}
	#endregion
	#region Attribute that allows the developer decorate properties with localized Categories
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class LocalizedCategoryAttribute : CategoryAttribute
	{
		private string table = "";
		
		public LocalizedCategoryAttribute() : base()
		{
		}

		public LocalizedCategoryAttribute(string name) : base(name)
		{
		}
		
		public string TableName
		{
			get 
			{
				return table;
			}

			set 
			{
				table = value;
			}
		}
		/// <summary>
		/// Override to get the localized string from resource table.
		/// </summary>
		protected override string GetLocalizedString(string value)
		{
			// With no table, the standard category names still get their built-in translations.
			if (string.IsNullOrEmpty(table)) 
			{
				
				return base.GetLocalizedString(value);
			}

			try
			{
				// Load the resource, and return the string.
				ResourceManager resource = new ResourceManager(table, Assembly.GetExecutingAssembly());
				return resource.GetString(value);
			}
			catch (Exception)
			{
				// A missing table throws here; falling back to the raw category name keeps the
				// grid usable.
				return value;
			}
		}
	}
	#endregion
	#region Descriptor that performs the property localization
	public class LocalizedPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor basePropertyDescriptor;
		private string localizedName = "";
		private string localizedDescription = "";

		/// <summary>
		/// The base constructor copies the name and attributes from the wrapped descriptor; all
		/// value operations still go through the wrapped one.
		/// </summary>
		public LocalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
		{
			this.basePropertyDescriptor = basePropertyDescriptor;
		}

		/// <summary>
		/// Gets a collection of attributes for this property descriptor, if any. I d been evaluating the approach of having the PropertyDescriptor handle 
		/// resource lookup for all of the attribute types (such as Category, Description, and DisplayName) but after experimenting with this for a bit I ultimately decided this approach was better.
		/// </summary>
		public override AttributeCollection Attributes
		{
			// Since the CategoryAttribute (and hence the logic for resource string lookups) are defined in the 
			// base System.ComponentModel libraries, we don t need to worry about those cases. However, the other 
			// attributes, such as my newly defined LocalizedCategory, need to know what resource file to look for 
			// the category in. Since the Category attribute isn t aware of what object it would be used with, we 
			// need to make it aware in a sense. To do that, we set the TableName property in the LocalizedCategory 
			// attribute so that when we customize (or localize) the property descriptor, we re-target the category  
			// to resource file specified on the class. 
			get
			{
				// Every read rescans the attributes and sets the table again; the collection
				// returned is the base descriptor's own.
				AttributeCollection originalAttributes = basePropertyDescriptor.Attributes;          
      
				foreach (Attribute attribute in originalAttributes)
				{
					if(attribute is LocalizedCategoryAttribute) 
					{
						LocalizedCategoryAttribute localizedCategory = (LocalizedCategoryAttribute)attribute;
						// This writes into the attribute instances that the base descriptor
						// returns, so every reader of those attributes sees the new TableName.
						// CategoryAttribute localizes its text once and keeps the result, so the
						// table must be set before the category is first read. Example: a
						// component of type Acme.Parts.Bolt gets the table "Acme.Parts.Bolt".
						localizedCategory.TableName = basePropertyDescriptor.ComponentType.Namespace + "." + 
							basePropertyDescriptor.ComponentType.Name;
					}
				}
				
				// Return the modified attributes.
				return originalAttributes;
			}
		}

		/// <summary>
		/// Defers to the basePropertyDescriptor.
		/// </summary>
		public override bool CanResetValue(object component)
		{
			return basePropertyDescriptor.CanResetValue(component);
		}

		/// <summary>
		/// Defers to the basePropertyDescriptor.
		/// </summary>
		public override Type ComponentType
		{
			get
			{
				return basePropertyDescriptor.ComponentType;
			}
		}

		/// <summary>
		/// Gets the localized display name for the property.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				string table = "";
				string tableName = "";

				// Get which table and resource name to look for.
				foreach (object atr in basePropertyDescriptor.Attributes)
				{
					// Only an exact LocalizedPropertyAttribute matches, so subclasses of it are
					// ignored here.
					if (atr.GetType().Equals(typeof(LocalizedPropertyAttribute))) 
					{
						tableName = ((LocalizedPropertyAttribute)atr).Name;
						table = ((LocalizedPropertyAttribute)atr).Table;
					}
				}

				// If the table is not supplied, then we need to lookup the default 
				// resource table defined for the class.
				if(table.Length == 0) 
				{
					// Only the component type itself is searched, because inherit is false. A
					// LocalizedObjectAttribute on a base class is not used.
					LocalizedObjectAttribute[] attrs = 
						(LocalizedObjectAttribute[])(basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(LocalizedObjectAttribute), false));
					if(attrs.Length != 0)
					{
						table = attrs[0].Table;
					}
				}

				// Default to the name of the class.
				if(table.Length == 0) 
				{
					// This default is Namespace.Name, so a nested type's table name leaves out its
					// enclosing class.
					table = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;
				}
        
				// Return the default name in the localized value is not found.
				if(tableName.Length == 0) 
				{
					// The property's own display name becomes the resource key, so a resource file
					// can localize a property without any attribute.
					tableName = basePropertyDescriptor.DisplayName;        
				}
        
				// Return a localized name.
				// Load the resource, and return the string.
				ResourceManager resource = new ResourceManager(table, 
					basePropertyDescriptor.ComponentType.Assembly);

				// Allow default names to be returned if the table doesn t have a value.
				string newName = resource.GetString(tableName);
				// An absent key falls back to the unlocalized display name rather than returning
				// null.
				localizedName = (newName == null) ? basePropertyDescriptor.DisplayName : newName;
          
				return localizedName;
			}
		}

		/// <summary>
		/// Gets a localized description of the property descriptor.
		/// </summary>
		public override string Description 
		{
			get
			{
				string table = "";
				string tableName = "";

				// Get which table and resource name to look for.
				foreach (object atr in basePropertyDescriptor.Attributes)
				{
					if (atr.GetType().Equals(typeof(LocalizedPropertyAttribute))) 
					{
						tableName = ((LocalizedPropertyAttribute)atr).Description;
						table = ((LocalizedPropertyAttribute)atr).Table;
					}
				}

				// If the table is not supplied, then we need to lookup the default 
				// resource table defined for the class.
				if(table.Length == 0) 
				{
					LocalizedObjectAttribute[] attrs = 
						(LocalizedObjectAttribute[])(basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(LocalizedObjectAttribute), false));
					if(attrs.Length != 0)
					{
						table = attrs[0].Table;
					}
				}

				// Default to the name of the class.
				if(table.Length == 0) 
				{
					table = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;
				}
        
				// Name the property <PropertyName>Description.
				if(tableName.Length == 0) 
				{
					// The key is built from the base display name, not the localized one. Example:
					// property Width looks up "WidthDescription".
					tableName = basePropertyDescriptor.DisplayName + "Description";
				}
        
				// Return a localized description.
				// Load the resource, and return the string.
				ResourceManager resource = new ResourceManager(table, 
					basePropertyDescriptor.ComponentType.Assembly);

				// Allow an empty string (no description) to be returned.
				string newName = resource.GetString(tableName);
				// A missing description becomes an empty string; the base descriptor's description
				// is never used.
				localizedDescription = (newName == null) ? "" : newName;
          
				return localizedDescription;
			}
		}

		/// <summary>
		/// Defers to the basePropertyDescriptor.
		/// </summary>
		public override object GetValue(object component)
		{
			return basePropertyDescriptor.GetValue(component);
		}
    
		/// <summary>
		/// Defers to the basePropertyDescriptor.
		/// </summary>
		public override bool IsReadOnly
		{
			get
			{
				return basePropertyDescriptor.IsReadOnly;
			}
		}

		/// <summary>
		/// Defers to the basePropertyDescriptor.
		/// </summary>
		public override string Name
		{
			get
			{
				return basePropertyDescriptor.Name;
			}
		}

		/// <summary>
		/// Defers to the basePropertyDescriptor.
		/// </summary>
		public override Type PropertyType
		{
			get
			{
				return basePropertyDescriptor.PropertyType;
			}
		}

		/// <summary>
		/// Defers to the basePropertyDescriptor.
		/// </summary>
		public override void ResetValue(object component)
		{
			basePropertyDescriptor.ResetValue(component);	
		}

		/// <summary>
		/// Defers to the basePropertyDescriptor.
		/// </summary>
		public override bool ShouldSerializeValue(object component)
		{
			return basePropertyDescriptor.ShouldSerializeValue(component);
		}

		/// <summary>
		/// Defers to the basePropertyDescriptor.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			basePropertyDescriptor.SetValue(component, value);
		}
	}
	#endregion
}
