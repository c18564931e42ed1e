using System;
using System.Windows.Forms;
using System.Drawing;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Properties;
using System.ComponentModel;

namespace ZalsaNia.Kernel.WX.Properties
{
  /// <summary>
  /// Description résumée de TextPropertyEdit.
  /// </summary>
  [System.Drawing.ToolboxBitmap( typeof( TextBox ) )]
  public sealed class TextPropertyEdit : WX.Controls.TextBox, IPropertyEditingControl, IPropertyEditingControlManager
  {
    #region Constructors

    /// <summary>
    /// Initialise une nouvelle instance de <see cref="TextPropertyEdit"/>.
    /// </summary>
    public TextPropertyEdit ()
    {
      // Cet appel est requis par le Concepteur Windows.Forms.
      InitializeComponent();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets a value indicating whether this instance is empty.
    /// </summary>
    /// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
    public bool IsEmpty
    {
      get
        {
        if( Property == null )
          return true;
        // Only an empty value counts as empty here; a null Property.Value on a non-null Property
        // returns false.
        if( Property.Value != null && Property.Value == String.Empty )
          return true;
        return false;
        }
    }

    #endregion

    #region Properties

    private TextProperty property = null;

    /// <summary>
    /// Retourne la propriete en cours de modification
    /// </summary>
    /// <value>The property.</value>
    [Browsable( false )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public new TextProperty Property
    {
      get
      {
        return property;
      }
      set
      {
        // Assigning the same instance again is ignored, so Text is not rewritten and the user's
        // typing is kept.
        if( value == property )
          return;

        property = value;
        if( value == null )
          Text = String.Empty;
        else
          Text = value.ToString();
      }
    }


    #endregion


    #region event methods

    /// <summary>
    /// Selects the whole text on enter.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    protected override void OnEnter( EventArgs e )
    {
      base.OnEnter( e );

      // Selecting everything on entry lets typing replace the whole value at once.
      SelectAll();
    }

    /// <summary>
    /// Surcharge de l'evenement Validated. Validation de la propriété.
    /// </summary>
    /// <param name="e">The event arguments.</param>
    protected override void OnValidated( EventArgs e )
    {
      base.OnValidated( e );

      // ValidateProperty is an explicit interface member, so it is reached through the interface
      // reference.
      IPropertyEditingControl propEditionControl = this;
      propEditionControl.ValidateProperty();
    }

    #endregion // event methods

    #region IDataGridViewGenericEditingControl

    /// <summary>
    /// Gets the SX type of the object used to edit the cell.
    /// </summary>
    /// <value>The SX type of the editing value.</value>
    [Browsable( false )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public override Type EditingValueType
    {
      get
      {
        return typeof( TextProperty );
      }
    }

    /// <summary>
    /// Gets or sets the current value of the editing control.
    /// </summary>
    /// <value>The current value.</value>
    [Browsable( false )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    public override object EditingValue
    {
      get
      {
        return this.ParseValue( this.Text );
      }
      set
      {
        // The incoming value is cloned before it is stored, so edits in this control never touch
        // the caller's TextProperty instance; the cast throws if value is not a TextProperty.
        this.Property = (TextProperty )( ZalsaNia.Kernel.TX.Properties.Property.MakeClone( (TextProperty)value ) );
      }
    }

    /// <summary>
    /// Transform a logical value into a string value to be printed  into the control of one cell.
    /// </summary>
    /// <param name="inValue">The logic value.</param>
    /// <returns>The converted Logical value.</returns>
    public override object FormatValue( object inValue )
    {
      TextProperty prop = inValue as TextProperty;

      if( prop == null )
        return null;

      return prop.ToString();
    }

    /// <summary>
    /// Transforms user formated value into a logical value.
    /// </summary>
    /// <param name="inValue">The user formated string.</param>
    /// <returns>The converted logical value.</returns>
    public override object ParseValue( object inValue )
    {
      if( inValue == null )
        return null;

      // An empty string parses to null rather than to an empty TextProperty, so a cleared field
      // reads back as no value through EditingValue.
      if( ( (string)inValue ) == String.Empty )
        return null;

      return new TextProperty( inValue as String );
    }

    /// <summary>
    /// Turns the current object into a clone of another.
    /// </summary>
    /// <param name="inTemplateControl">The control to clone.</param>
    public override void InitializeFromTemplate( Control inTemplateControl )
    {
      base.InitializeFromTemplate( inTemplateControl );

      TextPropertyEdit edit = inTemplateControl as TextPropertyEdit;

      // The base copy runs first; a template of any other type is rejected only after that.
      if( edit == null )
        throw new Exception( "Template control must inherit from TextPropertyEdit." );
    }

    #endregion

    #region ICorporaDataGridViewGenericCell

    /// <summary>
    /// Gets or sets a value indicating whether the cell value is required.
    /// </summary>
    /// <value><c>true</c> if required; otherwise, <c>false</c>.</value>
    [Browsable( false )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
    [EditorBrowsable( EditorBrowsableState.Never )]
    public override bool PresetsValue
    {
      get
      {
        // PresetsValue always reads false and assignments are ignored.
        return false;
      }
      set
      {
      }
    }


    #endregion // ICorporaDataGridViewGenericCell

    #region IPropertyEditingControl Membres

    ZalsaNia.Kernel.TX.Properties.Property IPropertyEditingControl.Property
    {
      get
      {
        return this.Property;
      }
      set
      {
        // A Property of another kind becomes null through the as cast, which clears the text.
        this.Property = value as ZalsaNia.Kernel.TX.Properties.TextProperty;
      }
    }

    ZalsaNia.Kernel.TX.Properties.PropertyType IPropertyEditingControl.PropertyType
    {
      get
      {
        return PropertyType.Text;
      }
    }

    void IPropertyEditingControl.ValidateProperty()
    {
      // A new TextProperty is always built from the current text, even when the text is empty, so
      // after validation Property is never null; the setter then also rewrites Text from that new
      // instance.
      this.Property = new TextProperty( this.Text );
    }
    #endregion

    #region IPropertyEditingControlManager Membres


    /// <summary>
    /// Gets the user control type.
    /// </summary>
    /// <value>The type of the user control.</value>
    public Type ControlType
    {
      get
      {
        return typeof( TextPropertyEdit );
      }
    }

    /// <summary>
    /// Gets SX type of the property managed by its editing control.
    /// </summary>
    /// <value>The type of the property.</value>
    public Type ValueType
    {
      get
      {
        return typeof( TextProperty );
      }
    }

    /// <summary>
    /// Says if the control can be used to edit a property.
    /// </summary>
    /// <param name="inPropertyType">Type of the property to edit.</param>
    /// <returns>
    /// 	<c>true</c> if this instance [can edit property type] the specified in property type; otherwise, <c>false</c>.
    /// </returns>
    public bool ManagesPropertyType( ZalsaNia.Kernel.TX.Properties.PropertyType inPropertyType )
    {
      // Only the Text type id is accepted; other ids are left to other managers.
      return inPropertyType.TypeId == PropertyTypeId.Text;
    }

    /// <summary>
    /// Initializes an editing control dedicated to the management of a given property.
    /// </summary>
    /// <param name="inPropertyType">Type of the property to edit.</param>
    /// <param name="inValue">The current value in the data grid view cell.</param>
    /// <param name="ioEditingControl">The editing control to initialize.</param>
    public void InitializeEditingControl( ZalsaNia.Kernel.TX.Properties.PropertyType inPropertyType, object inValue, IPropertyEditingControl ioEditingControl )
    {
      // The editing control must be a TextPropertyEdit; any other IPropertyEditingControl makes
      // this cast throw.
      TextPropertyEdit editingControl = (TextPropertyEdit)ioEditingControl;

      editingControl.PresetsValue = false;

      // A null value leaves the control's current Property and text unchanged.
      if( inValue != null )
      {
        if( inValue as TextProperty == null )
        {
          Trace.WriteLine();
          Trace.WriteTimeAndLine( "BEFORE CRASH #114520: Trace to search issue reason" );
          Trace.WriteLine( "PropertyType:" + inPropertyType.ToString() + ", Value:" + inValue.ToString() + ", Value type:" + inValue.GetType().ToString() + ", EditingControl type: " + ioEditingControl.GetType().ToString() );

          // A LocalizableTextProperty is traced with its invariant string so the failing value can
          // be identified from the log.
          LocalizableTextProperty txt = inValue as LocalizableTextProperty;

          if( txt != null )
          {
            Trace.WriteLine( "Localized string" + txt.Value.GetInvariantString() );
          }

          Trace.WriteLine( "END BEFORE CRASH #114520: Trace" );
          Trace.WriteLine();
        }

        // The cast throws for any non-null value that is not a TextProperty; the trace lines above
        // record the value, its type and the control type just before that happens.
        editingControl.Property = (TextProperty)inValue;
      }
    }

    /// <summary>
    /// Makes an editing control dedicated to the management of given property types.
    /// </summary>
    /// <param name="inPropertyType"> Type of the property to edit.</param>
    /// <param name="inEditingCulture">Culture to use for editing.</param>
    /// <param name="inFieldName">Label of the field containing the property.</param>
    /// <param name="inIsReadOnly">Indicates whether the property will be in read-only view only.</param>
    /// <returns>
    /// The editing control.
    /// </returns>
    public IPropertyEditingControl MakeEditingControl( ZalsaNia.Kernel.TX.Properties.PropertyType inPropertyType, string inFieldName, System.Globalization.CultureInfo inEditingCulture, bool inIsReadOnly )
    {
      // A fresh control is built on every call; this instance only serves as the factory.
      TextPropertyEdit textEditionCtrl = new TextPropertyEdit();

      textEditionCtrl.RequiresValue = false;
      textEditionCtrl.PresetsValue = false;
      // Read-only is shown by disabling the control, which also blocks focus and editing.
      if( inIsReadOnly )
        textEditionCtrl.Enabled = false;

      return textEditionCtrl;
    }

    #endregion

    #region Component Designer generated code
    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent ()
    {
      this.SuspendLayout();
      // 
      // TextPropertyEdit
      // 
      this.Name = "TextPropertyEdit";
      this.ResumeLayout( false );
    }
    #endregion
  }
}
