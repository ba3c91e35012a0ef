using System;
using VelbeZa;
using Xunit;

namespace VelneRio.Tests
{
	public sealed class RobotsTxtTests
	{
		private const string Text =
			"# site rules\n" +
			"User-agent: *\n" +
			"Disallow: /private\n" +
			"Allow: /private/open\n" +
			"\n" +
			"User-agent: Googlebot\n" +
			"Disallow: /nogoogle\n" +
			"Sitemap: https://example.com/sitemap.xml\n" +
			"Sitemap: https://example.com/news.xml\n";

		[Fact]
		public void AgentMayFetchPathOrUri_WithTheDecidingLine()
		{
			var robots = new RobotsTxt(Text);

			var denied = robots.IsPathAllowed("Mozilla/5.0", "/private/page");
			Assert.False(denied.IsAllowed);
			Assert.Equal(3, denied.LineNumber);
			Assert.Equal("Disallow: /private", denied.LineRaw);

			var allowed = robots.IsPathAllowedInUri("Bingbot/2.0", new Uri("https://example.com/private/open?x=1"));
			Assert.True(allowed.IsAllowed);
			Assert.Equal(4, allowed.LineNumber);

			// No rule in the * group matches /public, so the path is allowed and no line is
			// reported.
			var free = robots.IsPathAllowed("Bingbot", "/public");
			Assert.True(free.IsAllowed);
			Assert.Equal(0, free.LineNumber);
			Assert.Equal(string.Empty, free.LineRaw);
		}

		[Fact]
		public void SitemapLinesAreListed()
		{
			Assert.Equal(new[] { "https://example.com/sitemap.xml", "https://example.com/news.xml" }, new RobotsTxt(Text).Sitemaps);
			Assert.Empty(new RobotsTxt("  \n").Sitemaps);
		}

		[Theory]
		[InlineData("/shop/item", false)] // "Disallow: /shop" is longer than "Allow: /"
		[InlineData("/shop/free/x", true)] // the longest rule, an Allow, wins
		[InlineData("/tie", true)] // equal length: Allow wins
		public void LongestMatchWins_AllowWinsATie(string path, bool expected)
		{
			// For "/shop/item", "Allow: /" matches 1 character and "Disallow: /shop" matches 5, so
			// the Disallow decides.
			var robots = new RobotsTxt("User-agent: *\nAllow: /\nDisallow: /shop\nAllow: /shop/free\nDisallow: /tie\nAllow: /tie\n");
			Assert.Equal(expected, robots.IsPathAllowed("bot", path).IsAllowed);
		}

		[Theory]
		[InlineData("/a.pdf", false)]
		[InlineData("/a.pdf?x", true)]
		[InlineData("/dir/1/page", false)]
		[InlineData("/dir/page", true)]
		[InlineData("/exact", false)]
		[InlineData("/exact/more", true)]
		public void StarAndDollarRules(string path, bool expected)
		{
			// "$" pins the match to the end, so "/a.pdf?x" escapes; "*" must cover "1" between
			// "/dir/" and "/page", which "/dir/page" lacks.
			var robots = new RobotsTxt("User-agent: *\nDisallow: /*.pdf$\nDisallow: /dir/*/page\nDisallow: /exact$\n");
			Assert.Equal(expected, robots.IsPathAllowed("bot", path).IsAllowed);
		}

		[Fact]
		public void AgentGroups_FallBackToStar_OwnGroupIgnoresStar_GooglebotFamilyInherits()
		{
			var robots = new RobotsTxt(Text);

			Assert.False(robots.IsPathAllowed("OtherBot", "/private").IsAllowed);
			Assert.True(robots.IsPathAllowed("OtherBot", "/nogoogle").IsAllowed);

			// Googlebot's own group replaces the * group, so /private is open to it; the agent is
			// matched regardless of case and of a "/2.1" suffix.
			Assert.True(robots.IsPathAllowed("Googlebot/2.1", "/private").IsAllowed);
			Assert.False(robots.IsPathAllowed("googlebot", "/nogoogle").IsAllowed);

			foreach (var agent in new[] { "Googlebot-News", "Googlebot-Image", "Googlebot-Video", "Googlebot-Mobile" })
			{
				var result = robots.IsPathAllowed(agent, "/nogoogle/x");
				Assert.False(result.IsAllowed);
				Assert.Equal(7, result.LineNumber);
				Assert.True(robots.IsPathAllowed(agent, "/private").IsAllowed);
			}
		}

		[Fact]
		public void EmptyDisallowAndBlankFileAllowEverything()
		{
			Assert.True(new RobotsTxt("User-agent: *\nDisallow:\n").IsPathAllowed("bot", "/any").IsAllowed);

			var blank = new RobotsTxt("");
			Assert.True(blank.IsPathAllowed("bot", "/any").IsAllowed);
			Assert.Equal(0, blank.IsPathAllowed("bot", "/any").LineNumber);
		}

		[Fact]
		public void EmptyAgentOrPathThrows()
		{
			var robots = new RobotsTxt(Text);
			// An empty agent or path throws ArgumentException, while null text throws
			// ArgumentNullException.
			Assert.Throws<ArgumentException>(() => robots.IsPathAllowed("", "/x"));
			Assert.Throws<ArgumentException>(() => robots.IsPathAllowed("bot", ""));
			Assert.Throws<ArgumentNullException>(() => new RobotsTxt(null));
		}
	}
}
