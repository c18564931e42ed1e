/*
 * Three install outcomes numbered from 1, so default zero matches none.
 */
namespace ZalsaNia.Deployment.Update.Updates;

public enum InstallResult : byte
{
	Succeeded = 1,
	Failed = 2,
	FailedShowLog = 3
}
