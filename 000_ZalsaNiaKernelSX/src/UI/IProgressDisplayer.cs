namespace ZalsaNia.Kernel.SX.UI
{
	/// <summary>
	/// Shows the progress of a long task (a status strip progress bar, a progress window...).
	/// </summary>
	public interface IProgressDisplayer
	{
		/// <summary>
		/// True while the progress is shown.
		/// </summary>
		bool IsActive { get; set; }

		/// <summary>
		/// The messages still dispatched while the user interface is locked during the task.
		/// </summary>
		Messages AllowedMessages { get; set; }

		string Text { get; set; }

		string ProgressFormTitle { get; set; }

		int Minimum { get; set; }

		int Maximum { get; set; }

		int Value { get; set; }

		int Step { get; set; }

		void Increment(int inValue);

		void PerformStep();

		/// <summary>
		/// True when the progress is unknown and shown as moving blocks.
		/// </summary>
		bool IsMarquee { get; set; }

		void UpdateMarquee();
	}
}
