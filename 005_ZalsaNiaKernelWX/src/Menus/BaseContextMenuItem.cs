/*
 * Defines an abstract context menu item whose text, tooltip and icon come from a resource class
 * named by the Resource attribute. The XML attributes hold keys, and Text and TooltipText look up
 * their key through ResourceDictionary on first read and then reuse the result. The resource class
 * is resolved on first use, and a name that matches no type throws, so ResourceFullName must be
 * set before any text, tooltip or bitmap is read. Both strip factory methods throw, and Clone
 * copies the four key properties onto the instance that MenuItem.Clone returns.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Menus
{
	[XmlInclude(typeof(ContextMenuItem))]
	[XmlInclude(typeof(ContextGroupsMenuItem))]
	public abstract class BaseContextMenuItem : MenuItem, ITextKeyMenuItem
	{
		#region Methods

		public BaseContextMenuItem() : base()
		{
		}

		/// <summary>
		/// The method is internal and abstract, so no concrete subclass can be written outside this
		/// assembly; all three subclasses shown implement it with an empty body.
		/// </summary>
		internal abstract void SealedInternal();

		internal System.Drawing.Bitmap GetBitmap(Size inDesiredSize)
		{
			// An item with no icon returns null here without resolving the resource class, so a
			// missing Resource attribute does not throw on this path.
			if (iconName == null)
			{
				return null;
			}
			return ZalsaNia.Kernel.SX.ResourceDictionary.GetResourceBitmap(ResourceClassType, iconName, inDesiredSize);
		}
		protected internal override IToolStripItem CreateItemForMenuStripRaw(Size inDesiredSize)
		{
			throw new NotSupportedException();
		}

		protected internal override IToolStripItem CreateItemForToolStripRaw(Size inDesiredSize)
		{
			throw new NotSupportedException();
		}

		public override object Clone()
		{
			// MenuItem.Clone must return an instance of the same concrete type; if the as-cast
			// gives null, the clone is rejected.
			BaseContextMenuItem clone = base.Clone() as BaseContextMenuItem;
			if (clone == null)
			{
				throw new Exception("Invalid clone type.");
			}

			// The copies go through the property setters, so an overridden TextKey setter such as
			// ContextGroupMenuItem's runs again, and IconName rechecks its extension. The cached
			// tooltip and resolved type are recomputed on the clone.
			clone.TextKey = TextKey;
			clone.IconName = IconName;
			clone.ResourceFullName = ResourceFullName;
			clone.TooltipTextKey = TooltipTextKey;
			return clone;
		}
		#endregion

		#region Properties

		[XmlAttribute(AttributeName = "Text")]
		public virtual string TextKey
		{
			get
			{
				return textKey;
			}
			set
			{
				textKey = value;
			}
		}

		[XmlIgnore()]
		public override string Text
		{
			get
			{
				// With no key, the result is null even if base.Text holds a value. Otherwise the
				// looked-up string is stored in base.Text and reused while it stays non-null, and
				// assigning a new TextKey does not clear it.
				if (textKey == null) return null;
				if (base.Text == null)
				{
					base.Text = ResourceDictionary.GetString(ResourceClassType, textKey);
				}
				return base.Text;
			}
		}

		[XmlAttribute(AttributeName = "TooltipText")]
		public string TooltipTextKey
		{
			get
			{
				return tooltipTextKey;
			}
			set
			{
				tooltipTextKey = value;
			}
		}

		[XmlIgnore()]
		public string TooltipText
		{
			get
			{
				if (tooltipTextKey == null) { return null; }
				// The tooltip is cached in its own field, following the same first-read lookup as
				// Text.
				if (tooltipText == null)
				{
					tooltipText = ResourceDictionary.GetString(ResourceClassType, tooltipTextKey);
				}
				return tooltipText;
			}
		}

		[XmlAttribute(AttributeName = "Icon")]
		public string IconName
		{
			get
			{
				return iconName;
			}
			set
			{
				iconName = value;
				// For example, "Save.ico" or "SAVE.BMP" throws, while "Save" is accepted. The
				// extension check ignores case.
				if (iconName != null)
				{
					if (iconName.EndsWith(".ico", StringComparison.InvariantCultureIgnoreCase) || iconName.EndsWith(".bmp", StringComparison.InvariantCultureIgnoreCase))
					{
						throw new Exception("You must remove the file extension of Icon=\"" + iconName + "\"\nIcon attribute in Menu.xml must not contain the .ico or .bmp extension,the Icon.ico is searched first then the Icon.bmp\n");
					}
				}
			}
		}

		[XmlAttribute(AttributeName = "Resource")]
		public string ResourceFullName
		{
			get
			{
				return resourceFullName;
			}
			set
			{
				resourceFullName = value;
			}
		}

		[XmlIgnore()]
		private Type ResourceClassType
		{
			get
			{
				// The type is resolved once and cached, so the name lookup runs only on the first
				// access that succeeds.
				if (resourceClassType == null)
				{
					resourceClassType = ZalsaNia.Kernel.SX.Reflection.Assembly.GetTypeFromName(resourceFullName);
					if (resourceClassType == null)
					{
						throw new Exception("The following resource class cannot be found: " + resourceFullName);
					}
				}
				return resourceClassType;
			}
		}

		[XmlIgnore()]
		internal string Key
		{
			get
			{
				// For example, Resource "A.Res" and Text "$Open" give "A.Res.$Open". This is the
				// same form that ActiveContextIndex builds inline to compare against
				// DefaultContextMenuItemKey.
				return ResourceFullName + "." + TextKey;
			}
		}
		#endregion

		#region Data

		private string textKey;
		private string tooltipTextKey;
		private string tooltipText;
		private string iconName;

		private string resourceFullName;
		private Type resourceClassType;

		#endregion
	}
}
