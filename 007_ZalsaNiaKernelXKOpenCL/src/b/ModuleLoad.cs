/*
 * Provides two exception types for a failed module load, plus a process-wide stack of cleanup
 * handlers. The second exception type carries a nested exception alongside the inner one.
 * ModuleUninitializer creates its one instance in a static field and subscribes it to the
 * AppDomain's DomainUnload and ProcessExit events. On either event it invokes every handler added
 * through AddHandler while holding a shared lock.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;


namespace b
{
	#pragma warning disable 1591

	[Serializable]
	class ModuleLoadException : Exception
	{
		public const String Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public ModuleLoadException(String message, Exception innerException) : base(message, innerException)
		{
		}

		public ModuleLoadException(String message) : base(message)
		{
		}
	}

	[Serializable]
	class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		const String formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		Exception nestedException;

		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Restores the nested exception from the key that GetObjectData writes, so the two key
			// strings must stay identical.
			NestedException = (Exception) info.GetValue("NestedException", typeof(Exception));
		}

		public ModuleLoadExceptionHandlerException(String message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			this.NestedException = nestedException;
		}

		public Exception NestedException
		{
			get { return nestedException; }
			set {
				nestedException = value;
			}
		}

		public override String ToString()
		{
			// A null inner or nested exception becomes an empty string, so the format always
			// receives four arguments.
			var innerExceptionString = InnerException != null ? InnerException.ToString() : String.Empty;
			var nestedExceptionString = NestedException != null ? NestedException.ToString() : String.Empty;

			return String.Format(formatString, GetType(), Message ?? String.Empty, innerExceptionString, nestedExceptionString);
		}

		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("NestedException", NestedException, typeof(Exception));
		}
	}

	class ModuleUninitializer : Stack
	{
		/// <summary>
		/// One static lock guards both pushing handlers and running them, so no handler can be
		/// added while the unload loop is enumerating.
		/// </summary>
		static Object @lock = new Object();

		internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				// The ref overload sets lockTaken only once the lock is held, so the finally block
				// releases only a lock it actually owns.
				Monitor.Enter(@lock, ref lockTaken);

				// PrepareDelegate readies the handler's code ahead of time for the constrained
				// region it will later run in.
				RuntimeHelpers.PrepareDelegate(handler);

				Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}

		/// <summary>
		/// An explicit static constructor, even an empty one, removes beforefieldinit, so the
		/// static fields are initialized when the type is first used.
		/// </summary>
		[SecurityCritical]
		static ModuleUninitializer()
		{
		}

		[SecuritySafeCritical]
		ModuleUninitializer()
		{
			EventHandler handler = new EventHandler(SingletonDomainUnload);

			AppDomain.CurrentDomain.DomainUnload += handler;
			AppDomain.CurrentDomain.ProcessExit += handler;
		}

		[PrePrepareMethod]
		[SecurityCritical]
		void SingletonDomainUnload(Object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(@lock, ref lockTaken);

				// Stack enumeration starts at the top, so handlers run in reverse order of
				// AddHandler calls: the last one added runs first.
				foreach (EventHandler handler in this)
				{
					handler.Invoke(source, arguments);
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(@lock);
				}
			}
		}
	}

	#pragma warning restore 1591
}
