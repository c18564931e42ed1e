/*
 * Configures an update whose platform defaults to X64 and whose version defaults to the current
 * major and minor numbers. It passes a fixed server, prefix and update type to BaseUpdate, and
 * setting Platform also replaces the product code for that platform.
 */
using System;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Kernel.SX;

using VersionNumber = ZalsaNia.Kernel.SX.Version;

namespace ZalsaNia.Deployment.Update.Updates
{
internal class AutoUpdate : BaseUpdate
{
	public AutoUpdate()
		: this( Platform.X64 )
	{
	}

	public AutoUpdate( Platform inPlatform )
		: this( inPlatform, VersionNumber.Current.Major, VersionNumber.Current.Minor )
	{
	}

	public AutoUpdate( Platform inPlatform, int inMajor, int inMinor )
	:
		base
		(
			UpdateStore.DefaultFtpServer,
			"ZalsaNia'Update",
			"ProductCode",
			inPlatform,
			inMajor,
			inMinor,
			UpdateType.None
		)
	{
	}
	
	public override Platform Platform
	{
		get { return base.Platform; }
		set
		{
			base.Platform = value;
			// Only X86 and X64 have a product code here; any other platform leaves ProductCode as
			// it was.
			switch ( base.Platform )
			{
				case ( Platform.X86 ):
					ProductCode = "{AD65BDA3-8A05-4EA0-9FFB-2ED217F44F35}";
					break;
				case ( Platform.X64 ):
					ProductCode = "{213BF6F0-AC65-4d33-A9B6-0BF7C0CE5776}";
					break;
			}
		}
	}
	
	public override bool CheckExecutableProcess
	{
		// Fixed at false for every AutoUpdate, whatever its platform or version.
		get { return false; }
	}
	
	private static string executablePath;
	public static string ExecutablePath
	{
		get
		{
			return executablePath;
		}
		set
		{
			executablePath = value;
		}
	}
	
}
}
