/*
 * Base user control that holds a current error message and recomputes it through a static routine
 * that any IExplicitCurrentErrorControl can use. The routine first raises UpdatingCurrentError so
 * a handler can supply the message. If none does, it falls back to the overridable
 * UpdateCurrentError(out) check, then to the required-value message. It stores the result and
 * raises CurrentErrorChanged only when the result differs from the stored one. Recomputing happens
 * on demand and on every parent change, and is skipped at design time, when management is off, or
 * while the control has no parent.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ZalsaNia.Kernel.WX.EnhancedContainers;

namespace ZalsaNia.Kernel.WX.Controls
{
	/// <summary>
	/// Defines a raw implementation of ICurrentErrorControl.
	/// </summary>
	public class CurrentErrorControl : UserControl, IExplicitCurrentErrorControl
	{
		public CurrentErrorControl()
		{
		}

		/// <summary>
		/// Internal kernel-level method.
		/// </summary>
		/// <param name="inEditingCtrl">CurrentError control to update</param>
		public static void UpdateCurrentError(IExplicitCurrentErrorControl inEditingCtrl)
		{
			string theError = null;

			// These early returns leave CurrentError as it was rather than clearing it.
			if (inEditingCtrl.IsDesigned)
				return;

			if (!inEditingCtrl.ManagesCurrentError)
				return;

			Control theCtrl = inEditingCtrl as Control;

			if (theCtrl.Parent == null)
				return;

			bool hasError = false;
			UpdatingCurrentErrorEventArgs e = new UpdatingCurrentErrorEventArgs();

			inEditingCtrl.NotifyUpdatingCurrentError(e);

			// A handler's message wins outright: the control's own check is then not called,
			// hasError stays false, and the required-value fallback below cannot apply.
			if (e.Error != null)
				theError = e.Error;
			else
			{
				string aSpecificError;
				hasError = inEditingCtrl.NotifyUpdateCurrentError(out aSpecificError);

				if (aSpecificError != null)
					theError = aSpecificError;
			}

			IRequirableControl theReqCtrl = inEditingCtrl as IRequirableControl;

			// The generic message is used only when the check reported an error without text. For
			// example, a requirable control whose check returns true with a null message gets
			// CurrentErrorControlManager.RequiredValueMessage.
			if (theReqCtrl != null && theReqCtrl.RequiresValue && theError == null && hasError)
				theError = CurrentErrorControlManager.RequiredValueMessage;

			// Null means no error, so an empty message is rejected rather than stored.
			if (theError == string.Empty)
				throw new Exception("CurrentError cannot be an empty string. It must be a valid error message or null if none.");

			// Comparing first means CurrentErrorChanged fires only on a real change, including a
			// change to or from null.
			if (theError != inEditingCtrl.CurrentError)
			{
				inEditingCtrl.SetCurrentError(theError);
				inEditingCtrl.NotifyCurrentErrorChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Derived classes can return false to stop OnParentChanged from recomputing the error.
		/// </summary>
		internal virtual bool UpdatesCurrentErrorOnParentChanged
		{
			get
			{
				return (true);
			}
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			if (!((IExplicitCurrentErrorControl)this).IsDesigned)
			{
				if (UpdatesCurrentErrorOnParentChanged)
					UpdateCurrentError();
			}
		}

		[Category("ZalsaNia")]
		[Description("This event is raised when the CurrentError property has changed.")]
		public event EventHandler CurrentErrorChanged;

		/// <summary>
		/// This event is raised during UpdateCurrentError processing, if no CurrentError has been found.
		/// </summary>
		[Category("ZalsaNia")]
		[Description("This event is raised during UpdateCurrentError processing, if no CurrentError has been found.")]
		public event UpdatingCurrentErrorEventHandler UpdatingCurrentError;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CurrentError
		{
			get
			{
				return (currentError);
			}
		}

		[Category("ZalsaNia")]
		[Description("Tells or sets whether the management of the current error is activated.")]
		[DefaultValue(true)]
		public virtual bool ManagesCurrentError
		{
			get
			{
				return (managesCurrentError);
			}
			set
			{
				managesCurrentError = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShowsErrorIcon
		{
			get
			{
				return (true);
			}
		}

		/// <summary>
		/// Updates´CurrentError property.
		/// </summary>
		public void UpdateCurrentError()
		{
			UpdateCurrentError(this);
		}

		/// <summary>
		/// Notifies that the control needs to update its CurrentError.
		/// If error occurs: outError is the error message, returns True.
		/// If no error: outError is null, returns False.
		/// </summary>
		/// <param name="outError">Error message if any, null if not.</param>
		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#")]
		protected virtual bool UpdateCurrentError(out string outError)
		{
			outError = null;
			return (false);
		}

		protected virtual void OnCurrentErrorChanged(EventArgs e)
		{
			if (CurrentErrorChanged != null)
				CurrentErrorChanged(this, e);
		}

		protected virtual void OnUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			if (UpdatingCurrentError != null)
				UpdatingCurrentError(this, e);
		}

		#region IExplicitCurrentErrorControl Members

		/// <summary>
		/// The only writer of currentError. It raises no event; the static routine raises
		/// CurrentErrorChanged right after calling it.
		/// </summary>
		void IExplicitCurrentErrorControl.SetCurrentError(string inError)
		{
			currentError = inError;
		}

		bool IExplicitCurrentErrorControl.NotifyUpdateCurrentError(out string outError)
		{
			return (UpdateCurrentError(out outError));
		}

		void IExplicitCurrentErrorControl.NotifyCurrentErrorChanged(EventArgs e)
		{
			OnCurrentErrorChanged(e);
		}

		void IExplicitCurrentErrorControl.NotifyUpdatingCurrentError(UpdatingCurrentErrorEventArgs e)
		{
			OnUpdatingCurrentError(e);
		}

		#endregion

		private string currentError = null;
		private bool managesCurrentError = true;
	}
}
