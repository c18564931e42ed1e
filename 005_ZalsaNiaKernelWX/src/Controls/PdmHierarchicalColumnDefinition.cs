/*
 * Builds a hierarchical column definition from a Pdm property definition, passing its localized
 * name, formatted id and type id to the base.
 */
using System;
using System.Diagnostics;

using ZalsaNia.Kernel.TX.Pdm;

namespace ZalsaNia.Kernel.WX.Controls
{
	[DebuggerDisplay("Name = {Name}, Visible = {Visible}, OnlyNumbers = {HasNumbers}")]
	public class PdmHierarchicalColumnDefinition : HierarchicalColumnDefinition
	{
		/// <summary>
		/// A null definition throws before the base constructor runs, because its members are read
		/// in the base call.
		/// </summary>
		public PdmHierarchicalColumnDefinition(IPdmPropertyDefinition inPropertyDefinition) :
            base(inPropertyDefinition, inPropertyDefinition.LocalizedName, inPropertyDefinition.Id.Format(), inPropertyDefinition.Type.TypeId) { }
    }
}
