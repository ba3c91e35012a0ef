/*
 * Immutable pair of robots answers: whether a page may be indexed and whether its links may be
 * followed.
 */
namespace Scanning
{
    class RobotsDirectives
    {
        public bool IsIndexable { get; private set; }
        public bool IsFollowable { get; private set; }

        public RobotsDirectives(bool isIndexable, bool isFollowable)
        {
            this.IsIndexable = isIndexable;
            this.IsFollowable = isFollowable;
        }
    }
}
