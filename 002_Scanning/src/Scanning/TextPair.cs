namespace Scanning
{
    sealed class TextPair:TextPairBase
    {

        /// <summary>
        /// Second may be omitted; null is then passed to the base.
        /// </summary>
        public TextPair(string first, string second = null):base(first, second) 
        { }


    
    }
}
