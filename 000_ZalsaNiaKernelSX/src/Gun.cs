using System;
using ZalsaNia.Kernel.SX.IO;

namespace ZalsaNia.Kernel.SX
{
	/// <summary>
	/// Global unique name: identifies an object (property definition, template, resource...) by a domain, the namespace
	/// that defines it (e.g. "$ZalsaNia.Kernel.TX.Templates"), and a name unique in that domain. A value type: an editor
	/// holds a Gun? when it has none.
	/// </summary>
	[Serializable]
	public struct Gun : IComparable<Gun>, IEquatable<Gun>, IWritable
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

		public string Domain => domain ?? string.Empty;

		public string Name => name ?? string.Empty;

		public bool IsEmpty => Domain.Length == 0 && Name.Length == 0;

		/// <summary>
		/// "domain.name".
		/// </summary>
		public string FullName => Domain + "." + Name;

		/// <summary>
		/// The name alone, as shown to users.
		/// </summary>
		public string FriendlyName => Name;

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
			return IsEmpty ? string.Empty : Domain + Separator + Name;
		}

		public void Write(IWriter inWriter)
		{
			inWriter.Write(Domain);
			inWriter.Write(Name);
		}

		public int CompareTo(Gun inOther)
		{
			int lResult = string.CompareOrdinal(Domain, inOther.Domain);
			return lResult != 0 ? lResult : string.CompareOrdinal(Name, inOther.Name);
		}

		public bool Equals(Gun inOther)
		{
			return Domain == inOther.Domain && Name == inOther.Name;
		}

		public override bool Equals(object inObject)
		{
			return inObject is Gun lOther && Equals(lOther);
		}

		public override int GetHashCode()
		{
			return Domain.GetHashCode() * 397 ^ Name.GetHashCode();
		}

		public override string ToString()
		{
			return Format();
		}

		public static bool operator ==(Gun inLeft, Gun inRight)
		{
			return inLeft.Equals(inRight);
		}

		public static bool operator !=(Gun inLeft, Gun inRight)
		{
			return !(inLeft == inRight);
		}

		#endregion
	}
}
