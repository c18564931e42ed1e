using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Identifies a session of a PDM client with its server.
	/// </summary>
	[Serializable]
	public struct SessionId : IEquatable<SessionId>
	{
		/// <summary>
		/// No session.
		/// </summary>
		public static readonly SessionId Empty = new SessionId(Guid.Empty);

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inGuid"> identifier given by the server</param>
		public SessionId(Guid inGuid)
		{
			guid = inGuid;
		}

		public static bool operator ==(SessionId inId1, SessionId inId2) { return inId1.guid == inId2.guid; }
		public static bool operator !=(SessionId inId1, SessionId inId2) { return inId1.guid != inId2.guid; }
		public bool Equals(SessionId inOther) { return guid == inOther.guid; }
		public override bool Equals(object inObject) { return inObject is SessionId && Equals((SessionId)inObject); }
		public override int GetHashCode() { return guid.GetHashCode(); }
		public override string ToString() { return guid.ToString(); }

		#region Private

		private Guid guid;

		#endregion
	}
}
