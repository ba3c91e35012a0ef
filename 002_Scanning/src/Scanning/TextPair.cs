/*
 * Pairs two strings in a read-only tuple.
 */
namespace Scanning
{
    sealed class TextPair:System.Tuple<string, string>
    {

        /// <summary>
        /// Omitting second leaves Item2 null.
        /// </summary>
        public TextPair(string first, string second = null):base(first, second) 
        { }


    
    }
}
