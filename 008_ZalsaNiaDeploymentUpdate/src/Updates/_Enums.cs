/*
 * Two byte enums numbered from zero, defaulting to None and Single.
 */
using System;

namespace ZalsaNia.Deployment.Update.Updates;

internal enum Retrieval : byte
{
	None,
	Download,
	LocalFolder,
	RemoteFolder
}

internal enum UpdateMode : byte
{
	Single,
	Client,
	Server
}
