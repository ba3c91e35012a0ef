using System;

namespace VelneRio.Utils
{
    /// <summary>
    /// Thrown when a calculation has no parameters to work with.
    /// </summary>
    internal sealed class ParametersException : Exception
    {
        public ParametersException(string message) : base(message)
        {
        }
    }
}
