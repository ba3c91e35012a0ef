/*
 * Defines four immutable generic holders that bundle fixed groups of settings into single values
 * with value equality, so a whole bundle can be compared at once or used as a dictionary key. Each
 * class stores its constructor arguments in readonly fields and exposes them through get-only
 * properties. Equals compares the fields one by one with EqualityComparer<T>.Default. GetHashCode
 * folds the same fields, in the same order, into one integer, and ToString joins them with dashes.
 * The classes share no state and need no call order beyond construction.
 */
using System;
using System.Collections.Generic;

namespace Scanning
{
    /// <summary>
    /// Holds nine settings whose types the caller chooses. Two instances are equal only when their
    /// closed generic types match and all nine values compare equal.
    /// </summary>
    internal sealed class ScanOptions<T1, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        /// <summary>
        /// Field order matters because Equals, GetHashCode and ToString each walk the fields in
        /// this order. A new field must be added to all three at the same position.
        /// </summary>
        private readonly T1 scanType;
        private readonly T2 includeSubDomains;
        private readonly T3 includeExternalLinks;
        private readonly T4 includeJavaScript;
        private readonly T5 includeCSS;
        private readonly T6 includeImages;
        private readonly T7 includeOther;
        private readonly T8 includeLinksExceptCssAndCanonical;
        private readonly T9 includeAnchor;

        /// <summary>
        /// The properties have no setters, so values are fixed once the constructor has run.
        /// </summary>
        public T1 ScanType { get { return scanType; } }
        public T2 IncludeSubDomains { get { return includeSubDomains; } }
        public T3 IncludeExternalLinks { get { return includeExternalLinks; } }
        public T4 IncludeJavaScript { get { return includeJavaScript; } }
        public T5 IncludeCSS { get { return includeCSS; } }
        public T6 IncludeImages { get { return includeImages; } }
        public T7 IncludeOther { get { return includeOther; } }
        public T8 IncludeLinksExceptCssAndCanonical { get { return includeLinksExceptCssAndCanonical; } }
        public T9 IncludeAnchor { get { return includeAnchor; } }

        /// <summary>
        /// Stores the arguments as given, without checks, so null is accepted for any
        /// reference-type argument. A mutable reference-type value can still change inside, and
        /// that would change the equality and hash of this holder.
        /// </summary>
        public ScanOptions(T1 scanType, T2 includeSubDomains, T3 includeExternalLinks, T4 includeJavaScript, T5 includeCSS, T6 includeImages, T7 includeOther, T8 includeLinksExceptCssAndCanonical, T9 includeAnchor)
        {
            this.scanType = scanType;
            this.includeSubDomains = includeSubDomains;
            this.includeExternalLinks = includeExternalLinks;
            this.includeJavaScript = includeJavaScript;
            this.includeCSS = includeCSS;
            this.includeImages = includeImages;
            this.includeOther = includeOther;
            this.includeLinksExceptCssAndCanonical = includeLinksExceptCssAndCanonical;
            this.includeAnchor = includeAnchor;
        }

        /// <summary>
        /// Returns false for null and for any object that is not this exact closed type. Because
        /// the class is sealed, no subclass can pass the cast, and ScanOptions with bool arguments
        /// never equals one with string arguments even when the values print the same.
        /// </summary>
        public override bool Equals(object value)
        {
            var key = value as ScanOptions<T1, T2, T3, T4, T5, T6, T7, T8, T9>;

            // The && chain stops at the first field that differs. EqualityComparer<T>.Default
            // treats two nulls as equal and a null against a non-null as unequal.
            return key != null
                   && EqualityComparer<T1>.Default.Equals(scanType, key.scanType)
                   && EqualityComparer<T2>.Default.Equals(includeSubDomains, key.includeSubDomains)
                   && EqualityComparer<T3>.Default.Equals(includeExternalLinks, key.includeExternalLinks)
                   && EqualityComparer<T4>.Default.Equals(includeJavaScript, key.includeJavaScript)
                   && EqualityComparer<T5>.Default.Equals(includeCSS, key.includeCSS)
                   && EqualityComparer<T6>.Default.Equals(includeImages, key.includeImages)
                   && EqualityComparer<T7>.Default.Equals(includeOther, key.includeOther)
                   && EqualityComparer<T8>.Default.Equals(includeLinksExceptCssAndCanonical, key.includeLinksExceptCssAndCanonical)
                   && EqualityComparer<T9>.Default.Equals(includeAnchor, key.includeAnchor);
        }

        /// <summary>
        /// Stays consistent with Equals, since equal instances hold equal fields under the same
        /// default comparers and so always give the same hash. Each step multiplies the running
        /// value and adds the next field's hash, so order counts: swapping the values of two fields
        /// usually changes the result.
        /// </summary>
        public override int GetHashCode()
        {
            // unchecked makes the multiplications wrap around on int overflow instead of throwing
            // when the project is built with overflow checking on.
            unchecked
            {
                // The seed differs per class while the multiplier is shared. A null field
                // contributes the default comparer's hash for null, which is zero.
                var hash = -1995706262;

                hash = (hash * -1521134295) + EqualityComparer<T1>.Default.GetHashCode(scanType);
                hash = (hash * -1521134295) + EqualityComparer<T2>.Default.GetHashCode(includeSubDomains);
                hash = (hash * -1521134295) + EqualityComparer<T3>.Default.GetHashCode(includeExternalLinks);
                hash = (hash * -1521134295) + EqualityComparer<T4>.Default.GetHashCode(includeJavaScript);
                hash = (hash * -1521134295) + EqualityComparer<T5>.Default.GetHashCode(includeCSS);
                hash = (hash * -1521134295) + EqualityComparer<T6>.Default.GetHashCode(includeImages);
                hash = (hash * -1521134295) + EqualityComparer<T7>.Default.GetHashCode(includeOther);
                hash = (hash * -1521134295) + EqualityComparer<T8>.Default.GetHashCode(includeLinksExceptCssAndCanonical);
                hash = (hash * -1521134295) + EqualityComparer<T9>.Default.GetHashCode(includeAnchor);

                return hash;
            }
        }

        /// <summary>
        /// Produces a dash-joined text form. string.Format writes null arguments as empty text, so
        /// "Full", true and null in the first three places begin the string "Full-True--".
        /// </summary>
        public override string ToString()
        {
            // Nine placeholders, one per field, in the same order that Equals and GetHashCode use.
            return string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}-{8}", scanType, includeSubDomains, includeExternalLinks, includeJavaScript, includeCSS, includeImages, includeOther, includeLinksExceptCssAndCanonical, includeAnchor);
        }
    }

    /// <summary>
    /// Follows the same pattern as ScanOptions for nine toggles: readonly fields set once, value
    /// equality, ordered hashing and dash-joined text.
    /// </summary>
    internal sealed class IndexingRules<T1, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        private readonly T1 includeRobotsTxt;
        private readonly T2 includeXRobotsTag;
        private readonly T3 includeMetaNameRobots;
        private readonly T4 includeMetaRefresh;
        private readonly T5 includeRelCanonical;
        private readonly T6 includeRelNextPrev;
        private readonly T7 includeRelNofollow;
        private readonly T8 analyze4xx;
        private readonly T9 enableCookies;

        public T1 IncludeRobotsTxt { get { return includeRobotsTxt; } }
        public T2 IncludeXRobotsTag { get { return includeXRobotsTag; } }
        public T3 IncludeMetaNameRobots { get { return includeMetaNameRobots; } }
        public T4 IncludeMetaRefresh { get { return includeMetaRefresh; } }
        public T5 IncludeRelCanonical { get { return includeRelCanonical; } }
        public T6 IncludeRelNextPrev { get { return includeRelNextPrev; } }
        public T7 IncludeRelNofollow { get { return includeRelNofollow; } }
        public T8 Analyze4xx { get { return analyze4xx; } }
        public T9 EnableCookies { get { return enableCookies; } }

        public IndexingRules(T1 includeRobotsTxt, T2 includeXRobotsTag, T3 includeMetaNameRobots, T4 includeMetaRefresh, T5 includeRelCanonical, T6 includeRelNextPrev, T7 includeRelNofollow, T8 analyze4xx, T9 enableCookies)
        {
            this.includeRobotsTxt = includeRobotsTxt;
            this.includeXRobotsTag = includeXRobotsTag;
            this.includeMetaNameRobots = includeMetaNameRobots;
            this.includeMetaRefresh = includeMetaRefresh;
            this.includeRelCanonical = includeRelCanonical;
            this.includeRelNextPrev = includeRelNextPrev;
            this.includeRelNofollow = includeRelNofollow;
            this.analyze4xx = analyze4xx;
            this.enableCookies = enableCookies;
        }

        /// <summary>
        /// Only another IndexingRules with identical type arguments can compare equal. A
        /// ScanOptions holding the same nine values returns false, because the cast yields null.
        /// </summary>
        public override bool Equals(object value)
        {
            var key = value as IndexingRules<T1, T2, T3, T4, T5, T6, T7, T8, T9>;

            return key != null
                   && EqualityComparer<T1>.Default.Equals(includeRobotsTxt, key.includeRobotsTxt)
                   && EqualityComparer<T2>.Default.Equals(includeXRobotsTag, key.includeXRobotsTag)
                   && EqualityComparer<T3>.Default.Equals(includeMetaNameRobots, key.includeMetaNameRobots)
                   && EqualityComparer<T4>.Default.Equals(includeMetaRefresh, key.includeMetaRefresh)
                   && EqualityComparer<T5>.Default.Equals(includeRelCanonical, key.includeRelCanonical)
                   && EqualityComparer<T6>.Default.Equals(includeRelNextPrev, key.includeRelNextPrev)
                   && EqualityComparer<T7>.Default.Equals(includeRelNofollow, key.includeRelNofollow)
                   && EqualityComparer<T8>.Default.Equals(analyze4xx, key.analyze4xx)
                   && EqualityComparer<T9>.Default.Equals(enableCookies, key.enableCookies);
        }

        /// <summary>
        /// Equal instances get equal hashes through the same ordered fold that ScanOptions uses.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // This seed is separate from the other classes' seeds. Matching hashes across
                // types would still not make objects equal, because Equals rejects other types.
                var hash = -1425870513;

                hash = (hash * -1521134295) + EqualityComparer<T1>.Default.GetHashCode(includeRobotsTxt);
                hash = (hash * -1521134295) + EqualityComparer<T2>.Default.GetHashCode(includeXRobotsTag);
                hash = (hash * -1521134295) + EqualityComparer<T3>.Default.GetHashCode(includeMetaNameRobots);
                hash = (hash * -1521134295) + EqualityComparer<T4>.Default.GetHashCode(includeMetaRefresh);
                hash = (hash * -1521134295) + EqualityComparer<T5>.Default.GetHashCode(includeRelCanonical);
                hash = (hash * -1521134295) + EqualityComparer<T6>.Default.GetHashCode(includeRelNextPrev);
                hash = (hash * -1521134295) + EqualityComparer<T7>.Default.GetHashCode(includeRelNofollow);
                hash = (hash * -1521134295) + EqualityComparer<T8>.Default.GetHashCode(analyze4xx);
                hash = (hash * -1521134295) + EqualityComparer<T9>.Default.GetHashCode(enableCookies);

                return hash;
            }
        }

        /// <summary>
        /// The format is identical to that of ScanOptions, so the text alone does not show which
        /// class produced it.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}-{7}-{8}", includeRobotsTxt, includeXRobotsTag, includeMetaNameRobots, includeMetaRefresh, includeRelCanonical, includeRelNextPrev, includeRelNofollow, analyze4xx, enableCookies);
        }
    }

    /// <summary>
    /// Pairs two values under the same equality, hashing and text contract as the larger classes.
    /// </summary>
    internal sealed class UserAgents2<T1, T2>
    {
        private readonly T1 httpRequestUserAgent;
        private readonly T2 robotsUserAgent;

        public T1 HttpRequestUserAgent { get { return httpRequestUserAgent; } }
        public T2 RobotsUserAgent { get { return robotsUserAgent; } }

        public UserAgents2(T1 httpRequestUserAgent, T2 robotsUserAgent)
        {
            this.httpRequestUserAgent = httpRequestUserAgent;
            this.robotsUserAgent = robotsUserAgent;
        }

        /// <summary>
        /// Both values must match. With string type arguments the default comparer is ordinal and
        /// case-sensitive, so values that differ only in letter case make unequal keys.
        /// </summary>
        public override bool Equals(object value)
        {
            var key = value as UserAgents2<T1, T2>;

            return key != null
                   && EqualityComparer<T1>.Default.Equals(httpRequestUserAgent, key.httpRequestUserAgent)
                   && EqualityComparer<T2>.Default.Equals(robotsUserAgent, key.robotsUserAgent);
        }

        /// <summary>
        /// With two fields the result is (seed * m + h1) * m + h2 with wraparound, where m is the
        /// shared multiplier and h1 and h2 are the field hashes.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Each class uses its own seed.
                var hash = 1531721236;

                hash = (hash * -1521134295) + EqualityComparer<T1>.Default.GetHashCode(httpRequestUserAgent);
                hash = (hash * -1521134295) + EqualityComparer<T2>.Default.GetHashCode(robotsUserAgent);

                return hash;
            }
        }

        public override string ToString()
        {
            // With "a" and "b" the text is "a-b", and with the second value null it is "a-".
            return string.Format("{0}-{1}", httpRequestUserAgent, robotsUserAgent);
        }
    }

    /// <summary>
    /// Holds four values under the same contract: readonly storage, field-by-field equality,
    /// ordered hashing and dash-joined text.
    /// </summary>
    internal sealed class CrawlLimits<T1, T2, T3, T4>
    {
        private readonly T1 threadCount;
        private readonly T2 delayBetweenRequests;
        private readonly T3 useTooManyRequestStop;
        private readonly T4 useTimeoutStop;

        public T1 ThreadCount { get { return threadCount; } }
        public T2 DelayBetweenRequests { get { return delayBetweenRequests; } }
        public T3 UseTooManyRequestStop { get { return useTooManyRequestStop; } }
        public T4 UseTimeoutStop { get { return useTimeoutStop; } }

        /// <summary>
        /// Stores the values without range checks, so zero or negative counts and delays are kept
        /// as given.
        /// </summary>
        public CrawlLimits(T1 threadCount, T2 delayBetweenRequests, T3 useTooManyRequestStop, T4 useTimeoutStop)
        {
            this.threadCount = threadCount;
            this.delayBetweenRequests = delayBetweenRequests;
            this.useTooManyRequestStop = useTooManyRequestStop;
            this.useTimeoutStop = useTimeoutStop;
        }

        /// <summary>
        /// The fields are compared in declaration order. For numeric type arguments this is plain
        /// value equality, so 4 and 4 match while 4 and 5 end the chain at the first field.
        /// </summary>
        public override bool Equals(object value)
        {
            var key = value as CrawlLimits<T1, T2, T3, T4>;

            return key != null
                   && EqualityComparer<T1>.Default.Equals(threadCount, key.threadCount)
                   && EqualityComparer<T2>.Default.Equals(delayBetweenRequests, key.delayBetweenRequests)
                   && EqualityComparer<T3>.Default.Equals(useTooManyRequestStop, key.useTooManyRequestStop)
                   && EqualityComparer<T4>.Default.Equals(useTimeoutStop, key.useTimeoutStop);
        }

        /// <summary>
        /// Folds the four field hashes in the same order as Equals, so equal instances always hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // The seed is unique to this class. The multiplier is the same one the other three
                // classes use.
                var hash = 1918380517;

                hash = (hash * -1521134295) + EqualityComparer<T1>.Default.GetHashCode(threadCount);
                hash = (hash * -1521134295) + EqualityComparer<T2>.Default.GetHashCode(delayBetweenRequests);
                hash = (hash * -1521134295) + EqualityComparer<T3>.Default.GetHashCode(useTooManyRequestStop);
                hash = (hash * -1521134295) + EqualityComparer<T4>.Default.GetHashCode(useTimeoutStop);

                return hash;
            }
        }

        /// <summary>
        /// With 4, a TimeSpan of 500 milliseconds, true and false, the result is
        /// "4-00:00:00.5000000-True-False", because each argument uses its own default ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}-{1}-{2}-{3}", threadCount, delayBetweenRequests, useTooManyRequestStop, useTimeoutStop);
        }
    }
}
