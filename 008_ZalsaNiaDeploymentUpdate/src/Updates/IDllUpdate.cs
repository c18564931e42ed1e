/*
 * Read-only contract exposing an update's name and FTP address and credentials.
 */
namespace ZalsaNia.Deployment.Update.Updates;

public interface IDllUpdate
{
	string Name
	{
		get;
	}

	string FtpAddress
	{
		get;
	}

	string FtpLogin
	{
		get;
	}

	string FtpPassword
	{
		get;
	}
}
