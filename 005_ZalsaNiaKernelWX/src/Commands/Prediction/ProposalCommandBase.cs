using System;
using ZalsaNia.Kernel.SX.Registry;

namespace ZalsaNia.Kernel.WX.Commands.Prediction
{
	/// <summary>
	/// Instances are matched and created by full type name, so the type name must stay as written.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	public abstract class ProposalCommandBase : MenuCommand, IComparable
	{
		#region Private members
		private bool isProposalEnabled;
		#endregion

		#region Public abstract attributes

		public abstract string CommandNamespace { get; set; }

		public abstract int Number { get; }

		#endregion

		#region Virtual properties

		/// <summary>Gets a <c>bool</c> value indicating if the command can be invoked.</summary>
		/// <value>A <c>bool</c> value indicating if the command can be invoked.</value>
		protected internal override bool CanInvoke
		{
			get
			{
				if (!base.CanInvoke)
				{
					return false;
				}

				if (!isProposalEnabled)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>Gets a <c>bool</c> value indicating that the command can be shown.</summary>
		/// <value>A <c>bool</c> value indicating that the command can be shown.</value>
		protected internal override bool IsShown
		{
			get
			{
				if (!base.IsShown)
				{
					return false;
				}

				if (!isProposalEnabled)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="string" /> value indicating the category of the command.
		/// </summary>
		/// <value>
		/// A <see cref="string" /> value indicating the category of the command.
		/// </value>
		protected internal override string Category
		{
			get
			{
				// A null category while disabled, along with the CanInvoke and IsShown checks,
				// keeps disabled proposals out of the interface.
				if (!isProposalEnabled)
					return null;

				return base.Category;
			}
			set
			{
				base.Category = value;
			}
		}

		#endregion

		#region Private class methods

		public ProposalCommandBase() : base()
		{
			// Read once per instance from the current user's settings; it defaults to false when
			// the value is missing.
			isProposalEnabled = ZalsaNia.Kernel.WX.Win32.Advapi32.ReadCurrentUserZalsaNiaBooleanValue("CommandPrediction", "Enable", false);
		}

		/// <summary>
		/// Orders by Number so the store's Sort puts the first proposal before the second and
		/// third; null or foreign objects sort first.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				return -1;
			}
			ProposalCommandBase temp;
			if ((temp = obj as ProposalCommandBase) == null)
			{
				return -1;
			}
			else
			{
				return this.Number.CompareTo(temp.Number);
			}
		}
		#endregion
	}
}
