using System;

namespace BrareNia
{
    /// <summary>
    /// BrareNiaException 
    /// Use for expand system difinition Exception.
    /// </summary>
    public class DrawingEngineeException : Exception
    {
        /// <summary>
        /// Carries only a message; no inner exception is kept.
        /// </summary>
        public DrawingEngineeException(string message):base(message)
        {
        }
    }
}
