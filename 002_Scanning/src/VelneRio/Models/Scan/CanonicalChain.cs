namespace VelneRio.Models.Scan
{
    /// <summary>
    /// One step of a canonical chain, from a source page to the target its canonical points at. The
    /// parameterless constructor allows creation by serializers.
    /// </summary>
    class CanonicalChain
    {
        public CanonicalChain() { }
        public CanonicalChain(string sourceURL, string sourceCanonicalURL, string targetCanonicalURL, string contentType, bool isDisallowed)
        {
            SourceURL = sourceURL;
            SourceCanonicalURL = sourceCanonicalURL;
            TargetCanonicalURL = targetCanonicalURL;
            ContentType = contentType;
            // Whether the target address is disallowed, as passed in by the caller.
            IsDisallowed = isDisallowed;
        }

        public string SourceURL { get; set; }
        /// <summary>
        /// Если nil - source страница не имела канонического URL
        /// </summary>
        public string SourceCanonicalURL { get; set; }
        /// <summary>
        /// Если nil - target страница не имела канонического URL
        /// </summary>
        public string TargetCanonicalURL { get; set; }
        public string ContentType { get; set; }
        public bool IsDisallowed { get; set; }
    }
}
