using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalsaNia.Kernel.XK.CpuCaps
{
	/// <summary>
	/// The processor of the machine: its name, counts and the SSE instruction sets it supports.
	/// </summary>
	public sealed class CpuInfo
	{
		/// <summary>
		/// Reads the lines of /proc/cpuinfo ("key : value", one block a logical processor); with none, only the
		/// logical processor count is known.
		/// </summary>
		internal CpuInfo(string[] inLines)
		{
			ILookup<string, string> lValues = inLines.Select(inLine => inLine.Split(new[] { ':' }, 2)).Where(inPair => inPair.Length == 2)
				.ToLookup(inPair => inPair[0].Trim(), inPair => inPair[1].Trim());
			CPUBrandString = lValues["model name"].FirstOrDefault();
			LogicalProcessorCount = lValues["processor"].Any() ? lValues["processor"].Count() : Environment.ProcessorCount;
			// A core is a pair of package and core ids; without them (ARM) each logical processor is a core.
			List<string> lCoreIds = lValues["core id"].ToList();
			CoreCount = lCoreIds.Count == 0 ? LogicalProcessorCount
				: lValues["physical id"].Zip(lCoreIds, (inPackage, inCore) => inPackage + "/" + inCore).Distinct().Count();
			string[] lFlags = (lValues["flags"].FirstOrDefault() ?? string.Empty).Split(' ');
			HasSSE2 = lFlags.Contains("sse2");
			HasSSE3 = lFlags.Contains("pni");
			HasSSSE3 = lFlags.Contains("ssse3");
			HasSSE41 = lFlags.Contains("sse4_1");
			HasSSE42 = lFlags.Contains("sse4_2");
		}

		/// <summary>
		/// Name of the processor, null where the system does not give it.
		/// </summary>
		public string CPUBrandString { get; }

		public int CoreCount { get; }

		public int LogicalProcessorCount { get; }

		public bool HasSSE2 { get; }

		public bool HasSSE3 { get; }

		public bool HasSSSE3 { get; }

		public bool HasSSE41 { get; }

		public bool HasSSE42 { get; }
	}
}
