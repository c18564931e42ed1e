/*
 * Contract for a command predictor. CommandPredictionManager loads one by reflection from a
 * separate assembly; if that fails it uses DummyPredictor, which returns empty results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZalsaNia.Kernel.TX.DataExtraction;

namespace ZalsaNia.Kernel.WX.Commands.Prediction
{
	public interface ICommandPredictor
	{
		bool Open(bool inEnablePrediction);

		void Close();

		bool IsTrainingRequired();

		Task TrainAsync(int inTopK);

		void AddCommand(PreInvokeCommandData inContextualCommand);

		Task<IList<string>> PredictAsync(PreInvokeCommandData inContext, int inMaxCommandCount);

		void ExecuteTransition();

		void FlushCommandContexts(bool inWaitCompletion);
	}
}
