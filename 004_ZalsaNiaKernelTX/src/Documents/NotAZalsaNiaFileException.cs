using System;
using System.Runtime.Serialization;
using ZalsaNia.Kernel.TX.Undo;

namespace ZalsaNia.Kernel.TX.Documents
{
    /// <summary>
    /// This exception is raised when file doesn't seem to be a ZalsaNia one
    /// </summary>
    [Serializable]
    public class NotAZalsaNiaFileException : UndoableException
    {
        /// <summary>
        /// NotAZalsaNiaFileException Constructor
        /// </summary>
        public NotAZalsaNiaFileException()
          : base()
        {
        }

        /// <summary>
        /// NotAZalsaNiaFileException Constructor
        /// </summary>
        /// <param name="inMessage">user message of this exception</param>
        public NotAZalsaNiaFileException(string inMessage)
          : base(inMessage)
        {
        }

        /// <summary>
        /// NotAZalsaNiaFileException Constructor
        /// </summary>
        /// <param name="inMessage">user message of this exception</param>
        /// <param name="innerException">innerException</param>
        public NotAZalsaNiaFileException(string inMessage, Exception innerException)
          : base(inMessage, innerException)
        {

        }

        /// <summary>
        /// NotAZalsaNiaFileException Protected Constructor for deserialisation
        /// </summary>
        protected NotAZalsaNiaFileException(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

    }
}
