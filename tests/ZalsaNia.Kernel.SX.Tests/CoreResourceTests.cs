/*
 * Checks that a string missing from the resources comes back as its key, or as null when the last
 * argument of GetString asks for that.
 */
using Xunit;
using ResourceManager = ZalsaNia.Kernel.SX.Resources.ResourceManager;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CoreResourceTests
	{
		[Fact]
		public void StringTheResourcesLackIsItsKeyOrNullWhenAsked()
		{
			System.Resources.ResourceManager lManager = new ResourceManager(typeof(CoreResourceTests));

			Assert.Equal("Do you really want to cancel download?", lManager.GetString("Do you really want to cancel download?"));
			Assert.Equal("Invalid", ResourceDictionary.GetString(typeof(CoreResourceTests), "Invalid"));
			Assert.Null(ResourceDictionary.GetString(typeof(CoreResourceTests), "$Name", true));
		}
	}
}
