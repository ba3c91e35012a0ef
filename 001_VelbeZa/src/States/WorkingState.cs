/*
 * Parses robots.txt text into per-agent rule sets and answers allow/disallow queries. ReadContent
 * groups consecutive user-agent lines, attaches the following Allow/Disallow lines to that group
 * as rules, collects sitemaps, then merges groups by agent name. IsPathAllowed picks the agent's
 * rules, or the '*' rules as fallback, and returns the longest matching rule, with allow winning
 * ties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelbeZa.Models;

namespace VelbeZa.States
{
	sealed class WorkingState
	{
		/// <summary>
		/// Maps an agent name, case-insensitive, to rules split by allow flag; each array is sorted
		/// longest rule first.
		/// </summary>
		private readonly Dictionary<string, Dictionary<bool, BaseRule[]>> _rules;
		/// <summary>
		/// Null when the file has no '*' group.
		/// </summary>
		private readonly Dictionary<bool, BaseRule[]> _globalRules;

		public string[] Sitemaps { get; }

		public WorkingState(string content)
		{
			if (string.IsNullOrWhiteSpace(content)) throw new ArgumentException(nameof(content));

			_rules = ReadContent(content, out string[] sitemaps);
			_rules.TryGetValue("*", out _globalRules);
			
			this.Sitemaps = sitemaps;
		}

		public IRuleResult IsPathAllowed(string userAgent, string path)
		{
			// Unknown agents fall back to the '*' group; an agent with its own group never sees
			// '*' rules.
			if (_rules.TryGetValue(userAgent, out Dictionary<bool, BaseRule[]> userAgentRules) == false)
			{
				userAgentRules = _globalRules;
			}

			if (userAgentRules == null || userAgentRules.Count == 0)
			{
				return RuleResult.Empty;
			}

			BaseRule matchedRule = null;
			bool isMatchedRuleAllowed = true;

			foreach (var pair in userAgentRules)
			{
				// Arrays are sorted longest first, so the first match is the longest in this
				// bucket.
				var temporaryMatchedRule = pair.Value.FirstOrDefault(f => f.IsMatch(path) == true);
				if (temporaryMatchedRule != null)
				{
					// The longer rule wins across buckets; at equal length allow wins whatever the
					// enumeration order, e.g. "Allow: /p" and "Disallow: /p" checked against
					// "/page" give allowed.
					if (matchedRule == null || temporaryMatchedRule.Rule.Length > matchedRule.Rule.Length
						|| (pair.Key == true && temporaryMatchedRule.Rule.Length == matchedRule.Rule.Length))
					{
						matchedRule = temporaryMatchedRule;
						isMatchedRuleAllowed = pair.Key;
					}
				}
			}

			// No matching rule means allowed.
			if (matchedRule == null)
			{
				return RuleResult.Empty;
			}

			return new RuleResult(isMatchedRuleAllowed, matchedRule.Line.Number, matchedRule.Line.Raw);
		}

		private Dictionary<string, Dictionary<bool, BaseRule[]>> ReadContent(string content, out string[] sitemaps)
		{
			if (content == null)
			{
				throw new ArgumentNullException(nameof(content));
			}

			var resultData = new Dictionary<List<string>, Dictionary<bool, List<BaseRule>>>();
			var workingSitemaps = new List<string>();
			List<string> currentUserAgents = null;
			int lineNumber = 0;
			// True when the next user-agent line must open a new group, that is at the start or
			// after a rule line.
			var lastGroupIsUserAgent = true;

			using (var reader = new System.IO.StringReader(content))
			{
				while (reader.Peek() >= 0)
				{
					lineNumber++;

					var line = reader.ReadLine();

					// Remove comments
					var commentStartIndex = line.IndexOf('#');
					if (commentStartIndex != -1)
					{
						line = line.Substring(0, commentStartIndex);
					}

					// Split on ':' and trim
					var separatorIndex = line.IndexOf(':');
					if (separatorIndex == -1)
					{
						// Without a colon, the first space or tab separates key and value; lines
						// with neither are skipped.
						separatorIndex = line.IndexOfAny(new[] { ' ', '\t' });
						if (separatorIndex == -1)
							continue;
					}
					var key = line.Substring(0, separatorIndex).Trim();
					var value = line.Substring(separatorIndex + 1).Trim();

					var keyLowwer = key.ToLower();
					if (KeyIsUserAgent(keyLowwer) && value.Length > 0)
					{
						var userAgent = UserAgentHelper.ExtractUserAgent(value).ToLower();
						if (userAgent.Length > 0)
						{
							if (lastGroupIsUserAgent == true)
							{
								// Groups are keyed by list reference, so an agent named in two
								// groups gets two entries until they are merged below.
								currentUserAgents = new List<string> { userAgent };
								resultData[currentUserAgents] = new Dictionary<bool, List<BaseRule>>();
								lastGroupIsUserAgent = false;
							}
							else
							{
								currentUserAgents.Add(userAgent);
							}
						}
					}
					else if (KeyIsAllow(keyLowwer) || KeyIsDisallow(keyLowwer))
					{
						// Ignore rules which aren't tied to an user-agent
						if (currentUserAgents != null)
						{
							var rules = resultData[currentUserAgents];
							// An empty Disallow value counts as allow; its empty path becomes a
							// PrefixRule that matches everything.
							var isAllow = KeyIsAllow(keyLowwer) || value.Length == 0;

							if (rules.TryGetValue(isAllow, out List<BaseRule> ruleObjects) == false)
							{
								rules[isAllow] = ruleObjects = new List<BaseRule>();
							}

							// The reported text is rebuilt from the trimmed key and value, not the
							// original line.
							var ruleLine = new Line(value.Length > 0 ? $"{key}: {value}" : $"{key}:", lineNumber);

							var path = PathHelper.CanonicalizePath(value);
							BaseRule rule;
							// Any '*' makes a regex rule; otherwise a trailing '$' means exact
							// match, else prefix match.
							if (path.Contains('*'))
							{
								rule = new RegexRule(path, ruleLine);
							}
							else if (path.EndsWith("$"))
							{
								rule = new EqualsRule(path, ruleLine);
							}
							else
							{
								rule = new PrefixRule(path, ruleLine);
							}
							ruleObjects.Add(rule);

							lastGroupIsUserAgent = true;
						}
					}
					else if (KeyIsSitemap(keyLowwer) && value.Length > 0)
					{
						// Sitemaps are collected regardless of group position.
						workingSitemaps.Add(value);
					}
				}
			}

			// Flattens groups to agents, merges each agent's buckets across groups, drops
			// duplicate rules sharing one Line object, and sorts longest first.
			var processedData = resultData
				.SelectMany(sm => sm.Key.Select(s => new { userAgent = s, rules = sm.Value }))
				.GroupBy(g => g.userAgent)
				.ToDictionary(k => k.Key, v => v.SelectMany(sm => sm.rules)
					.GroupBy(g => g.Key).ToDictionary(k => k.Key, groups => groups
						.SelectMany(sm => sm.Value)
						.GroupBy(g => g.Line).Select(g => g.First())
						.OrderByDescending(od => od.Rule.Length)
						.ToArray()),
					StringComparer.OrdinalIgnoreCase);

			var substitutions = new Dictionary<string, string[]>
			{
				{
					"Googlebot", new[]
					{
						"Googlebot-News",
						"Googlebot-Image",
						"Googlebot-Video",
						"Googlebot-Mobile"
					}
				}
			};

			// Googlebot variants without their own group reuse the Googlebot rule set instance.
			foreach (var pair in substitutions)
			{
				var userAgent = pair.Key;
				foreach (var substitute in pair.Value)
				{
					if (processedData.ContainsKey(substitute) == false)
					{
						if (processedData.TryGetValue(userAgent, out var userAgentData) == true)
						{
							processedData[substitute.ToLower()] = userAgentData ?? throw new ArgumentNullException("rules");
						}
					}
				}
			}

			processedData = processedData.ToDictionary(k => k.Key, v => v.Value, StringComparer.OrdinalIgnoreCase);

			sitemaps = workingSitemaps.ToArray();
			return processedData;
		}

		private static bool KeyIsUserAgent(string lowwerKey)
		{
			return lowwerKey == "user-agent" || lowwerKey == "useragent" || lowwerKey == "user agent";
		}

		private static bool KeyIsAllow(string lowwerKey)
		{
			return lowwerKey == "allow";
		}

		/// <summary>
		/// Also accepts several misspellings.
		/// </summary>
		private static bool KeyIsDisallow(string lowwerKey)
		{
			return lowwerKey == "disallow" || lowwerKey == "dissallow" || lowwerKey == "dissalow"
				|| lowwerKey == "disalow" || lowwerKey == "diasllow" || lowwerKey == "disallaw";
		}

		private static bool KeyIsSitemap(string lowwerKey)
		{
			return lowwerKey == "sitemap" || lowwerKey == "site-map";
		}
	}
}
