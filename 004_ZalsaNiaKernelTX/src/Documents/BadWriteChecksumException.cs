using System;
using System.Runtime.Serialization;
using System.Text;
using ZalsaNia.Kernel.TX;
using ZalsaNia.Kernel.TX.Undo;
using R = ZalsaNia.Kernel.TX.Resources;

namespace ZalsaNia.Kernel.TX.Documents
{
    /// <summary>
    /// This exception is raised when file as not been saved by his editor.
    /// </summary>
    [Serializable]
    public class BadWriteChecksumException : UndoableException
    {
        /// <summary>
        /// BadWriteChecksumException Constructor
        /// </summary>
        public BadWriteChecksumException()
          : base(DefaultMessage)
        {
        }

        /// <summary>
        /// BadWriteChecksumException Constructor
        /// </summary>
        /// <param name="inMessage">user message of this exception</param>
        public BadWriteChecksumException(string inMessage)
          : base(inMessage)
        {
        }

        /// <summary>
        /// BadWriteChecksumException Constructor
        /// </summary>
        /// <param name="inMessage">user message of this exception</param>
        public BadWriteChecksumException(string inMessage, Exception innerException)
          : base(inMessage, innerException)
        {

        }

        /// <summary>
        /// BadWriteChecksumException Protected Constructor for deserialisation
        /// </summary>
        protected BadWriteChecksumException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// DefaultMessage
        /// </summary>
        internal static string DefaultMessage
        {
            // Computed on every read rather than cached, so each parameterless construction asks
            // the resource manager for the text again.
            get
            {
                StringBuilder storage = new StringBuilder();
                // The English sentence itself is the resource key, so rewording it here changes
                // which localized entry is looked up and must match the resource files.
                storage.Append(R.Manager.GetString("An error has been detected in the saved file."));
                return storage.ToString();
            }
        }

    }
}
