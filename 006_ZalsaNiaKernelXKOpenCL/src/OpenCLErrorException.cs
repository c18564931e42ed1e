/*
 * Exception carrying a native result code and a label naming the failing call, with both kept
 * across serialization.
 */
using System;
using System.Runtime.Serialization;

namespace ZalsaNia.Kernel.XK.OpenCL
{
	[Serializable]
	public class OpenCLErrorException : Exception
	{
		private Result errorCode;

		private string errorLabel;

		public Result ErrorCode => errorCode;

		public string ErrorLabel => errorLabel;

		public override void GetObjectData(SerializationInfo inInfo, StreamingContext inContext)
		{
			base.GetObjectData(inInfo, inContext);
			// The code is stored as an int under "code" and read back with GetInt32 in the
			// protected constructor, so the keys must match in both places.
			inInfo.AddValue("code", (int)errorCode);
			inInfo.AddValue("label", errorLabel);
		}

		protected OpenCLErrorException(SerializationInfo inInfo, StreamingContext inContext)
			: base(inInfo, inContext)
		{
			errorCode = (Result)inInfo.GetInt32("code");
			errorLabel = inInfo.GetString("label");
		}

		internal OpenCLErrorException(int inResult, string inLabel, string inMessage)
			: base(inMessage)
		{
			// inResult is cast without a range check, so codes outside the Result enum are kept as
			// raw values.
			errorCode = (Result)inResult;
			errorLabel = inLabel;
		}
	}
}
