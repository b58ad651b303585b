/*
 * Declares a serializable application exception for shared-memory errors, with the three usual
 * constructors that pass the message and inner exception to the base class.
 */
using System;

namespace DralaRix 
{
    [Serializable]
    public class SharedMemoryException : ApplicationException
    {
        public SharedMemoryException()
            : base() { }
        public SharedMemoryException(string message)
            : base(message) { }
        public SharedMemoryException(string message, Exception inner)
            : base(message, inner) { }
    }
}
