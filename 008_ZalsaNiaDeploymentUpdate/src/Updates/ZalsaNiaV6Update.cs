/*
 * Fixes the major version at 6 and uses the default FTP server, forwarding the prefix, product
 * code, platform, minor version, update type and executables to BaseUpdate.
 */
using ZalsaNia.Deployment.TX;

namespace ZalsaNia.Deployment.Update.Updates
{
internal class ZalsaNiaV6Update : BaseUpdate
{
	public ZalsaNiaV6Update( string inUpdatePrefix, string inProductCode, Platform inPlatform, int inMinor, UpdateType inUpdateType, params Executable[] inExecutables )
	:
		base
		(
			UpdateStore.DefaultFtpServer,
			inUpdatePrefix,
			inProductCode,
			inPlatform,
			6,
			inMinor,
			inUpdateType,
			inExecutables
		)
	{
	}
}
}
