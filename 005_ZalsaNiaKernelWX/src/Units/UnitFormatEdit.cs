/*
 * Editor control for a UnitFormat built from a precision field limited to 0–15, an omit-end-symbol
 * check box, a UnitButton and a preview label. Setting Value pushes the format into the child
 * controls with their change handlers detached, rebuilds the preview text, and raises
 * ValueChanged. A change in any child control runs UpdateValue, which builds a new UnitFormat from
 * the controls and assigns it back through the Value setter. Errors from the precision field come
 * out through UpdateCurrentError.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;

using System.Windows.Forms;

using ZalsaNia.Kernel.SX;

using ZalsaNia.Kernel.WX.Controls;

using ZalsaNia.Kernel.TX.Units;

namespace ZalsaNia.Kernel.WX.Units
{
	[ToolboxItem(true)]
	public sealed class UnitFormatEdit : EditingControl<UnitFormat>
	{
		#region Constructors

		public UnitFormatEdit()
		{
			InitializeComponent();

			// Only the error handler is attached here. The change handlers that feed UpdateValue
			// are first attached when Value is set to a different format, so edits made before
			// that do not change Value.
			this.integerEditPrecision.CurrentErrorChanged += this.integerEditPrecision_CurrentErrorChanged;
		}

		#endregion Constructors

		#region Variables

		private UnitFormat value = UnitFormat.Empty;
		private ZalsaNia.Kernel.WX.Controls.Label label1;
		private IntegerEdit integerEditPrecision;
		private ZalsaNia.Kernel.WX.Controls.Label label2;
		private UnitButton unitButton;
		private ZalsaNia.Kernel.WX.Controls.Label label3;
		private ZalsaNia.Kernel.WX.Controls.Label labelPreview;
		private ZalsaNia.Kernel.WX.Controls.CheckBox checkBoxOmitsEndSymbol;

		#endregion Variables

		#region Public Properties

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}

			set
			{
				base.BackColor = value;
			}
		}

		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}

			set
			{
				base.ForeColor = value;
			}
		}

		public override UnitFormat Value
		{
			get
			{
				return this.value;
			}

			set
			{
				if( this.value == value )
					return;

				this.value = value;

				// Mise à jour de l'affichage
				// Attention : Empèche la mise à jour de Value.
				this.integerEditPrecision.ValueChanged -= this.control_Changed;
				this.checkBoxOmitsEndSymbol.CheckedChanged -= this.control_Changed;

				if( this.value != UnitFormat.Empty )
				{
					this.integerEditPrecision.Value = this.value.DecimalDigits;
				}
				else
				{
					// An empty format shows the maximum precision of 15.
					this.integerEditPrecision.Value = 15;
				}

				this.checkBoxOmitsEndSymbol.Checked = this.value.OmitsEndSymbol;

				this.integerEditPrecision.ValueChanged += this.control_Changed;
				this.checkBoxOmitsEndSymbol.CheckedChanged += this.control_Changed;

				// Attention : Empèche la mise à jour de Value.
				this.unitButton.UnitFormatChanged -= this.control_Changed;

				this.value.OmitsEndSymbol = this.checkBoxOmitsEndSymbol.Checked;
				this.unitButton.UnitFormat = this.value;

				this.unitButton.UnitFormatChanged += this.control_Changed;

				// Mise à jour aperçu.
				if( this.value != UnitFormat.Empty )
				{
					StringBuilder unitString = null;

					if( integerEditPrecision.Value > 0 )
					{
						this.value.RemovesTrailingZeros = false;
						// The preview keeps 5 characters plus one per decimal digit: 3 digits give
						// "1000.000", and 15 digits use the whole 20-character string.
						unitString = new StringBuilder( "1000.000000000000000".Substring( 0, 5 + this.value.DecimalDigits ) );
					}
					else if( integerEditPrecision.Value == 0 )
					{
						unitString = new StringBuilder( "1000" );
					}

					if( !this.checkBoxOmitsEndSymbol.Checked )
					{
						// The unit symbol is appended after the number, formatted for the current
						// thread's UI culture, unless the check box omits it.
						this.value.AppendSymbol( System.Threading.Thread.CurrentThread.CurrentUICulture, this.value.GetUnit(), unitString );
					}

					this.labelPreview.TextAlign = ContentAlignment.MiddleRight;
					this.labelPreview.Text = unitString.ToString();
				}

				OnValueChanged( EventArgs.Empty );
			}
		}

		#endregion Public Properties

		#region Internal Methods

		private void UpdateValue()
		{
			// An empty Value is never rebuilt from the controls, so a non-empty format must be
			// assigned before edits take effect.
			if( this.value == UnitFormat.Empty )
				return;

			UnitFormat unitFormat = new UnitFormat( this.value.UnitType );

			unitFormat.OmitsEndSymbol = this.checkBoxOmitsEndSymbol.Checked;

			unitFormat.UnitId = ( this.unitButton.UnitFormat ).UnitId;

			if( integerEditPrecision.Value.HasValue )
			{
				// Digits go through SX.Math.Fit with bounds 0 and 15; an empty precision field
				// keeps the previous digit count.
				unitFormat.DecimalDigits = (byte)SX.Math.Fit<int>( 0, 15, integerEditPrecision.Value.Value );
			}
			else
			{
				unitFormat.DecimalDigits = (byte)SX.Math.Fit<int>( 0, 15, this.value.DecimalDigits );
			}

			// Goes back through the Value setter, whose equality check ends the round trip when
			// nothing changed.
			this.Value = unitFormat;
		}

		private void integerEditPrecision_CurrentErrorChanged( object sender, EventArgs e )
		{
			UpdateCurrentError();
		}

		/// <summary>
		/// An empty precision field returns true with no error. Otherwise it returns false with the
		/// field's current error, which is null when there is none.
		/// </summary>
		protected override bool UpdateCurrentError( out string outError )
		{
			outError = null;

			if( this.integerEditPrecision.IsEmpty )
				return true;

			if( this.integerEditPrecision.CurrentError != null )
			{
				outError = this.integerEditPrecision.CurrentError;
			}

			return false;
		}

		private void control_Changed( object sender, EventArgs e )
		{
			UpdateValue();
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnitFormatEdit));
			this.label1 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.integerEditPrecision = new ZalsaNia.Kernel.WX.Controls.IntegerEdit();
			this.label2 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.unitButton = new ZalsaNia.Kernel.WX.Units.UnitButton();
			this.label3 = new ZalsaNia.Kernel.WX.Controls.Label();
			this.labelPreview = new ZalsaNia.Kernel.WX.Controls.Label();
			this.checkBoxOmitsEndSymbol = new ZalsaNia.Kernel.WX.Controls.CheckBox();
			this.SuspendLayout();
			//
			// label1
			//
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			this.label1.TabIndex = 5;
			//
			// integerEditPrecision
			//
			this.integerEditPrecision.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(this.integerEditPrecision, "integerEditPrecision");
			this.integerEditPrecision.MaximumValue = 15;
			this.integerEditPrecision.MinimumValue = 0;
			this.integerEditPrecision.Name = "integerEditPrecision";
			this.integerEditPrecision.PresetsValue = false;
			this.integerEditPrecision.TabIndex = 4;
			//
			// label2
			//
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label2.TabIndex = 3;
			//
			// unitButton
			//
			this.unitButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(this.unitButton, "unitButton");
			this.unitButton.Name = "unitButton";
			this.unitButton.TabIndex = 2;
			this.unitButton.TabStop = false;
			//
			// label3
			//
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			this.label3.TabIndex = 1;
			//
			// labelPreview
			//
			this.labelPreview.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			resources.ApplyResources(this.labelPreview, "labelPreview");
			this.labelPreview.Name = "labelPreview";
			this.labelPreview.TabIndex = 0;
			//
			// checkBoxOmitsEndSymbol
			//
			resources.ApplyResources(this.checkBoxOmitsEndSymbol, "checkBoxOmitsEndSymbol");
			this.checkBoxOmitsEndSymbol.Name = "checkBoxOmitsEndSymbol";
			this.checkBoxOmitsEndSymbol.PresetsValue = false;
			this.checkBoxOmitsEndSymbol.TabIndex = 6;
			//
			// UnitFormatEdit
			//
			this.Controls.Add(this.labelPreview);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.unitButton);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.integerEditPrecision);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBoxOmitsEndSymbol);
			resources.ApplyResources(this, "$this");
			this.Name = "UnitFormatEdit";
			this.ResumeLayout(false);
		}

		#endregion Internal Methods
	}
}
