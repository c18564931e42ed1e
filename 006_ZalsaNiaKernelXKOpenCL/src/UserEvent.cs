namespace ZalsaNia.Kernel.XK.OpenCL
{
	[PlatformVersion(11)]
	public class UserEvent : Event
	{
		public Result SetStatus(CommandExecutionStatus inStatus)
		{
			// The status comes back as a Result both for checking and for the caller.
			int requestStatus = Cl.clSetUserEventStatus(Inner, (int)inStatus);
			Helper.CheckError(requestStatus, "clSetUserEventStatus");
			return (Result)requestStatus;
		}
	}
}
