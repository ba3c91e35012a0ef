namespace Scanning
{
    /// <summary>
    /// Immutable pair of an id and a rank.
    /// </summary>
    internal sealed class LinkRecord : ModelBase
    {
        public int Id { get; private set; }
        public int Rank { get; private set; }

        public LinkRecord(int id, int rank)
        {
            Id = id;
            Rank = rank;
        }
    }
}
