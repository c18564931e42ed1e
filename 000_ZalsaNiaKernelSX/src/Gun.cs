using System;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Global unique name: identifies an object (property definition, template, resource...) by a domain, the namespace
	/// that defines it (e.g. "$ZalsaNia.Kernel.TX.Templates"), and a name unique in that domain.
	/// </summary>
	[Serializable]
	public sealed class Gun : IComparable<Gun>, IEquatable<Gun>, IWritable
	{
		#region Fields

		public static readonly Gun Empty = new Gun(string.Empty, string.Empty);

		/// <summary>
		/// Separates the domain from the name in the formatted text.
		/// </summary>
		private const char Separator = ':';

		private readonly string domain;
		private readonly string name;

		#endregion

		#region Constructors

		public Gun(string inDomain, string inName)
		{
			domain = inDomain ?? string.Empty;
			name = inName ?? string.Empty;
		}

		/// <summary>
		/// Reads a Gun written by <see cref="Write"/>.
		/// </summary>
		public Gun(IReader inReader)
			: this(inReader.ReadString(), inReader.ReadString())
		{
		}

		#endregion

		#region Properties

		public string Domain => domain;

		public string Name => name;

		public bool IsEmpty => domain.Length == 0 && name.Length == 0;

		/// <summary>
		/// "domain.name".
		/// </summary>
		public string FullName => domain + "." + name;

		/// <summary>
		/// The name alone, as shown to users.
		/// </summary>
		public string FriendlyName => name;

		#endregion

		#region Methods

		/// <summary>
		/// Parses the text made by <see cref="Format"/>; a text that is not a formatted Gun gives <see cref="Empty"/>.
		/// </summary>
		public static Gun Parse(string inText)
		{
			int lIndex = inText == null ? -1 : inText.IndexOf(Separator);
			if (lIndex < 0)
				return Empty;
			return new Gun(inText.Substring(0, lIndex), inText.Substring(lIndex + 1));
		}

		/// <summary>
		/// "domain:name", read back by <see cref="Parse"/>.
		/// </summary>
		public string Format()
		{
			return IsEmpty ? string.Empty : domain + Separator + name;
		}

		public void Write(IWriter inWriter)
		{
			inWriter.Write(domain);
			inWriter.Write(name);
		}

		public int CompareTo(Gun inOther)
		{
			if ((object)inOther == null)
				return 1;
			int lResult = string.CompareOrdinal(domain, inOther.domain);
			return lResult != 0 ? lResult : string.CompareOrdinal(name, inOther.name);
		}

		public bool Equals(Gun inOther)
		{
			return (object)inOther != null && domain == inOther.domain && name == inOther.name;
		}

		public override bool Equals(object inObject)
		{
			return Equals(inObject as Gun);
		}

		public override int GetHashCode()
		{
			return domain.GetHashCode() * 397 ^ name.GetHashCode();
		}

		public override string ToString()
		{
			return Format();
		}

		public static bool operator ==(Gun inLeft, Gun inRight)
		{
			return (object)inLeft == null ? (object)inRight == null : inLeft.Equals(inRight);
		}

		public static bool operator !=(Gun inLeft, Gun inRight)
		{
			return !(inLeft == inRight);
		}

		#endregion
	}
}
