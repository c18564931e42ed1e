using System;

using ZalsaNia.Kernel.SX.UI;

using System.Runtime.Serialization;

namespace ZalsaNia.Kernel.TX.Undo
{
	/// <summary>
	/// The <c>UndoableException</c> exception is raised to perform a consistency rollback.
	/// </summary>
	[Serializable()]
	public class UndoableException : Exception, ISerializable
	{
		/// <summary>
		/// Failure is the report type for every constructor that does not take one, including the
		/// one with an inner exception.
		/// </summary>
		private ReportType reportType = ReportType.Failure;

		/// <summary>
		/// Constructor of <c>UndoableException</c> exception.
		/// </summary>
		public UndoableException() : base()
		{
		}

		/// <summary>
		/// Constructor of <c>UndoableException</c> exception.
		/// </summary>
		/// <param name="inMessage">message to be associated with the exception.</param>
		public UndoableException(string inMessage) : base(inMessage)
		{
		}

		/// <summary>
		/// Constructor of <c>UndoableException</c> exception.
		/// </summary>
		/// <param name="inMessage">message to be associated with the exception.</param>
		/// <param name="inReportType">reportType to be associated with the exception.</param>
		public UndoableException(string inMessage, ReportType inReportType) : base(inMessage)
		{
			reportType = inReportType;
		}

		/// <summary>
		/// Constructor of <c>UndoableException</c> exception.
		/// </summary>
		/// <param name="inMessage">message to be associated with the exception.</param>
		/// <param name="innerException">innerException to be associated with the exception.</param>
		public UndoableException(string inMessage, Exception innerException)
			: base(inMessage, innerException)
		{
		}

		/// <summary>
		/// Constructor of <c>UndoableException</c> exception for serialization.
		/// </summary>
		/// <param name="info">serialization information.</param>
		/// <param name="context">serialization context.</param>
		protected UndoableException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// GetValue throws if the "reportType" entry is missing, so this key must match the one
			// written in GetObjectData.
			reportType = (ReportType)info.GetValue("reportType", typeof (ReportType));
		}

		/// <summary>
		/// Get reportType to be associated with the exception.
		/// </summary>
		public ReportType ReportType
		{
			get
			{
				return reportType;
			}
			// The report type can be changed after construction, so a catcher can alter how the
			// failure is reported before rethrowing.
			set
			{
				reportType = value;
			}
		}

		/// <seealso cref="System.Runtime.Serialization.ISerializable" />
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The report type is written here so it survives serialization. Without this, the
			// deserializing constructor fails.
			info.AddValue("reportType", reportType, typeof (ReportType));
		}
	}
}
