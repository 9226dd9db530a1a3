/*
 * Exception raised when a vocabulary file cannot be read, with the usual message, inner-exception
 * and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace VocListGenerator
{
    public class LoadingException : ApplicationException
    {
        public LoadingException() { }

        public LoadingException(String message) : base(message) { }

        public LoadingException(String message, Exception inner) : base(message, inner) { }

        protected LoadingException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
    }
}
