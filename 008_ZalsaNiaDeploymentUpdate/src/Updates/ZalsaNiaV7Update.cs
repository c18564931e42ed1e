using ZalsaNia.Deployment.TX;
using ZalsaNia.Kernel.SX.Diagnostics;

namespace ZalsaNia.Deployment.Update.Updates
{
    //------------------------------------------------------------------------------------------------------------
	internal class ZalsaNiaV7Update : BaseUpdate
	{
		//---------------------------------------------------------------------
		public ZalsaNiaV7Update(string inUpdatePrefix, string inProductCode, ZalsaNia.Deployment.TX.Platform inPlatform, int inMinor, UpdateType inUpdateType, params Executable[] inExecutables)
			: base(UpdateStore.DefaultFtpServer, inUpdatePrefix, inProductCode, inPlatform, 7, inMinor, inUpdateType, inExecutables)
		{
		}
	}

}
