/*
 * Describes one redirect hop: the source address with its status code and content type, plus slots
 * for the destination, its status and a disallow flag. The four-argument constructor leaves
 * Destination, DestinationStatusCode and IsDisallowed at their defaults.
 */
namespace VelneRio.Models.Scan
{
    class Redirect
    {
        public Redirect() { }

        public Redirect(string source, string contentType, string originTo, int sourceStatusCode)
        {
            Source = source;
            ContentType = contentType;
            OriginTo = originTo;
            SourceStatusCode = sourceStatusCode;
        }

        public string Source { get; set; }

        public int SourceStatusCode { get; set; }

        public string Destination { get; set; }

        /// <summary>
        /// Held as text, unlike the integer SourceStatusCode.
        /// </summary>
        public string DestinationStatusCode { get; set; }

        public string ContentType { get; set; }

        // Origin To - URL, который изначально был в Destination
        public string OriginTo { get; set; }

        public bool IsDisallowed { get; set; }
    }
}
