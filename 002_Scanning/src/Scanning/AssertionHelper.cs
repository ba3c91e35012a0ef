using System;

namespace Scanning
{
    internal static class AssertionHelper
    {
        /// <summary>
        /// The exception for a value the code does not expect, to be thrown by the caller.
        /// </summary>
        public static Exception Failed(string value)
        {
            return new InvalidOperationException(value);
        }
    }
}
