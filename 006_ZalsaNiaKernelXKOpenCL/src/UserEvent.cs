namespace ZalsaNia.Kernel.XK.OpenCL
{
	[PlatformVersion(11)]
	public class UserEvent : Event
	{
		/// <summary>
		/// Creates a user event of the context, in the SUBMITTED state until SetStatus.
		/// </summary>
		public UserEvent(Context inContext, out Result outErr)
			: base(System.IntPtr.Zero)
		{
			int lError;
			Inner = Cl.clCreateUserEvent(inContext.Inner, out lError);
			Helper.CheckError(lError, "clCreateUserEvent");
			outErr = (Result)lError;
			System.GC.KeepAlive(inContext);
		}

		public Result SetStatus(CommandExecutionStatus inStatus)
		{
			// The status comes back as a Result both for checking and for the caller.
			int requestStatus = Cl.clSetUserEventStatus(Inner, (int)inStatus);
			Helper.CheckError(requestStatus, "clSetUserEventStatus");
			return (Result)requestStatus;
		}
	}
}
