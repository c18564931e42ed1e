using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.TX.DataExtraction;
using ZalsaNia.Kernel.TX.Documents;
using ZalsaNia.Kernel.WX.Documents;

namespace ZalsaNia.Kernel.WX.Commands.Prediction
{
	/// <summary>Provides access to a service for command prediction.</summary>
	static class CommandPredictionManager
	{
		#region Private class fields

		/// <summary>
		/// Set once by Open and never cleared here, so a second Open call does nothing even after
		/// Close.
		/// </summary>
		private static bool opened;
		private static ICommandPredictor predictor = new DummyPredictor();
		private static PreInvokeCommandData currentPreInvokeCommandData = null;
		private static System.Threading.Tasks.Task<System.Collections.Generic.IList<string>> currentPredictionTask = null;
		/// <summary>
		/// Starts empty so readers never see null before the first prediction completes.
		/// </summary>
		private static IList<string> currentPrediction = new System.Collections.Generic.List<string>();

		#endregion

		#region Internal class properties

		/// <summary>
		/// Collects a finished prediction before returning; while a task is still running, the
		/// previous list is returned.
		/// </summary>
		public static IList<string> CurrentCommandPrediction
		{
			get
			{
				UpdateCurrentPrediction();
				return currentPrediction;
			}
		}

		/// <summary>Gets a <c>bool</c> value indicating if the prediction service is open.</summary>
		/// <value>
		/// A <c>bool</c> value indicating if the prediction service is open.
		/// </value>
		public static bool IsOpen
		{
			get
			{
				return opened;
			}
		}

		#endregion

		#region Internal class methods

		/// <summary>Opens the prediction service.</summary>
		/// <param name="inEnablePrediction"><c>true</c> for making predictions, <c>false</c> for only extracting data.</param>
		/// <returns><c>false</c> if the service was already open or no predictor could be loaded, otherwise the result of opening the loaded predictor.</returns>
		/// <remarks>This method does nothing if the service was already opened.</remarks>
		public static bool Open(bool inEnablePrediction)
		{
			// Only the first call loads the module; later calls return false without touching the
			// predictor.
			if (opened)
				return false;

			ICommandPredictor orchestrator = null;
			try
			{
				// Load the command predictor assembly
				ObjectHandle handle = Activator.CreateInstanceFrom("ZalsaNia.Kernel.WX.CommandPrediction.dll", "ZalsaNia.Kernel.WX.CommandPrediction.CommandPredictor");
				// Unwrap failing the cast leaves null, which is handled the same way as a load
				// failure.
				orchestrator = handle?.Unwrap() as ICommandPredictor;
			}
			catch (Exception exception)
			{
				Trace.WriteTimeAndLine($"Failed to load command predictor: {exception.Message}.");
				orchestrator = null;
			}

			opened = true;
			if (orchestrator != null)
			{
				predictor = orchestrator;
				// The result reflects the loaded predictor's own Open; the service stays marked
				// open whatever it returns.
				return predictor.Open(inEnablePrediction);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Does nothing until Open has been called.
		/// </summary>
		public static void PredictCommandsAtNeutralPoint(IDocumentUserInterface inUserInterface)
		{
			if (IsOpen)
			{
				PreInvokeCommandData data = MenuCommand.GetNeutralContextData(inUserInterface as DocumentUserInterface);
				PredictAsync(data);
			}			
		}

		public static bool IsTrainingRequired()
		{
			return predictor.IsTrainingRequired();
		}

		public static void ExecuteTransition()
		{
			predictor.ExecuteTransition();
		}

		public static void Train(int inTopK)
		{
			predictor.TrainAsync(inTopK);
		}

		public static void PredictAsync(PreInvokeCommandData inData)
		{
			PredictAsync(inData, 0);
		}

		public static void PredictAsync(PreInvokeCommandData inData, int inMaxCommandCount)
		{
			// Harvests any finished task first; otherwise a completed result would be lost when
			// the task reference is replaced.
			UpdateCurrentPrediction();

			var task = predictor.PredictAsync(inData, inMaxCommandCount);
			// A null task keeps the earlier pending task, so its result can still be collected.
			if (task != null)
				currentPredictionTask = task;
		}

		private static void UpdateCurrentPrediction()
		{
			if (currentPredictionTask == null)
				return;

			// Never blocks; Result is read only after completion, and an unfinished task is
			// checked again on the next read.
			if (currentPredictionTask.IsCompleted)
			{
				currentPrediction = currentPredictionTask.Result;
				currentPredictionTask = null;
				return;
			}
		}

		public static void SetPreInvokeCommandData(PreInvokeCommandData inData)
		{
			currentPreInvokeCommandData = inData;
		}

		/// <summary>
		/// Sends the stored context at most once; clearing it stops a second call from adding the
		/// same command again.
		/// </summary>
		public static void SendCommandData()
		{
			if (currentPreInvokeCommandData == null)
				return;

			predictor.AddCommand(currentPreInvokeCommandData);
			currentPreInvokeCommandData = null;
		}

		public static void FlushCommandContexts(bool inWaitCompletion)
		{
			predictor.FlushCommandContexts(inWaitCompletion);
		}

		public static void Close()
		{
			predictor.Close();
		}

		#endregion
	}
}
