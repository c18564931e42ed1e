namespace ZalsaNia.Kernel.SX.Net
{
	/// <summary>
	/// Result of a transfer. Ok, Succeeded, Success and Normal are the names callers give to the one success.
	/// </summary>
	public enum Result
	{
		None,
		Ok,
		Succeeded = Ok,
		Success = Ok,
		Normal = Ok,
		/// <summary>
		/// The transfer failed (local file, cut connection, incomplete data).
		/// </summary>
		Error,
		/// <summary>
		/// The caller cancelled the transfer.
		/// </summary>
		Cancel,
		/// <summary>
		/// The server refused the request (4xx).
		/// </summary>
		BadRequest,
		/// <summary>
		/// The server failed on the request (5xx).
		/// </summary>
		BadServer,
		/// <summary>
		/// The server could not be reached.
		/// </summary>
		WebException
	}
}
