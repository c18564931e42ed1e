using System;

namespace ZalsaNia.Kernel.Automating
{
	/// <summary>
	/// Label of an item as automation clients see it.
	/// </summary>
	[Serializable]
	public sealed class ItemLabel
	{
		public ItemLabel(byte inType, int inId, string inMoniker, string inName)
		{
			Type = inType;
			Id = inId;
			Moniker = inMoniker;
			Name = inName;
		}

		public byte Type { get; }

		public int Id { get; }

		public string Moniker { get; }

		public string Name { get; }
	}
}
