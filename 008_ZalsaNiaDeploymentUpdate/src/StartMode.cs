/*
 * Combinable byte-sized start flags; values begin at 2, so no member equals 0.
 */
using System;

namespace ZalsaNia.Deployment.Update;

[Flags]
internal enum StartMode : byte
{
	Normal = 2,
	Startup = 4,
	Scheduled = 8,
	Options = 0x10,
	AutoUpdate = 0x20,
	AutoUpdated = 0x40
}
