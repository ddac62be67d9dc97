/*
 * A small stand-in for the maker's shared library (calravia.common), written from the calls the
 * reader GUI makes: the exception type the GUI throws, catches and wraps its own messages in.
 */
using System;

namespace calravia.common.Exceptions
{
    /// <summary>An error the reader or its GUI reports with a readable message.</summary>
    public class BTException : Exception
    {
        /// <summary>Creates the exception with its message.</summary>
        public BTException(string message)
            : base(message)
        {
        }

        /// <summary>Creates the exception with its message and the error that caused it.</summary>
        public BTException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
