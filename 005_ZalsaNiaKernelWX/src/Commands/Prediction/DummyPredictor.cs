using System.Collections.Generic;
using System.Threading.Tasks;
using ZalsaNia.Kernel.TX.DataExtraction;

namespace ZalsaNia.Kernel.WX.Commands.Prediction
{
	/// <summary>
	/// The prediction code is stored in a separate assembly. If this assembly is not present, this dummy predictor is used.
	/// </summary>
	class DummyPredictor : ICommandPredictor
	{
		public void AddCommand(PreInvokeCommandData inContextualCommand)
		{
		}

		public void Close()
		{
		}

		public void ExecuteTransition()
		{
		}

		public bool IsTrainingRequired()
		{
			return false;
		}

		/// <summary>
		/// Returns false to report that no real prediction service opened.
		/// </summary>
		public bool Open(bool inEnablePrediction)
		{
			return false;
		}

		/// <summary>
		/// Always completes at once with an empty list, so callers reading the result see no
		/// suggestions rather than waiting or getting null.
		/// </summary>
		public Task<IList<string>> PredictAsync(PreInvokeCommandData inContext, int inMaxCommandCount)
		{
			IList<string> names = new List<string>();
			return Task.FromResult(names);
		}

		public void FlushCommandContexts(bool inWaitCompletion)
		{
		}

		public Task TrainAsync(int inTopK)
		{
			return Task.CompletedTask;
		}
	}
}
