using System;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Selects a configuration scope for the <see cref="Config"/> calls of the current thread until disposed,
	/// then restores the previous one.
	/// </summary>
	public sealed class ConfigurationScopeSelector : IDisposable
	{
		private readonly ConfigurationScope previousScope;

		public ConfigurationScopeSelector(ConfigurationScope inScope)
		{
			previousScope = Config.CurrentScope;
			Config.CurrentScope = inScope;
		}

		public void Dispose()
		{
			Config.CurrentScope = previousScope;
		}
	}
}
