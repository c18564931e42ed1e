using ZalsaNia.Kernel.SX.Reflection;

namespace ZalsaNia.Kernel.WX.Properties
{
	/// <summary>
	/// Session of the property editors: the editing control managers of the searched assemblies are registered.
	/// </summary>
	static class Session
	{
		public static void Start()
		{
			Assembly.AddSearch(new ClassInstanceSearch(typeof(IPropertyEditingControlManager), PropertyEditingControlManagerStore.AddControlManager));
		}

		public static void End()
		{
		}
	}
}
