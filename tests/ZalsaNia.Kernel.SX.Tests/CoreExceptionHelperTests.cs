/*
 * Checks which exceptions ExceptionHelper lets code catch or treats as ending the program, looking
 * inside a TargetInvocationException at its inner exception.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace ZalsaNia.Kernel.SX.Tests
{
	public class CoreExceptionHelperTests
	{
		[Fact]
		public void EndingExceptionsAreNotCatchableEvenWrapped()
		{
			Assert.True(ExceptionHelper.IsCatchable(new IOException()));
			Assert.False(ExceptionHelper.IsCatchable(new UncatchableException()));
			Assert.False(ExceptionHelper.IsCatchable(new TargetInvocationException(new TerminateException("end"))));
			Assert.True(ExceptionHelper.Terminates(new OutOfVideoMemory()));
			// With no inner exception, the wrapper itself does not terminate.
			Assert.False(ExceptionHelper.Terminates(new TargetInvocationException(null)));
		}
	}
}
