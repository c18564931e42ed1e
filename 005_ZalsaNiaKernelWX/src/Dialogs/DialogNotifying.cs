namespace ZalsaNia.Kernel.WX.Dialogs
{
	/// <summary>Specifies the state of execution with regard to the feedback about dialog box state changes.</summary>
	internal enum DialogNotifying : byte
	{
		/// <summary>Indicates that the state of execution is in its normal state.</summary>
		None = 0,

		/// <summary>Indicates that the state of execution just requested a dialog box accept.</summary>
		Accept,

		/// <summary>Indicates that the state of execution just requested a dialog box cancel.</summary>
		Cancel,

		/// <summary>Indicates that the state of execution just requested a dialog box reload.</summary>
		Reload,

		/// <summary>Indicates that the state of execution just requested a wizard dialog box reload.</summary>
		WizardReload,

		/// <summary>Indicates that the state of execution just requested a dialog box previous.</summary>
		Previous,

		/// <summary>Indicates that the state of execution just requested a dialog box first.</summary>
		First,

		/// <summary>Indicates that the state of execution just requested a dialog box last.</summary>
		Last
	}
}
