using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>Templates explorer mode.</summary>
	[Flags]
	public enum TemplatesExplorerMode : byte
	{
		/// <summary>None.</summary>
		None = 0,

		/// <summary>Shows blank template.</summary>
		ShowsBlankTemplate = 0x01,

		/// <summary>Shows project templates.</summary>
		ShowsProjectTemplates = 0x02,

		/// <summary>Shows my templates.</summary>
		ShowsMyTemplates = 0x04,

		/// <summary>Shows company templates.</summary>
		ShowsCompanyTemplates = 0x08,

		/// <summary>Shows standard templates.</summary>
		ShowsStandardTemplates = 0x10,

		/// <summary>Shows optional templates.</summary>
		ShowsOptionalTemplates = 0x20,

		/// <summary>Shows all.</summary>
		ShowsAll = 0x3F,

		/// <summary>Shows all but blank template.</summary>
		ShowsAllButBlankTemplate = 0x3e,

		/// <summary>
		/// Names other code uses for the same modes.
		/// </summary>
		Projects = ShowsAll,
		ProjectsWithoutBlankTemplates = ShowsAllButBlankTemplate
	}
}
