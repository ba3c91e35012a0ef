/*
 * Builds three default option sets once, in a static constructor, and exposes them as dynamic
 * fields: application options wrapped in a ValueHolder, crawl settings built from eight nested
 * option objects, and PageRank options. The generic arguments of each option type give the types
 * of its positional constructor values in order. Because the fields are dynamic, member access on
 * them is resolved at runtime. A misspelled member compiles and fails only when that line runs.
 * Two values are supplied as delegates rather than plain objects, so they are produced again on
 * each call.
 */
using System.Collections.Generic;
using System.Net;

namespace Scanning
{
	/// <summary>
	/// The static constructor runs before the first read of any of the three fields, so callers
	/// always see initialized presets.
	/// </summary>
	internal static class Presets
	{
		static Presets()
		{
			// The options' first value is null here, and the other seven are booleans given by
			// position.
			Main = new ValueHolder<ApplicationOptions<string, bool, bool, bool, bool, bool, bool, bool>>(new ApplicationOptions<string, bool, bool, bool, bool, bool, bool, bool>(null, false, true, true, true, true, true, true));

			// The parameter list is a Func, so each call builds a new HashSet with these 36
			// entries, and a caller that edits its set does not change what the next caller gets.
			// The proxy is also a Func: it reads WebRequest.DefaultWebProxy when called, not when
			// the preset is built, and the as-cast yields null whenever that default proxy is not
			// a WebProxy instance. The 8080 port here is a literal, separate from
			// Constants.DefaultProxyPort.
			Scan = new CrawlSettings<System.Func<System.Collections.Generic.HashSet<VelneRio.Models.Types.ParameterType>>, ScanOptions<VelneRio.Models.Types.ScanType, bool, bool, bool, bool, bool, bool, bool, bool>, IndexingRules<bool, bool, bool, bool, bool, bool, bool, bool, bool>, UserAgents2<string, string>, CrawlLimits<int, int, bool, bool>, LimitOptions<int, int, int, int, int>, FilterOptions<bool, bool, VelneRio.Models.Types.Filters.FilterLogicType>, ProxyOptions<int, bool, System.Func<System.Net.WebProxy>>>(new System.Func<System.Collections.Generic.HashSet<VelneRio.Models.Types.ParameterType>>(() => new HashSet<VelneRio.Models.Types.ParameterType>
			{
				VelneRio.Models.Types.ParameterType.Position,
				VelneRio.Models.Types.ParameterType.URL,
				VelneRio.Models.Types.ParameterType.StatusCode,
				VelneRio.Models.Types.ParameterType.ContentType,
				VelneRio.Models.Types.ParameterType.CanonicalURL,
				VelneRio.Models.Types.ParameterType.CanonicalChains,
				VelneRio.Models.Types.ParameterType.ResponseTime,
				VelneRio.Models.Types.ParameterType.ContentDownloadTime,
				VelneRio.Models.Types.ParameterType.TargetRedirect,
				VelneRio.Models.Types.ParameterType.BaseTagURL,
				VelneRio.Models.Types.ParameterType.Title,
				VelneRio.Models.Types.ParameterType.TitleLength,
				VelneRio.Models.Types.ParameterType.Description,
				VelneRio.Models.Types.ParameterType.DescriptionLength,
				VelneRio.Models.Types.ParameterType.ContentLength,
				VelneRio.Models.Types.ParameterType.HTMLSize,
				VelneRio.Models.Types.ParameterType.ContentSize,
				VelneRio.Models.Types.ParameterType.TextHTMLRatio,
				VelneRio.Models.Types.ParameterType.RobotsTxt,
				VelneRio.Models.Types.ParameterType.MetaRobots,
				VelneRio.Models.Types.ParameterType.XRobotsTag,
				VelneRio.Models.Types.ParameterType.Redirects,
				VelneRio.Models.Types.ParameterType.H1,
				VelneRio.Models.Types.ParameterType.H1Value,
				VelneRio.Models.Types.ParameterType.H1ValueLength,
				VelneRio.Models.Types.ParameterType.OutgoingLinks,
				VelneRio.Models.Types.ParameterType.IncomingLinks,
				VelneRio.Models.Types.ParameterType.InternalLinks,
				VelneRio.Models.Types.ParameterType.ExternalLinks,
				VelneRio.Models.Types.ParameterType.Images,
				VelneRio.Models.Types.ParameterType.Level,
				VelneRio.Models.Types.ParameterType.MetaRefresh,
				VelneRio.Models.Types.ParameterType.PageHash,
				VelneRio.Models.Types.ParameterType.BodyContentHash,
				VelneRio.Models.Types.ParameterType.Issues,
				VelneRio.Models.Types.ParameterType.PageRank
			}), new ScanOptions<VelneRio.Models.Types.ScanType, bool, bool, bool, bool, bool, bool, bool, bool>(VelneRio.Models.Types.ScanType.Site, true, false, false, false, true, true, false, false), new IndexingRules<bool, bool, bool, bool, bool, bool, bool, bool, bool>(true, true, true, true, true, true, true, false, false), new UserAgents2<string, string>("*", "*"), new CrawlLimits<int, int, bool, bool>(5, 1000, false, false), new LimitOptions<int, int, int, int, int>(0, 0, 30000, 5, 1), new FilterOptions<bool, bool, VelneRio.Models.Types.Filters.FilterLogicType>(false, false, VelneRio.Models.Types.Filters.FilterLogicType.Or), new ProxyOptions<int, bool, System.Func<System.Net.WebProxy>>(8080, false, new System.Func<System.Net.WebProxy>(() => WebRequest.DefaultWebProxy as WebProxy)));
			// Values are positional: an int, two bools and the value type Real.
			PageRank = new PageRankOptions<int, bool, bool, VelneRio.Models.Types.PageRankValueType>(15, true, false, VelneRio.Models.Types.PageRankValueType.Real);
		}

		/// <summary>
		/// The fields are public, static and not readonly, so any code can replace a preset object
		/// for the rest of the process.
		/// </summary>
		public static dynamic Main;
		public static dynamic Scan;
		public static dynamic PageRank;
	}
}
