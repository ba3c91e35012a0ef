namespace VelneRio.Models.Utils
{
    /// <summary>
    /// Whether a page's canonical links form a chain.
    /// </summary>
    enum CanonicalStatus
    {
        None,
        RedirectChain
    }
}
