using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Sorts exceptions: those code may catch and report, those after which the application can not go on, and those
	/// that framework code always catches.
	/// </summary>
	public static class ExceptionHelper
	{
		/// <summary>
		/// Namespaces whose code catches every exception thrown under it (designers, property grids, serializers).
		/// </summary>
		private static readonly string[] alwaysCatchingNamespaces =
		{
			"System.ComponentModel.Design",
			"System.Windows.Forms.Design",
			"System.Windows.Forms.PropertyGridInternal",
			"System.Xml.Serialization"
		};

		/// <summary>
		/// Whether code may catch the exception and go on: not one that ends the application nor an <see cref="UncatchableException"/>.
		/// </summary>
		public static bool IsCatchable(Exception inException)
		{
			return !Terminates(inException) && !(inException is UncatchableException);
		}

		/// <summary>
		/// Whether the application can not go on after the exception: out of memory, stack overflow, memory corruption or a
		/// <see cref="TerminateException"/>, also when wrapped by reflection or a type initializer.
		/// </summary>
		public static bool Terminates(Exception inException)
		{
			if (inException is TargetInvocationException || inException is TypeInitializationException)
				return inException.InnerException != null && Terminates(inException.InnerException);
			return inException is OutOfMemoryException || inException is StackOverflowException || inException is AccessViolationException
				|| inException is TerminateException;
		}

		/// <summary>
		/// Whether the exception is one that is always caught where it is thrown: thread aborts, cancellations, and exceptions
		/// thrown by code of an always catching namespace.
		/// </summary>
		public static bool IsAlwaysCaught(Exception inException)
		{
			if (inException is ThreadAbortException || inException is OperationCanceledException)
				return true;
			string lNamespace = inException.TargetSite?.DeclaringType?.Namespace;
			return lNamespace != null && alwaysCatchingNamespaces.Any(inPrefix => lNamespace.StartsWith(inPrefix, StringComparison.Ordinal));
		}

		/// <summary>
		/// Whether a frame of the stack is code of an always catching namespace, which will catch the exception being thrown.
		/// </summary>
		public static bool IsAlwaysCaughtNamespace(StackTrace inStackTrace)
		{
			return (inStackTrace.GetFrames() ?? new StackFrame[0]).Any(inFrame =>
			{
				string lNamespace = inFrame.GetMethod()?.DeclaringType?.Namespace;
				return lNamespace != null && alwaysCatchingNamespaces.Any(inPrefix => lNamespace.StartsWith(inPrefix, StringComparison.Ordinal));
			});
		}
	}
}
