/*
 * Base for controls that track whether the user is editing them, whether they require a value, and
 * a prompt text. IsEdited becomes true on Enter and false on Leave, except in design mode or when
 * a subclass returns false from IsEditedOnEnterAndLeave. Each property setter raises its change
 * event only when the value actually differs. Changing RequiresValue also refreshes the current
 * error outside design mode, before listeners are notified.
 */
using System;
using System.ComponentModel;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Base class for controls, which can require a value or not.
	/// </summary>
	[ToolboxItem(false)]
	public abstract class RequirableControl : CurrentErrorControl, IRequirableControl
	{
		string prompt;
		bool isEdited;
		/// <summary>
		/// Starts as true to match the DefaultValue(true) attribute on RequiresValue, so the
		/// designer does not serialise the default.
		/// </summary>
		bool requiresValue = true;

		#region Constructors

		public RequirableControl()
		{
		}

		#endregion Constructors

		#region Methods

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected virtual bool IsEditedOnEnterAndLeave
		{
			get
			{
				return true;
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			// The base Enter handling runs even in design mode; only the IsEdited tracking is
			// skipped there.
			base.OnEnter(e);

			if (IsDesigned)
			{
				return;
			}

			if (IsEditedOnEnterAndLeave)
			{
				IsEdited = true;
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);

			if (IsDesigned)
			{
				return;
			}

			if (IsEditedOnEnterAndLeave)
			{
				IsEdited = false;
			}
		}

		#endregion Methods

		#region Events

		[Category("ZalsaNia")]
		[Description("This event is raised when the IsEdited property has changed.")]
		public event EventHandler IsEditedChanged;

		[Category("ZalsaNia")]
		[Description("This event is raised when the Prompt property has changed.")]
		public event EventHandler PromptChanged;

		[Category("ZalsaNia")]
		[Description("This event is raised when the RequiresValue property has changed.")]
		public event EventHandler RequiresValueChanged;

		#endregion Events

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEdited
		{
			get
			{
				return isEdited;
			}

			// Only code in the same assembly can set this; setting the current value again raises
			// no event.
			internal set
			{
				if (isEdited != value)
				{
					isEdited = value;
					OnIsEditedChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Tells or sets whether a value is required.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Tells or sets whether a value is required.")]
		[DefaultValue(true)]
		public virtual bool RequiresValue
		{
			get
			{
				return requiresValue;
			}

			set
			{
				if (requiresValue != value)
				{
					requiresValue = value;
					OnRequiresValueChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the prompt displayed when the control has the input focus.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("Gets or sets the prompt displayed when the control has the input focus.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public virtual string Prompt
		{
			get
			{
				return prompt;
			}

			set
			{
				// String inequality compares contents, so assigning an equal string raises no
				// PromptChanged.
				if (prompt != value)
				{
					prompt = value;
					OnPromptChanged(EventArgs.Empty);
				}

			}
		}

		#endregion Properties

		#region Event handling

		protected virtual void OnIsEditedChanged(EventArgs e)
		{
			if (IsEditedChanged != null)
			{
				IsEditedChanged(this, e);
			}
		}

		protected virtual void OnPromptChanged(EventArgs e)
		{
			if (PromptChanged != null)
			{
				PromptChanged(this, e);
			}
		}

		protected virtual void OnRequiresValueChanged(EventArgs e)
		{
			// Only for the moment (then, descendants should update
			// the error themselves in case they define virtual methods
			// to compute the error), it's fixed here.
			if (!IsDesigned)
			{
				this.UpdateCurrentError();
			}

			if (RequiresValueChanged != null)
			{
				RequiresValueChanged(this, e);
			}
		}

		#endregion Event handling
	}
}
