using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Reflection;
using ZalsaNia.Kernel.WX.Commands.Prediction;

namespace ZalsaNia.Kernel.WX.Commands
{
	/// <summary>
	/// Session of the commands: every menu command, drop command and proposal of the searched assemblies is registered
	/// with its store.
	/// </summary>
	static class Session
	{
		/// <summary>
		/// The identifier of the resource manager of the standard searches, for the commands of this namespace.
		/// </summary>
		internal static readonly Gun SearchStandardsId = TX.Pdm.Session.SearchStandardsId;

		public static void Start()
		{
			Assembly.AddSearch(new ClassInstanceSearch(typeof(MenuCommand), MenuCommandStore.AddCommand));
			Assembly.AddSearch(new ClassInstanceSearch(typeof(DocumentDropCommand), DocumentDropCommandStore.AddCommand));
			Assembly.AddSearch(new ClassInstanceSearch(typeof(ProposalCommandBase), ProposalCommandStore.AddCommand));
		}

		public static void End()
		{
		}

		/// <summary>
		/// Opens the command prediction, with or without predicting; nothing changes once it is open.
		/// </summary>
		internal static void StartCommandPredictionManager(bool inEnablePrediction)
		{
			CommandPredictionManager.Open(inEnablePrediction);
		}
	}
}
