using System;

namespace ZalsaNia.Kernel.TX.Pdm
{
	/// <summary>
	/// Identifies a user of the PDM by the number the server gives it.
	/// </summary>
	[Serializable]
	public struct UserId : IEquatable<UserId>
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="inUserNumber"> number of the user</param>
		public UserId(short inUserNumber)
		{
			userNumber = inUserNumber;
		}

		/// <summary>
		/// Gets the number of the user.
		/// </summary>
		public short UserNumber => userNumber;

		public bool Equals(UserId inOther) => userNumber == inOther.userNumber;
		public override bool Equals(object inObject) => inObject is UserId && Equals((UserId)inObject);
		public override int GetHashCode() => userNumber;

		#region Private

		private short userNumber;

		#endregion
	}
}
