using System;

namespace ZalsaNia.Kernel.SX.Protection
{
	/// <summary>
	/// The evaluation period: the licence runtime records when it began on this computer.
	/// </summary>
	public static class DateManager
	{
		#region Fields

		/// <summary>
		/// Length of the evaluation period, in days.
		/// </summary>
		internal const int EvaluationDays = 30;

		#endregion

		#region Properties

		/// <summary>
		/// Whether the evaluation period runs now: it began on this computer, no more than
		/// <see cref="EvaluationDays"/> days ago, and the clock can be trusted.
		/// </summary>
		public static bool IsInEvaluationSpan => EvaluationDaysLeft > 0;

		/// <summary>
		/// Whole days left in the evaluation period, 0 when it does not run.
		/// </summary>
		internal static int EvaluationDaysLeft
		{
			get
			{
				if (LicenseRuntime.GetEvaluationStart(out DateTime lStart) != LicenseRuntime.Ok || !SystemDateVerifier.IsDateValid)
					return 0;
				DateTime lNow = DateTime.UtcNow;
				if (lNow < lStart)
					return 0;
				return System.Math.Max(0, (int)System.Math.Ceiling((lStart.AddDays(EvaluationDays) - lNow).TotalDays));
			}
		}

		#endregion
	}
}
