using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Collections;
using ZalsaNia.Kernel.SX.Drawing;
using ZalsaNia.Kernel.SX.Reflection;
using ZalsaNia.Kernel.WX.Drawing;
using ZalsaNia.Kernel.WX.StartPage;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using System.Reflection;
using Icon = System.Drawing.Icon;

namespace ZalsaNia.Kernel.WX.Controls
{
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[Serializable]
	[TypeConverter(typeof(IconsBarItemConverter))]
	public sealed class IconsBarItem : Component 
	{
		private IconsBar owner;
		private ImageResourceInfo imageResource;
		private Image image;
		private string text;
		private string toolTipText;
		private Rectangle bounds;
		private bool isTextEllipsed;
		private bool isShown = true;
		private bool enabled = true;
		private object tag = null;
		private bool overflows = false;
		private bool disposeImage = false;

		[Category("ZalsaNia")]
		[Description("This event is raised when the item is clicked.")]
		public event EventHandler Click;
		[Category("ZalsaNia")]
		[Description("This event is raised when the Checked property has changed.")]
		public event EventHandler CheckedChanged;

		#region Constructors

		public IconsBarItem()
        {
        }

		/// <summary>
		/// A copy shares the image instance and takes no ownership of it. ImageResource,
		/// ToolTipText and the owner are not copied.
		/// </summary>
		public IconsBarItem(IconsBarItem inIconBarItem)
		{
			image = inIconBarItem.Image;
			text = inIconBarItem.Text;
			isShown = inIconBarItem.IsShown;
			enabled = inIconBarItem.Enabled;
			tag = inIconBarItem.Tag;
		}

		public IconsBarItem(Type inClassType, string inBitmapRelativeName, string inText)
		{
			ImageResource = new ImageResourceInfo(inClassType, inBitmapRelativeName);
			Text = inText;
		}

		public IconsBarItem(System.Drawing.Bitmap inBitmap, string inText)
		{
			image = inBitmap;
			text = inText;
		}

		/// <summary>
		/// The bitmap made from the icon belongs to this item and is disposed with it. Images
		/// passed in through other constructors are left to the caller.
		/// </summary>
		public IconsBarItem(Icon inIcon, string inText) : this(inIcon.ToBitmap(), inText)
		{
			disposeImage = true;
		}

		#endregion Constructors

		#region Properties

		[Category("ZalsaNia")]
		[Description("Gets or sets the bitmap resource (.ico or .bmp file).")]
		[DefaultValue(null)]
		[Editor(typeof(ImageResourceEditor), typeof(UITypeEditor))]
		[Localizable(false)]
		public ImageResourceInfo ImageResource
		{
			get { return imageResource; }
			set
			{
				if (imageResource == value) return;
				imageResource = value;
				// The cached image is cleared so that the Image getter reloads it lazily from the
				// new resource.
				image = null;

				// The item repaints over its old pixels without clearing them first, unlike the
				// Image setter.
				if (Owner != null && Owner.IsHandleCreated)
				using (Graphics g = owner.CreateGraphics()) Draw(g);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Image Image
		{
			get
			{
				// The bitmap is loaded lazily on first access and then cached. The lookup reads
				// Owner.BitmapSize, so Owner must be set by then when a resource is assigned.
				if (image == null && imageResource != null)
					image = ResourceDictionary.GetResourceBitmap(
						ZalsaNia.Kernel.SX.Reflection.Assembly.GetTypeFromName(imageResource.TypeFullName), 
						imageResource.RelativePath, 
						ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(Owner.BitmapSize, false));
				
				return image;
			}
			set
			{
				if (image == value) return;
				image = value;

				if (Owner != null && Owner.IsHandleCreated)
				using (Graphics g = Owner.CreateGraphics())
				{
					// The item's bounds are cleared to the owner's back colour before redrawing,
					// so a smaller or transparent new picture leaves no remains of the old one.
					// The previous clip is restored afterwards.
					using (Region region = new Region(Bounds))
					{
						Region saveClip = g.Clip;
						g.Clip = region;
						g.Clear(Owner.BackColor);
						g.Clip = saveClip;
					}
					Draw(g);
				}
			}
		}

		[Category("ZalsaNia")]
		[Description("Gets or sets the text.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				if (text == value) return;
				text = value;

				if (Owner != null && Owner.IsHandleCreated)
				using (Graphics g = owner.CreateGraphics()) Draw(g);
			}
		}

		[Category("ZalsaNia")]
		[Description("Gets or sets the tool tip text.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public string ToolTipText
		{
			get
			{
				return toolTipText;
			}
			set
			{
				toolTipText = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal IconsBar Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle Bounds
		{
			get
			{
				return bounds;
			}
			internal set
			{
				bounds = value;
			}
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the item is shown.")]
		[DefaultValue(true)]
		public bool IsShown
		{
			get
			{
				return isShown;
			}
			set
			{
				if (isShown == value) return;
				isShown = value;
				// Showing or hiding an item changes the layout of the bar, so the owner
				// recalculates instead of just repainting.
				if (Owner != null) Owner.Recalculate();
			}
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the item is enabled.")]
		[DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				if (enabled == value) return;
				enabled = value;
				if (Owner != null) Owner.Invalidate();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Checked
		{
			get
			{
				// Checked state lives in the owner's SelectedItems, not in the item, so it is
				// unavailable until the item is added to an IconsBar.
				if (owner == null) throw new Exception("Item must be added to a IconsBar for using this property.");
				return owner.SelectedItems.Contains(this);
			}
			set
			{
				if (owner == null) throw new Exception("Item must be added to a IconsBar for using this property.");

				// AddIfNew keeps SelectedItems free of duplicates when Checked is set to true
				// twice.
				if (value) owner.SelectedItems.AddIfNew(this);
				else owner.SelectedItems.Remove(this);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool IsTextEllipsed
		{
			get
			{
				return isTextEllipsed;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool Overflows
		{
			get
			{
				return overflows;
			}
			set
			{
				overflows = value;
			}
		}

		#endregion Properties

		#region Methods

		internal void Draw(Graphics inGraphics)
		{
			ItemState itemState = ItemState.None;
			if (Owner.SelectedItems.Contains(this)) itemState |= ItemState.Selected;
			if (Owner.HoveredItem == this) itemState |= ItemState.Hot;
			// Disabled replaces the whole state rather than being combined with it, so a disabled
			// item never draws as hot or selected.
			if (!Owner.Enabled || !Enabled) itemState = ItemState.Disabled;

			Draw(inGraphics, Bounds, itemState);
		}

		internal void Draw(Graphics inGraphics, Rectangle inBounds, ItemState inState)
		{
			// Items laid out past the visible area are marked Overflows and paint nothing. An
			// unowned item also paints nothing.
			if (Owner == null || Overflows) return;

			if (Owner.HasStartPageColor)
			{
				if (inState == ItemState.Hot || inState == ItemState.Selected)
					StartTabPage.DrawSelectedBackground(inGraphics, inBounds, false);
			}
			else if (!Owner.IsDesigned)
			{
				Renderer.DrawActiveItemBackground(inGraphics, inBounds, inState);
			}

			Image image = Image;
			// The disabled copy is made on every paint and is never disposed here.
			if ((inState & ItemState.Disabled) != 0 && image != null) image = System.Windows.Forms.ToolStripRenderer.CreateDisabledImage(image) as System.Drawing.Bitmap;
			Point point = inBounds.Location;
			point.X += Owner.BitmapsMargin;
			point.Y += Owner.BitmapsMargin;
			// When captions are shown, the picture moves right by half of (font height + 6). With
			// a 13-pixel font that is 9 pixels.
			if (Owner.ShowsText) point.X += (Owner.Font.Height + 6)/2;
			if (image != null)
			{
				inGraphics.DrawImageUnscaled(image, point);
			}
			else if (Owner.IsDesigned)
			{
				// In the designer, a missing picture is shown as a red crossed box of the owner's
				// bitmap size, so empty items stay visible.
				Rectangle rectangle = new Rectangle(point, ZalsaNia.Kernel.SX.Drawing.Bitmap.GetSize(Owner.BitmapSize));
				inGraphics.DrawRectangle(ZalsaNia.Kernel.WX.Drawing.Pens.Red, rectangle);
				inGraphics.DrawLine(ZalsaNia.Kernel.WX.Drawing.Pens.Red, point, new Point(rectangle.Right, rectangle.Bottom));
				inGraphics.DrawLine(ZalsaNia.Kernel.WX.Drawing.Pens.Red, new Point(rectangle.Right, rectangle.Top), new Point(rectangle.Left, rectangle.Bottom));
			}

			if (Owner.ShowsText)
			{
				string reducedText = Text;
				Brush brush = null;
				bool disposeBrush = false;
				if ((inState & ItemState.Hot) != 0 || (inState & ItemState.Selected) != 0)
				{
					brush = Renderer.DialogTextBrush;
				}
				else if (Owner.IsDesigned && System.String.IsNullOrEmpty(reducedText))
				{
					reducedText = "No text";
					brush = ZalsaNia.Kernel.WX.Drawing.Brushes.Red;
				}
				else
				{
					brush = new SolidBrush(Owner.ForeColor);
					disposeBrush = true;
				}

				Size size;
				reducedText = Tools.TrimText(inGraphics, Owner.Font, reducedText, inBounds.Width, out size);

				// The ellipsis flag is recorded during painting, so IsTextEllipsed reflects the
				// last draw. It is false until the item has been drawn with captions shown.
				if (System.String.IsNullOrEmpty(reducedText)) isTextEllipsed = false;
				else isTextEllipsed = (reducedText.EndsWith("..."));

				// The caption is centred horizontally and aligned to the bottom of the bounds,
				// using the measured size of the trimmed text.
				int x = inBounds.Left + (inBounds.Width - size.Width)/2;

				inGraphics.DrawString(reducedText, Owner.Font, brush, x, inBounds.Bottom - size.Height);

				// Only the SolidBrush made here is disposed; the shared Renderer and red brushes
				// must not be.
				if (disposeBrush) brush.Dispose();
			}

			if (Owner.IsDesigned)
			{
				// Highlight selected items
				ISelectionService s = (ISelectionService) GetService(typeof(ISelectionService));
				if (s != null)
				{
					ICollection selection = s.GetSelectedComponents();
					if (selection != null)
					{
						foreach (object o in selection)
						{
							if (o == this)
							{
								Rectangle rectangle = inBounds;
								rectangle.Inflate(-1, -1);
								using (Pen pen = new Pen(Color.FromArgb(60, 60, 106)))
								{
									pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
									inGraphics.DrawRectangle(pen, rectangle);
								}
								break;
							}
						}
					}
				}
			}
		}

		internal void OnClick(EventArgs e)
		{
			if (Click != null) Click(this, e);
		}

		internal void OnCheckedChanged(EventArgs e)
		{
			if (CheckedChanged != null) CheckedChanged(this, e);
		}

        protected override void Dispose(bool disposing)
        {
			if (disposing)
			{
				// Only images this item created itself are disposed.
				if (disposeImage && image != null) image.Dispose();
			}
			base.Dispose(disposing);
        }

		#endregion Methods

		#region IconsBarItemConverter class

		private class IconsBarItemConverter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor) || destinationType == typeof(IconsBarItem))
				{
					return true;
				}
				return base.CanConvertTo(context, destinationType);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor))
				{
					ConstructorInfo cInfo = typeof(IconsBarItem).GetConstructor(new Type[0]);
					if (cInfo != null)
					{
						// The designer serialises items through the parameterless constructor;
						// properties are then written as separate assignments.
						return new InstanceDescriptor(cInfo, null, false);
					}
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		#endregion

		#region ImageResourceInfo class

		[Serializable]
		[TypeConverter(typeof(ImageResourceInfoConverter))]
		public sealed class ImageResourceInfo
		{
			public string TypeFullName, RelativePath;
			private Type designedType;
			private string extension;

			/// <summary>
			/// Two resource infos are equal when both their type name and relative path match.
			/// DesignedType and Extension are ignored.
			/// </summary>
			public static bool operator ==(ImageResourceInfo inImageResourceInfo1, ImageResourceInfo inImageResourceInfo2)
			{
				if ((object) inImageResourceInfo1 == (object) inImageResourceInfo2) return true;
				if ((object) inImageResourceInfo1 == null || (object) inImageResourceInfo2 == null) return false;
				return (inImageResourceInfo1.TypeFullName == inImageResourceInfo2.TypeFullName && inImageResourceInfo1.RelativePath == inImageResourceInfo2.RelativePath);
			}

			public static bool operator !=(ImageResourceInfo inImageResourceInfo1, ImageResourceInfo inImageResourceInfo2)
			{
				return !(inImageResourceInfo1 == inImageResourceInfo2);
			}

			public ImageResourceInfo(string inTypeFullName, string inRelativePath)
			{
				TypeFullName = inTypeFullName;
				RelativePath = inRelativePath;
			}

			public ImageResourceInfo(Type inType, string inRelativePath)
			{
				TypeFullName = inType.FullName;
				RelativePath = inRelativePath;
			}

			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			internal Type DesignedType
			{
				get { return designedType; }
				set { designedType = value; }
			}

			[Browsable(false)]
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			internal string Extension
			{
				get { return extension; }
				set { extension = value; }
			}

			public override bool Equals(object o)
			{
				return o is ImageResourceInfo && this == (ImageResourceInfo) o;
			}

			public override int GetHashCode()
			{
				// The hash throws if either field is null.
				return TypeFullName.GetHashCode() | RelativePath.GetHashCode();
			}

			public override string ToString()
			{
				// Inside the designer, entries belonging to the designed form show its short name
				// instead of the full type name.
				if (DesignedType != null && TypeFullName == DesignedType.FullName)
					return DesignedType.Name + (string.IsNullOrEmpty(RelativePath) ? "" : "." + RelativePath) + extension;
				
				return TypeFullName + (string.IsNullOrEmpty(RelativePath) ? "" : "." + RelativePath) + extension;
			}
		}

		#endregion

		#region ImageResourceInfoConverter class 

		private class ImageResourceInfoConverter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor) || destinationType == typeof(ImageResourceInfo))
				{
					return true;
				}
				return base.CanConvertTo(context, destinationType);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor))
				{
					Type type = value.GetType();
					FieldInfo fieldTypeFullName = type.GetField("TypeFullName");
					FieldInfo fieldRelativePath = type.GetField("RelativePath");
					// Null is returned when the two public fields cannot be found by reflection.
					if (fieldTypeFullName == null || fieldRelativePath == null) return null;

					ConstructorInfo cInfo = typeof(ImageResourceInfo).GetConstructor(new Type[] { typeof(string), typeof(string) });
					if (cInfo != null)
					{
						return new InstanceDescriptor(cInfo, 
							new object[] 
								{ 
									fieldTypeFullName.GetValue(value) as string, 
									fieldRelativePath.GetValue(value) as string
								}, true);
					}
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		#endregion

		#region ImageResourceEditor class

		[PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
		private class ImageResourceEditor : UITypeEditor 
		{
			private IWindowsFormsEditorService service;

			public ImageResourceEditor()
			{
			}

			public override bool IsDropDownResizable
			{
				get { return true; }
			}

			public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
			{
				return UITypeEditorEditStyle.DropDown;
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				// Values of any other type are returned unchanged without opening the list.
				if (value != null && value.GetType() != typeof(ImageResourceInfo)) return value;

				service = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				if (service == null) return value;

				IDesignerHost designer = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (designer == null) return value;

				Type designedType = designer.GetType(designer.RootComponentClassName);
				if (designedType == null) return value;

				ImageResourcesListBox listBox = new ImageResourcesListBox(designedType, (ImageResourceInfo) value);
				// Picking an entry closes the drop-down at once, making it a single-click choice.
				listBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);

				service.DropDownControl(listBox);

				// Returns null if the drop-down closes with no entry selected.
				return listBox.SelectedItem;
			}

			private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
			{
				service.CloseDropDown();
			}

			public override void PaintValue(PaintValueEventArgs e)
			{
				ImageResourceInfo imageResource = (ImageResourceInfo) e.Value;
				if (imageResource == null) return;
				
				IDesignerHost designer = e.Context.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (designer == null) return;

				Type designedType = designer.GetType(designer.RootComponentClassName);
				if (designedType == null) return;

				Image image = 
					ResourceDictionary.GetResourceBitmap(
						designedType.Assembly.GetType(imageResource.TypeFullName), 
						imageResource.RelativePath, 
						BitmapSize.Icon16x16);

				if (image == null) return;

				e.Graphics.DrawImageUnscaled(image, e.Bounds.Location);
			}

	        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
	        {
	            return true;
	        }
		}

		#endregion

		#region ImageResourcesListBox class

		private class ImageResourcesListBox : ListBox 
		{
			private Type designedType;

			public ImageResourcesListBox(Type inDesignedType, ImageResourceInfo inValue)
			{
				designedType = inDesignedType;

				int maxWidth = 200;
				StringList names = new StringList();
				names.AddRange(designedType.Assembly.GetManifestResourceNames());
				names.Sort();
				int startIndex = 0;

				// Only .ico and .bmp resources are listed. The name minus its four-char extension
				// must resolve to a type in the designed assembly, either whole or up to its last
				// dot; names that resolve neither way are skipped.
				foreach (string resourceName in names)
				if (resourceName.EndsWith(".ico", StringComparison.InvariantCultureIgnoreCase)
						|| resourceName.EndsWith(".bmp", StringComparison.InvariantCultureIgnoreCase))
				{
					string baseName = resourceName.Remove(resourceName.Length - 4);
					string typeName = baseName;

					Type type = designedType.Assembly.GetType(typeName);
					if (type == null)
					{
						// Is there zero or one point before the last point ?
						int index = typeName.LastIndexOf('.');
						if (index == -1) continue;
						// Cuts the full resource name at the last dot found in the extension-less
						// name. Example: "A.B.pic.bmp" gives base "A.B.pic", and the lookup
						// retries with type "A.B".
						typeName = resourceName.Substring(0, index);

						type = designedType.Assembly.GetType(typeName);
						if (type == null) continue;
					}

					ManifestResourceInfo mri = designedType.Assembly.GetManifestResourceInfo(resourceName);
					// Only resources embedded in the manifest file itself qualify; linked or
					// satellite resources carry other location flags and are skipped.
					if (mri == null || mri.ResourceLocation != (ResourceLocation.Embedded | ResourceLocation.ContainedInManifestFile))
						continue;

					// An empty RelativePath means the resource is named after the type itself.
					// Otherwise it is the remainder after "TypeName.", e.g. "pic" for base
					// "A.B.pic" and type "A.B".
					ImageResourceInfo value = new ImageResourceInfo(typeName, (baseName == typeName) ? "" : baseName.Replace(typeName + ".", ""));
					
					value.DesignedType = designedType;
					value.Extension = resourceName.Substring(resourceName.Length - 4);

					int index2;
					// Resources belonging to the designed form are inserted at the front in sorted
					// order, and startIndex tracks the end of that block. All other resources are
					// appended after it.
					if (typeName == inDesignedType.FullName) 
					{
						this.Items.Insert(startIndex, value);
						index2 = startIndex++;
					}
					else
					{
						index2 = this.Items.Add(value);
					}

					using (Graphics g = this.CreateGraphics())
					{
						maxWidth = System.Math.Max(g.MeasureString(value.ToString(), this.Font).ToSize().Width, maxWidth);
					}

					if (value == inValue) 
						this.SelectedIndex = index2;
					// When nothing is selected, the list scrolls to the first entry of the
					// designed form. The check on TopIndex being 0 stops later entries from moving
					// it again.
					if (this.SelectedIndex == -1 && this.TopIndex == 0 && typeName == designedType.FullName)
						this.TopIndex = index2;
				}

				// The width is the widest caption (at least 200) plus 60 for the item image and
				// margins. The height allows 16 per row plus 10, capped at 400; for 30 items that
				// is 490, so it is clamped to 400.
				this.Width = maxWidth + 60;
				this.Height = System.Math.Min(400, this.Items.Count*16 + 10);
			}

			protected override void OnDrawingItemImage(ImageItemEventArgs e)
			{
				base.OnDrawingItemImage(e);
				ImageResourceInfo imageResource = this.Items[e.Index] as ImageResourceInfo;
				if (imageResource == null) return;

				e.Image = ResourceDictionary.GetResourceBitmap(
					designedType.Assembly.GetType(imageResource.TypeFullName),
					imageResource.RelativePath,
					BitmapSize.Icon16x16);
			}

			protected override string GetItemText(int inItemIndex)
			{
				ImageResourceInfo imageResource = this.Items[inItemIndex] as ImageResourceInfo;
				if (imageResource == null) return null;

				return imageResource.ToString();
			}
		}

		#endregion
	}
}
