/*
 * Checkbox drawn as a push button that shows the symbol of its UnitFormat. Clicking it drops down
 * a menu of the units of the same type, in the order UnitStore gives. Setting UnitFormat refreshes
 * the text, tooltip, enabled state and width, asks the optional container to update its controls,
 * and raises UnitFormatChanged. Choosing a unit in the menu builds a new format from that unit and
 * assigns it here and to the container. The optional default entry assigns the container's default
 * format to the container only. The button stays checked while the menu is open.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

using ZalsaNia.Kernel.TX.Units;

using ZalsaNia.Kernel.WX.Controls;
using ZalsaNia.Kernel.WX.ToolStrips;

namespace ZalsaNia.Kernel.WX.Units
{
	[ToolboxItem(true)]
	sealed class UnitButton : ZalsaNia.Kernel.WX.Controls.CheckBox
	{
		#region Constructors

		/// <summary>
		/// Shows as a push button and is left out of the tab order; the unit text is set only once
		/// UnitFormat changes.
		/// </summary>
		public UnitButton()
		{
			Appearance = Appearance.Button;
			FlatStyle = FlatStyle.Standard;
			TextAlign = ContentAlignment.MiddleCenter;
			TabStop = false;
		}

		public UnitButton( IUnitButtonContainer inUnitButtonContainer ) : this()
		{
			this.unitButtonContainer = inUnitButtonContainer;
		}

		#endregion Constructors

		#region Variables

		/// <summary>
		/// Optional; when it is null, the menu has no default entry and no container is notified.
		/// </summary>
		private IUnitButtonContainer unitButtonContainer = null;
	
		/// <summary>
		/// Starts as Empty, and assigning Empty again returns at the equality check, so the "?"
		/// text and disabled state appear only after a change to Empty.
		/// </summary>
		private UnitFormat unitFormat = UnitFormat.Empty;

		#endregion Variables

		#region Properties

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public UnitFormat UnitFormat
		{
			get
			{
				return this.unitFormat;
			}

			set
			{
				if( unitFormat == value )
					return;

				this.unitFormat = value;

				if( this.unitFormat != UnitFormat.Empty )
				{
					Unit unit = this.unitFormat.GetUnit();

					SimpleUnit simpleUnit = unit as SimpleUnit;
					if( simpleUnit != null )
					{
						this.Text = this.GetUnitSymbol( simpleUnit );

						ToolTipText = simpleUnit.Name;
					}
					else
					{
						CompositeUnit compositeUnit = unit as CompositeUnit;
						if( compositeUnit != null )
						{
							string unitSymbol = String.Empty;
							// Joins the part symbols with the unit's separator and no spaces:
							// parts m and s with separator / give "m/s".
							for( int i = 0; i < compositeUnit.Count; i++ )
							{
								unitSymbol += this.GetUnitSymbol( compositeUnit[ i ] );
								if( i < compositeUnit.Count - 1 )
									unitSymbol += compositeUnit.Separator;
							}

							this.Text = unitSymbol;

							ToolTipText = compositeUnit.Name;
						}
					}

					// A unit that is neither simple nor composite leaves Text and ToolTipText
					// unchanged but still enables the button.
					Enabled = true;
				}
				else
				{
					// An empty format shows "?" with no tooltip and disables the button; OnClick
					// also returns early for it.
					this.Text = "?";

					ToolTipText = null;

					Enabled = false;
				}

				// The width follows the new text; the container is then told to refresh before
				// UnitFormatChanged is raised.
				UpdateWidth();

				if( unitButtonContainer != null )
				{
					unitButtonContainer.UpdateControls();
				}

				OnUnitFormatChanged( EventArgs.Empty );
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public IUnitButtonContainer UnitButtonContainer
		{
			get
			{
				return this.unitButtonContainer;
			}

			set
			{
				this.unitButtonContainer = value;
			}
		}

		public void UpdateWidth()
		{
			using( Graphics graphics = this.CreateGraphics() )
			{
				// Measured text width plus 10 pixels, with a minimum of 30: text 14 pixels wide
				// gives 30, and text 40 pixels wide gives 50.
				int width = ( graphics.MeasureString( this.Text, Font ).ToSize().Width + 10 );
				this.Width = Math.Max( 30, width );
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public new ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return base.ContextMenuStrip as ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip;
			}

			set
			{
				base.ContextMenuStrip = value;
			}
		}

		#endregion Properties

		#region Methods

		protected override void OnClick( EventArgs e )
		{
			base.OnClick( e );

			// Click handlers run inside base.OnClick and may dispose the button, so the menu is
			// built only for a live button.
			if( IsDisposed )
				return;

			if( UnitFormat.IsEmpty )
				return;

            // A fresh menu is built on each click, so its entries and checks match the current
            // format and the container's default; the previous menu is disposed first.
            if( this.ContextMenuStrip != null )
            {
                this.ContextMenuStrip.Dispose();
            }
			this.ContextMenuStrip = new ZalsaNia.Kernel.WX.ToolStrips.ContextMenuStrip();
			
            Unit defaultUnit = null;
            if( unitButtonContainer != null )
            {
                // Ajoute tout d'abord comme option le choix de l'unité courante du container.
                defaultUnit = unitButtonContainer.GetDefaultUnitFormat().GetUnit();
                // The default entry is always item 0, which the Items[0] check below relies on.
                this.ContextMenuStrip.AddMenuItem( Resources.Manager.GetString( "Default Unit" ), null, OnDefaultUnitMenuItemClicked );

                // Le choix est-il l'option en cours ?
                if( defaultUnit == this.UnitFormat.GetUnit() )
                    this.ContextMenuStrip.Items[ 0 ].Enabled = false;

                this.ContextMenuStrip.AddMenuItem( "--" );
            }

			// Ensuite ajoute les autres.
			foreach( Unit unit in UnitStore.GetValueOrderedUnits( UnitFormat.UnitType ) )
			{
				// Determine le texte à afficher.
                if( unit == null )
                {
                    continue;
                }

                // Pack de symboles impliqués.
				string unitSymbol = String.Empty;
				// Only simple units supply an alternate symbol. The menu uses raw symbols rather
				// than GetUnitSymbol: symbol m, alternate M and name Metre give "m, M (Metre)".
				string unitAlternateSymbol = String.Empty;

				SimpleUnit simpleUnit = unit as SimpleUnit;
				if( simpleUnit != null )
				{
					unitSymbol = simpleUnit.Symbol;
					unitAlternateSymbol = simpleUnit.AlternateSymbol;
				}
				else
				{
					CompositeUnit compoundUnit = unit as CompositeUnit;
					if( compoundUnit != null )
					{
						for( int i = 0; i < compoundUnit.Count; i++ )
						{
							unitSymbol += compoundUnit[ i ].Symbol;
							if( i < compoundUnit.Count - 1 )
								unitSymbol += compoundUnit.Separator;
						}
					}
					else
					{
						// Units that are neither simple nor composite get no menu entry.
						continue;
					}
				}

                // Composition du texte avec symboles et unité complète.
                string text = unitSymbol + ( !string.IsNullOrEmpty( unitAlternateSymbol ) ? ", " + unitAlternateSymbol : string.Empty ) + " (" + unit.Name + ")";

                // Ajoute l'item au menu.
                ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem item = new ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem( text, null, OnMenuItemClicked );
            	// Tag carries the unit for OnMenuItemClicked; the entry that equals the current
            	// unit is checked.
            	item.Tag = unit;
				item.Checked = ( unit == unitFormat.GetUnit() );

                // Si unité féférence, alors on le marque en gras.
                if( defaultUnit == unit )
                {
                    // defaultUnit stays null when there is no container, so then no entry is bold.
                    item.Font = new Font( item.Font, FontStyle.Bold );
                }
				
                this.ContextMenuStrip.Items.Add( (System.Windows.Forms.ToolStripItem)item );
			}

            // Calcule la position du menu.
			Point position = new Point( 0, this.Height );
			
			// The button stays pressed while the menu is open, and OnMenuClosed releases it; each
			// new menu gets its own Closed handler.
			Checked = true;
			ContextMenuStrip.Closed += OnMenuClosed;

            // Opens just below the button's lower-left corner.
            ContextMenuStrip.Show( this, position );
        }

		private void OnMenuClosed( Object sender, ToolStripDropDownClosedEventArgs args )
		{
			this.Checked = false;
		}

		private void OnMenuItemClicked( Object inSender )
		{
			ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem menuItem = inSender as ZalsaNia.Kernel.WX.ToolStrips.ToolStripMenuItem;
			if( menuItem == null )
				return;

			Unit unit = ( menuItem.Tag as Unit );
			if( unit == null )
				return;

			// Only the unit type and id come from the chosen unit; this code carries no other
			// setting of the current format over.
			UnitFormat unitFormat = new UnitFormat( unit.Type );
			unitFormat.UnitId = unit.Id;

			// Assigning here first updates the button text, calls the container's UpdateControls
			// and raises UnitFormatChanged; the container's UnitFormat is set after that.
			this.UnitFormat = unitFormat;

			if( unitButtonContainer != null )
			{
				unitButtonContainer.UnitFormat = unitFormat;
			}
		}

        private void OnDefaultUnitMenuItemClicked( Object inSender )
        {
            if( unitButtonContainer != null )
            {
                // Only the container's format is set; the button's own UnitFormat is not assigned
                // here.
                unitButtonContainer.UnitFormat = unitButtonContainer.GetDefaultUnitFormat();
            }
        }

		private string GetUnitSymbol( SimpleUnit inUnit )
		{
			string symbol;

			// With UsesAlternateSymbol the alternate symbol is used as it is. Otherwise Symbol is
			// used, falling back to the alternate only when Symbol is the empty string, not when
			// it is null.
			if( this.unitFormat.UsesAlternateSymbol )
			{
				symbol = inUnit.AlternateSymbol;
			}
			else
			{
				symbol = inUnit.Symbol;
				if( symbol == "" )
					symbol = inUnit.AlternateSymbol;
			}
			return symbol;
		}

		[Category( "ZalsaNia" )]
		[Description( "This event is raised when the UnitFormat has changed." )]
		public event EventHandler UnitFormatChanged;

		private void OnUnitFormatChanged( EventArgs e )
		{
			// Raised only when a handler is attached.
			if( this.UnitFormatChanged != null )
				this.UnitFormatChanged( this, e );
		}

		#endregion Methods
	}
}
